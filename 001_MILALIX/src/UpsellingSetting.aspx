<%@ Page Title="Upselling Setting" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.UpsellingSetting" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <link href="Styles/condiments.css" rel="stylesheet" type="text/css" />
    <script src="Scripts/condiments.js" type="text/javascript"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Upselling Setting</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel row">
                <label>Branch</label>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                <input type="button" value="Add promo items" onclick="ShowModalItemList();" />
                <span style="display:none">
                    <asp:TextBox ID="txtStartDt" runat="server"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                    <asp:TextBox ID="txtEndDt" runat="server"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                    <asp:Button ID="btnGetReports" runat="server" Text="Get" OnClick="btnGetReports_Click" Visible="false" />
                </span>
            </div>
            <div class="panel">
                <h3>Promo items shown in web ordering</h3>
                <asp:Panel ID="Panel1" runat="server">
                    <asp:GridView ID="grdPromotionPositioning" runat="server" AutoGenerateColumns="false" CssClass="grid"
                        OnRowCommand="grdPromotionPositioning_RowCommand" OnRowDataBound="grdPromotionPositioning_RowDataBound" EmptyDataText="No promo items.">
                        <Columns>
                            <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblID" runat="server" Text='<%# Eval("ID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Barcode"><ItemTemplate><asp:Label ID="lblBarcode" runat="server" Text='<%# Eval("Barcode") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Name"><ItemTemplate><asp:Label ID="lblName" runat="server" Text='<%# Eval("Name") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Description"><ItemTemplate><asp:Label ID="lblDescription" runat="server" Text='<%# Eval("Description") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Main position"><ItemTemplate><asp:TextBox ID="txtMainPosition" runat="server" Text='<%# Eval("MainPosition") %>'></asp:TextBox></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Sub position"><ItemTemplate><asp:TextBox ID="txtSubPosition" runat="server" Text='<%# Eval("SubPosition") %>'></asp:TextBox></ItemTemplate></asp:TemplateField>
                            <asp:ButtonField CommandName="UpdatePosition" Text="Update" />
                            <asp:ButtonField CommandName="Removeitem" Text="Remove" />
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
            </div>
            <div id="ModalItemList" class="modal">
                <input type="button" class="close" value="Close" onclick="return closeModal('ModalItemList');" />
                <h3>Items</h3>
                <div class="row">
                    <asp:DropDownList ID="cmbSearchType" runat="server">
                        <asp:ListItem>All</asp:ListItem><asp:ListItem>Barcode</asp:ListItem><asp:ListItem>Name</asp:ListItem><asp:ListItem>Description</asp:ListItem>
                    </asp:DropDownList>
                    <asp:TextBox ID="txtInput" runat="server"></asp:TextBox>
                    <asp:Button ID="btnSearchItem" runat="server" Text="Search" OnClick="btnApplySearch_Click" />
                </div>
                <asp:Panel ID="Panel2" runat="server">
                    <asp:GridView ID="grdItemList" runat="server" AutoGenerateColumns="false" CssClass="grid">
                        <Columns>
                            <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblInventoryID" runat="server" Text='<%# Eval("InventoryID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Barcode"><ItemTemplate><asp:Label ID="lblBarCode" runat="server" Text='<%# Eval("Barcode") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Name"><ItemTemplate><asp:Label ID="lblName" runat="server" Text='<%# Eval("Name") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Description"><ItemTemplate><asp:Label ID="lblDescription" runat="server" Text='<%# Eval("Description") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
                <asp:Button ID="btnAddPromoItem" runat="server" Text="Add as promo items" OnClick="btnAddPromoItem_Click" />
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
