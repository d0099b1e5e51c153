<%@ Page Language="C#" AutoEventWireup="true" Inherits="MILALIX.StockTransferReports" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>MILALIX - Stock Transfer Reports</title>
    <link href="Styles/site.css" rel="stylesheet" type="text/css" />
    <script src="Scripts/stock.js" type="text/javascript"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div class="content">
            <h2>Stock Transfer Reports</h2>
            <p><a href="Stocktransfer.aspx">Stock Transfer</a> | <a href="StockReport.aspx">Stock Report</a></p>
            <div class="panel">
                Day <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                <input type="button" value="Show" onclick="showDay()" />
            </div>
            <div class="panel"><div id="divDay"></div></div>
        </div>
    </form>
    <script type="text/javascript">
        // the transfers, receipts and returns of every branch on one day (the Stock Report's methods, branch by branch)
        function showDay() {
            var day = Stock.val('txtStartDt');
            if (!day) { Stock.show('divDay', 'Enter a day.'); return; }
            Stock.callJson('BranchList', {}, 'StockReport.aspx').then(function (branches) {
                var asks = [];
                branches.forEach(function (b) {
                    ['STOCK TRANSFER', 'RECEIVE TRANSFER', 'RETURN TRANSFER'].forEach(function (type) {
                        asks.push(Stock.callJson('GetReportHeader', { Reporttype: type, FromBranch: b[2], ToBranch: 'ALL', ConfirmStatus: 'ALL', SendStatus: 'ALL', FromDate: day, ToDate: day, TransferNo: '' }, 'StockReport.aspx')
                            .then(function (rows) { return (rows || []).map(function (r) { r.Type = type; r.Branch = b[2]; return r; }); }));
                    });
                });
                return Promise.all(asks);
            }).then(function (lists) {
                var rows = [].concat.apply([], lists);
                Stock.show('divDay', Stock.table(rows, [['Branch', 'Branch'], ['Report', 'Type'], ['No', 'TransferNo'], ['Other branch', 'BranchFullName'], ['Confirm / return no', 'ConfirmNo']], 'Nothing on ' + day + '.'));
            }).catch(function (e) { Stock.show('divDay', Stock.esc(e.message)); });
        }
    </script>
</body>
</html>
