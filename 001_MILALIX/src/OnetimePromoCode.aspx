<%@ Page Title="One-time Promo Code" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.OneTimePromocode" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <link href="Styles/condiments.css" rel="stylesheet" type="text/css" />
    <script src="Scripts/condiments.js" type="text/javascript"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>One-time Promo Code</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel row">
                <label>Branch</label>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                <input type="button" value="Promo code list" onclick="ShowModalPromotionList();" />
            </div>
            <div class="panel">
                <asp:HiddenField ID="hidvaluePromoid" runat="server" />
                <div class="row"><label>Promo name</label><asp:TextBox ID="txtPromocodeName" runat="server" MaxLength="100"></asp:TextBox></div>
                <div class="row"><label>Promo code</label><asp:TextBox ID="txtPromoCode" runat="server" MaxLength="50" AutoPostBack="true" OnTextChanged="txtPromoCode_TextChanged"></asp:TextBox>
                    <asp:RegularExpressionValidator ID="Regex2" runat="server" ControlToValidate="txtPromoCode" ValidationExpression="^[A-Za-z0-9]{3,50}$" ValidationGroup="promo"
                        ErrorMessage="Promo code: 3 to 50 letters or digits" Display="Dynamic" CssClass="err"></asp:RegularExpressionValidator></div>
                <div class="row"><label>Flat discount</label><asp:TextBox ID="txtPromoValue" runat="server"></asp:TextBox><asp:Label ID="lblperSynmbol" runat="server" Text="%"></asp:Label>
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtPromoValue" ValidationGroup="promo" ErrorMessage="Enter the discount" Display="Dynamic" CssClass="err"></asp:RequiredFieldValidator></div>
                <div style="display:none">
                    <asp:TextBox ID="txtPromoStartDt" runat="server"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtPromoStartDt" Format="yyyy-MM-dd" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtPromoStartDt" ValidationGroup="promo" ErrorMessage="Enter the start date" Display="Dynamic"></asp:RequiredFieldValidator>
                    <asp:TextBox ID="txtPromoEnddt" runat="server"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtPromoEnddt" Format="yyyy-MM-dd" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="txtPromoEnddt" ValidationGroup="promo" ErrorMessage="Enter the end date" Display="Dynamic"></asp:RequiredFieldValidator>
                </div>
                <asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" ValidationGroup="promo" />
                <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" ValidationGroup="promo" />
                <asp:Label ID="lblGreeting" runat="server" CssClass="muted"></asp:Label>
            </div>
            <div id="ModalPromotionList" class="modal">
                <input type="button" class="close" value="Close" onclick="return closeModal('ModalPromotionList');" />
                <h3>One-time promo codes</h3>
                <div class="row">
                    <label>Name</label><asp:TextBox ID="txtInputPromocodeName" runat="server"></asp:TextBox>
                    <asp:Button ID="btnSearchPromocode" runat="server" Text="Search" OnClick="btnSearchPromocode_Click" CausesValidation="false" />
                    <asp:Button ID="btnClear" runat="server" Text="Clear" OnClick="btnClear_Click" CausesValidation="false" />
                </div>
                <asp:Panel ID="Panel9" runat="server">
                    <asp:GridView ID="GrdPromoCode" runat="server" AutoGenerateColumns="false" CssClass="grid" OnSelectedIndexChanged="OnSelectedIndexChanged" OnRowCommand="GrdPromoCode_RowCommand" EmptyDataText="No promo codes.">
                        <Columns>
                            <asp:ButtonField CommandName="Select" Text="Select" CausesValidation="false" />
                            <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblPromoid" runat="server" Text='<%# Eval("Promoid") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:BoundField DataField="PromoName" HeaderText="Name" />
                            <asp:BoundField DataField="Promocode" HeaderText="Code" />
                            <asp:BoundField DataField="FlatPercentage" HeaderText="Discount %" />
                            <asp:BoundField DataField="createdDate" HeaderText="Created" />
                            <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkDelete" runat="server" CommandName="DeletePromo" CommandArgument='<%# Eval("Promoid") %>' Text="Delete" CausesValidation="false" OnClientClick="return confirm('Delete this promo code?');"></asp:LinkButton></ItemTemplate></asp:TemplateField>
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
