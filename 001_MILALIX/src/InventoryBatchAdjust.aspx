<%@ Page Title="Inventory Batch Adjust" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.InventoryBatchAdjust" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="Scripts/stock.js" type="text/javascript"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Inventory Batch Adjust</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                Branch <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                Database <b><asp:Label ID="lblcurrentdb" runat="server"></asp:Label></b>
                From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                <asp:Button ID="btnGetReports" runat="server" Text="Show" OnClick="btnGetReports_Click" OnClientClick="loadGroups(); return false;" />
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>

    <div class="panel">
        <h3>New batch adjust</h3>
        Category <select id="selCategory" onchange="fillItems()"></select>
        Item <select id="selItem" onchange="fillBatches()"></select>
        <span id="spnOnHand" class="muted"></span>
        Batch <select id="selBatch"></select>
        Quantity (+ in / - out) <input type="text" id="txtQty" size="6" />
        Unit cost <input type="text" id="txtCost" size="6" />
        Expiry <input type="text" id="txtExpiry" size="10" placeholder="yyyy-mm-dd" />
        <input type="button" value="Add line" onclick="addLine()" />
        <div id="divLines"></div>
        Notes <input type="text" id="txtGroupNotes" size="40" />
        <input type="button" id="btnSaveAdjust" value="Save" onclick="saveAdjust(false)" />
        <input type="button" id="btnPostAdjust" value="Save and post to stock" onclick="saveAdjust(true)" />
        <div id="divMsg" class="muted"></div>
    </div>

    <div class="panel">
        <h3>Batch adjusts</h3>
        <div id="divGroups"></div>
    </div>

    <script type="text/javascript">
        var items = [], categories = [], costs = [], ledger = [], groups = [], units = [], lines = [];
        function db() { return Stock.val('lblcurrentdb').trim(); }
        function itemOf(id) { return items.filter(function (i) { return String(i.InventoryID) === String(id); })[0]; }
        function costOf(id) { return costs.filter(function (c) { return String(c.InventoryID) === String(id); })[0] || { InventoryID: id, PQuantity: 0, PAmount: 0, CutQuantity: 0, UnitCost: 0, RetailQTY: 0 }; }

        function init() {
            if (!db()) return;
            Promise.all([Stock.callJson('getInventories'), Stock.callJson('getCategories'), Stock.callJson('getInventoryCostAverage'), Stock.callJson('getInventoryCostAverageDetail')])
                .then(function (r) {
                    items = r[0]; categories = r[1]; costs = r[2]; ledger = r[3];
                    var h = '<option value="">All</option>';
                    categories.forEach(function (c) { h += '<option value="' + c.CategoryID + '">' + Stock.esc(c.CategoryName) + '</option>'; });
                    document.getElementById('selCategory').innerHTML = h;
                    fillItems();
                    loadGroups();
                }).catch(function (e) { Stock.show('divMsg', Stock.esc(e.message)); });
        }
        function fillItems() {
            var cat = document.getElementById('selCategory').value, h = '';
            items.filter(function (i) { return i.Active != 0 && (!cat || String(i.CategoryID) === cat); })
                .forEach(function (i) { h += '<option value="' + i.InventoryID + '">' + Stock.esc(i.Barcode + ' ' + i.InventoryName) + '</option>'; });
            document.getElementById('selItem').innerHTML = h;
            fillBatches();
        }
        function fillBatches() {
            var id = document.getElementById('selItem').value, c = costOf(id);
            var h = '<option value="">New batch</option>';
            Stock.batchesOf(ledger, id).forEach(function (b) {
                h += '<option value="' + Stock.esc(b.batchid) + '" data-cost="' + b.unitcost + '">' + Stock.esc(b.batchid) + ' (' + b.qty + ' left at ' + b.unitcost + ')</option>';
            });
            document.getElementById('selBatch').innerHTML = h;
            document.getElementById('txtCost').value = Stock.num(c.UnitCost).toFixed(4);
            Stock.show('spnOnHand', id ? 'on hand ' + (Stock.num(c.PQuantity) - Stock.num(c.CutQuantity) - Stock.num(c.RetailQTY)) : '');
        }
        function addLine() {
            var id = document.getElementById('selItem').value, q = Stock.num(document.getElementById('txtQty').value);
            if (!id || q === 0) { Stock.show('divMsg', 'Choose an item and a quantity.'); return; }
            var sel = document.getElementById('selBatch'), batch = sel.value;
            var cost = batch ? Stock.num(sel.options[sel.selectedIndex].getAttribute('data-cost')) : Stock.num(document.getElementById('txtCost').value);
            if (!batch) batch = 'ADJ-' + Stock.now().replace(/[- :]/g, '');
            lines.push({ InventoryID: id, Barcode: itemOf(id).Barcode, BatchID: batch, AdjustQty: q, UnitCost: cost, ExpiryDate: document.getElementById('txtExpiry').value });
            showLines();
        }
        function showLines() {
            Stock.show('divLines', Stock.table(lines, [['Barcode', 'Barcode'], ['Item', function (l) { return Stock.esc(itemOf(l.InventoryID).InventoryName); }],
                ['Batch', 'BatchID'], ['Quantity', 'AdjustQty'], ['Unit cost', 'UnitCost'], ['', function (l) { return '<a href="#" onclick="lines.splice(' + lines.indexOf(l) + ',1);showLines();return false;">remove</a>'; }]], 'No lines yet.'));
        }
        // a group and its units through the API; posted to stock when asked
        function saveAdjust(post) {
            if (!lines.length) { Stock.show('divMsg', 'Add a line first.'); return; }
            Stock.callJson('POST_StockAdjustGroup', { db: db(), json: JSON.stringify({ Notes: document.getElementById('txtGroupNotes').value, Source: 'WEB' }) })
                .then(function (g) {
                    lines.forEach(function (l) { l.GroupID = g.ID; });
                    return Stock.callJson('POST_StockAdjustUnit', { db: db(), json: JSON.stringify(lines) }).then(function (u) {
                        Stock.show('divMsg', 'Saved ' + Stock.esc(g.AdjustNo) + ' with ' + u.length + ' line(s).');
                        lines = []; showLines();
                        return post ? postGroup(g, u) : null;
                    });
                }).then(init).catch(function (e) { Stock.show('divMsg', Stock.esc(e.message)); });
        }
        // posting: the adjustments, the batch ledger rows and the new cost averages, then the units and the group marked posted
        function postGroup(g, groupUnits) {
            var when = Stock.now(), adjust = [], detail = [], avg = {};
            groupUnits.filter(function (u) { return u.Status == 0; }).forEach(function (u) {
                var q = Stock.num(u.AdjustQty), cost = Stock.num(u.UnitCost), note = q > 0 ? 'Adj In' : 'Adj Out';
                var a = avg[u.InventoryID] || (avg[u.InventoryID] = JSON.parse(JSON.stringify(costOf(u.InventoryID))));
                adjust.push({ InventoryID: u.InventoryID, AdjustQuantity: q, UnitCost: cost, Notes: note, DateAdjusted: when });
                detail.push({ inventoryid: u.InventoryID, batchid: u.BatchID, inqty: q > 0 ? q : 0, outqty: q < 0 ? -q : 0, unitcost: cost, stockdate: when, notes: note, refno: g.AdjustNo, expirydate: u.ExpiryDate });
                a.PQuantity = Stock.num(a.PQuantity) + q;
                a.PAmount = Stock.num(a.PAmount) + q * (q > 0 ? cost : Stock.num(a.UnitCost));
                if (q > 0 && a.PQuantity > 0) a.UnitCost = a.PAmount / a.PQuantity;
            });
            var averages = Object.keys(avg).map(function (k) { var a = avg[k]; return { InventoryID: a.InventoryID, PQuantity: a.PQuantity, PAmount: Stock.money(a.PAmount), UnitCost: Stock.num(a.UnitCost).toFixed(4) }; });
            return Stock.callJson('POST_InventoryAdjust', { jsondata: JSON.stringify(adjust) })
                .then(function () { return Stock.callJson('POST_InventoryCostAverageDetail', { jsondata: JSON.stringify(detail) }); })
                .then(function () { return Stock.callJson('PUT_InventoryCostAverage', { jsondata: JSON.stringify(averages) }); })
                .then(function () { return Promise.all(groupUnits.map(function (u) { return Stock.callJson('PUT_StockAdjustUnit_by_ID', { json: JSON.stringify({ dbname: db(), ID: u.ID, Status: 1 }) }); })); })
                .then(function () { return Stock.callJson('PUT_StockAdjustGroup_By_ID', { json: JSON.stringify({ dbname: db(), ID: g.ID, Status: 1 }) }); })
                .then(function (done) { Stock.show('divMsg', Stock.esc(done.AdjustNo) + ' posted to stock on ' + Stock.esc(done.PostedDate) + '.'); });
        }
        function postSaved(id) {
            var g = groups.filter(function (x) { return x.ID == id; })[0];
            postGroup(g, units.filter(function (u) { return u.GroupID == id; })).then(init).catch(function (e) { Stock.show('divMsg', Stock.esc(e.message)); });
        }
        function updateUnit(id) {
            var q = document.getElementById('unitQty' + id).value;
            Stock.callJson('PUT_StockAdjustUnit_by_ID', { json: JSON.stringify({ dbname: db(), ID: id, AdjustQty: q }) })
                .then(function (u) { Stock.show('divMsg', 'Line ' + u.ID + ' now ' + u.AdjustQty + '.'); loadGroups(); });
        }
        function loadGroups() {
            var from = Stock.val('txtStartDt'), to = Stock.val('txtEndDt');
            Promise.all([Stock.callJson('getStockAdjustGroupUnit'), Stock.callJson('getStockAdjustUnit')]).then(function (r) {
                groups = r[0]; units = r[1];
                var shown = groups.filter(function (g) { var d = (g.AdjustDate || '').substr(0, 10); return (!from || d >= from) && (!to || d <= to); });
                var h = '';
                shown.forEach(function (g) {
                    h += '<h4>' + Stock.esc(g.AdjustNo) + ' ' + Stock.esc(g.AdjustDate) + ' (' + Stock.esc(g.Source) + ') ' + Stock.esc(g.Notes) + ' - ' + (g.Status == 1 ? 'Posted ' + Stock.esc(g.PostedDate) : 'Pending <input type="button" value="Post to stock" onclick="postSaved(' + g.ID + ')" />') + '</h4>';
                    h += Stock.table(units.filter(function (u) { return u.GroupID == g.ID; }), [['Barcode', 'Barcode'], ['Item', function (u) { var i = itemOf(u.InventoryID); return i ? Stock.esc(i.InventoryName) : ''; }],
                        ['Batch', 'BatchID'], ['Quantity', function (u) { return u.Status == 1 ? Stock.esc(u.AdjustQty) : '<input type="text" size="5" id="unitQty' + u.ID + '" value="' + Stock.esc(u.AdjustQty) + '" /> <a href="#" onclick="updateUnit(' + u.ID + ');return false;">update</a>'; }],
                        ['Unit cost', 'UnitCost'], ['Notes', 'Notes']]);
                });
                Stock.show('divGroups', h || '<p class="muted">No batch adjusts in these dates.</p>');
            });
        }
        document.addEventListener('DOMContentLoaded', init);
    </script>
</asp:Content>
