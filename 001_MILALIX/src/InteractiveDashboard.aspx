<%@ Page Title="Interactive Dashboard" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.InteractiveDashboard" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <style>
        .idash { display: flex; flex-wrap: wrap; gap: 12px; }
        .idash > div { flex: 1 1 420px; min-width: 0; }
        .idash h3 { font-size: 15px; margin: 8px 0 4px; }
    </style>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Interactive Dashboard</h2>
    <div class="panel">
        <asp:UpdatePanel ID="updatepanel1" runat="server">
            <ContentTemplate>
                <div><asp:Label ID="lblGreeting" runat="server"></asp:Label> <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
            </ContentTemplate>
        </asp:UpdatePanel>
        From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
        <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
        To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
        <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
        <asp:Button ID="btnGetReports" runat="server" Text="Get Report" OnClientClick="return idSetDates();" />
        <asp:Button ID="btnReset" runat="server" Text="This month" OnClick="btnReset_Click" />
    </div>

    <div class="panel">
        Branch <select id="idBranch"><option value="">All branches</option></select>
        Category <select id="idCategory"><option value="">All categories</option></select>
        Item <select id="idItem"><option value="">All items</option></select>
        <span id="idTopCategory" class="muted"></span>
    </div>

    <div class="idash">
        <div><h3>Sales by branch</h3><div id="chSales"></div><div id="tbSales5"></div></div>
        <div><h3>Share of each branch</h3><div id="chGrand"></div></div>
        <div><h3>Categories by amount</h3><div id="chCatAmt"></div></div>
        <div><h3>Categories by quantity</h3><div id="chCatQty"></div></div>
        <div><h3>Items by amount</h3><div id="chItemAmt"></div></div>
        <div><h3>Items by quantity</h3><div id="chItemQty"></div></div>
        <div><h3>Branches of the category by amount</h3><div id="chBranchAmt"></div></div>
        <div><h3>Branches of the category by quantity</h3><div id="chBranchQty"></div></div>
        <div><h3>Branches of the item by amount</h3><div id="chItemBranchAmt"></div></div>
        <div><h3>Branches of the item by quantity</h3><div id="chItemBranchQty"></div></div>
    </div>
    <h3>Sales lines</h3>
    <div id="tbLines"></div>
    <h3>Items of the category</h3>
    <div id="tbCategoryItems"></div>

    <script type="text/javascript">
        var idState = { branchId: '', branch: '', category: '', item: '' };
        function $id(id) { return document.getElementById(id); }
        // calls a [WebMethod] of this page; its answer ({"d": ...}) goes to done
        function idCall(method, args, done, sync) {
            var x = new XMLHttpRequest();
            x.open('POST', 'InteractiveDashboard.aspx/' + method, !sync);
            x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
            x.onload = function () { if (x.status === 200 && done) done(JSON.parse(x.responseText).d); };
            x.send(JSON.stringify(args || {}));
        }
        function idRows(d) { try { return JSON.parse(d) || []; } catch (e) { return []; } }
        function idChart(target, title, rows, label, value, pie) {
            var a = [[label, value]];
            for (var i = 0; i < rows.length; i++) a.push([String(rows[i][label]), Number(rows[i][value]) || 0]);
            var data = google.visualization.arrayToDataTable(a);
            var chart = pie ? new google.visualization.PieChart($id(target)) : new google.visualization.ColumnChart($id(target));
            chart.draw(data, { title: title });
        }
        function idTable(target, rows, cols) {
            var h = '<table class="grid"><tr>';
            for (var c = 0; c < cols.length; c++) h += '<th>' + cols[c] + '</th>';
            h += '</tr>';
            for (var r = 0; r < rows.length; r++) {
                h += '<tr>';
                for (var k = 0; k < cols.length; k++) h += '<td>' + String(rows[r][cols[k]] == null ? '' : rows[r][cols[k]]).replace(/</g, '&lt;') + '</td>';
                h += '</tr>';
            }
            if (!rows.length) h += '<tr><td colspan="' + cols.length + '" class="muted">No data</td></tr>';
            $id(target).innerHTML = h + '</table>';
        }
        function idFill(select, rows, key, first) {
            var s = $id(select), keep = s.value;
            s.innerHTML = '<option value="">' + first + '</option>';
            for (var i = 0; i < rows.length; i++) {
                var o = document.createElement('option');
                o.value = o.textContent = rows[i][key];
                s.appendChild(o);
            }
            s.value = keep;
        }
        var lineCols = ['Branch', 'BusinessDate', 'Barcode', 'Name', 'InventoryDesc', 'CategoryName', 'Qty', 'Amount'];

        // dates: kept by GetDatesvalues (cookies), read back by the page on the post-back
        function idSetDates() {
            idCall('GetDatesvalues', { startdate: $id('<%= txtStartDt.ClientID %>').value, Enddate: $id('<%= txtEndDt.ClientID %>').value }, null, true);
            return true;
        }

        function idLoadAll() {
            idCall('Web_GetTotalSaleslist', {}, function (d) {
                var rows = idRows(d);
                idChart('chSales', 'Total sales', rows, 'Branch', 'TotalsalesAmt');
                idFill('idBranch', rows, 'Branch', 'All branches');
            });
            idCall('Web_GetTotalSaleslist5', { Startdt: $id('<%= txtStartDt.ClientID %>').value }, function (d) {
                idTable('tbSales5', idRows(d), ['Branch', 'TotalsalesAmt']);
            });
            idCall('AllBranchWiseGrandTotalAmount', {}, function (d) { idChart('chGrand', 'Grand total', idRows(d), 'BranchFullName', 'Amount', true); });
            idCall('WebGetTopCategory', {}, function (d) {
                var rows = idRows(d);
                $id('idTopCategory').textContent = rows.length ? 'Top category: ' + rows[0].CategoryName + ' (' + rows[0].Qty + ' sold)' : '';
            });
            idCall('WebCategoryListAll', {}, function (d) {
                var rows = idRows(d);
                idChart('chCatAmt', 'All branches', rows, 'CategoryName', 'Amount');
                idFill('idCategory', rows, 'CategoryName', 'All categories');
            });
            idCall('WebCategoryListQuantitywiseALL', {}, function (d) { idChart('chCatQty', 'All branches', idRows(d), 'CategoryName', 'Qty'); });
            idCall('WebInventoryByAmountALL', {}, function (d) {
                var rows = idRows(d);
                idChart('chItemAmt', 'All branches', rows, 'InventoryName', 'Amount');
                idFill('idItem', rows, 'InventoryName', 'All items');
            });
            idCall('WebQtyInventoryALL', {}, function (d) { idChart('chItemQty', 'All branches', idRows(d), 'InventoryName', 'Qty'); });
        }

        function idBranchChanged() {
            idState.branch = $id('idBranch').value;
            if (!idState.branch) { idState.branchId = ''; idLoadAll(); idCategoryChanged(); return; }
            idCall('GetBranchId', { BranchFullName: idState.branch }, function (id) {
                idState.branchId = id;
                idCall('WebCategoryListByBranchid', { BranchID: id }, function (d) { idChart('chCatAmt', idState.branch, idRows(d), 'CategoryName', 'Amount'); });
                idCall('WebCategoryListQuantitywiseByBranchid', { BranchID: id }, function (d) { idChart('chCatQty', idState.branch, idRows(d), 'CategoryName', 'Qty'); });
                idCall('WebInventoryByAmountBranchid', { BranchID: id }, function (d) { idChart('chItemAmt', idState.branch, idRows(d), 'InventoryName', 'Amount'); });
                idCall('WebQtyInventoryWiseBranchid', { BranchID: id }, function (d) { idChart('chItemQty', idState.branch, idRows(d), 'InventoryName', 'Qty'); });
                idCategoryChanged();
                idItemChanged();
            });
        }

        function idCategoryChanged() {
            var cat = idState.category = $id('idCategory').value, id = idState.branchId;
            if (!cat) {
                if (!id) idCall('WebInventoryItemsAndAmountALL', {}, function (d) { idChart('chItemAmt', 'All categories', idRows(d), 'InventoryName', 'Amount'); });
                return;
            }
            idCall('BranchwiseAmount', { CategoryName: cat }, function (d) { idChart('chBranchAmt', cat, idRows(d), 'BranchFullName', 'Amount'); });
            idCall('BranchwiseQty', { CategoryName: cat }, function (d) { idChart('chBranchQty', cat, idRows(d), 'BranchFullName', 'Qty'); });
            idCall('WebGrid11', { CategoryName: cat }, function (xml) {
                var doc = new DOMParser().parseFromString(xml, 'text/xml'), rows = [], t = doc.getElementsByTagName('Table');
                for (var i = 0; i < t.length; i++) {
                    var row = {};
                    for (var c = t[i].firstElementChild; c; c = c.nextElementSibling) row[c.nodeName] = c.textContent;
                    rows.push(row);
                }
                idTable('tbCategoryItems', rows, ['Branch', 'Barcode', 'Name', 'CategoryName', 'Qty', 'Amount']);
            });
            if (id) {
                idCall('WebInventoryByAmountBranchidAndCategory', { BranchID: id, CategoryName: cat }, function (d) { idChart('chItemAmt', idState.branch + ' - ' + cat, idRows(d), 'InventoryName', 'Amount'); });
                idCall('WebInventoryByQtyBranchidAndCategory', { BranchID: id, CategoryName: cat }, function (d) { idChart('chItemQty', idState.branch + ' - ' + cat, idRows(d), 'InventoryName', 'Qty'); });
                idCall('QTYWiseProductListByCategoryNameAndBranch', { BranchID: id, CategoryName: cat }, function (d) { idFill('idItem', idRows(d), 'InventoryName', 'All items'); });
                idCall('WebGridwithBranchid', { CategoryName: cat, BranchID: id }, function (d) { idTable('tbLines', idRows(d), lineCols); });
            } else {
                idCall('WebInventoryItemsAndAmountByCategoryName', { CategoryName: cat }, function (d) {
                    var rows = idRows(d);
                    idChart('chItemAmt', cat, rows, 'InventoryName', 'Amount');
                    idFill('idItem', rows, 'InventoryName', 'All items');
                });
                idCall('WebInventoryQtyWiseItemsAndAmountByCategoryName', { CategoryName: cat }, function (d) { idChart('chItemQty', cat, idRows(d), 'InventoryName', 'Qty'); });
                idCall('WebGrid1', { CategoryName: cat }, function (d) { idTable('tbLines', idRows(d), lineCols); });
            }
        }

        function idItemChanged() {
            var name = idState.item = $id('idItem').value;
            if (!name) return;
            idCall('Fourth_WebBranchAmountData', { Name: name }, function (d) { idChart('chItemBranchAmt', name, idRows(d), 'BranchFullName', 'Amount'); });
            idCall('Fourth_WebBranchQtyData', { Name: name }, function (d) { idChart('chItemBranchQty', name, idRows(d), 'BranchFullName', 'Qty'); });
            idCall('BranchDat_Pie', { Name: name }, function (d) { idChart('chGrand', name + ' - quantity a branch', idRows(d), 'BranchFullName', 'Qty', true); });
            if (idState.branchId)
                idCall('WebGridByBranchAndProducts', { BranchID: idState.branchId, Name: name }, function (d) { idTable('tbLines', idRows(d), lineCols); });
            else
                idCall('WebGridByProductsAlone', { Name: name }, function (d) { idTable('tbLines', idRows(d), lineCols); });
        }

        $id('idBranch').onchange = idBranchChanged;
        $id('idCategory').onchange = idCategoryChanged;
        $id('idItem').onchange = idItemChanged;
        window.addEventListener('load', idLoadAll);
    </script>
</asp:Content>
