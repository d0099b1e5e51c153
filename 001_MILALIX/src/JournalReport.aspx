<%@ Page Title="Journal Report" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.JournalReport" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Journal Report</h2>
    <asp:UpdatePanel ID="Upanel" runat="server">
        <ContentTemplate>
            <div class="panel">
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                Branch <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                From <asp:TextBox ID="txtFromDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtFromDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtToDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtToDt" Format="yyyy-MM-dd" />
                <asp:Button ID="btnGenerate" runat="server" Text="Generate" OnClick="btnGenerate_Click" />
            </div>
            <div id="idGenReport" runat="server"><asp:Label ID="lblMsgTotalSelection" runat="server"></asp:Label></div>
            <div id="jrChange" class="panel" style="display:none">
                Change the payment of <b id="jrTransNo"></b> (now <b id="jrCurrent"></b>) to
                <asp:DropDownList ID="cmbpaymenttypes" runat="server"></asp:DropDownList>
                <input type="button" value="Save" onclick="jrSave()" /> <input type="button" value="Close" onclick="jrClose()" />
                <span id="jrMsg"></span>
            </div>
            <asp:GridView ID="GridView1" runat="server" CssClass="grid" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
                OnRowDataBound="GridView1_RowDataBound" OnPageIndexChanging="GridView1_PageIndexChanging" EmptyDataText="No bills in these dates.">
                <Columns>
                    <asp:TemplateField>
                        <ItemTemplate>
                            <a href="#" class="jrtoggle" onclick="return jrToggle(this);">+</a>
                            <div class="jrchild" style="display:none" data-transid='<%# Eval("TransID") %>' data-transno='<%# Eval("TransNo") %>' data-tdate='<%# Eval("TDate") %>'>
                                <asp:GridView ID="GridView2" runat="server" CssClass="grid" AutoGenerateColumns="false">
                                    <Columns>
                                        <asp:BoundField DataField="IBarcode" HeaderText="Barcode" />
                                        <asp:BoundField DataField="IName" HeaderText="Item" />
                                        <asp:BoundField DataField="IDesc" HeaderText="Description" />
                                        <asp:BoundField DataField="IQty" HeaderText="Qty" DataFormatString="{0:0.##}" />
                                        <asp:BoundField DataField="IActualPrice" HeaderText="Actual Price" />
                                        <asp:BoundField DataField="IPrice" HeaderText="Price" />
                                        <asp:BoundField DataField="IPriceType" HeaderText="Price Type" />
                                        <asp:BoundField DataField="IAmount" HeaderText="Amount" />
                                        <asp:BoundField DataField="IDisc" HeaderText="Disc" />
                                        <asp:BoundField DataField="MIDisc" HeaderText="Member Disc" />
                                        <asp:BoundField DataField="ISTA" HeaderText="Status" />
                                    </Columns>
                                </asp:GridView>
                                <asp:GridView ID="GridView3" runat="server" CssClass="grid" AutoGenerateColumns="false">
                                    <Columns>
                                        <asp:BoundField DataField="PPayDate" HeaderText="Paid" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                                        <asp:BoundField DataField="PPaymentType" HeaderText="Payment" />
                                        <asp:BoundField DataField="PPaymentAmount" HeaderText="Amount" />
                                        <asp:BoundField DataField="PCardNumber" HeaderText="Card No" />
                                        <asp:BoundField DataField="PCardName" HeaderText="Card Name" />
                                        <asp:TemplateField HeaderText="Action">
                                            <ItemTemplate><input type="button" class="jrchgpay" value="Change payment" onclick="jrOpen(this)" /></ItemTemplate>
                                        </asp:TemplateField>
                                    </Columns>
                                </asp:GridView>
                            </div>
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="TransID" HeaderText="Trans ID" />
                    <asp:BoundField DataField="TransNo" HeaderText="Trans No" />
                    <asp:BoundField DataField="TStatus" HeaderText="Status" />
                    <asp:BoundField DataField="TDate" HeaderText="Date" />
                    <asp:BoundField DataField="LDate" HeaderText="Last Date" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                    <asp:BoundField DataField="CName" HeaderText="Cashier" />
                    <asp:BoundField DataField="SPName" HeaderText="Sales Person" />
                    <asp:BoundField DataField="CNo" HeaderText="Customer" />
                    <asp:BoundField DataField="SubTotal" HeaderText="Sub Total" />
                    <asp:BoundField DataField="Disc" HeaderText="Disc" />
                    <asp:BoundField DataField="Tax1" HeaderText="Tax 1" />
                    <asp:BoundField DataField="Tax2" HeaderText="Tax 2" />
                    <asp:BoundField DataField="Total" HeaderText="Total" />
                </Columns>
            </asp:GridView>
            <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="Upanel">
                <ProgressTemplate><span class="muted">Loading...</span></ProgressTemplate>
            </asp:UpdateProgress>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:Button ID="btnExcel" runat="server" Text="Export to Excel" OnClick="btnExcel_Click" />
    <asp:Button ID="btnExportChangePaymentLog" runat="server" Text="Export Change Payment Log" OnClick="btnLog_Click" />

    <script type="text/javascript">
        var jr = { transid: 0, transno: '', tdate: '', current: '' };
        function $id(id) { return document.getElementById(id); }
        // calls a [WebMethod] of this page; its answer ({"d": ...}) goes to done
        function jrCall(method, args, done) {
            var x = new XMLHttpRequest();
            x.open('POST', 'JournalReport.aspx/' + method, true);
            x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
            x.onload = function () {
                if (x.status === 200) { if (done) done(JSON.parse(x.responseText).d); }
                else $id('jrMsg').innerHTML = '<span class="err">' + method + ' failed</span>';
            };
            x.send(JSON.stringify(args || {}));
        }
        function jrToggle(a) {
            var d = a.parentNode.querySelector('.jrchild');
            d.style.display = d.style.display === 'none' ? '' : 'none';
            a.textContent = d.style.display === 'none' ? '+' : '-';
            return false;
        }
        // called by the page after a search: all bills folded
        function collapse() {
            var c = document.querySelectorAll('.jrchild'), t = document.querySelectorAll('.jrtoggle');
            for (var i = 0; i < c.length; i++) c[i].style.display = 'none';
            for (var j = 0; j < t.length; j++) t[j].textContent = '+';
        }
        // called by the page when the user may not write: no payment changes
        function checkButtonPermission() {
            var b = document.querySelectorAll('.jrchgpay');
            for (var i = 0; i < b.length; i++) b[i].style.display = 'none';
        }
        function jrOpen(btn) {
            var d = btn.closest('.jrchild');
            jr.transid = Number(d.getAttribute('data-transid')); jr.transno = d.getAttribute('data-transno'); jr.tdate = d.getAttribute('data-tdate');
            $id('jrTransNo').textContent = jr.transno; $id('jrMsg').textContent = '';
            jrCall('getCurrentPaymentType', { transid: jr.transid }, function (d) {
                jr.current = d || ''; $id('jrCurrent').textContent = jr.current; $id('jrChange').style.display = '';
            });
        }
        function jrClose() { $id('jrChange').style.display = 'none'; }
        function jrSave() {
            var to = $id('<%= cmbpaymenttypes.ClientID %>').value;
            if (!to || to === jr.current) { $id('jrMsg').innerHTML = '<span class="err">Choose another payment type.</span>'; return; }
            var now = new Date(), p = function (n) { return (n < 10 ? '0' : '') + n; };
            var stamp = now.getFullYear() + '-' + p(now.getMonth() + 1) + '-' + p(now.getDate()) + ' ' + p(now.getHours()) + ':' + p(now.getMinutes()) + ':' + p(now.getSeconds());
            jrCall('putPaymenttype', { transid: jr.transid, paymenttype: to }, function () {
                jrCall('postLog', { transid: jr.transid, transno: jr.transno, transactiondate: jr.tdate, frompaymenttype: jr.current, changepaymenttypedate: stamp, topaymenttype: to }, function () {
                    $id('jrMsg').textContent = 'Payment of ' + jr.transno + ' changed from ' + jr.current + ' to ' + to + '. Generate again to see it.';
                    jr.current = to; $id('jrCurrent').textContent = to;
                });
            });
        }
    </script>
</asp:Content>
