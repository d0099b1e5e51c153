<%@ Page Title="Sales" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.Sales" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Sales</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <asp:Label ID="lblGreeting" runat="server"></asp:Label>
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                Branch <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                <asp:Button ID="btnGetReports" runat="server" Text="Get Reports" OnClick="btnGetReports_Click" Visible="false" />
            </div>
            <div class="panel">
                <a href="SalesInvoice.aspx">Sales Invoice</a> &nbsp; <a href="SalesInvoiceList.aspx">Sales Invoice List</a>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
