<%@ Page Title="Stock Return" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.StockReturn" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="Scripts/stock.js" type="text/javascript"></script>
    <script type="text/javascript">
        // the branches the code hands over: [Branchid, BranchName, branchfullname, datapath, branchprefix]
        function loadbranches(list) { Stock.setBranches(list); }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Stock Return</h2>
    <div class="panel">
        <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
        Branch <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
        From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
        <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
        To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
        <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
        <asp:Button ID="btnApplySearch" runat="server" Text="Search" OnClick="btnApplySearch_Click" />
    </div>
    <asp:GridView ID="grdviewReturn" runat="server" CssClass="grid" AutoGenerateColumns="false" EmptyDataText="No returns in these dates.">
        <Columns>
            <asp:TemplateField HeaderText="Return No">
                <ItemTemplate>
                    <asp:HyperLink ID="lnkReturnNo" runat="server" Text='<%# Eval("ReturnNo") %>'
                        NavigateUrl='<%# "ReturnStockTransfer.aspx?ReturnNo=" + HttpUtility.UrlEncode(Convert.ToString(Eval("ReturnNo"))) + "&ToBranch=" + HttpUtility.UrlEncode(Convert.ToString(Eval("BranchName"))) + "&FromBranch=" + HttpUtility.UrlEncode(Convert.ToString(Eval("FBranchName"))) %>'></asp:HyperLink>
                </ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="TransferNo" HeaderText="Transfer No" />
            <asp:BoundField DataField="ConfirmNo" HeaderText="Confirm No" />
            <asp:BoundField DataField="BranchName" HeaderText="Returned By" />
            <asp:BoundField DataField="FBranchName" HeaderText="Returned To" />
            <asp:BoundField DataField="ReturnDate" HeaderText="Return Date" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
            <asp:BoundField DataField="Status" HeaderText="Status" />
        </Columns>
    </asp:GridView>
    <div class="panel">
        <h3>Returned items</h3>
        <div id="divItems"></div>
    </div>
    <script type="text/javascript">
        // the items of the returns listed above, from the backend
        document.addEventListener('DOMContentLoaded', function () {
            var sel = Stock.el('cmbBranches'), db = sel ? Stock.dbOf(sel.options[sel.selectedIndex].text) : '';
            var shown = Array.prototype.map.call(document.querySelectorAll('a[id$="_lnkReturnNo"]'), function (a) { return a.textContent; });
            if (!db || !shown.length) return;
            Stock.callJson('GET_ReturnStockDetailList', { db: db }).then(function (list) {
                var rows = [];
                list.filter(function (r) { return shown.indexOf(r.ReturnNo) >= 0; }).forEach(function (r) {
                    r.Details.forEach(function (d) { rows.push({ ReturnNo: r.ReturnNo, TransferNo: r.TransferNo, Barcode: d.Barcode, ReturnQuantity: d.ReturnQuantity }); });
                });
                Stock.show('divItems', Stock.table(rows, [['Return No', 'ReturnNo'], ['Transfer No', 'TransferNo'], ['Barcode', 'Barcode'], ['Quantity', 'ReturnQuantity']]));
            });
        });
    </script>
</asp:Content>
