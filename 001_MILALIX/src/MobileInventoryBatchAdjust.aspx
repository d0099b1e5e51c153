<%@ Page Title="Mobile Batch Adjust" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.MobileInventoryBatchAdjust" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="Scripts/stock.js" type="text/javascript"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Mobile Batch Adjust</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                Branch <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                Database <b><asp:Label ID="lblcurrentdb" runat="server"></asp:Label></b>
                From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                <input type="button" value="Show" onclick="loadData()" />
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <div class="panel">
        <p class="muted">Batch adjusts counted on the mobile app, with each item's stock now and what is left in its batch.</p>
        <div id="divMobile"></div>
    </div>

    <script type="text/javascript">
        var loaded = false;
        function loadData() {
            loaded = true;
            var from = Stock.val('txtStartDt'), to = Stock.val('txtEndDt');
            Promise.all(['getInventories', 'getCategories', 'getInventoryCostAverage', 'getInventoryCostAverageDetail', 'getStockAdjustGroupUnit', 'getStockAdjustUnit']
                .map(function (m) { return Stock.callJson(m); })).then(function (r) {
                    var items = r[0], cats = r[1], costs = r[2], ledger = r[3], groups = r[4], units = r[5];
                    var find = function (list, key, v) { return list.filter(function (x) { return String(x[key]) === String(v); })[0] || {}; };
                    var h = '';
                    groups.filter(function (g) { var d = (g.AdjustDate || '').substr(0, 10); return g.Source === 'MOBILE' && (!from || d >= from) && (!to || d <= to); })
                        .forEach(function (g) {
                            h += '<h4>' + Stock.esc(g.AdjustNo) + ' ' + Stock.esc(g.AdjustDate) + ' by ' + Stock.esc(g.UserName) + ': ' + Stock.esc(g.Notes) + ' - ' + (g.Status == 1 ? 'Posted ' + Stock.esc(g.PostedDate) : 'Pending') + '</h4>';
                            h += Stock.table(units.filter(function (u) { return u.GroupID == g.ID; }), [
                                ['Barcode', 'Barcode'],
                                ['Item', function (u) { return Stock.esc(find(items, 'InventoryID', u.InventoryID).InventoryName); }],
                                ['Category', function (u) { return Stock.esc(find(cats, 'CategoryID', find(items, 'InventoryID', u.InventoryID).CategoryID).CategoryName); }],
                                ['Batch', 'BatchID'],
                                ['Adjust', 'AdjustQty'],
                                ['Unit cost', 'UnitCost'],
                                ['On hand now', function (u) { var c = find(costs, 'InventoryID', u.InventoryID); return Stock.num(c.PQuantity) - Stock.num(c.CutQuantity) - Stock.num(c.RetailQTY); }],
                                ['Left in batch', function (u) { var b = Stock.batchesOf(ledger, u.InventoryID).filter(function (x) { return x.batchid === u.BatchID; })[0]; return b ? b.qty : 'new'; }],
                                ['Notes', 'Notes']]);
                        });
                    Stock.show('divMobile', h || '<p class="muted">No mobile batch adjusts in these dates.</p>');
                }).catch(function (e) { Stock.show('divMobile', Stock.esc(e.message)); });
        }
        document.addEventListener('DOMContentLoaded', function () { if (!loaded && Stock.val('lblcurrentdb').trim()) loadData(); });
    </script>
</asp:Content>
