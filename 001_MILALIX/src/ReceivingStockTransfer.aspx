<%@ Page Title="Receive Stock Transfer" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.ReceivingStockTransfer" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="Scripts/stock.js" type="text/javascript"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Receive Stock Transfer</h2>
    <asp:UpdatePanel ID="UpdatePanel3" runat="server">
        <ContentTemplate>
            <div class="panel">
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                <span style="display:none"><asp:DropDownList ID="cmbBranches1" runat="server"></asp:DropDownList></span>
                <table>
                    <tr><td>Receiving branch</td><td><asp:Label ID="cmbBranches" runat="server"></asp:Label></td>
                        <td>From branch</td><td><asp:TextBox ID="txtFBranch" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
                    <tr><td>Transfer no</td><td><asp:TextBox ID="txtRefNo" runat="server" ReadOnly="true"></asp:TextBox></td>
                        <td>Transfer date</td><td><asp:TextBox ID="txtTransDate" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
                    <tr><td>Send date</td><td><asp:TextBox ID="txtSendDate" runat="server" ReadOnly="true"></asp:TextBox></td>
                        <td>Confirm no</td><td><asp:TextBox ID="txtConfirm" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
                    <tr><td>Status</td><td><asp:TextBox ID="txtConfirmStatus" runat="server" ReadOnly="true"></asp:TextBox></td>
                        <td>User</td><td><asp:TextBox ID="txtUser" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
                    <tr><td>Notes</td><td colspan="3"><asp:TextBox ID="txtNotes" runat="server" Width="400"></asp:TextBox></td></tr>
                </table>
            </div>
            <div class="panel">
                <asp:GridView ID="grdReceiveDetails" runat="server" CssClass="grid" AutoGenerateColumns="false" EmptyDataText="Open a transfer from Stock Receiving.">
                    <Columns>
                        <asp:TemplateField HeaderText="Barcode"><ItemTemplate><asp:Label ID="lblBarcode" runat="server" Text='<%# Eval("Barcode") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        <asp:BoundField DataField="InventoryName" HeaderText="Item" />
                        <asp:BoundField DataField="Description" HeaderText="Description" />
                        <asp:BoundField DataField="unit" HeaderText="Unit" />
                        <asp:BoundField DataField="PackUnit" HeaderText="Pack" />
                        <asp:TemplateField HeaderText="Sent"><ItemTemplate><asp:TextBox ID="txtReceivedQTY" runat="server" Width="60" ReadOnly="true" Text='<%# Eval("SendQuantity") %>'></asp:TextBox></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Accept"><ItemTemplate><asp:TextBox ID="txtAcceptQTY" runat="server" Width="60" Text='<%# Eval("Accept") %>'></asp:TextBox></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Rejected"><ItemTemplate><asp:TextBox ID="txtRejectedQTY" runat="server" Width="60" ReadOnly="true" Text='<%# Eval("Rejected") %>'></asp:TextBox></ItemTemplate></asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <p>
                    <asp:Button ID="btnReceive" runat="server" Text="Receive" OnClick="btnReceive_Click" OnClientClick="return receiveTransfer(this);" />
                    <asp:Button ID="btnReturn" runat="server" Text="Return note" OnClick="btnReturn_Click" OnClientClick="return openReturn();" />
                    <input type="button" value="Print" onclick="printReceive()" />
                </p>
                <div id="divMsg" class="muted"></div>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <div class="panel">
        <h3>Batches and returns</h3>
        <div id="divInfo"></div>
    </div>
    <div class="panel" id="divPrint" style="display:none"></div>

    <script type="text/javascript">
        var toDb = '<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(Session["DB"])) %>';
        var receiveId = '<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(Session["TransferID"])) %>';
        var receiving = false;

        function note() { return Stock.callJson('GET_ReceiveStockByReceiveID', { db: toDb, receiveid: parseInt(receiveId, 10) }); }
        function branchOf(id) { return Stock.callJson('GetBranchFullName', { DB: toDb, BranchID: String(id) }).then(function (r) { return r[0] || {}; }); }
        function gridLines() {
            return Array.prototype.map.call(document.querySelectorAll('span[id$="_lblBarcode"]'), function (s) {
                var row = s.closest('tr');
                return { barcode: s.textContent, sent: Stock.num(row.querySelector('input[id$="_txtReceivedQTY"]').value), accept: Stock.num(row.querySelector('input[id$="_txtAcceptQTY"]').value) };
            });
        }

        // Receive: the accepted quantity of each line taken from the batches that came with it; those batches go into this
        // branch's ledger, the rest is marked returned at the sender and booked back into its ledger; then the page confirms.
        function receiveTransfer(btn) {
            if (receiving || !receiveId) return true;
            var r, from, accepted = [], rejected = [];
            Stock.show('divMsg', 'Receiving the batches...');
            note().then(function (n) { r = n; return branchOf(r.FromBranchID); })
                .then(function (b) {
                    from = b;
                    gridLines().forEach(function (l) {
                        var left = l.accept;
                        r.Costs.filter(function (c) { return c.Barcode === l.barcode; }).forEach(function (c) {
                            var a = Math.max(0, Math.min(left, Stock.num(c.Qty)));
                            left -= a;
                            accepted.push({ cost: c, qty: a });
                            if (Stock.num(c.Qty) - a > 0) rejected.push({ Barcode: c.Barcode, BatchID: c.BatchID, RejectedQty: Stock.num(c.Qty) - a, Qty: Stock.num(c.Qty) - a, UnitCost: c.UnitCost });
                        });
                    });
                    return Stock.callJson('PUT_ReceiveStockDetailedCost', { jsondata: JSON.stringify({ dbname: toDb, ReceiveID: receiveId, Details: accepted.map(function (a) { return { ReceiveCostID: a.cost.ReceiveCostID, AcceptedQty: a.qty }; }) }) });
                })
                .then(function () {
                    var rows = accepted.filter(function (a) { return a.qty > 0; }).map(function (a) {
                        return { inventoryid: a.cost.InventoryID, batchid: a.cost.BatchID, inqty: a.qty, outqty: 0, unitcost: a.cost.UnitCost, notes: 'TrS Stock In', refno: r.TransferNo };
                    });
                    return Stock.callJson('POST_InventoryCostAverageDetail', { db: toDb, jsondata: JSON.stringify(rows) });
                })
                .then(function () { return Stock.callJson('PUT_ReceiveStock', { jsondata: JSON.stringify({ dbname: toDb, ReceiveID: receiveId }) }); })
                .then(function () { return Stock.callJson('PUT_TransferStockDetailedCost', { jsondata: JSON.stringify({ dbname: from.BranchName, TransferID: r.TransferID, Details: rejected }) }); })
                .then(function () { return Stock.callJson('PUT_TransferStock', { jsondata: JSON.stringify({ dbname: from.BranchName, TransferID: r.TransferID }) }); })
                .then(function () { return rejected.length ? Stock.callJson('POST_ReturnStock', { db: from.BranchName, jsondata: JSON.stringify({ TransferNo: r.TransferNo, Details: rejected }) }) : null; })
                .then(function () { receiving = true; btn.click(); })
                .catch(function (e) { Stock.show('divMsg', Stock.esc(e.message || e)); });
            return false;
        }

        // the return note of this transfer (kept by the sender), when there is one
        function openReturn() {
            if (!receiveId) return true;
            note().then(function (r) {
                return branchOf(r.FromBranchID).then(function (from) {
                    return Stock.callJson('GET_ReturnStockDetailList', { db: from.BranchName }).then(function (list) {
                        var ret = list.filter(function (x) { return x.TransferNo === r.TransferNo; })[0];
                        if (!ret) { Stock.show('divMsg', 'Nothing of this transfer was returned.'); return; }
                        location.href = 'ReturnStockTransfer.aspx?ReturnNo=' + encodeURIComponent(ret.ReturnNo) + '&ToBranch=' + encodeURIComponent(Stock.val('cmbBranches')) + '&FromBranch=' + encodeURIComponent(from.BranchFullName);
                    });
                });
            });
            return false;
        }

        // after receiving: this branch's batches from the transfer, its accepted cost and what went back
        function loadInfo() {
            if (!receiveId) return;
            note().then(function (r) {
                var h = '<p>Accepted cost ' + Stock.money(r.AcceptTotal) + '</p>' + Stock.table(r.Costs, [['Barcode', 'Barcode'], ['Batch', 'BatchID'], ['Sent', 'Qty'], ['Unit cost', 'UnitCost'], ['Accepted', 'AcceptedQty']], 'No batch details came with this transfer.');
                Promise.all([Stock.callJson('GET_ReceiveStockList', { db: toDb }), Stock.callJson('GET_InventoryCostAverageDetail', { db: toDb }), branchOf(r.FromBranchID)]).then(function (x) {
                    var mine = x[0].filter(function (n) { return n.TransferNo === r.TransferNo; })[0];
                    var booked = x[1].filter(function (l) { return l.refno === r.TransferNo; });
                    h += '<h4>In this branch\'s ledger</h4>' + Stock.table(booked, [['Item', 'inventoryid'], ['Batch', 'batchid'], ['In', 'inqty'], ['Unit cost', 'unitcost'], ['Date', 'stockdate'], ['Notes', 'notes']], mine && mine.ConfirmFlag == 1 ? 'Nothing booked.' : 'Not received yet.');
                    return Stock.callJson('GET_ReturnStockDetailList', { db: x[2].BranchName }).then(function (list) {
                        var ret = list.filter(function (n) { return n.TransferNo === r.TransferNo; })[0];
                        if (ret) h += '<h4>Returned to ' + Stock.esc(x[2].BranchFullName) + ' on ' + Stock.esc(ret.ReturnNo) + '</h4>' + Stock.table(ret.Details, [['Barcode', 'Barcode'], ['Quantity', 'ReturnQuantity']]);
                        Stock.show('divInfo', h);
                    });
                });
            });
        }

        function printReceive() {
            if (!receiveId) return;
            Promise.all([Stock.callJson('GetReceivingHeader', { DB: toDb, TransferID: receiveId }), Stock.callJson('GetReceivingDetail', { DB: toDb, TransferID: receiveId })]).then(function (r) {
                var h = r[0][0], lines = r[1];
                return branchOf(h.FromBranchID).then(function (from) {
                    var p = document.getElementById('divPrint');
                    p.innerHTML = '<h3>Receive ' + Stock.esc(h.TransferNo) + ' (' + Stock.esc(h.ConfirmNo) + ')</h3><p>From ' + Stock.esc(from.BranchFullName) + ' to ' + Stock.esc(Stock.val('cmbBranches')) + '. ' + Stock.esc(h.TNotes) + '</p>' +
                        Stock.table(lines, [['Barcode', 'Barcode'], ['Item', 'InventoryName'], ['Description', 'Description'], ['Unit', 'Unit'], ['Delivered', 'DeliveryQuantity'], ['Accepted', 'AcceptQuantity'], ['Rejected', 'RejectQuantity']]) +
                        '<p><input type="button" value="Print" onclick="window.print()" /></p>';
                    p.style.display = 'block';
                    p.scrollIntoView();
                });
            });
        }
        document.addEventListener('DOMContentLoaded', loadInfo);
    </script>
</asp:Content>
