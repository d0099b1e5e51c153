<%@ Page Title="Kiosk Banner" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.KioskBanner" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="Scripts/settings.js" type="text/javascript"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Kiosk Banner</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                <asp:Label ID="Label1" runat="server" Text="Branch database:" CssClass="muted"></asp:Label>
                <asp:Label ID="lblcurrent_db" runat="server"></asp:Label>
                <span style="display:none">
                    <asp:DropDownList ID="cmbBranches1" runat="server"></asp:DropDownList>
                    <asp:TextBox ID="txtStartDt" runat="server"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                    <asp:TextBox ID="txtEndDt" runat="server"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                    <asp:Button ID="btnGetReports" runat="server" Text="Get Report" OnClick="btnGetReports_Click" />
                </span>
            </div>
            <p><asp:Label ID="lblGreeting" runat="server"></asp:Label></p>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="updatepanel1">
        <ProgressTemplate><span class="muted">Loading...</span></ProgressTemplate>
    </asp:UpdateProgress>
    <div class="panel">
        <h3>Add a banner</h3>
        Name <input type="text" id="bannerName" maxlength="100" />
        Sequence <input type="text" id="bannerSeq" value="1" size="3" />
        Show from <input type="text" id="bannerStart" value="00:00" size="5" placeholder="HH:mm" />
        to <input type="text" id="bannerEnd" value="23:59" size="5" placeholder="HH:mm" />
        Image <input type="file" id="bannerFile" accept="image/*" />
        <input type="button" value="Add banner" onclick="addBanner();" />
    </div>
    <div class="panel">
        <h3>Banners</h3>
        <table class="grid">
            <thead><tr><th>Image</th><th>Name</th><th>Sequence</th><th>Active</th><th>From</th><th>To</th><th></th></tr></thead>
            <tbody id="bannerRows"></tbody>
        </table>
    </div>
    <script type="text/javascript">
        var fileServiceUrl = '<%= System.Configuration.ConfigurationManager.AppSettings["FileServiceURL"] %>';
        var clientName = '<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(Session["CM_ID"])) %>';

        function currentDb() { return document.getElementById('<%= lblcurrent_db.ClientID %>').textContent; }
        function POST_BannerImage(jsondata) { return callPageMethod('KioskBanner.aspx', 'POST_BannerImage', { jsondata: jsondata }); }
        function PUT_BannerImage(jsondata) { return callPageMethod('KioskBanner.aspx', 'PUT_BannerImage', { jsondata: jsondata }); }
        function GET_AllBannerImage() { return callPageMethod('KioskBanner.aspx', 'GET_AllBannerImage', {}); }
        function DELETE_BannerImage(id) { return callPageMethod('KioskBanner.aspx', 'DELETE_BannerImage', { id: id }); }

        // One table row a banner, with its image, its fields to edit, and save / delete buttons.
        function generaterow(list) {
            var body = document.getElementById('bannerRows');
            var rows = '';
            (list || []).forEach(function (b) {
                rows += '<tr data-id="' + b.id + '">' +
                    '<td><img src="' + htmlText(fileServiceUrl + (b.imagepath || '')) + '" alt="" style="max-height:60px;max-width:160px" /></td>' +
                    '<td><input type="text" class="b-name" value="' + htmlText(b.bannername) + '" /></td>' +
                    '<td><input type="text" class="b-seq" size="3" value="' + htmlText(b.seqno) + '" /></td>' +
                    '<td><input type="checkbox" class="b-active"' + (String(b.active) == '1' ? ' checked' : '') + ' /></td>' +
                    '<td><input type="text" class="b-start" size="5" value="' + htmlText(b.starttime) + '" /></td>' +
                    '<td><input type="text" class="b-end" size="5" value="' + htmlText(b.endtime) + '" /></td>' +
                    '<td><input type="button" value="Save" onclick="saveBanner(this);" /> <input type="button" value="Delete" onclick="deleteBanner(this);" /></td></tr>';
            });
            body.innerHTML = rows || '<tr><td colspan="7" class="muted">No banners yet.</td></tr>';
        }

        function addBanner() {
            var name = document.getElementById('bannerName').value.trim();
            var file = document.getElementById('bannerFile');
            if (name == '') { alert('Please enter the banner name.'); return; }
            if (!file.files || file.files.length == 0) { alert('Please choose the banner image.'); return; }
            var answer = uploadImage(fileServiceUrl, file, clientName, currentDb(), 'KIOSKBANNER');
            if (answer == null) return;
            var saved = POST_BannerImage(JSON.stringify({
                bannername: name, imagepath: JSON.parse(answer).dbPath, seqno: document.getElementById('bannerSeq').value,
                active: 1, starttime: document.getElementById('bannerStart').value, endtime: document.getElementById('bannerEnd').value
            }));
            if (saved && saved.id) { alert('Banner added.'); document.getElementById('bannerName').value = ''; file.value = ''; }
            generaterow(GET_AllBannerImage());
        }

        function saveBanner(button) {
            var tr = button.parentNode.parentNode;
            var saved = PUT_BannerImage(JSON.stringify({
                id: tr.getAttribute('data-id'), DbName: currentDb(), bannername: tr.querySelector('.b-name').value,
                seqno: tr.querySelector('.b-seq').value, active: tr.querySelector('.b-active').checked ? 1 : 0,
                starttime: tr.querySelector('.b-start').value, endtime: tr.querySelector('.b-end').value
            }));
            if (saved && saved.id) alert('Banner saved.');
            generaterow(GET_AllBannerImage());
        }

        function deleteBanner(button) {
            if (!confirm('Delete this banner?')) return;
            DELETE_BannerImage(parseInt(button.parentNode.parentNode.getAttribute('data-id'), 10));
            generaterow(GET_AllBannerImage());
        }

        window.addEventListener('load', function () { if (currentDb() != '') generaterow(GET_AllBannerImage()); });
    </script>
</asp:Content>
