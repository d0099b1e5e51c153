<%@ Page Title="Dashboard" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.Dashboard" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Sales Dashboard</h2>
    <div class="panel">
        <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
        <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbsel_SelectedIndexChanged"></asp:DropDownList>
        From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
        To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
        <asp:Button ID="btnGetReports" runat="server" Text="Get Report" OnClick="btnGetReports_Click" />
    </div>
    <p><asp:Label ID="lblMsgTotalSelection" runat="server"></asp:Label></p>
    <asp:DataList ID="dtDashboardList" runat="server" RepeatColumns="3" RepeatDirection="Horizontal" CssClass="cards">
        <ItemTemplate>
            <div class="card">
                <div class="card-title"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("cd_BranchName"))) %>
                    <span class="muted">(<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Branch"))) %>)</span></div>
                <div>Sale in selected dates: <b><%# Eval("TotalCurrentSale", "{0:N2}") %></b></div>
                <div>Sale this month: <b><%# Eval("TotalMonthlySale", "{0:N2}") %></b></div>
                <div class="muted">Last transaction: <%# HttpUtility.HtmlEncode(Convert.ToString(Eval("LastUpdatedTM"))) %></div>
            </div>
        </ItemTemplate>
    </asp:DataList>
    <div id="chart_div" class="chart"></div>
    <asp:Literal ID="lt" runat="server"></asp:Literal>
</asp:Content>
