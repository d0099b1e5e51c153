<%@ Page Title="PDPA Contents" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.PDPAContends" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="Scripts/settings.js" type="text/javascript"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>PDPA Contents</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                <span class="muted">Branch database:</span> <asp:Label ID="lblcurrentdb" runat="server"></asp:Label>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <div class="panel">
        <h3>Personal data protection (PDPA) consent shown to customers</h3>
        <textarea id="pdpaText" rows="10" style="width:100%"></textarea>
        <p class="muted" id="pdpaUpdated"></p>
        <input type="button" value="Save" onclick="savePDPA();" />
    </div>
    <script type="text/javascript">
        // Shows the branch's PDPA text (GetPDPA answers the backend API's list of contents).
        function getdb() {
            var list = callPageMethod('PDPAContends.aspx', 'GetPDPA', {});
            var first = (list && list.length) ? list[0] : null;
            document.getElementById('pdpaText').value = first ? (first.pdpacontent || '') : '';
            document.getElementById('pdpaUpdated').textContent = first && first.modifieddate ? 'Last saved: ' + first.modifieddate : '';
        }

        // putPDPAConsent puts the text into a JSON string as it is, so it goes there JSON-escaped.
        function savePDPA() {
            var text = document.getElementById('pdpaText').value;
            if (text.trim() == '') { alert('Please enter the PDPA content.'); return; }
            var saved = callPageMethod('PDPAContends.aspx', 'putPDPAConsent', { data: JSON.stringify(text).slice(1, -1) });
            if (saved && saved.pdpacontent != null) alert('PDPA content saved.');
            getdb();
        }

        window.addEventListener('load', function () { if (document.getElementById('<%= lblcurrentdb.ClientID %>').textContent != '') getdb(); });
    </script>
</asp:Content>
