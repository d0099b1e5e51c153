<%@ Page Title="Sales Invoice" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.SalesInvoice" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Sales Invoice</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                Branch <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                <asp:Button ID="btnGetReports" runat="server" Text="Get Reports" OnClick="btnGetReports_Click" Visible="false" />
                <a href="SalesInvoiceList.aspx">Invoice list</a>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>

    <div class="panel">
        <div class="muted" id="siLast"></div>
        <h3 id="siTitle">New invoice</h3>
        <input type="hidden" id="siTransID" value="" />
        <div class="field">Date <input type="text" id="siDate" placeholder="yyyy-mm-dd" maxlength="10" />
            Customer <input type="text" id="siCustomer" list="siCustomers" /><datalist id="siCustomers"></datalist></div>
        <div class="field">
            Category <select id="siCategory" onchange="siFillItems()"></select>
            Item <select id="siItem" onchange="siItemChosen()"></select>
            Qty <input type="text" id="siQty" value="1" size="5" />
            Price <input type="text" id="siPrice" size="7" />
            Tax <select id="siTax"></select>
            <input type="button" value="Add line" onclick="siAddLine()" />
            <span class="muted" id="siItemInfo"></span>
        </div>
        <div id="siLines"></div>
        <div class="field">
            Payment <select id="siPayType"></select> Amount <input type="text" id="siPayAmount" size="8" />
            <input type="button" value="Add payment" onclick="siAddPayment()" />
        </div>
        <div id="siPayments"></div>
        <div class="field">
            <input type="button" id="siSave" value="Save invoice" onclick="siSave()" />
            <input type="button" id="siDelete" value="Delete invoice" onclick="siDelete()" style="display:none" />
            <input type="button" value="New invoice" onclick="siNew()" />
        </div>
        <div id="siMsg"></div>
    </div>

    <script type="text/javascript">
        var si = { items: [], costs: {}, batches: [], taxes: [], lines: [], payments: [], oldLines: [], transNo: '' };
        function $id(id) { return document.getElementById(id); }
        // calls a [WebMethod] of this page; its answer ({"d": ...}) goes to done
        function siCall(method, args, done, quiet) {
            var x = new XMLHttpRequest();
            x.open('POST', 'SalesInvoice.aspx/' + method, true);
            x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
            x.onload = function () {
                if (x.status === 200) { if (done) done(JSON.parse(x.responseText).d); }
                else if (!quiet) siMsg('err', method + ' failed: ' + x.status);
            };
            x.send(JSON.stringify(args || {}));
        }
        function siJson(d) { try { return JSON.parse(d); } catch (e) { return null; } }
        function siMsg(cls, text) { $id('siMsg').className = cls; $id('siMsg').textContent = text; }
        function siEsc(v) { return String(v == null ? '' : v).replace(/&/g, '&amp;').replace(/</g, '&lt;'); }
        function siMoney(v) { return (Math.round(Number(v) * 100) / 100).toFixed(2); }
        function siOption(s, value, text) { var o = document.createElement('option'); o.value = value; o.textContent = text; s.appendChild(o); }

        function siLoad() {
            $id('siDate').value = $id('<%= txtStartDt.ClientID %>').value;
            siCall('getCategories', {}, function (d) {
                var s = $id('siCategory'); s.innerHTML = ''; siOption(s, '', 'All categories');
                (siJson(d) || []).forEach(function (c) { siOption(s, c.CategoryID, c.CategoryName); });
            });
            siCall('getInventories', {}, function (d) { si.items = siJson(d) || []; siFillItems(); });
            siCall('getInventoryCostAverage', {}, function (d) { (siJson(d) || []).forEach(function (c) { si.costs[c.InventoryID] = c; }); });
            siCall('getInventoryCostAverageDetail', {}, function (d) { si.batches = siJson(d) || []; });
            siCall('GET_AllTax', {}, function (d) {
                si.taxes = siJson(d) || []; var s = $id('siTax'); s.innerHTML = ''; siOption(s, '', 'No tax');
                si.taxes.forEach(function (t) { if (Number(t.Tax) > 0) siOption(s, t.TaxID, t.TaxName + ' ' + (Number(t.Tax) * 100) + '%'); });
            });
            siCall('GET_AllPaymentType', {}, function (d) {
                var s = $id('siPayType'); s.innerHTML = '';
                (siJson(d) || []).forEach(function (p) { siOption(s, p.PaymentTypeName, p.PaymentTypeName); });
            });
            siCall('GET_AllCustomer', {}, function (d) {
                var l = $id('siCustomers'); l.innerHTML = '';
                (siJson(d) || []).forEach(function (c) { siOption(l, c.CID || '', c.CustomerName || ''); });
            }, true);
            siShowLast();
            var edit = /[?&]transid=(\d+)/i.exec(location.search);
            if (edit && sessionStorage.getItem('siEdit')) siEdit(JSON.parse(sessionStorage.getItem('siEdit')));
            siDraw();
        }
        function siShowLast() {
            siCall('GET_LASTSITrans', {}, function (d) {
                var t = siJson(d);
                siCall('GET_LASTSITranspayment', {}, function (p) {
                    var pay = siJson(p);
                    $id('siLast').textContent = t && t.TransID ? 'Last invoice: ' + t.TransNo + ' of ' + t.BusinessDate + ', total ' + siMoney(t.Total) +
                        (pay && pay.PaymentID ? '; last payment ' + pay.PaymentType + ' ' + siMoney(pay.PaymentAmount) : '') : 'No invoice yet.';
                });
            });
        }
        function siFillItems() {
            var cat = $id('siCategory').value, s = $id('siItem'); s.innerHTML = ''; siOption(s, '', 'Select item');
            si.items.forEach(function (i) { if (!cat || String(i.CategoryID) === cat) siOption(s, i.Barcode, i.Barcode + ' ' + i.InventoryName); });
        }
        function siItem(barcode) { return si.items.filter(function (i) { return i.Barcode === barcode; })[0]; }
        function siItemChosen() {
            var i = siItem($id('siItem').value);
            if (!i) { $id('siItemInfo').textContent = ''; return; }
            $id('siPrice').value = siMoney(i.Price);
            var c = si.costs[i.InventoryID], b = si.batches.filter(function (x) { return x.inventoryid === i.InventoryID; }).length;
            $id('siItemInfo').textContent = 'On hand ' + i.Onhand + ', unit cost ' + (c ? c.UnitCost : 0) + ', ' + b + ' batch row(s)';
        }
        function siAddLine() {
            var i = siItem($id('siItem').value), qty = Number($id('siQty').value), price = Number($id('siPrice').value);
            if (!i) { siMsg('err', 'Select an item.'); return; }
            if (!(qty > 0) || isNaN(price)) { siMsg('err', 'Enter a quantity and a price.'); return; }
            var t = si.taxes.filter(function (x) { return String(x.TaxID) === $id('siTax').value; })[0];
            si.lines.push({ Barcode: i.Barcode, InventoryID: i.InventoryID, InventoryDesc: i.InventoryName, Qty: qty, Price: price,
                TaxAmount1: t ? Math.round(qty * price * Number(t.Tax) * 100) / 100 : 0 });
            siMsg('', ''); siDraw();
        }
        function siAddPayment() {
            var a = Number($id('siPayAmount').value);
            if (!(a > 0)) { siMsg('err', 'Enter a payment amount.'); return; }
            si.payments.push({ PaymentType: $id('siPayType').value, PaymentAmount: a }); siMsg('', ''); siDraw();
        }
        function siRemove(list, n) { si[list].splice(n, 1); siDraw(); }
        function siTotals() {
            var sub = 0, tax = 0;
            si.lines.forEach(function (l) { sub += l.Qty * l.Price; tax += l.TaxAmount1; });
            return { SubTotal: siMoney(sub), TaxAmount1: siMoney(tax), Total: siMoney(sub + tax) };
        }
        function siDraw() {
            var h = '<table class="grid"><tr><th>Barcode</th><th>Item</th><th>Qty</th><th>Price</th><th>Tax</th><th>Amount</th><th></th></tr>';
            si.lines.forEach(function (l, n) {
                h += '<tr><td>' + siEsc(l.Barcode) + '</td><td>' + siEsc(l.InventoryDesc) + '</td><td>' + l.Qty + '</td><td>' + siMoney(l.Price) + '</td><td>' +
                    siMoney(l.TaxAmount1) + '</td><td>' + siMoney(l.Qty * l.Price) + '</td><td><a href="#" onclick="siRemove(\'lines\',' + n + ');return false;">remove</a></td></tr>';
            });
            var t = siTotals();
            h += '<tr><td colspan="4"></td><td>' + t.TaxAmount1 + '</td><td><b>' + t.Total + '</b></td><td></td></tr></table>';
            $id('siLines').innerHTML = h;
            h = '<table class="grid"><tr><th>Payment</th><th>Amount</th><th></th></tr>';
            si.payments.forEach(function (p, n) {
                h += '<tr><td>' + siEsc(p.PaymentType) + '</td><td>' + siMoney(p.PaymentAmount) + '</td><td><a href="#" onclick="siRemove(\'payments\',' + n + ');return false;">remove</a></td></tr>';
            });
            $id('siPayments').innerHTML = h + '</table>';
            if (!$id('siPayAmount').value) $id('siPayAmount').value = t.Total;
        }
        function siNew() {
            si.lines = []; si.payments = []; si.oldLines = []; si.transNo = '';
            $id('siTransID').value = ''; $id('siTitle').textContent = 'New invoice'; $id('siDelete').style.display = 'none';
            $id('siCustomer').value = ''; $id('siPayAmount').value = ''; siDraw();
        }
        function siEdit(t) {
            $id('siTransID').value = t.TransID; si.transNo = t.TransNo;
            $id('siTitle').textContent = 'Invoice ' + t.TransNo; $id('siDelete').style.display = '';
            $id('siDate').value = t.BusinessDate; $id('siCustomer').value = t.CustomerNumber;
            si.lines = (t.Details || []).map(function (l) {
                var i = siItem(l.Barcode) || {};
                return { Barcode: l.Barcode, InventoryID: i.InventoryID, InventoryDesc: l.InventoryDesc, Qty: Number(l.Qty), Price: Number(l.Price), TaxAmount1: Number(l.TaxAmount1) };
            });
            si.oldLines = si.lines.slice();
            siCall('GET_SITranspayment_by_TranID', { transid: Number(t.TransID) }, function (d) {
                si.payments = (siJson(d) || []).map(function (p) { return { PaymentType: p.PaymentType, PaymentAmount: Number(p.PaymentAmount) }; });
                siDraw();
            });
        }
        // batch ledger rows of the invoice's lines: out when sold, back in when the invoice is changed or deleted
        function siLedger(lines, out, note, done) {
            var rows = lines.map(function (l) {
                var i = siItem(l.Barcode) || {}, c = si.costs[i.InventoryID];
                return { inventoryid: i.InventoryID, batchid: '', inqty: out ? 0 : l.Qty, outqty: out ? l.Qty : 0, unitcost: c ? c.UnitCost : 0,
                    stockdate: $id('siDate').value, notes: note, refno: si.transNo };
            });
            if (!rows.length) { done(); return; }
            siCall('POST_InventoryCostAverageDetail', { jsondata: JSON.stringify(rows) }, function () { done(); });
        }
        function siSave() {
            if (!/^\d{4}-\d{2}-\d{2}$/.test($id('siDate').value)) { siMsg('err', 'Enter the date as yyyy-mm-dd.'); return; }
            if (!si.lines.length) { siMsg('err', 'Add at least one item.'); return; }
            var head = siTotals(), id = $id('siTransID').value;
            head.BusinessDate = $id('siDate').value; head.CustomerNumber = $id('siCustomer').value;
            var saveLines = function (tid, done) {
                var lines = si.lines.map(function (l) { return { TransID: tid, Barcode: l.Barcode, Qty: l.Qty, Price: l.Price, TaxAmount1: l.TaxAmount1 }; });
                siCall('POST_SITransdetailCosting', { jsondata: JSON.stringify(lines) }, function () {
                    var pays = si.payments.map(function (p) { return { TransID: tid, PaymentType: p.PaymentType, PaymentAmount: p.PaymentAmount }; });
                    if (!pays.length) { done(); return; }
                    siCall('POST_SITranspayment', { jsondata: JSON.stringify(pays) }, function () { done(); });
                });
            };
            var finish = function (tid) {
                siLedger(si.lines, true, 'Sales invoice', function () {
                    siMsg('', 'Invoice ' + si.transNo + ' saved.'); si.oldLines = si.lines.slice();
                    $id('siTransID').value = tid; $id('siTitle').textContent = 'Invoice ' + si.transNo; $id('siDelete').style.display = '';
                    siShowLast();
                });
            };
            if (!id) {
                siCall('POST_SITransaction', { jsondata: JSON.stringify(head) }, function (d) {
                    var t = siJson(d);
                    if (!t || !t.TransID) { siMsg('err', 'The invoice was not saved.'); return; }
                    si.transNo = t.TransNo;
                    saveLines(t.TransID, function () { finish(t.TransID); });
                });
            } else {
                head.TransID = Number(id);
                siCall('PUT_SITrans', { jsondata: JSON.stringify(head) }, function (d) {
                    var t = siJson(d);
                    if (!t || !t.TransID) { siMsg('err', 'The invoice was not saved.'); return; }
                    siCall('DELETE_SITransdetailbyTransid', { transid: head.TransID }, function () {
                        siCall('DELETE_SITranspaymentbyTransid', { transid: head.TransID }, function () {
                            siLedger(si.oldLines, false, 'Sales invoice changed', function () { saveLines(head.TransID, function () { finish(head.TransID); }); });
                        });
                    });
                });
            }
        }
        function siDelete() {
            var id = Number($id('siTransID').value);
            if (!id || !confirm('Delete invoice ' + si.transNo + '?')) return;
            siCall('DELETE_SITransdetailbyTransid', { transid: id }, function () {
                siCall('DELETE_SITranspaymentbyTransid', { transid: id }, function () {
                    siCall('DELETE_SITransbyTransid', { transid: id }, function (d) {
                        var r = siJson(d);
                        siLedger(si.oldLines, false, 'Sales invoice deleted', function () {
                            var no = si.transNo; siNew(); siShowLast();
                            siMsg(r && r.deleted ? '' : 'err', r && r.deleted ? 'Invoice ' + no + ' deleted.' : 'The invoice was not deleted.');
                        });
                    });
                });
            });
        }
        window.addEventListener('load', siLoad);
    </script>
</asp:Content>
