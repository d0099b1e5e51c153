<%@ Page Title="Kiosk Landing Page" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.KioskLandingpage" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="Scripts/settings.js" type="text/javascript"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Kiosk Landing Page</h2>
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
        <h3>Add a landing image</h3>
        Name <input type="text" id="imageName" maxlength="100" />
        Sequence <input type="text" id="imageSeq" value="1" size="3" />
        Image <input type="file" id="imageFile" accept="image/*" />
        <input type="button" value="Add image" onclick="addImage();" />
    </div>
    <div class="panel">
        <h3>Landing page images</h3>
        <table class="grid">
            <thead><tr><th>Image</th><th>Name</th><th>Sequence</th><th>Active</th><th></th></tr></thead>
            <tbody id="imageRows"></tbody>
        </table>
    </div>
    <script type="text/javascript">
        var fileServiceUrl = '<%= System.Configuration.ConfigurationManager.AppSettings["FileServiceURL"] %>';
        var clientName = '<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(Session["CM_ID"])) %>';

        function currentDb() { return document.getElementById('<%= lblcurrent_db.ClientID %>').textContent; }
        function POST_LandingImage(jsondata) { return callPageMethod('KioskLandingpage.aspx', 'POST_LandingImage', { jsondata: jsondata }); }
        function PUT_LandingImage(jsondata) { return callPageMethod('KioskLandingpage.aspx', 'PUT_LandingImage', { jsondata: jsondata }); }
        function GET_AllLandingImage() { return callPageMethod('KioskLandingpage.aspx', 'GET_AllLandingImage', {}); }
        function DELETE_LandingImage(id) { return callPageMethod('KioskLandingpage.aspx', 'DELETE_LandingImage', { id: id }); }

        // One table row an image, with its fields to edit, and save / delete buttons.
        function generaterow(list) {
            var rows = '';
            (list || []).forEach(function (m) {
                rows += '<tr data-id="' + m.id + '">' +
                    '<td><img src="' + htmlText(fileServiceUrl + (m.imagepath || '')) + '" alt="" style="max-height:60px;max-width:160px" /></td>' +
                    '<td><input type="text" class="m-name" value="' + htmlText(m.imagename) + '" /></td>' +
                    '<td><input type="text" class="m-seq" size="3" value="' + htmlText(m.seqno) + '" /></td>' +
                    '<td><input type="checkbox" class="m-active"' + (String(m.active) == '1' ? ' checked' : '') + ' /></td>' +
                    '<td><input type="button" value="Save" onclick="saveImage(this);" /> <input type="button" value="Delete" onclick="deleteImage(this);" /></td></tr>';
            });
            document.getElementById('imageRows').innerHTML = rows || '<tr><td colspan="5" class="muted">No landing images yet.</td></tr>';
        }

        function addImage() {
            var name = document.getElementById('imageName').value.trim();
            var file = document.getElementById('imageFile');
            if (name == '') { alert('Please enter the image name.'); return; }
            if (!file.files || file.files.length == 0) { alert('Please choose the image.'); return; }
            var answer = uploadImage(fileServiceUrl, file, clientName, currentDb(), 'KIOSKLANDING');
            if (answer == null) return;
            var saved = POST_LandingImage(JSON.stringify({
                imagename: name, imagepath: JSON.parse(answer).dbPath, seqno: document.getElementById('imageSeq').value, active: 1
            }));
            if (saved && saved.id) { alert('Landing image added.'); document.getElementById('imageName').value = ''; file.value = ''; }
            generaterow(GET_AllLandingImage());
        }

        function saveImage(button) {
            var tr = button.parentNode.parentNode;
            var saved = PUT_LandingImage(JSON.stringify({
                id: tr.getAttribute('data-id'), imagename: tr.querySelector('.m-name').value,
                seqno: tr.querySelector('.m-seq').value, active: tr.querySelector('.m-active').checked ? 1 : 0
            }));
            if (saved && saved.id) alert('Landing image saved.');
            generaterow(GET_AllLandingImage());
        }

        function deleteImage(button) {
            if (!confirm('Delete this image?')) return;
            DELETE_LandingImage(parseInt(button.parentNode.parentNode.getAttribute('data-id'), 10));
            generaterow(GET_AllLandingImage());
        }

        window.addEventListener('load', function () { if (currentDb() != '') generaterow(GET_AllLandingImage()); });
    </script>
</asp:Content>
