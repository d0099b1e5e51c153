<%@ Page Title="Web Stock Setting" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.WebStockSetting" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Web Stock Setting</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
            </div>
            <div class="panel">
                <h3>Daily web stock of every item</h3>
                <p class="muted">Each day at the preset time the web ordering stock of every item is set back to its preset value.</p>
                Preset value <asp:TextBox ID="txtWebpresetvalue" runat="server" Width="90"></asp:TextBox>
                Preset time <asp:TextBox ID="txtWebPresetTime" runat="server" Width="70" placeholder="HH:mm"></asp:TextBox>
                <ajaxToolkit:MaskedEditExtender ID="MaskedEditExtender5" runat="server" TargetControlID="txtWebPresetTime" Mask="99:99" MaskType="Time" />
                <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator5" runat="server" ControlToValidate="txtWebPresetTime" ControlExtender="MaskedEditExtender5"
                    InvalidValueMessage="Enter the time as HH:mm" Display="Dynamic" CssClass="err" />
                <asp:Button ID="btnUpdate" runat="server" Text="Update all items" OnClick="btnUpdate_Click" />
                <input type="button" value="Find an item" onclick="ShowModalInventoryList();" />
            </div>
            <asp:Panel ID="Panel8" runat="server" CssClass="panel">
                <h3>Web stock preset of the items</h3>
                <asp:GridView ID="grdWebStockSetting" runat="server" AutoGenerateColumns="false" CssClass="grid"
                    OnRowCommand="grdWebStockSetting_RowCommand" OnRowUpdating="grdWebStockSetting_RowUpdating" OnRowDataBound="grdWebStockSetting_RowDataBound">
                    <Columns>
                        <asp:BoundField DataField="WebSTID" HeaderText="No" />
                        <asp:TemplateField HeaderText="Inventory id">
                            <ItemTemplate><asp:Label ID="lblInventoryid" runat="server" Text='<%# Eval("Inventoryid") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Barcode">
                            <ItemTemplate><asp:Label ID="lblBarcode" runat="server" Text='<%# Eval("Barcode") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Preset value">
                            <ItemTemplate><asp:TextBox ID="txtWebPresetValue" runat="server" Width="90" Text='<%# Eval("PreSetValue", "{0:0.###}") %>'></asp:TextBox></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Preset time">
                            <ItemTemplate><asp:TextBox ID="txtPresetTime" runat="server" Width="80" ReadOnly="true" Text='<%# Eval("PresetTime") %>'></asp:TextBox></ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="TriggerDate" HeaderText="Last reset" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="btnRowUpdate" runat="server" Text="Update" CommandName="Update" CommandArgument='<%# Container.DataItemIndex %>' /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <asp:GridView ID="GridView1" runat="server" Visible="false"></asp:GridView>
            </asp:Panel>
            <asp:Panel ID="Panel1" runat="server" CssClass="panel" Style="display:none">
                <h3>Find an item <input type="button" value="Close" onclick="HideModalInventoryList();" /></h3>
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
                            <ItemTemplate><asp:Button ID="btnSelect" runat="server" Text="Show" CommandName="Select" /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <asp:GridView ID="GridView2" runat="server" Visible="false"></asp:GridView>
            </asp:Panel>
            <p><asp:Label ID="lblGreeting" runat="server"></asp:Label></p>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="updatepanel1">
        <ProgressTemplate><span class="muted">Loading...</span></ProgressTemplate>
    </asp:UpdateProgress>
    <script type="text/javascript">
        function ShowModalInventoryList() { document.getElementById('<%= Panel1.ClientID %>').style.display = 'block'; }
        function HideModalInventoryList() { document.getElementById('<%= Panel1.ClientID %>').style.display = 'none'; }
    </script>
</asp:Content>
