// Stock pages: calls of a page's [WebMethod]s (POST JSON to Page.aspx/Method, the answer in "d") and small tables.
var Stock = (function () {
    function call(method, args, page) {
        var url = (page || location.pathname.split('/').pop()) + '/' + method;
        return fetch(url, {
            method: 'POST', credentials: 'same-origin',
            headers: { 'Content-Type': 'application/json; charset=utf-8' },
            body: JSON.stringify(args || {})
        }).then(function (r) {
            return r.json().then(function (j) {
                if (!r.ok) throw new Error(j && j.Message ? j.Message : 'HTTP ' + r.status);
                return j.d;
            });
        });
    }
    // the methods answer JSON text: parsed, or the text itself when it is not JSON
    function parse(d) {
        if (typeof d !== 'string') return d;
        try { return JSON.parse(d); } catch (e) { return d; }
    }
    function callJson(method, args, page) { return call(method, args, page).then(parse); }
    function esc(v) {
        return v === null || v === undefined ? '' : String(v).replace(/[&<>"]/g, function (c) { return { '&': '&amp;', '<': '&lt;', '>': '&gt;', '"': '&quot;' }[c]; });
    }
    // rows as an html table; cols: [[title, key or function(row)], ...]
    function table(rows, cols, empty) {
        if (!rows || !rows.length) return '<p class="muted">' + esc(empty || 'Nothing to show.') + '</p>';
        var h = '<table class="grid"><tr>';
        cols.forEach(function (c) { h += '<th>' + esc(c[0]) + '</th>'; });
        h += '</tr>';
        rows.forEach(function (r) {
            h += '<tr>';
            cols.forEach(function (c) { h += '<td>' + (typeof c[1] === 'function' ? c[1](r) : esc(r[c[1]])) + '</td>'; });
            h += '</tr>';
        });
        return h + '</table>';
    }
    function show(id, html) { var e = document.getElementById(id); if (e) e.innerHTML = html; }
    function log(id, text) {
        var e = document.getElementById(id);
        if (e) e.innerHTML += '<div>' + esc(text) + '</div>';
    }
    function num(v) { var n = parseFloat(v); return isNaN(n) ? 0 : n; }
    function money(v) { return num(v).toFixed(2); }
    // the input of a server control by the end of its id
    function el(id) { return document.getElementById(id) || document.querySelector('[id$="_' + id + '"]'); }
    function val(id) { var e = el(id); return e ? (e.value !== undefined && e.tagName !== 'SPAN' ? e.value : e.textContent) : ''; }
    // a branch list as the pages give it to loadbranches: [Branchid, BranchName (database), branchfullname, ...]
    // (kept for the postbacks of the page, which hand it over only on the first load)
    var branches = [];
    try { branches = JSON.parse(sessionStorage.getItem('stockBranches')) || []; } catch (e) { }
    function setBranches(list) { branches = list || []; try { sessionStorage.setItem('stockBranches', JSON.stringify(branches)); } catch (e) { } }
    function dbOf(fullName) {
        for (var i = 0; i < branches.length; i++) if (branches[i][2] === fullName) return branches[i][1];
        return '';
    }
    function now() {
        var d = new Date(), p = function (n) { return (n < 10 ? '0' : '') + n; };
        return d.getFullYear() + '-' + p(d.getMonth() + 1) + '-' + p(d.getDate()) + ' ' + p(d.getHours()) + ':' + p(d.getMinutes()) + ':' + p(d.getSeconds());
    }
    // FIFO: takes qty out of the batches [{batchid, qty, unitcost}] in order; [{batchid, qty, unitcost}] taken
    function fifo(batches, qty, fallbackCost) {
        var taken = [];
        batches.forEach(function (b) {
            if (qty <= 0 || b.qty <= 0) return;
            var q = Math.min(qty, b.qty);
            taken.push({ batchid: b.batchid, qty: q, unitcost: b.unitcost });
            b.qty -= q; qty -= q;
        });
        if (qty > 0) taken.push({ batchid: '', qty: qty, unitcost: fallbackCost || 0 });
        return taken;
    }
    // the batches of an item with what is left in each, from the ledger rows [{inventoryid, batchid, inqty, outqty, unitcost}]
    function batchesOf(ledger, inventoryId) {
        var map = {}, order = [];
        ledger.forEach(function (r) {
            if (String(r.inventoryid) !== String(inventoryId)) return;
            if (!map[r.batchid]) { map[r.batchid] = { batchid: r.batchid, qty: 0, unitcost: num(r.unitcost) }; order.push(r.batchid); }
            map[r.batchid].qty += num(r.inqty) - num(r.outqty);
        });
        return order.map(function (b) { return map[b]; });
    }
    return { call: call, callJson: callJson, parse: parse, esc: esc, table: table, show: show, log: log, num: num, money: money,
        el: el, val: val, setBranches: setBranches, dbOf: dbOf, now: now, fifo: fifo, batchesOf: batchesOf };
})();
