<%@ Page Title="Bulk Image Upload" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.BulkImagePostToS3" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="Scripts/settings.js" type="text/javascript"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Bulk Image Upload</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                <span class="muted">Branch database</span>
                <asp:TextBox ID="txtDatabase" runat="server" ReadOnly="true" Width="160"></asp:TextBox>
                <asp:HiddenField ID="hidclientName" runat="server" />
                <asp:HiddenField ID="hdnPath" runat="server" />
                <asp:HiddenField ID="hdnurl" runat="server" />
                <asp:HiddenField ID="hdnfileid" runat="server" />
            </div>
            <p><asp:Label ID="lblGreeting" runat="server"></asp:Label></p>
        </ContentTemplate>
    </asp:UpdatePanel>
    <div class="panel">
        <h3>Item images</h3>
        <p class="muted">Name each image file after the item's barcode (for example B1001.png); each image becomes the image of that item.</p>
        <input type="file" id="bulkFiles" accept="image/*" multiple="multiple" />
        <input type="button" value="Upload" onclick="uploadAll();" />
        <table class="grid" style="margin-top:10px">
            <thead><tr><th>File</th><th>Barcode</th><th>Result</th></tr></thead>
            <tbody id="uploadRows"></tbody>
        </table>
    </div>
    <script type="text/javascript">
        var fileServiceUrl = '<%= System.Configuration.ConfigurationManager.AppSettings["FileServiceURL"] %>';

        // Each file: to the file service (folder Inventory), then its path saved as the image of the item whose barcode is the file name.
        function uploadAll() {
            var input = document.getElementById('bulkFiles');
            var db = document.getElementById('<%= txtDatabase.ClientID %>').value;
            var client = document.getElementById('<%= hidclientName.ClientID %>').value;
            if (!input.files || input.files.length == 0) { alert('Please choose the images.'); return; }
            if (db == '') { alert('Please select the branch.'); return; }
            var rows = '';
            for (var i = 0; i < input.files.length; i++) {
                var file = input.files[i];
                var barcode = file.name.replace(/\.[^.]*$/, '');
                var one = { files: [file] };
                var answer = uploadImage(fileServiceUrl, one, client, db, 'Inventory', file.name);
                var saved = answer == null ? 0 : callPageMethod('BulkImagePostToS3.aspx', 'BulkImageSavingtoS3', { branchalias: db, Barcode: barcode, data: answer });
                rows += '<tr><td>' + htmlText(file.name) + '</td><td>' + htmlText(barcode) + '</td><td>' +
                    (saved > 0 ? 'Saved' : 'No item with this barcode') + '</td></tr>';
            }
            document.getElementById('uploadRows').innerHTML = rows;
            input.value = '';
        }
    </script>
</asp:Content>
