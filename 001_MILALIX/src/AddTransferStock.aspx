<%@ Page Title="Transfer Stock" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.AddTransferStock" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="Scripts/stock.js" type="text/javascript"></script>
    <script type="text/javascript">
        // the item list the code opens after a search
        function ShowModalItems() { var p = document.getElementById('divItems'); if (p) { p.style.display = 'block'; p.scrollIntoView(); } }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Label ID="Label5" runat="server" Text="Transfer Stock"></asp:Label></h2>
    <asp:UpdatePanel ID="UpdatePanel3" runat="server">
        <ContentTemplate>
            <div class="panel">
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                <table>
                    <tr><td>From branch</td><td><asp:Label ID="cmbBranches" runat="server"></asp:Label> <asp:TextBox ID="txtFBranch" runat="server" ReadOnly="true"></asp:TextBox></td>
                        <td>To branch</td><td><asp:DropDownList ID="cmbTBranch" runat="server" OnSelectedIndexChanged="cmbTBranch_SelectedIndexChanged"></asp:DropDownList>
                            <asp:TextBox ID="lblBranchTitle" runat="server" ReadOnly="true" Visible="false"></asp:TextBox></td></tr>
                    <tr><td>Transfer no</td><td><asp:TextBox ID="txtRefNo" runat="server" AutoPostBack="true" OnTextChanged="txtRefNo_TextChanged"></asp:TextBox></td>
                        <td>Transfer date</td><td><asp:TextBox ID="txtTransDate" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
                    <tr><td>Send date</td><td><asp:TextBox ID="txtSendDate" runat="server" ReadOnly="true"></asp:TextBox></td>
                        <td>Send status</td><td><asp:TextBox ID="txtSendStatus" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
                    <tr><td>Confirm no</td><td><asp:TextBox ID="txtConfirm" runat="server" ReadOnly="true"></asp:TextBox></td>
                        <td>Confirm status</td><td><asp:TextBox ID="txtConfirmStatus" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
                    <tr><td>User</td><td><asp:TextBox ID="txtUser" runat="server" ReadOnly="true"></asp:TextBox></td>
                        <td>Notes</td><td><asp:TextBox ID="txtNotes" runat="server"></asp:TextBox></td></tr>
                </table>
                <asp:HiddenField ID="HiddenField1" runat="server" />
                <asp:HiddenField ID="TabName" runat="server" />
                <asp:HiddenField ID="hidTAB" runat="server" />
            </div>

            <div class="panel">
                <h3>Transfer lines</h3>
                <asp:GridView ID="grdTransferDetails" runat="server" CssClass="grid" AutoGenerateColumns="false" DataKeyNames="Barcode,TSDetailID"
                    OnRowCommand="grdTranferDetails_RowCommand" OnRowEditing="grdTranferDetails_RowEditing" OnRowUpdating="grdTranferDetails_RowUpdating"
                    OnRowCancelingEdit="grdTranferDetails_RowCancelingEdit" OnRowDeleting="grdTranferDetails_RowDeleting" EmptyDataText="No items in this transfer yet.">
                    <Columns>
                        <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblTSDetailID" runat="server" Text='<%# Eval("TSDetailID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Barcode"><ItemTemplate><asp:Label ID="lblBarcode" runat="server" Text='<%# Eval("Barcode") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        <asp:BoundField DataField="InventoryName" HeaderText="Item" />
                        <asp:BoundField DataField="Description" HeaderText="Description" />
                        <asp:BoundField DataField="PackUnit" HeaderText="Unit" />
                        <asp:TemplateField HeaderText="Quantity"><ItemTemplate><asp:TextBox ID="txtinputqty" runat="server" Width="60" Text='<%# Eval("PackQuantity") %>'></asp:TextBox></ItemTemplate></asp:TemplateField>
                        <asp:BoundField DataField="PackPrice" HeaderText="Unit cost" />
                        <asp:TemplateField HeaderText="Change quantity">
                            <ItemTemplate>
                                <asp:TextBox ID="txtAdjQTY" runat="server" Width="60"></asp:TextBox>
                                <asp:Button ID="btnDn" runat="server" Text="Set" CommandName="Update" CommandArgument='<%# Container.DataItemIndex %>' />
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField><ItemTemplate><asp:Button ID="btnDelete" runat="server" Text="Remove" CommandName="Delete" /></ItemTemplate></asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <p>
                    <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
                    <asp:Button ID="btnSend" runat="server" Text="Send" OnClick="btnSend_Click" OnClientClick="return sendTransfer(this);" />
                    <asp:Button ID="btnVoid" runat="server" Text="Void" OnClick="btnVoid_Click" />
                    <input type="button" value="Print" onclick="printTransfer()" />
                </p>
                <div id="divSend" class="muted"></div>
            </div>

            <div class="panel">
                <h3>Add items</h3>
                <asp:Button ID="btnSearch" runat="server" Text="Show items" OnClick="btnSearch_Click" />
                <div id="divItems">
                    Category <select id="selCategory" onchange="filterItems()"></select>
                    Search by <asp:DropDownList ID="cmbSearchOption" runat="server">
                        <asp:ListItem Value="0" Text="All"></asp:ListItem>
                        <asp:ListItem Value="1" Text="Barcode"></asp:ListItem>
                        <asp:ListItem Value="2" Text="Name"></asp:ListItem>
                        <asp:ListItem Value="3" Text="Description"></asp:ListItem>
                    </asp:DropDownList>
                    <asp:TextBox ID="txtSearchInput" runat="server"></asp:TextBox>
                    <asp:Button ID="btnApplySearchItem" runat="server" Text="Search" OnClick="btnSearch_Click" />
                    <span style="display:none">
                        <asp:TextBox ID="txtInventoryid" runat="server" AutoPostBack="true" OnTextChanged="txtInventoryid_TextChanged"></asp:TextBox>
                        <asp:TextBox ID="txtInventoryNameSearch" runat="server"></asp:TextBox>
                        <asp:TextBox ID="txtBarcodesearch" runat="server"></asp:TextBox>
                    </span>
                    <asp:Panel ID="Panel2" runat="server">
                        <asp:GridView ID="grdDisplayItems" runat="server" CssClass="grid" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
                            OnPageIndexChanging="grdDisplayItems_PageIndexChanging" EmptyDataText="No items.">
                            <Columns>
                                <asp:TemplateField HeaderText="Pick"><ItemTemplate><asp:CheckBox ID="chkSelected" runat="server" /></ItemTemplate></asp:TemplateField>
                                <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblInventoryID" runat="server" Text='<%# Eval("InventoryID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                                <asp:TemplateField HeaderText="Barcode"><ItemTemplate><asp:Label ID="lbldisplayBarcode" runat="server" Text='<%# Eval("Barcode") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                                <asp:BoundField DataField="InventoryName" HeaderText="Item" />
                                <asp:BoundField DataField="Description" HeaderText="Description" />
                            </Columns>
                        </asp:GridView>
                    </asp:Panel>
                    <asp:Button ID="btnAddToTransferList" runat="server" Text="Add to transfer" OnClick="btnAddToTransferList_Click" />
                </div>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>

    <div class="panel">
        <h3>Stock and costs</h3>
        <div id="divStock"></div>
        <div id="divCosts"></div>
        <div id="divReceive"></div>
    </div>
    <div class="panel" id="divPrint" style="display:none"></div>

    <script type="text/javascript">
        var fromDb = '<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(Session["DB"])) %>';
        var transferId = '<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(Session["TransferID"])) %>';
        var sending = false, itemCategory = {};

        function header() { return Stock.callJson('GetReportHeader', { DB: fromDb, TransferID: transferId }).then(function (r) { return r[0]; }); }
        function branchOf(id) { return Stock.callJson('GetBranchFullName', { DB: fromDb, BranchID: String(id) }).then(function (r) { return r[0] || {}; }); }

        // the stock of the lines, the batches of this transfer and its receive note at the other branch
        function loadInfo() {
            Stock.callJson('InventoryWithCostDetail', { db: fromDb }).then(function (stock) {
                var barcodes = Array.prototype.map.call(document.querySelectorAll('span[id$="_lblBarcode"]'), function (s) { return s.textContent; });
                var rows = stock.filter(function (s) { return barcodes.indexOf(s.barcode) >= 0; });
                Stock.show('divStock', '<h4>Stock at this branch</h4>' + Stock.table(rows, [['Barcode', 'barcode'], ['Item', 'name'], ['Category', 'category'], ['In', 'totalinqty'], ['Out', 'totaloutqty'], ['On hand', 'qoh'],
                    ['Batches', function (s) { return Stock.esc(Stock.batchesOf(s.icadetail, s.inventoryid).map(function (b) { return b.batchid + ': ' + b.qty + ' at ' + b.unitcost; }).join(', ')); }]], 'No lines yet.'));
            });
            if (transferId === '' || transferId === '0') return;
            Stock.callJson('GET_TransferStockList', { db: fromDb }).then(function (list) {
                var t = list.filter(function (x) { return String(x.TransferID) === transferId; })[0];
                if (!t) return;
                Stock.show('divCosts', '<h4>Batches sent (cost ' + Stock.money(t.TTotal) + ')</h4>' + Stock.table(t.Costs, [['Barcode', 'Barcode'], ['Batch', 'BatchID'], ['Quantity', 'Qty'], ['Unit cost', 'UnitCost'], ['Returned', 'RejectedQty']], 'Not costed yet: the batches are taken when the transfer is sent.'));
                if (t.SendFlag != 1) return;
                branchOf(t.ToBranchID).then(function (to) {
                    Stock.callJson('GET_ReceiveStockList', { db: to.BranchName }).then(function (recv) {
                        var r = recv.filter(function (x) { return x.TransferNo === t.TransferNo; })[0];
                        Stock.show('divReceive', r ? '<h4>At ' + Stock.esc(to.BranchFullName) + '</h4>' + (r.ConfirmFlag == 1 ? 'Received ' + Stock.esc(r.ConfirmNo) + ' on ' + Stock.esc(r.ConfirmDateTime) + ', accepted cost ' + Stock.money(r.AcceptTotal) : 'Waiting to be received (' + r.Costs.length + ' batch line(s) on the way).') : '');
                    });
                });
            });
        }

        // the category filter of the item list
        function loadCategories() {
            Promise.all([Stock.callJson('GET_Categories', { db: fromDb }), Stock.callJson('ICAD', { db: fromDb })]).then(function (r) {
                var h = '<option value="">All</option>';
                r[0].forEach(function (c) { h += '<option value="' + c.CategoryID + '">' + Stock.esc(c.CategoryName) + '</option>'; });
                document.getElementById('selCategory').innerHTML = h;
                r[1].forEach(function (i) { itemCategory[i.Barcode] = String(i.CategoryID); });
            });
        }
        function filterItems() {
            var cat = document.getElementById('selCategory').value;
            document.querySelectorAll('span[id$="_lbldisplayBarcode"]').forEach(function (s) {
                s.closest('tr').style.display = !cat || itemCategory[s.textContent] === cat ? '' : 'none';
            });
        }

        // Send: the batches each saved line takes (first in, first out), booked out of this branch's ledger, the costs of
        // the lines and of the transfer, and the batches handed to the receiving branch; then the page sends the note.
        function sendTransfer(btn) {
            if (sending) return true;
            if (transferId === '' || transferId === '0') return true;
            var t, to, lines, items, avg;
            Stock.show('divSend', 'Costing the transfer...');
            Promise.all([header(), Stock.callJson('GetReportDetail', { DB: fromDb, TransferID: transferId }), Stock.callJson('GET_InventoryList', { db: fromDb }), Stock.callJson('GET_InventoryCostAverage', { db: fromDb })])
                .then(function (r) {
                    t = r[0]; lines = r[1]; items = r[2]; avg = r[3];
                    if (!lines.length || lines.some(function (l) { return Stock.num(l.PackQuantity) <= 0; })) throw 'unsaved';
                    return branchOf(t.ToBranchID);
                })
                .then(function (b) { to = b; return Stock.callJson('DELETE_TransferStockDetailedCost', { db: fromDb, transferid: parseInt(transferId, 10) }); })
                .then(function () { return Stock.callJson('GET_InventoryCostAverageDetail', { db: fromDb }); })
                .then(function (ledger) {
                    var rows = [];
                    lines.forEach(function (l) {
                        var item = items.filter(function (i) { return i.Barcode === l.Barcode; })[0];
                        var cost = avg.filter(function (a) { return a.InventoryID === item.InventoryID; })[0] || { UnitCost: 0 };
                        Stock.fifo(Stock.batchesOf(ledger, item.InventoryID), Stock.num(l.PackQuantity), Stock.num(cost.UnitCost)).forEach(function (b) {
                            rows.push({ TransferID: transferId, InventoryID: item.InventoryID, Barcode: l.Barcode, BatchID: b.batchid, Qty: b.qty, UnitCost: b.unitcost });
                        });
                    });
                    return Stock.callJson('POST_TransferStockDetailedCost', { db: fromDb, jsondata: JSON.stringify(rows) });
                })
                .then(function () { return Stock.callJson('POST_TransferStock', { db: fromDb, jsondata: JSON.stringify({ TransferID: transferId }) }); })
                .then(function () { return Stock.callJson('PUT_TransferStockDetailedCost', { jsondata: JSON.stringify({ dbname: fromDb, TransferID: transferId }) }); })
                .then(function () { return Stock.callJson('PUT_TransferStock', { jsondata: JSON.stringify({ dbname: fromDb, TransferID: transferId }) }); })
                .then(function (costed) {
                    Stock.show('divSend', 'Transfer cost ' + Stock.money(costed.TTotal) + '.');
                    return Stock.callJson('POST_ReceiveStock', { db: to.BranchName, jsondata: JSON.stringify({ ReceiveID: transferId, TransferNo: costed.TransferNo, Details: costed.Costs }) });
                })
                .then(function () { sending = true; btn.click(); })
                .catch(function (e) {
                    if (e !== 'unsaved') { Stock.show('divSend', Stock.esc(e.message || e)); return; }
                    sending = true; btn.click();
                });
            return false;
        }

        // a printable transfer note
        function printTransfer() {
            if (transferId === '' || transferId === '0') return;
            Promise.all([header(), Stock.callJson('GetReportDetail', { DB: fromDb, TransferID: transferId })]).then(function (r) {
                var t = r[0], lines = r[1];
                return Promise.all([branchOf(t.FromBranchID), branchOf(t.ToBranchID)]).then(function (b) {
                    var p = document.getElementById('divPrint');
                    p.innerHTML = '<h3>Transfer ' + Stock.esc(t.TransferNo) + '</h3><p>From ' + Stock.esc(b[0].BranchFullName) + ' to ' + Stock.esc(b[1].BranchFullName) +
                        ', ' + Stock.esc(String(t.TransferDate).substr(0, 10)) + '. ' + Stock.esc(t.TNotes) + '</p>' +
                        Stock.table(lines, [['Barcode', 'Barcode'], ['Item', 'InventoryName'], ['Description', 'Description'], ['Unit', 'Unit'], ['Quantity', 'PackQuantity']]) +
                        '<p><input type="button" value="Print" onclick="window.print()" /></p>';
                    p.style.display = 'block';
                    p.scrollIntoView();
                });
            });
        }

        document.addEventListener('DOMContentLoaded', function () { if (fromDb) { loadInfo(); loadCategories(); } });
    </script>
</asp:Content>
