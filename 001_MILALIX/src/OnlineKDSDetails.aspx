<%@ Page Title="Online KDS Details" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.OnlineKDSDetails" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Online Order Details</h2>
    <div class="panel">
        <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
        Branch <asp:DropDownList ID="cmbBranches" runat="server" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
        <a href="OnlineKDS.aspx">Back to orders</a>
    </div>
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <div class="panel">
                <asp:Label ID="Label4" runat="server" Text="Order No:"></asp:Label> <asp:Label ID="lblHTransNO" runat="server"></asp:Label> &nbsp;
                <asp:Label ID="Label6" runat="server" Text="Order Date:"></asp:Label> <asp:Label ID="lblOrderDate" runat="server"></asp:Label> &nbsp;
                <asp:Label ID="Label7" runat="server" Text="Payment:"></asp:Label> <asp:Label ID="lblPaymentType" runat="server"></asp:Label> &nbsp;
                <asp:Label ID="Label9" runat="server" Text="Paid on:"></asp:Label> <asp:Label ID="lblPaymentDate" runat="server"></asp:Label>
                <asp:HiddenField ID="hidTransid" runat="server" />
                <asp:HiddenField ID="hidUserid" runat="server" />
            </div>
            <div class="panel">
                <b>Customer:</b> <asp:Label ID="lblCustomerName" runat="server"></asp:Label> &nbsp;
                <b>Mobile:</b> <asp:Label ID="lblCustMobile" runat="server"></asp:Label><br />
                <asp:Label ID="lblAddress1" runat="server"></asp:Label><br />
                <asp:Label ID="lblAddress2" runat="server"></asp:Label>
            </div>
            <asp:DataList ID="dtOLOrderView" runat="server" CssClass="grid" OnItemDataBound="dtOLOrderView_ItemDataBound">
                <HeaderTemplate>Items</HeaderTemplate>
                <ItemTemplate>
                    <asp:Label ID="lblTransid" runat="server" Text='<%# Eval("Transid") %>' Visible="false"></asp:Label>
                    <asp:Label ID="lblItemID" runat="server" Text='<%# Eval("ItemID") %>' Visible="false"></asp:Label>
                    <span class="itemname"><%# Eval("Name") %></span> x <%# Eval("Qty", "{0:0.##}") %> @ <%# Eval("Price", "{0:0.00}") %> = <%# Eval("Amount", "{0:0.00}") %>
                    <asp:DataList ID="dlCondiments" runat="server">
                        <ItemTemplate><span class="muted">+ <%# Eval("Condimentname") %></span></ItemTemplate>
                    </asp:DataList>
                </ItemTemplate>
            </asp:DataList>
            <div class="panel">
                Items <asp:Label ID="lblQtyDL" runat="server"></asp:Label> &nbsp; Sub total <asp:Label ID="lblSubTotalDL" runat="server"></asp:Label><br />
                <asp:Label ID="Label2" runat="server" Text="Quantity:"></asp:Label> <asp:Label ID="lblTQTY" runat="server"></asp:Label><br />
                <asp:Label ID="Label1" runat="server" Text="Sub total:"></asp:Label> <asp:Label ID="lblSubtotal" runat="server"></asp:Label><br />
                <asp:Label ID="Label3" runat="server" Text="GST:"></asp:Label> <asp:Label ID="lblGST" runat="server"></asp:Label><br />
                <asp:Label ID="Label5" runat="server" Text="Total:"></asp:Label> <asp:Label ID="lblTOTAL" runat="server"></asp:Label>
            </div>
            <asp:Button ID="btnCofirm" runat="server" Text="Order Prepared" OnClick="btnCofirm_Click" />
            <asp:Button ID="btnCancel" runat="server" Text="Cancel Order" OnClick="btnCancel_Click" OnClientClick="return confirm('Cancel this order?');" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
