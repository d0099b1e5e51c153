<%@ Page Title="Time Duration Report" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.TimedurationReport" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Time Duration Report</h2>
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
                <label><input type="checkbox" id="tdExceed" /> Only orders over the set time</label>
                <input type="button" value="Get Report" onclick="tdLoad()" />
            </div>
            <div id="idGenReport" runat="server"><asp:Label ID="lblMsgTotalSelection" runat="server"></asp:Label></div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <div id="tdMsg"></div>
    <div id="tdList"></div>
    <div id="tdFooter"></div>

    <script type="text/javascript">
        var tdBranchHQ = '<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(Session["Branch_HQ"])) %>';
        var tdUserID = '<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(Session["UserId"])) %>';
        function $id(id) { return document.getElementById(id); }
        // calls a [WebMethod] of this page; its answer ({"d": ...}) goes to done
        function tdCall(method, args, done) {
            var x = new XMLHttpRequest();
            x.open('POST', 'TimedurationReport.aspx/' + method, true);
            x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
            x.onload = function () {
                if (x.status === 200) done(JSON.parse(x.responseText).d);
                else $id('tdMsg').innerHTML = '<span class="err">' + method + ' failed</span>';
            };
            x.send(JSON.stringify(args || {}));
        }
        function tdEsc(v) { return String(v == null ? '' : v).replace(/&/g, '&amp;').replace(/</g, '&lt;'); }
        function tdTable(rows, cols) {
            var h = '<table class="grid"><tr>';
            cols.forEach(function (c) { h += '<th>' + c + '</th>'; });
            h += '</tr>';
            rows.forEach(function (r) {
                h += '<tr>';
                cols.forEach(function (c) { var v = r[c]; if (typeof v === 'string' && /T00:00:00/.test(v)) v = v.substring(0, 10); h += '<td>' + tdEsc(v) + '</td>'; });
                h += '</tr>';
            });
            if (!rows.length) h += '<tr><td colspan="' + cols.length + '" class="muted">No orders in these dates.</td></tr>';
            return h + '</table>';
        }
        function tdLoad() {
            var s = $id('<%= txtStartDt.ClientID %>').value, e = $id('<%= txtEndDt.ClientID %>').value, b = $id('<%= cmbBranches.ClientID %>');
            if (!b || b.selectedIndex < 1) { $id('tdMsg').innerHTML = '<span class="err">Select a branch.</span>'; return; }
            $id('tdMsg').textContent = '';
            tdCall('GetDB', { SelectedBranch: b.options[b.selectedIndex].text, BranchHQ: tdBranchHQ, UserID: tdUserID }, function (db) {
                var cols = ['TransID', 'RefNo', 'TransDate', 'TransTime', 'CompletedDate', 'CompletedTime', 'Duration'];
                var show = function (rows, foot) {
                    $id('tdList').innerHTML = tdTable(JSON.parse(rows), cols);
                    var f = JSON.parse(foot)[0] || {};
                    $id('tdFooter').innerHTML = '<p><b>Orders: ' + tdEsc(f.TotalTransaction) + ' &nbsp; Total duration: ' + tdEsc(f.TotalDuration || '00:00') + '</b></p>';
                };
                if ($id('tdExceed').checked) {
                    tdCall('GetTimeDuration', { DB: db }, function (t) {
                        var limit = (JSON.parse(t)[0] || {}).Value || '00:00:00';
                        $id('tdMsg').textContent = 'Orders over ' + limit;
                        var a = { DB: db, StartDate: s, EndDate: e, TimeDuration: limit };
                        tdCall('LoadDataExceed', a, function (rows) { tdCall('LoadDataExceedFooter', a, function (foot) { show(rows, foot); }); });
                    });
                } else {
                    var a = { DB: db, StartDate: s, EndDate: e };
                    tdCall('LoadData', a, function (rows) { tdCall('LoadDataFooter', a, function (foot) { show(rows, foot); }); });
                }
            });
        }
    </script>
</asp:Content>
