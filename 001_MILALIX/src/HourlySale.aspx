<%@ Page Title="Hourly Sale" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.HourlySale" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Hourly Sale</h2>
    <div class="panel">
        <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
        <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
        From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
        To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
        <asp:Button ID="btnGetReports" runat="server" Text="Get Report" OnClick="btnGetReports_Click" />
        <asp:Button ID="btnExcel" runat="server" Text="Export to Excel" OnClick="btnExcel_Click" />
    </div>
    <div id="idGenReport" runat="server"><asp:Label ID="lblMsgTotalSelection" runat="server"></asp:Label></div>
    <asp:Literal ID="FCLiteral1" runat="server"></asp:Literal>
    <div id="chart_div" class="chart"></div>
    <asp:Literal ID="lt" runat="server"></asp:Literal>
    <div id="idHourly" runat="server"><asp:Label ID="Label1" runat="server"></asp:Label></div>
    <asp:GridView ID="GridView1" runat="server" CssClass="grid" AutoGenerateColumns="false" EnableViewState="false"
        OnDataBound="OnDataBound" OnRowCreated="GridView1_RowCreated" EmptyDataText="No sales in these dates.">
        <Columns>
            <asp:BoundField DataField="Hour" HeaderText="Hour" />
            <asp:BoundField DataField="BarCode" HeaderText="Barcode" />
            <asp:BoundField DataField="Name" HeaderText="Name" />
            <asp:BoundField DataField="InventoryDesc" HeaderText="Description" />
            <asp:BoundField DataField="Qty" HeaderText="Qty" />
            <asp:BoundField DataField="Disamt" HeaderText="Discount" />
            <asp:BoundField DataField="Amount" HeaderText="Amount" />
        </Columns>
    </asp:GridView>
</asp:Content>
