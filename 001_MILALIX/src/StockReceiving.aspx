<%@ Page Title="Stock Receiving" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.StockReceiving" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="Scripts/stock.js" type="text/javascript"></script>
    <script type="text/javascript">
        // the branches the code hands over: [Branchid, BranchName, branchfullname, datapath, branchprefix]
        function loadbranches(list) { Stock.setBranches(list); }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Stock Receiving</h2>
    <div class="panel">
        <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
        Branch <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
        From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
        <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
        To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
        <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
        <asp:Button ID="btnApplySearch" runat="server" Text="Search" OnClick="btnApplySearch_Click" />
    </div>
    <asp:GridView ID="grdStockReceiving" runat="server" CssClass="grid" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
        OnRowDataBound="OnRowDataBound" OnPageIndexChanging="grdStockReceiving_PageIndexChanging" OnSelectedIndexChanged="grdStockReceiving_SelectedIndexChanged"
        EmptyDataText="No transfers to this branch in these dates.">
        <Columns>
            <asp:TemplateField HeaderText="Transfer No">
                <ItemTemplate>
                    <asp:HyperLink ID="lnkTransferNo" runat="server" Text='<%# Eval("TransferNo") %>'
                        NavigateUrl='<%# "ReceivingStockTransfer.aspx?TransferNo=" + HttpUtility.UrlEncode(Convert.ToString(Eval("TransferNo"))) + "&ToBranch=" + HttpUtility.UrlEncode(Convert.ToString(Eval("ToBranch"))) %>'></asp:HyperLink>
                </ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="BranchName" HeaderText="From Branch" />
            <asp:BoundField DataField="BranchFullName" HeaderText="To Branch" />
            <asp:BoundField DataField="ToBranch" HeaderText="Database" />
            <asp:BoundField DataField="TransferDate" HeaderText="Transfer Date" DataFormatString="{0:yyyy-MM-dd}" />
            <asp:TemplateField HeaderText="Status">
                <ItemTemplate><asp:Label ID="lblTranferStatus" runat="server" Text='<%# Eval("Status") %>'></asp:Label></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <div class="panel">
        <h3>Batches on the way and accepted</h3>
        <div id="divReceive"></div>
    </div>
    <script type="text/javascript">
        // the batches and accepted cost of the receive notes listed above, from the backend
        document.addEventListener('DOMContentLoaded', function () {
            var sel = Stock.el('cmbBranches'), db = sel ? Stock.dbOf(sel.options[sel.selectedIndex].text) : '';
            var shown = Array.prototype.map.call(document.querySelectorAll('a[id$="_lnkTransferNo"]'), function (a) { return a.textContent; });
            if (!db || !shown.length) return;
            Stock.callJson('GET_ReceiveStockList', { db: db }).then(function (list) {
                Stock.show('divReceive', Stock.table(list.filter(function (r) { return shown.indexOf(r.TransferNo) >= 0; }), [
                    ['Transfer No', 'TransferNo'], ['Confirm No', 'ConfirmNo'], ['Received', 'ConfirmDateTime'],
                    ['Batches', function (r) { return Stock.esc(r.Costs.map(function (c) { return c.Barcode + ' ' + c.BatchID + ': ' + c.Qty + (r.ConfirmFlag == 1 ? ' (accepted ' + c.AcceptedQty + ')' : ''); }).join(', ')); }],
                    ['Accepted cost', function (r) { return Stock.money(r.AcceptTotal); }]]));
            });
        });
    </script>
</asp:Content>
