<%@ Page Title="Price Switch" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.PriceSwitch" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Price Switch</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                <input type="button" value="Price groups" onclick="ShowGroupModal();" />
                <input type="button" value="Add an item" onclick="ShowModalInventoryList();" />
            </div>
            <div class="panel">
                <h3>Items that switch price at set times</h3>
                <asp:Button ID="btnToggle" runat="server" Text="Select All" OnClick="btnToggle_Click" />
                <asp:GridView ID="grdPriceSwitch" runat="server" AutoGenerateColumns="false" CssClass="grid" AllowPaging="true" PageSize="20"
                    OnRowDataBound="grdPriceSwitch_RowDataBound" OnRowCommand="grdPriceSwitch_RowCommand" OnRowDeleting="grdPriceSwitch_RowDeleting" OnPageIndexChanging="grdPriceSwitch_PageIndexChanging">
                    <Columns>
                        <asp:BoundField DataField="GroupName" HeaderText="Group" />
                        <asp:TemplateField HeaderText="Select">
                            <ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Inventory id">
                            <ItemTemplate><asp:Label ID="lblInventoryid" runat="server" Text='<%# Eval("Inventoryid") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Barcode">
                            <ItemTemplate><asp:Label ID="lblBarcode" runat="server" Text='<%# Eval("Barcode") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="InventoryName" HeaderText="Name" />
                        <asp:TemplateField HeaderText="Switch to">
                            <ItemTemplate>
                                <asp:Label ID="lblSwitchPrice" runat="server" Text='<%# Eval("SwitchPrice") %>'></asp:Label>
                                <asp:DropDownList ID="cmbPriceswitch" runat="server"></asp:DropDownList>
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="From">
                            <ItemTemplate><asp:TextBox ID="txtT1_StTm" runat="server" Width="60" placeholder="HH:mm" Text='<%# Eval("Start_Tm", "{0:HH:mm}") %>'></asp:TextBox></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="To">
                            <ItemTemplate><asp:TextBox ID="txtT1_EndTm" runat="server" Width="60" placeholder="HH:mm" Text='<%# Eval("End_Tm", "{0:HH:mm}") %>'></asp:TextBox></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Enabled">
                            <ItemTemplate><asp:CheckBox ID="ChoiceCheckBox" runat="server" Checked='<%# Convert.ToString(Eval("IsEnable")) == "1" %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <ItemTemplate>
                                <asp:Button ID="btnEdit" runat="server" Text="Save" CommandName="Select" CommandArgument='<%# Container.DisplayIndex %>' />
                                <asp:Button ID="btnDelete" runat="server" Text="Delete" CommandName="Delete" CommandArgument='<%# Container.DisplayIndex %>' OnClientClick="return confirm('Remove this item from the price switch?');" />
                            </ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <p><asp:Button ID="btnSave" runat="server" Text="Save selected" OnClick="btnSave_Click" /></p>
            </div>
            <asp:Panel ID="Panel8" runat="server" CssClass="panel" Style="display:none">
                <h3 id="Inventoryx">Items not in the price switch <input type="button" value="Close" onclick="this.parentNode.parentNode.style.display='none';" /></h3>
                <asp:DropDownList ID="cmbSearch" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbSearch_SelectedIndexChanged">
                    <asp:ListItem>All</asp:ListItem>
                    <asp:ListItem>Inventory id</asp:ListItem>
                    <asp:ListItem>Barcode</asp:ListItem>
                    <asp:ListItem>Name</asp:ListItem>
                    <asp:ListItem>Description</asp:ListItem>
                    <asp:ListItem>Sale price</asp:ListItem>
                    <asp:ListItem>Category</asp:ListItem>
                    <asp:ListItem>Barcode 2</asp:ListItem>
                    <asp:ListItem>Group 1</asp:ListItem>
                    <asp:ListItem>Group 2</asp:ListItem>
                    <asp:ListItem>Group 3</asp:ListItem>
                    <asp:ListItem>Group 4</asp:ListItem>
                    <asp:ListItem>Group 5</asp:ListItem>
                    <asp:ListItem>----------</asp:ListItem>
                    <asp:ListItem>Takeaway charge</asp:ListItem>
                    <asp:ListItem>Stock code</asp:ListItem>
                </asp:DropDownList>
                <asp:TextBox ID="txtSearchVal" runat="server" OnTextChanged="txtSearchVal_TextChanged"></asp:TextBox>
                <asp:CheckBox ID="chkActiveonly" runat="server" Text="Active only" Checked="true" />
                <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
                <asp:GridView ID="grdInventoryView" runat="server" AutoGenerateColumns="false" CssClass="grid" AllowPaging="true" PageSize="10"
                    AllowSorting="true" OnSorting="OnSorting" OnPageIndexChanging="grdInventoryView_PageIndexChanging" OnSelectedIndexChanged="OnSelectedIndexChanged">
                    <Columns>
                        <asp:TemplateField HeaderText="Id" SortExpression="InventoryID">
                            <ItemTemplate><asp:Label ID="lblInventoryID" runat="server" Text='<%# Eval("InventoryID") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Barcode" SortExpression="BarCode">
                            <ItemTemplate><asp:Label ID="lblBarCode" runat="server" Text='<%# Eval("BarCode") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="InventoryName" HeaderText="Name" SortExpression="InventoryName" />
                        <asp:BoundField DataField="CategoryName" HeaderText="Category" SortExpression="CategoryName" />
                        <asp:BoundField DataField="Price" HeaderText="Price" DataFormatString="{0:N2}" SortExpression="Price" />
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="btnSelect" runat="server" Text="Add" CommandName="Select" /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <asp:GridView ID="GridView1" runat="server" Visible="false"></asp:GridView>
            </asp:Panel>
            <asp:HiddenField ID="hidRInventoryid" runat="server" />
            <asp:HiddenField ID="hidBarcode" runat="server" />
            <asp:HiddenField ID="hidpsid" runat="server" />
            <asp:Panel ID="Panel1" runat="server" CssClass="panel" Style="display:none">
                <h3>Price groups <input type="button" value="Close" onclick="this.parentNode.parentNode.style.display='none';" /></h3>
                Group name <asp:TextBox ID="txtGroupName" runat="server" MaxLength="100"></asp:TextBox>
                <asp:Button ID="btnSaveGroup" runat="server" Text="Add group" OnClick="btnSaveGroup_Click" />
                <asp:Button ID="btnUpdateGroup" runat="server" Text="Update group" OnClick="btnUpdateGroup_Click" />
                <asp:Button ID="btnGroupClear" runat="server" Text="Clear" OnClientClick="clearGroupName();return false;" />
                <asp:GridView ID="grdPriceGroup" runat="server" AutoGenerateColumns="false" CssClass="grid" OnSelectedIndexChanged="grdPriceGroup_SelectedIndexChanged">
                    <Columns>
                        <asp:TemplateField HeaderText="Id">
                            <ItemTemplate><asp:Label ID="lblPSGID" runat="server" Text='<%# Eval("PSGID") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="PSGroupName" HeaderText="Group name" />
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="btnSelectGroup" runat="server" Text="Edit" CommandName="Select" /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </asp:Panel>
            <div id="createSwitchModal" class="panel" style="display:none">
                <h3>Add the item to the price switch <input type="button" value="Close" onclick="HideModal('createSwitchModal');" /></h3>
                Inventory id <asp:TextBox ID="txtPSInventoryid" runat="server" Width="80"></asp:TextBox>
                Barcode <asp:TextBox ID="txtPSBarcode" runat="server" Width="110"></asp:TextBox>
                Group <asp:DropDownList ID="cmbPriceGroupName" runat="server"></asp:DropDownList>
                Switch to <asp:DropDownList ID="cmbPriceList" runat="server">
                    <asp:ListItem>Select Price</asp:ListItem>
                    <asp:ListItem>Price2</asp:ListItem>
                    <asp:ListItem>Price3</asp:ListItem>
                    <asp:ListItem>Price4</asp:ListItem>
                </asp:DropDownList>
                From <asp:TextBox ID="txtT1_StTm" runat="server" Width="60" placeholder="HH:mm"></asp:TextBox>
                <ajaxToolkit:MaskedEditExtender ID="MaskedEditExtender3" runat="server" TargetControlID="txtT1_StTm" Mask="99:99" MaskType="Time" />
                <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator3" runat="server" ControlToValidate="txtT1_StTm" ControlExtender="MaskedEditExtender3"
                    InvalidValueMessage="Enter the time as HH:mm" Display="Dynamic" CssClass="err" ValidationGroup="switch" />
                To <asp:TextBox ID="txtT1_EndTm" runat="server" Width="60" placeholder="HH:mm"></asp:TextBox>
                <ajaxToolkit:MaskedEditExtender ID="MaskedEditExtender4" runat="server" TargetControlID="txtT1_EndTm" Mask="99:99" MaskType="Time" />
                <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator4" runat="server" ControlToValidate="txtT1_EndTm" ControlExtender="MaskedEditExtender4"
                    InvalidValueMessage="Enter the time as HH:mm" Display="Dynamic" CssClass="err" ValidationGroup="switch" />
                <asp:Button ID="btnCreateSwitchPrice" runat="server" Text="Add" OnClick="btnCreateSwitchPrice_Click" ValidationGroup="switch" />
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <script type="text/javascript">
        function ShowModal(id) { document.getElementById(id).style.display = 'block'; }
        function HideModal(id) { document.getElementById(id).style.display = 'none'; }
        function ShowModalInventoryList() { ShowModal('<%= Panel8.ClientID %>'); }
        function ShowGroupModal() { ShowModal('<%= Panel1.ClientID %>'); }
        function ShowCreatePriceswitchModal() { ShowModal('createSwitchModal'); }
        function clearGroupName() { document.getElementById('<%= txtGroupName.ClientID %>').value = ''; }
    </script>
</asp:Content>
