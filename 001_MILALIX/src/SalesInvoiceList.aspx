<%@ Page Title="Sales Invoice List" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.SalesInvoiceList" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Sales Invoice List</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <asp:Label ID="lblGreeting" runat="server"></asp:Label>
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                Branch <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                <input type="button" value="Show invoices" onclick="silSearch()" />
                <a href="SalesInvoice.aspx">New invoice</a>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <div id="silMsg"></div>
    <div id="silList"></div>
    <div id="silPayments"></div>

    <script type="text/javascript">
        var silRows = [];
        function $id(id) { return document.getElementById(id); }
        // calls a [WebMethod] of this page; its answer ({"d": ...}) goes to done
        function silCall(method, args, done) {
            var x = new XMLHttpRequest();
            x.open('POST', 'SalesInvoiceList.aspx/' + method, true);
            x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
            x.onload = function () {
                if (x.status === 200) done(JSON.parse(x.responseText).d);
                else $id('silMsg').innerHTML = '<span class="err">' + method + ' failed: ' + x.status + '</span>';
            };
            x.send(JSON.stringify(args || {}));
        }
        function silEsc(v) { return String(v == null ? '' : v).replace(/&/g, '&amp;').replace(/</g, '&lt;'); }
        function silMoney(v) { return (Math.round(Number(v) * 100) / 100).toFixed(2); }
        function silSearch() {
            var s = $id('<%= txtStartDt.ClientID %>').value, e = $id('<%= txtEndDt.ClientID %>').value;
            if (!/^\d{4}-\d{2}-\d{2}$/.test(s) || !/^\d{4}-\d{2}-\d{2}$/.test(e)) { $id('silMsg').innerHTML = '<span class="err">Enter the dates as yyyy-mm-dd.</span>'; return; }
            $id('silMsg').textContent = ''; $id('silPayments').innerHTML = '';
            silCall('GET_SITransactionbyDateRange', { startdate: s, enddate: e }, function (d) {
                silRows = JSON.parse(d) || [];
                var h = '<table class="grid"><tr><th>Invoice No</th><th>Date</th><th>Customer</th><th>Items</th><th>Sub total</th><th>Tax</th><th>Total</th><th></th></tr>';
                silRows.forEach(function (t, n) {
                    var items = (t.Details || []).map(function (l) { return l.InventoryDesc + ' x ' + Number(l.Qty); }).join(', ');
                    h += '<tr><td>' + silEsc(t.TransNo) + '</td><td>' + silEsc(t.BusinessDate) + '</td><td>' + silEsc(t.CustomerNumber) + '</td><td>' + silEsc(items) +
                        '</td><td>' + silMoney(t.SubTotal) + '</td><td>' + silMoney(t.TaxAmount1) + '</td><td>' + silMoney(t.Total) + '</td><td>' +
                        '<a href="#" onclick="silPay(' + n + ');return false;">payments</a> <a href="#" onclick="silEdit(' + n + ');return false;">edit</a></td></tr>';
                });
                if (!silRows.length) h += '<tr><td colspan="8" class="muted">No invoices in these dates.</td></tr>';
                $id('silList').innerHTML = h + '</table>';
            });
        }
        function silPay(n) {
            var t = silRows[n];
            silCall('GET_SITranspayment_by_TranID', { transid: Number(t.TransID) }, function (d) {
                var h = '<h3>Payments of ' + silEsc(t.TransNo) + '</h3><table class="grid"><tr><th>Date</th><th>Payment</th><th>Amount</th></tr>';
                (JSON.parse(d) || []).forEach(function (p) { h += '<tr><td>' + silEsc(p.PayDate) + '</td><td>' + silEsc(p.PaymentType) + '</td><td>' + silMoney(p.PaymentAmount) + '</td></tr>'; });
                $id('silPayments').innerHTML = h + '</table>';
            });
        }
        // opens the invoice in SalesInvoice.aspx to change or delete it
        function silEdit(n) {
            sessionStorage.setItem('siEdit', JSON.stringify(silRows[n]));
            location.href = 'SalesInvoice.aspx?transid=' + silRows[n].TransID;
        }
        window.addEventListener('load', silSearch);
    </script>
</asp:Content>
