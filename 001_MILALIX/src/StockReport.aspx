<%@ Page Title="Stock Report" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.StockReport" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="Scripts/stock.js" type="text/javascript"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Stock Report</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                Report <asp:DropDownList ID="cmbReportType" runat="server">
                    <asp:ListItem Text="STOCK TRANSFER"></asp:ListItem>
                    <asp:ListItem Text="RECEIVE TRANSFER"></asp:ListItem>
                    <asp:ListItem Text="RETURN TRANSFER"></asp:ListItem>
                </asp:DropDownList>
                Branch <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                Other branch <asp:DropDownList ID="cmbSelectBranch" runat="server"></asp:DropDownList>
                Send <asp:DropDownList ID="cmbsendstatus" runat="server">
                    <asp:ListItem Text="ALL"></asp:ListItem>
                    <asp:ListItem Text="SEND"></asp:ListItem>
                    <asp:ListItem Text="NOT SEND"></asp:ListItem>
                </asp:DropDownList>
                <div id="divConfirm" runat="server" style="display:inline">
                    Confirm <asp:DropDownList ID="combostatus" runat="server">
                        <asp:ListItem Text="ALL"></asp:ListItem>
                        <asp:ListItem Text="CONFIRMED"></asp:ListItem>
                        <asp:ListItem Text="NOT CONFIRM"></asp:ListItem>
                    </asp:DropDownList>
                </div>
            </div>
            <div class="panel">
                From <asp:TextBox ID="txtFromDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calexdStockFrom" runat="server" TargetControlID="txtFromDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtToDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calexdStockTo" runat="server" TargetControlID="txtToDt" Format="yyyy-MM-dd" />
                No <input type="text" id="txtTransferNo" size="14" />
                <input type="button" value="Show" onclick="showReport()" />
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <div class="panel"><div id="divHeader"></div></div>
    <div class="panel"><div id="divDetail"></div></div>

    <script type="text/javascript">
        var report = '', fromBranch = '', headers = [];
        function selText(id) { var s = Stock.el(id); return s && s.selectedIndex >= 0 ? s.options[s.selectedIndex].text : ''; }

        // the notes of the report with their cost from the backend, then the lines of the one clicked
        function showReport() {
            report = selText('cmbReportType'); fromBranch = selText('cmbBranches');
            var args = { Reporttype: report, FromBranch: fromBranch, ToBranch: selText('cmbSelectBranch'), ConfirmStatus: selText('combostatus'), SendStatus: selText('cmbsendstatus'),
                FromDate: Stock.val('txtFromDt'), ToDate: Stock.val('txtToDt'), TransferNo: document.getElementById('txtTransferNo').value.trim() };
            Stock.callJson('BranchList').then(function (list) {
                Stock.setBranches(list);
                var db = Stock.dbOf(fromBranch);
                var api = report === 'STOCK TRANSFER' ? 'GET_TransferStockList' : report === 'RECEIVE TRANSFER' ? 'GET_ReceiveStockList' : 'GET_ReturnStockDetailList';
                return Promise.all([Stock.callJson('GetReportHeader', args), db ? Stock.callJson(api, { db: db }) : []]);
            }).then(function (r) {
                headers = r[0] || [];
                var costs = {};
                (r[1] || []).forEach(function (n) {
                    costs[n.TransferID !== undefined && report !== 'RETURN TRANSFER' ? n.TransferID : n.ReturnID] =
                        report === 'STOCK TRANSFER' ? Stock.money(n.TTotal) : report === 'RECEIVE TRANSFER' ? Stock.money(n.AcceptTotal) : n.Details.length + ' line(s)';
                });
                Stock.show('divHeader', '<h3>' + Stock.esc(report) + ' - ' + Stock.esc(fromBranch) + '</h3>' + Stock.table(headers, [
                    ['No', function (h) { return '<a href="#" onclick="showDetail(' + h.TransferID + ');return false;">' + Stock.esc(h.TransferNo) + '</a>'; }],
                    ['Branch', 'BranchFullName'], ['Date', function (h) { return Stock.esc(String(h.TransferDate).substr(0, 10)); }], ['Confirm / return no', 'ConfirmNo'],
                    [report === 'RETURN TRANSFER' ? 'Lines' : 'Cost', function (h) { return Stock.esc(costs[h.TransferID]); }]], 'Nothing in these dates.'));
                Stock.show('divDetail', '');
            }).catch(function (e) { Stock.show('divHeader', Stock.esc(e.message)); });
        }
        function showDetail(id) {
            Stock.callJson('GetReportDetails', { Reporttype: report, FromBranch: fromBranch, TransferID: String(id) }).then(function (rows) {
                Stock.show('divDetail', Stock.table(rows, [['Barcode', 'BarCode'], ['Item', 'Inventoryname'], ['Description', 'Description'], ['Unit', 'Unit'], ['Quantity', 'PackQuantity'],
                    ['Price', function (r) { return Stock.money(r.Price); }], ['Amount', function (r) { return Stock.money(r.Amount); }]]));
            });
        }
    </script>
</asp:Content>
