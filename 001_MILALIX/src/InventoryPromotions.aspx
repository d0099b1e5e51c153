<%@ Page Title="Inventory Promotions" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.InventoryPromotions" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <link href="Styles/condiments.css" rel="stylesheet" type="text/css" />
    <script src="Scripts/condiments.js" type="text/javascript"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Inventory Promotions</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel row">
                <label>Branch</label>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                <asp:Label ID="lblSelctedBranchCaption1" runat="server" CssClass="muted"></asp:Label>
                <asp:Label ID="lblGreeting" runat="server" CssClass="muted"></asp:Label>
            </div>
            <div class="tabs">
                <ul class="nav">
                    <li><a href="#" class="nav-link active" onclick="return showTab(this);">Promotion</a></li>
                    <li><a href="#" class="nav-link" onclick="return showTab(this);">Lists</a></li>
                    <li><a id="sLinkedbarcode" runat="server" href="#" class="nav-link" onclick="return showTab(this);">Linked barcodes</a></li>
                </ul>
                <div class="panel">
                    <asp:Panel ID="home" runat="server" class="tab-pane fade show active">
                        <asp:HiddenField ID="HidMixmatchid" runat="server" />
                        <div class="row"><label>Promotion name</label><asp:TextBox ID="txtProName" runat="server" MaxLength="100"></asp:TextBox>
                            <label>Description</label><asp:TextBox ID="txtProDescription" runat="server" MaxLength="200"></asp:TextBox></div>
                        <div class="row">
                            <asp:CheckBox ID="chkEver" runat="server" Text="Always" AutoPostBack="true" OnCheckedChanged="chkEver_CheckedChanged" Checked="true" />
                            <asp:CheckBox ID="chkdatetime" runat="server" Text="Date and time" AutoPostBack="true" OnCheckedChanged="chkdatetime_CheckedChanged" />
                            <asp:CheckBox ID="chkTime" runat="server" Text="Time of day" AutoPostBack="true" OnCheckedChanged="chkTime_CheckedChanged" />
                            <asp:CheckBox ID="chkActive" runat="server" Text="Active" Checked="true" />
                            <asp:CheckBox ID="chkMix" runat="server" Text="Mixed items" />
                        </div>
                        <div id="Ds1" runat="server" class="row">
                            <label>From date</label><asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                            <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                            <label>To date</label><asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                            <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                        </div>
                        <div id="ds2" runat="server" class="row">
                            <label>From time</label><asp:DropDownList ID="cmbHours" runat="server"></asp:DropDownList>:<asp:DropDownList ID="cmbMinutes" runat="server"></asp:DropDownList>
                            <label>To time</label><asp:DropDownList ID="cmbHours1" runat="server"></asp:DropDownList>:<asp:DropDownList ID="CmbMinutes1" runat="server"></asp:DropDownList>
                        </div>
                        <div class="row">
                            <asp:CheckBox ID="chkPercentage" runat="server" Text="Percentage" AutoPostBack="true" OnCheckedChanged="chkPercentage_CheckedChanged" Checked="true" />
                            <asp:CheckBox ID="chkPackageAmount" runat="server" Text="Package amount" AutoPostBack="true" OnCheckedChanged="chkPackageAmount_CheckedChanged" />
                            <asp:CheckBox ID="chkSellingPrice" runat="server" Text="Selling price" AutoPostBack="true" OnCheckedChanged="chkSellingPrice_CheckedChanged" />
                        </div>
                        <table class="grid">
                            <tr><th><asp:Label ID="lblLableValue1" runat="server" Text="QTY ( > = )"></asp:Label></th><th><asp:Label ID="lblLableValue2" runat="server" Text="DISC(%)"></asp:Label></th></tr>
                            <tr><td><asp:TextBox ID="txtQty1" runat="server"></asp:TextBox></td><td><asp:TextBox ID="txtAmtorPercentage1" runat="server"></asp:TextBox></td></tr>
                            <tr><td><asp:TextBox ID="txtQty2" runat="server"></asp:TextBox></td><td><asp:TextBox ID="txtAmtorPercentage2" runat="server"></asp:TextBox></td></tr>
                            <tr><td><asp:TextBox ID="txtQty3" runat="server"></asp:TextBox></td><td><asp:TextBox ID="txtAmtorPercentage3" runat="server"></asp:TextBox></td></tr>
                            <tr><td><asp:TextBox ID="txtQty4" runat="server"></asp:TextBox></td><td><asp:TextBox ID="txtAmtorPercentage4" runat="server"></asp:TextBox></td></tr>
                            <tr><td><asp:TextBox ID="txtQty5" runat="server"></asp:TextBox></td><td><asp:TextBox ID="txtAmtorPercentage5" runat="server"></asp:TextBox></td></tr>
                        </table>
                        <div class="row"><asp:CheckBox ID="chkNodiscQty" runat="server" Visible="false" /><asp:Label ID="lblNoDiscountLable" runat="server" Visible="false"></asp:Label></div>
                        <asp:Button ID="btnSave" runat="server" Text="Save promotion" OnClick="btnSave_Click" />
                        <asp:Button ID="btnUpdate1" runat="server" Text="Update promotion" OnClick="btnUpdate1_Click" Visible="false" />
                    </asp:Panel>
                    <asp:Panel ID="profile" runat="server" class="tab-pane fade">
                        <p>Pick a promotion from the promotion list, then link items to it from the item list.</p>
                        <input type="button" value="Promotion list" onclick="ShowModalPromotionList();" />
                        <input type="button" value="Item list" onclick="ShowModalItemList();" />
                    </asp:Panel>
                    <asp:Panel ID="Linkedbarcode" runat="server" class="tab-pane fade">
                        <asp:GridView ID="GrdDblinked" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowCommand="GrdDblinked_RowCommand" EmptyDataText="No linked barcodes.">
                            <Columns>
                                <asp:BoundField DataField="Barcode" HeaderText="Barcode" />
                                <asp:BoundField DataField="Description" HeaderText="Description" />
                                <asp:BoundField DataField="MixMatchID" HeaderText="Promotion" />
                                <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkDeletePromo" runat="server" CommandName="DeletePromo" CommandArgument='<%# Eval("Barcode") %>' Text="Remove"></asp:LinkButton></ItemTemplate></asp:TemplateField>
                            </Columns>
                        </asp:GridView>
                    </asp:Panel>
                </div>
            </div>
            <div id="ModalPromotionList" class="modal">
                <input type="button" class="close" value="Close" onclick="return closeModal('ModalPromotionList');" />
                <h3>Promotions</h3>
                <div class="row">
                    <asp:TextBox ID="txtInputPromotion" runat="server"></asp:TextBox>
                    <asp:CheckBox ID="chkRActive" runat="server" Text="Active" Checked="true" />
                    <asp:Button ID="btnApplySearchPromotion" runat="server" Text="Search" OnClick="btnApplySearchPromotion_Click1" />
                </div>
                <asp:Panel ID="Panel1" runat="server">
                    <asp:GridView ID="GrdPromo" runat="server" AutoGenerateColumns="false" CssClass="grid" OnSelectedIndexChanged="GrdPromo_SelectedIndexChanged" OnRowCommand="GrdPromo_RowCommand">
                        <Columns>
                            <asp:ButtonField CommandName="Select" Text="Select" />
                            <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblMixMatchID" runat="server" Text='<%# Eval("MixMatchID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:BoundField DataField="Name" HeaderText="Name" />
                            <asp:BoundField DataField="Description" HeaderText="Description" />
                            <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" CommandArgument='<%# Eval("MixMatchID") %>' Text="Delete" OnClientClick="return confirm('Delete this promotion?');"></asp:LinkButton></ItemTemplate></asp:TemplateField>
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="updatepanel2" runat="server">
        <ContentTemplate>
            <div id="ModalItemList" class="modal">
                <input type="button" class="close" value="Close" onclick="return closeModal('ModalItemList');" />
                <h3><asp:Label ID="Label2" runat="server" Text="Items without a promotion"></asp:Label></h3>
                <div class="row">
                    <asp:DropDownList ID="cmbSearch" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbSearch_SelectedIndexChanged">
                        <asp:ListItem>Select</asp:ListItem><asp:ListItem>All</asp:ListItem><asp:ListItem>Inventory ID</asp:ListItem><asp:ListItem>Barcode</asp:ListItem>
                        <asp:ListItem>Name</asp:ListItem><asp:ListItem>Description</asp:ListItem><asp:ListItem>Category</asp:ListItem><asp:ListItem>Stock code</asp:ListItem>
                    </asp:DropDownList>
                    <asp:TextBox ID="txtSearchVal" runat="server"></asp:TextBox>
                    <asp:DropDownList ID="cmbCategory" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbCategory_SelectedIndexChanged" Enabled="false"></asp:DropDownList>
                    <asp:Button ID="btnSearchbyVal" runat="server" Text="Search" OnClick="btnSearchbyVal_Click" />
                </div>
                <asp:GridView ID="GrdInventory" runat="server" AutoGenerateColumns="false" CssClass="grid" AllowPaging="true" PageSize="20" OnPageIndexChanging="GrdInventory_PageIndexChanging">
                    <Columns>
                        <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblInventoryID" runat="server" Text='<%# Eval("InventoryID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Barcode"><ItemTemplate><asp:Label ID="lblBarCode" runat="server" Text='<%# Eval("BarCode") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        <asp:BoundField DataField="InventoryName" HeaderText="Name" />
                        <asp:BoundField DataField="CategoryName" HeaderText="Category" />
                        <asp:TemplateField HeaderText="Price"><ItemTemplate><asp:Label ID="lblPrice" runat="server" Text='<%# Eval("Price", "{0:0.00}") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <asp:Button ID="btnLink" runat="server" Text="Link to promotion" OnClick="btnLink_Click" />
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
