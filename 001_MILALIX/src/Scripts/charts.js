/* Local stand-in for the google.visualization calls that the report pages write into their
   Literal (google.load, DataTable, arrayToDataTable, Column/Bar/Line/Combo/Pie charts).
   Nothing is loaded from outside: each chart is drawn as plain HTML bars. */
(function () {
    function DataTable() { this.cols = []; this.rows = []; }
    DataTable.prototype.addColumn = function (type, label) {
        if (type && typeof type === 'object') { label = type.label; type = type.type; }
        this.cols.push({ type: type, label: label == null ? '' : String(label) });
    };
    DataTable.prototype.addRows = function (n) {
        var i;
        if (typeof n === 'number') { for (i = 0; i < n; i++) this.rows.push([]); }
        else if (n) { for (i = 0; i < n.length; i++) this.rows.push(n[i].slice()); }
    };
    DataTable.prototype.addRow = function (r) { this.rows.push(r ? r.slice() : []); };
    DataTable.prototype.setValue = function (r, c, v) {
        while (this.rows.length <= r) this.rows.push([]);
        this.rows[r][c] = v;
    };
    DataTable.prototype.getNumberOfRows = function () { return this.rows.length; };
    DataTable.prototype.getNumberOfColumns = function () { return this.cols.length; };
    DataTable.prototype.getValue = function (r, c) { return this.rows[r][c]; };

    function arrayToDataTable(a) {
        var t = new DataTable(), c;
        if (!a || !a.length) return t;
        for (c = 0; c < a[0].length; c++) t.addColumn(a.length > 1 && typeof a[1][c] === 'number' ? 'number' : 'string', a[0][c]);
        t.addRows(a.slice(1));
        return t;
    }

    function el(tag, cls, text) {
        var e = document.createElement(tag);
        if (cls) e.className = cls;
        if (text != null) e.textContent = text;
        return e;
    }

    function Chart(target, pie) { this.target = target; this.pie = pie; }
    Chart.prototype.draw = function (data, opt) {
        var box, r, c, v, max = 0, total = 0, row, track, bar;
        var n = this.pie ? Math.min(data.cols.length, 2) : data.cols.length, series = n > 2;
        if (!this.target) return;
        this.target.innerHTML = '';
        box = el('div', 'lchart');
        if (opt && opt.title) box.appendChild(el('div', 'lchart-title', opt.title));
        for (r = 0; r < data.rows.length; r++)
            for (c = 1; c < n; c++) {
                v = Number(data.rows[r][c]) || 0;
                if (v > max) max = v;
                total += v;
            }
        for (r = 0; r < data.rows.length; r++)
            for (c = 1; c < n; c++) {
                v = Number(data.rows[r][c]) || 0;
                row = el('div', 'lchart-row');
                row.appendChild(el('span', 'lchart-label', String(data.rows[r][0] == null ? '' : data.rows[r][0]) + (series ? ' - ' + data.cols[c].label : '')));
                track = el('span', 'lchart-track');
                bar = el('span', 'lchart-bar lchart-s' + ((c - 1) % 4));
                bar.style.width = (this.pie ? (total > 0 ? v * 100 / total : 0) : (max > 0 ? v * 100 / max : 0)) + '%';
                track.appendChild(bar);
                row.appendChild(track);
                row.appendChild(el('span', 'lchart-value', v.toLocaleString(undefined, { maximumFractionDigits: 2 }) +
                    (this.pie && total > 0 ? ' (' + (v * 100 / total).toFixed(1) + '%)' : '')));
                box.appendChild(row);
            }
        if (!data.rows.length) box.appendChild(el('div', 'muted', 'No data'));
        this.target.appendChild(box);
    };

    function bars(target) { return new Chart(target, false); }
    function pie(target) { return new Chart(target, true); }
    function onLoad(cb) {
        if (document.readyState === 'complete') setTimeout(cb, 0);
        else window.addEventListener('load', function () { cb(); });
    }

    var g = window.google = window.google || {};
    g.load = function () { };
    g.setOnLoadCallback = onLoad;
    g.charts = { load: function () { }, setOnLoadCallback: onLoad };
    g.visualization = {
        DataTable: DataTable, arrayToDataTable: arrayToDataTable,
        ColumnChart: bars, BarChart: bars, LineChart: bars, AreaChart: bars, ComboChart: bars, PieChart: pie
    };
    // the chart scripts end with $(window).resize(...); without jQuery only that form is served
    if (!window.$) window.$ = function (o) {
        return { resize: function (f) { if (o === window && f) window.addEventListener('resize', f); return this; } };
    };
})();
