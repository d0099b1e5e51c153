<%@ Page Title="Return Stock Transfer" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.ReturnStockTransfer" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="Scripts/stock.js" type="text/javascript"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Label ID="Label2" runat="server" Text="Return Stock Transfer"></asp:Label></h2>
    <asp:UpdatePanel ID="UpdatePanel3" runat="server">
        <ContentTemplate>
            <div class="panel">
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                <table>
                    <tr><td>Returned by</td><td><asp:Label ID="cmbBranches" runat="server"></asp:Label></td>
                        <td>Returned to</td><td><asp:TextBox ID="txtFBranch" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
                    <tr><td>Return no</td><td><asp:TextBox ID="txtReturnNo" runat="server" ReadOnly="true"></asp:TextBox></td>
                        <td>Return date</td><td><asp:TextBox ID="txtRetrunDate" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
                    <tr><td>Transfer no</td><td><asp:TextBox ID="txtRefNo" runat="server" ReadOnly="true"></asp:TextBox></td>
                        <td>Confirm no</td><td><asp:TextBox ID="txtConfirm" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
                    <tr><td>Status</td><td><asp:TextBox ID="txtReturnStatus" runat="server" ReadOnly="true"></asp:TextBox></td>
                        <td>Notes</td><td><asp:TextBox ID="txtNotes" runat="server"></asp:TextBox></td></tr>
                </table>
            </div>
            <div class="panel">
                <asp:GridView ID="GrdReturnItems" runat="server" CssClass="grid" AutoGenerateColumns="false" EmptyDataText="Open a return from Stock Return.">
                    <Columns>
                        <asp:TemplateField HeaderText="Barcode"><ItemTemplate><asp:Label ID="Barcode" runat="server" Text='<%# Eval("Barcode") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Item"><ItemTemplate><asp:Label ID="inventoryname" runat="server" Text='<%# Eval("InventoryName") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Description"><ItemTemplate><asp:Label ID="description" runat="server" Text='<%# Eval("Description") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        <asp:BoundField DataField="Unit" HeaderText="Unit" />
                        <asp:BoundField DataField="ReturnQuantity" HeaderText="Returned" />
                    </Columns>
                </asp:GridView>
                <p>
                    <asp:Button ID="btnConfirmReturn" runat="server" Text="Confirm Return" OnClick="btnConfirmReturn_Click" />
                    <input type="button" value="Print" onclick="printReturn()" />
                </p>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <div class="panel">
        <h3>Stock back at the sender</h3>
        <div id="divInfo"></div>
    </div>
    <div class="panel" id="divPrint" style="display:none"></div>

    <script type="text/javascript">
        var fromDb = '<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(Session["FromDB"])) %>';
        var returnId = '<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(Session["ReturnID"])) %>';
        function branchOf(id) { return Stock.callJson('GetBranchFullName', { DB: fromDb, BranchID: String(id) }).then(function (r) { return r[0] || {}; }); }

        // the return as the backend keeps it: its lines with the price they went at
        function loadInfo() {
            if (!fromDb || !returnId) return;
            Stock.callJson('GET_ReturnStockDetailList', { db: fromDb }).then(function (list) {
                var ret = list.filter(function (r) { return String(r.ReturnID) === returnId; })[0];
                Stock.show('divInfo', ret ? '<p>' + Stock.esc(ret.ReturnNo) + ' of transfer ' + Stock.esc(ret.TransferNo) + ', ' + (ret.ReturnFlag == 1 ? 'confirmed' : 'pending') + ' ' + Stock.esc(ret.ReturnDate) + '</p>' +
                    Stock.table(ret.Details, [['Barcode', 'Barcode'], ['Quantity', 'ReturnQuantity'], ['Transfer price', 'TransferPrice']]) : '');
            });
        }
        function printReturn() {
            if (!fromDb || !returnId) return;
            Promise.all([Stock.callJson('GetReturnHeader', { DB: fromDb, ReturnID: returnId }), Stock.callJson('GetReturnDetail', { DB: fromDb, ReturnID: returnId })]).then(function (r) {
                var h = r[0][0], lines = r[1];
                return Promise.all([branchOf(h.FromBranchID), branchOf(h.ToBranchID)]).then(function (b) {
                    var p = document.getElementById('divPrint');
                    p.innerHTML = '<h3>Return ' + Stock.esc(h.ReturnNo) + '</h3><p>Transfer ' + Stock.esc(h.TransferNo) + ' from ' + Stock.esc(b[0].BranchFullName) + ' to ' + Stock.esc(b[1].BranchFullName) +
                        ': returned to ' + Stock.esc(b[0].BranchFullName) + '. ' + Stock.esc(h.TNotes) + '</p>' +
                        Stock.table(lines, [['Barcode', 'Barcode'], ['Item', 'Inventoryname'], ['Description', 'Description'], ['Unit', 'Unit'], ['Quantity', 'ReturnQuantity']]) +
                        '<p><input type="button" value="Print" onclick="window.print()" /></p>';
                    p.style.display = 'block';
                    p.scrollIntoView();
                });
            });
        }
        document.addEventListener('DOMContentLoaded', loadInfo);
    </script>
</asp:Content>
