/* Stock reports: the functions the pages' code-behind calls through RegisterStartupScript. */

// StockMovement / StockMovementNew: loadData(from, to, tdc), tdc = JSON of the branch's transdetailcosting rows
// (transid, itemid, inventoryid, batchid, sqty, scost, expirydate, expiryalarm, businessdate). Lists the batches
// sold between the two dates in #tdcBatches.
function loadData(from, to, tdc) {
    var box = document.getElementById('tdcBatches');
    if (!box) return;
    var rows = [];
    try { rows = tdc ? JSON.parse(tdc) : []; } catch (e) { rows = []; }
    var sel = rows.filter(function (r) {
        var d = String(r.businessdate || '').substring(0, 10);
        return d >= from && d <= to;
    });
    var esc = function (v) { return String(v == null ? '' : v).replace(/[&<>"]/g, function (c) { return '&#' + c.charCodeAt(0) + ';'; }); };
    var html = '<h3>Batches sold from ' + esc(from) + ' to ' + esc(to) + '</h3>';
    if (!sel.length) { box.innerHTML = html + '<p class="muted">No batch costing in these dates.</p>'; return; }
    html += '<table class="grid"><tr><th>Date</th><th>Trans</th><th>Item line</th><th>Inventory</th><th>Batch</th><th>Qty</th><th>Cost</th></tr>';
    sel.forEach(function (r) {
        html += '<tr><td>' + esc(String(r.businessdate).substring(0, 10)) + '</td><td>' + esc(r.transid) + '</td><td>' + esc(r.itemid) +
            '</td><td>' + esc(r.inventoryid) + '</td><td>' + esc(r.batchid) + '</td><td>' + esc(r.sqty) + '</td><td>' + esc(r.scost) + '</td></tr>';
    });
    box.innerHTML = html + '</table>';
}

// DetailstockReport: loadDate(from, to, category, searchBy, text) shows the filter the report was made with in #reportFilter.
function loadDate(from, to, category, searchBy, text) {
    var box = document.getElementById('reportFilter');
    if (!box) return;
    var s = 'Report from ' + from + ' to ' + to + ' - ' + category;
    if (text) s += ' - ' + searchBy + ' contains "' + text + '"';
    box.textContent = s;
}
