<%@ Page Title="Banner Schedule" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.BannerSchedule" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="Scripts/settings.js" type="text/javascript"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Banner Schedule</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                <asp:Label ID="Label1" runat="server" Text="Branch database:" CssClass="muted"></asp:Label>
                <asp:Label ID="lblcurrent_db" runat="server"></asp:Label>
                <asp:HiddenField ID="hidvalue" runat="server" />
            </div>
            <p><asp:Label ID="lblGreeting" runat="server"></asp:Label></p>
        </ContentTemplate>
    </asp:UpdatePanel>
    <div class="panel">
        <h3>When each kiosk banner shows</h3>
        <p class="muted">Times are set on the <a href="KioskBanner.aspx">Kiosk Banner</a> page.</p>
        <table class="grid">
            <thead><tr><th>Sequence</th><th>Banner</th><th>Active</th><th>From</th><th>To</th><th style="width:300px">00:00 - 24:00</th></tr></thead>
            <tbody id="scheduleRows"></tbody>
        </table>
    </div>
    <script type="text/javascript">
        function getAdvertisementSchedule() { return callPageMethod('BannerSchedule.aspx', 'getAdvertisementSchedule', {}); }

        function minutes(hhmm) {
            var p = String(hhmm || '').split(':');
            return p.length < 2 ? 0 : parseInt(p[0], 10) * 60 + parseInt(p[1], 10);
        }

        // One row a banner, with a bar over the day from its start to its end time.
        function generaterow(list) {
            var rows = '';
            (list || []).forEach(function (b) {
                var from = minutes(b.starttime), to = minutes(b.endtime);
                var left = (from / 1440 * 100).toFixed(1), width = (Math.max(to - from, 0) / 1440 * 100).toFixed(1);
                rows += '<tr><td>' + htmlText(b.seqno) + '</td><td>' + htmlText(b.bannername) + '</td>' +
                    '<td>' + (String(b.active) == '1' ? 'Yes' : 'No') + '</td><td>' + htmlText(b.starttime) + '</td><td>' + htmlText(b.endtime) + '</td>' +
                    '<td><div class="lchart-track" style="position:relative"><span class="lchart-bar" style="position:absolute;left:' + left + '%;width:' + width + '%"></span></div></td></tr>';
            });
            document.getElementById('scheduleRows').innerHTML = rows || '<tr><td colspan="6" class="muted">No banners yet.</td></tr>';
        }
    </script>
</asp:Content>
