<%@ Page Title="Inventory Master" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.InventoryMaster" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <style type="text/css">
        .tabs { list-style: none; margin: 0 0 -1px; padding: 0; display: flex; }
        .tabs li a { display: block; padding: 6px 14px; border: 1px solid #dde3ea; background: #e8edf3; margin-right: 4px; text-decoration: none; }
        .tabs li a.active { background: #fff; border-bottom-color: #fff; }
        .tab-pane { display: none; }
        .tab-pane.active { display: block; }
        .cols { display: flex; flex-wrap: wrap; gap: 0 24px; }
        .cols .field { width: 260px; }
        .cols .field input[type=text], .cols .field select { width: 100%; }
        .pf { display: inline-block; min-width: 150px; margin: 2px 8px 2px 0; }
        .box { display: none; background: #fff; border: 1px solid #b9c2cf; border-radius: 4px; padding: 14px; margin-bottom: 16px; }
        .box h3 { display: flex; justify-content: space-between; }
        .toolbar { margin-bottom: 10px; }
        .toolbar input, .toolbar a { margin-right: 6px; }
        .itemimg img { max-width: 160px; max-height: 160px; border: 1px solid #dde3ea; }
        .alert { background: #fff8e1; border: 1px solid #e0c060; padding: 8px; margin-bottom: 10px; }
    </style>
    <script type="text/javascript">
        var fileServiceUrl = '<%= System.Configuration.ConfigurationManager.AppSettings["FileServiceURL"] %>';
        var activeBranch = '';
        function byId(id) { return document.getElementById(id); }
        function showBox(id) { byId(id).style.display = 'block'; }
        function hideBox(id) { byId(id).style.display = 'none'; return false; }
        function ShowModalInventoryList() { showBox('boxInventoryList'); }
        function ShowModalPrinterList() { showBox('boxPrinter'); }
        function CloseImportExportModal() { return hideBox('boxImportExport'); }
        // the page's [WebMethod]s, called as the AJAX page methods are: POST JSON, answer {"d": ...}
        function pageMethod(name, args) {
            return fetch('InventoryMaster.aspx/' + name, { method: 'POST', credentials: 'same-origin',
                headers: { 'Content-Type': 'application/json; charset=utf-8' }, body: JSON.stringify(args) })
                .then(function (r) { if (!r.ok) throw new Error(name + ' failed'); return r.json(); })
                .then(function (j) { return j.d; });
        }
        // the branch being worked on (Session["BranchDB"]), used by the image upload
        function GetActiveSession5() {
            pageMethod('GetSessionValue5', { key: 'BranchDB' }).then(function (d) { activeBranch = d; }).catch(function () { });
            return false;
        }
        // shows the item's unit cost when the branch's web ordering setting 82 is on
        function Loadunitpricelable(db) {
            if (!db) return;
            pageMethod('IsEnableUnitPrice', { DB: db }).then(function (d) {
                var ini = JSON.parse(d);
                byId('unitprice_box').style.display = (ini && String(ini.ini_value) === '1') ? 'block' : 'none';
            }).catch(function () { byId('unitprice_box').style.display = 'none'; });
        }
        function disableDiv() { var b = byId('<%= btnAddNew.ClientID %>'); if (b) b.style.display = 'none'; }
        function ShowTopUpdateButton() { var b = byId('<%= btnUpdateInv.ClientID %>'); if (b) b.scrollIntoView(false); }
        function clearimg() { var d = byId('itemImage'); if (d) d.innerHTML = ''; }
        function showTab(tab) {
            var basic = tab === 'basic';
            byId('<%= aBasic.ClientID %>').className = basic ? 'nav-link active' : 'nav-link';
            byId('<%= aMisc.ClientID %>').className = basic ? 'nav-link' : 'nav-link active';
            byId('<%= home.ClientID %>').className = basic ? 'tab-pane fade show active' : 'tab-pane fade';
            byId('<%= Misc.ClientID %>').className = basic ? 'tab-pane fade' : 'tab-pane fade show active';
            byId('<%= TabName.ClientID %>').value = tab;
            return false;
        }
        function ConfirmAddSlave() {
            var input = document.createElement('input');
            input.type = 'hidden'; input.name = 'confirm_value';
            input.value = confirm('Add the checked items as slaves of the master barcode?') ? 'Yes' : 'No';
            document.forms[0].appendChild(input);
        }
        // image: the file goes to the file service as <barcode>.<ext>, then SaveImagetoS3 records its path on the item
        function UploadImage() {
            var file = byId('<%= Fileploadid.ClientID %>').files[0];
            var barcode = byId('<%= txtBarcode.ClientID %>').value.trim();
            var msg = byId('<%= lblImageError.ClientID %>');
            if (!byId('<%= txtReadInventroyId.ClientID %>').value || barcode === '') { alert('Please search an item by barcode first'); return false; }
            if (!file) { alert('Please choose an image file'); return false; }
            var data = new FormData();
            data.append('file', file, barcode + file.name.substring(file.name.lastIndexOf('.')));
            data.append('bucketName', 'example-images-bucket');
            data.append('clientname', byId('<%= lblclientname.ClientID %>').innerText);
            data.append('storeName', byId('<%= lblstorename.ClientID %>').innerText);
            data.append('folder', 'Inventory');
            var store = activeBranch || byId('<%= lblstorename.ClientID %>').innerText;
            fetch(fileServiceUrl + 'Upload', { method: 'POST', body: data })
                .then(function (r) { if (!r.ok) throw new Error('upload failed'); return r.json(); })
                .then(function (res) {
                    byId('<%= hdnPath.ClientID %>').value = JSON.stringify(res);
                    byId('<%= lbldbpath.ClientID %>').innerText = res.dbPath;
                    return pageMethod('SaveImagetoS3', { branchalias: store, Barcode: barcode, data: res.dbPath }).then(function () { return res; });
                })
                .then(function (res) {
                    byId('itemImage').innerHTML = '<img src="' + fileServiceUrl + res.dbPath + '?nocache=' + Date.now() + '" alt="" />';
                    byId('<%= IsExistImagePath.ClientID %>').value = res.dbPath;
                    msg.innerText = ' Image uploaded ';
                })
                .catch(function (e) { msg.innerText = ' Image not uploaded: ' + e.message; });
            return false;
        }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Inventory Master</h2>
    <asp:HiddenField ID="HiddenField11" runat="server" />

    <asp:UpdatePanel ID="UpdatePanel1" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <div id="AlertA" runat="server" class="alert">
                <asp:Label ID="lblimportError" runat="server"></asp:Label>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>

    <div class="panel toolbar">
        Branch: <asp:Label ID="lblSelectedBranchCaption1" runat="server"></asp:Label><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
        <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
        <input type="button" value="Inventory List" onclick="ShowModalInventoryList();" />
        <input type="button" value="Import / Export" onclick="showBox('boxImportExport');" />
        <input type="button" value="Printer Labels" onclick="ShowModalPrinterList();" />
    </div>

    <%-- Inventory list (search) --%>
    <div id="boxInventoryList" class="box">
        <h3>Inventory List - <asp:Label ID="lblSelctedBranchCaption2" runat="server"></asp:Label> <a href="#" onclick="return hideBox('boxInventoryList');">close</a></h3>
        <div class="toolbar">
            <asp:DropDownList ID="cmbSearch" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbSearch_SelectedIndexChanged">
                <asp:ListItem Value="0">Select search</asp:ListItem>
                <asp:ListItem Value="1">Inventory ID</asp:ListItem>
                <asp:ListItem Value="2">Barcode</asp:ListItem>
                <asp:ListItem Value="3">Inventory Name</asp:ListItem>
                <asp:ListItem Value="4">Description</asp:ListItem>
                <asp:ListItem Value="5">Price</asp:ListItem>
                <asp:ListItem Value="6">Category</asp:ListItem>
                <asp:ListItem Value="7">Master Barcode</asp:ListItem>
                <asp:ListItem Value="8">Group 1</asp:ListItem>
                <asp:ListItem Value="9">Group 2</asp:ListItem>
                <asp:ListItem Value="10">Group 3</asp:ListItem>
                <asp:ListItem Value="11">Group 4</asp:ListItem>
                <asp:ListItem Value="12">Group 5</asp:ListItem>
                <asp:ListItem Value="13">----------</asp:ListItem>
                <asp:ListItem Value="14">Take Away Charge</asp:ListItem>
                <asp:ListItem Value="15">Stock Code</asp:ListItem>
            </asp:DropDownList>
            <asp:TextBox ID="txtSearchVal" runat="server" placeholder="search text"></asp:TextBox>
            <asp:CheckBox ID="chkActiveonly" runat="server" Text="Active only" Checked="true" />
            <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" CausesValidation="false" />
            <asp:Button ID="btnSearchClear" runat="server" Text="Clear" OnClick="btnSearchClear_Click" CausesValidation="false" />
        </div>
        <asp:Panel ID="Panel8" runat="server" ScrollBars="Auto">
            <asp:GridView ID="grdInventoryView" runat="server" CssClass="grid" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true"
                DataKeyNames="InventoryID" OnSelectedIndexChanged="OnSelectedIndexChanged" OnPageIndexChanging="grdInventoryView_PageIndexChanging" OnSorting="OnSorting"
                EmptyDataText="No items">
                <Columns>
                    <asp:BoundField DataField="InventoryID" HeaderText="ID" SortExpression="InventoryID" />
                    <asp:TemplateField HeaderText="Barcode" SortExpression="Barcode">
                        <ItemTemplate><asp:Label ID="lblBarCode" runat="server" Text='<%# Eval("BarCode") %>'></asp:Label></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="InventoryName" HeaderText="Name" SortExpression="InventoryName" />
                    <asp:BoundField DataField="Description" HeaderText="Description" />
                    <asp:BoundField DataField="CategoryName" HeaderText="Category" />
                    <asp:BoundField DataField="Price" HeaderText="Price 1" DataFormatString="{0:N2}" />
                    <asp:BoundField DataField="Price2" HeaderText="Price 2" DataFormatString="{0:N2}" />
                    <asp:BoundField DataField="Group1" HeaderText="Group 1" />
                    <asp:BoundField DataField="StockCode" HeaderText="Stock Code" />
                    <asp:CommandField ShowSelectButton="true" SelectText="Edit" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </div>

    <%-- Import / export --%>
    <div id="boxImportExport" class="box">
        <h3>Import / Export <a href="#" onclick="return CloseImportExportModal();">close</a></h3>
        <p><asp:LinkButton ID="lnkExcel" runat="server" OnClick="lnkExcel_Click" CausesValidation="false">Export inventory (CSV)</asp:LinkButton></p>
        <p>Import inventory (CSV, the export's columns):
            <asp:FileUpload ID="FileUpload1" runat="server" accept=".csv" />
            <asp:Button ID="btnUpload" runat="server" Text="Import" OnClick="btnUpload_Click" CausesValidation="false" /></p>
        <p><asp:Button ID="btnExportMSBarcode" runat="server" Text="Export master / slave barcodes" OnClick="btnExportMSBarcode_Click" CausesValidation="false" /></p>
        <p>Import master / slave barcodes (Excel .xlsx / .xls, columns masterbarcode, slavebarcode):
            <asp:FileUpload ID="FileUploadMasterSlave" runat="server" accept=".xls,.xlsx" />
            <asp:Button ID="btnImportMSBarcode" runat="server" Text="Import" OnClick="btnImportMSBarcode_Click" CausesValidation="false" /></p>
        <asp:UpdatePanel ID="UpdatePanel2" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <asp:GridView ID="GridView1" runat="server" CssClass="grid"></asp:GridView>
            </ContentTemplate>
        </asp:UpdatePanel>
        <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel2"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
    </div>

    <%-- Printer labels --%>
    <div id="boxPrinter" class="box">
        <h3>Kitchen printers <a href="#" onclick="return hideBox('boxPrinter');">close</a></h3>
        <table class="grid">
            <tr><th>Visible</th><th>No.</th><th>Name</th></tr>
                <tr><td><asp:CheckBox ID="chkVP19" runat="server" /><asp:HiddenField ID="id19" runat="server" /></td>
                    <td><asp:TextBox ID="txtPrinterNo19" runat="server" Width="50px" ReadOnly="true"></asp:TextBox></td>
                    <td><asp:TextBox ID="txtPrinterName19" runat="server"></asp:TextBox></td></tr>
                <tr><td><asp:CheckBox ID="chkVP18" runat="server" /><asp:HiddenField ID="id18" runat="server" /></td>
                    <td><asp:TextBox ID="txtPrinterNo18" runat="server" Width="50px" ReadOnly="true"></asp:TextBox></td>
                    <td><asp:TextBox ID="txtPrinterName18" runat="server"></asp:TextBox></td></tr>
                <tr><td><asp:CheckBox ID="chkVP17" runat="server" /><asp:HiddenField ID="id17" runat="server" /></td>
                    <td><asp:TextBox ID="txtPrinterNo17" runat="server" Width="50px" ReadOnly="true"></asp:TextBox></td>
                    <td><asp:TextBox ID="txtPrinterName17" runat="server"></asp:TextBox></td></tr>
                <tr><td><asp:CheckBox ID="chkVP16" runat="server" /><asp:HiddenField ID="id16" runat="server" /></td>
                    <td><asp:TextBox ID="txtPrinterNo16" runat="server" Width="50px" ReadOnly="true"></asp:TextBox></td>
                    <td><asp:TextBox ID="txtPrinterName16" runat="server"></asp:TextBox></td></tr>
                <tr><td><asp:CheckBox ID="chkVP15" runat="server" /><asp:HiddenField ID="id15" runat="server" /></td>
                    <td><asp:TextBox ID="txtPrinterNo15" runat="server" Width="50px" ReadOnly="true"></asp:TextBox></td>
                    <td><asp:TextBox ID="txtPrinterName15" runat="server"></asp:TextBox></td></tr>
                <tr><td><asp:CheckBox ID="chkVP14" runat="server" /><asp:HiddenField ID="id14" runat="server" /></td>
                    <td><asp:TextBox ID="txtPrinterNo14" runat="server" Width="50px" ReadOnly="true"></asp:TextBox></td>
                    <td><asp:TextBox ID="txtPrinterName14" runat="server"></asp:TextBox></td></tr>
                <tr><td><asp:CheckBox ID="chkVP13" runat="server" /><asp:HiddenField ID="id13" runat="server" /></td>
                    <td><asp:TextBox ID="txtPrinterNo13" runat="server" Width="50px" ReadOnly="true"></asp:TextBox></td>
                    <td><asp:TextBox ID="txtPrinterName13" runat="server"></asp:TextBox></td></tr>
                <tr><td><asp:CheckBox ID="chkVP12" runat="server" /><asp:HiddenField ID="id12" runat="server" /></td>
                    <td><asp:TextBox ID="txtPrinterNo12" runat="server" Width="50px" ReadOnly="true"></asp:TextBox></td>
                    <td><asp:TextBox ID="txtPrinterName12" runat="server"></asp:TextBox></td></tr>
                <tr><td><asp:CheckBox ID="chkVP11" runat="server" /><asp:HiddenField ID="id11" runat="server" /></td>
                    <td><asp:TextBox ID="txtPrinterNo11" runat="server" Width="50px" ReadOnly="true"></asp:TextBox></td>
                    <td><asp:TextBox ID="txtPrinterName11" runat="server"></asp:TextBox></td></tr>
                <tr><td><asp:CheckBox ID="chkVP10" runat="server" /><asp:HiddenField ID="id10" runat="server" /></td>
                    <td><asp:TextBox ID="txtPrinterNo10" runat="server" Width="50px" ReadOnly="true"></asp:TextBox></td>
                    <td><asp:TextBox ID="txtPrinterName10" runat="server"></asp:TextBox></td></tr>
                <tr><td><asp:CheckBox ID="chkVP9" runat="server" /><asp:HiddenField ID="id9" runat="server" /></td>
                    <td><asp:TextBox ID="txtPrinterNo9" runat="server" Width="50px" ReadOnly="true"></asp:TextBox></td>
                    <td><asp:TextBox ID="txtPrinterName9" runat="server"></asp:TextBox></td></tr>
                <tr><td><asp:CheckBox ID="chkVP8" runat="server" /><asp:HiddenField ID="id8" runat="server" /></td>
                    <td><asp:TextBox ID="txtPrinterNo8" runat="server" Width="50px" ReadOnly="true"></asp:TextBox></td>
                    <td><asp:TextBox ID="txtPrinterName8" runat="server"></asp:TextBox></td></tr>
                <tr><td><asp:CheckBox ID="chkVP7" runat="server" /><asp:HiddenField ID="id7" runat="server" /></td>
                    <td><asp:TextBox ID="txtPrinterNo7" runat="server" Width="50px" ReadOnly="true"></asp:TextBox></td>
                    <td><asp:TextBox ID="txtPrinterName7" runat="server"></asp:TextBox></td></tr>
                <tr><td><asp:CheckBox ID="chkVP6" runat="server" /><asp:HiddenField ID="id6" runat="server" /></td>
                    <td><asp:TextBox ID="txtPrinterNo6" runat="server" Width="50px" ReadOnly="true"></asp:TextBox></td>
                    <td><asp:TextBox ID="txtPrinterName6" runat="server"></asp:TextBox></td></tr>
                <tr><td><asp:CheckBox ID="chkVP5" runat="server" /><asp:HiddenField ID="id5" runat="server" /></td>
                    <td><asp:TextBox ID="txtPrinterNo5" runat="server" Width="50px" ReadOnly="true"></asp:TextBox></td>
                    <td><asp:TextBox ID="txtPrinterName5" runat="server"></asp:TextBox></td></tr>
                <tr><td><asp:CheckBox ID="chkVP4" runat="server" /><asp:HiddenField ID="id4" runat="server" /></td>
                    <td><asp:TextBox ID="txtPrinterNo4" runat="server" Width="50px" ReadOnly="true"></asp:TextBox></td>
                    <td><asp:TextBox ID="txtPrinterName4" runat="server"></asp:TextBox></td></tr>
                <tr><td><asp:CheckBox ID="chkVP3" runat="server" /><asp:HiddenField ID="id3" runat="server" /></td>
                    <td><asp:TextBox ID="txtPrinterNo3" runat="server" Width="50px" ReadOnly="true"></asp:TextBox></td>
                    <td><asp:TextBox ID="txtPrinterName3" runat="server"></asp:TextBox></td></tr>
                <tr><td><asp:CheckBox ID="chkVP2" runat="server" /><asp:HiddenField ID="id2" runat="server" /></td>
                    <td><asp:TextBox ID="txtPrinterNo2" runat="server" Width="50px" ReadOnly="true"></asp:TextBox></td>
                    <td><asp:TextBox ID="txtPrinterName2" runat="server"></asp:TextBox></td></tr>
                <tr><td><asp:CheckBox ID="chkVP1" runat="server" /><asp:HiddenField ID="id1" runat="server" /></td>
                    <td><asp:TextBox ID="txtPrinterNo1" runat="server" Width="50px" ReadOnly="true"></asp:TextBox></td>
                    <td><asp:TextBox ID="txtPrinterName1" runat="server"></asp:TextBox></td></tr>
        </table>
        <asp:Button ID="btnPrinterLable" runat="server" Text="Save Printers" OnClick="btnPrinterLable_Click" CausesValidation="false" />
    </div>

    <ul class="tabs">
        <li id="Basic" runat="server"><a id="aBasic" runat="server" href="#" class="nav-link active" onclick="return showTab('basic');">Basic</a></li>
        <li id="navMisc" runat="server"><a id="aMisc" runat="server" href="#" class="nav-link" onclick="return showTab('misc');">Misc</a></li>
    </ul>
    <asp:HiddenField ID="TabName" runat="server" />

    <asp:Panel ID="home" runat="server" class="tab-pane fade show active">
        <div class="panel">
            <div class="toolbar">
                <asp:Button ID="btnAddNew" runat="server" Text="Add New" CausesValidation="false" OnClientClick="location.href='InventoryMaster.aspx';return false;" />
                <asp:Button ID="btnSubmit" runat="server" Text="Save" OnClick="btnSubmit_Click" ValidationGroup="Inv" />
                <asp:Button ID="btnUpdateInv" runat="server" Text="Update" OnClick="btnUpdateInv_Click" ValidationGroup="Inv" />
                <asp:Button ID="btnDelete" runat="server" Text="Delete" OnClick="btnDelete_Click" CausesValidation="false" OnClientClick="return confirm('Delete this item?');" />
            </div>
            <div class="cols">
                <div class="field"><label>Inventory ID</label><asp:TextBox ID="txtReadInventroyId" runat="server"></asp:TextBox></div>
                <div class="field"><label>Barcode</label>
                    <asp:TextBox ID="txtBarcode" runat="server" MaxLength="16"></asp:TextBox>
                    <asp:Button ID="btnSearchBarcode" runat="server" Text="Search barcode" OnClick="btnSearchBarcode_Click" CausesValidation="false" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtBarcode" ErrorMessage="Barcode is required" Display="Dynamic" CssClass="err" ValidationGroup="Inv"></asp:RequiredFieldValidator>
                    <asp:RegularExpressionValidator ID="Regex1" runat="server" ControlToValidate="txtBarcode" ValidationExpression="^\s*[a-zA-Z0-9]{1,16}\s*$" ErrorMessage="Letters and digits only, up to 16" Display="Dynamic" CssClass="err" ValidationGroup="Inv"></asp:RegularExpressionValidator>
                </div>
                <div class="field"><label>Stock code</label><asp:TextBox ID="txtRStockCode" runat="server" MaxLength="16"></asp:TextBox></div>
                <div class="field"><label>Name</label><asp:TextBox ID="txtInventoryName" runat="server" MaxLength="100"></asp:TextBox>
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtInventoryName" ErrorMessage="Name is required" Display="Dynamic" CssClass="err" ValidationGroup="Inv"></asp:RequiredFieldValidator></div>
                <div class="field"><label>Description</label><asp:TextBox ID="txtDescription" runat="server" MaxLength="200"></asp:TextBox>
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtDescription" ErrorMessage="Description is required" Display="Dynamic" CssClass="err" ValidationGroup="Inv"></asp:RequiredFieldValidator></div>
                <div class="field"><label>Category</label><asp:DropDownList ID="cmbCategoryName" runat="server"></asp:DropDownList></div>
                <div class="field"><label>Class</label>
                    <asp:DropDownList ID="cmbClass" runat="server">
                        <asp:ListItem Value="0">Normal</asp:ListItem>
                        <asp:ListItem Value="3">Assembly</asp:ListItem>
                        <asp:ListItem Value="9">Package</asp:ListItem>
                        <asp:ListItem Value="10">Master barcode</asp:ListItem>
                        <asp:ListItem Value="11">Slave barcode</asp:ListItem>
                    </asp:DropDownList></div>
                <div class="field"><label>Unit</label><asp:DropDownList ID="cmbUnits" runat="server"></asp:DropDownList></div>
                <div class="field"><label>Reorder level</label><asp:TextBox ID="txtReorder" runat="server"></asp:TextBox></div>
                <div class="field"><label>Web price caption</label><asp:DropDownList ID="cmbPriceTypeCaption" runat="server"></asp:DropDownList></div>
            </div>
            <div class="cols">
                <div class="field"><label id="lblPrice1" runat="server">Price 1</label><asp:CheckBox ID="chkPrice1" runat="server" Text="web" /><asp:TextBox ID="txtPrice1" runat="server"></asp:TextBox></div>
                <div class="field"><label id="lblPrice2" runat="server">Price 2</label><asp:CheckBox ID="chkPrice2" runat="server" Text="web" /><asp:TextBox ID="txtPrice2" runat="server"></asp:TextBox></div>
                <div class="field"><label id="lblPrice3" runat="server">Price 3</label><asp:CheckBox ID="chkPrice3" runat="server" Text="web" /><asp:TextBox ID="txtPrice3" runat="server"></asp:TextBox></div>
                <div class="field"><label id="lblPrice4" runat="server">Price 4</label><asp:CheckBox ID="chkPrice4" runat="server" Text="web" /><asp:TextBox ID="txtPrice4" runat="server"></asp:TextBox></div>
                <div class="field" id="unitprice_box" style="display:none"><label>Unit cost</label><span id="unitprice_value"></span></div>
            </div>
            <div class="cols">
                <div class="field"><label>Group 1</label><asp:DropDownList ID="cmbGroup1" runat="server"></asp:DropDownList></div>
                <div class="field"><label>Group 2</label><asp:DropDownList ID="cmbGroup2" runat="server"></asp:DropDownList></div>
                <div class="field"><label>Group 3</label><asp:DropDownList ID="cmbGroup3" runat="server"></asp:DropDownList></div>
                <div class="field"><label>Group 4</label><asp:DropDownList ID="cmbGroup4" runat="server"></asp:DropDownList></div>
                <div class="field"><label>Group 5</label><asp:DropDownList ID="cmbGroup5" runat="server"></asp:DropDownList></div>
            </div>
            <div class="field"><label>Notes</label><asp:TextBox ID="txtNotes" runat="server" Width="480px"></asp:TextBox>
                <asp:RegularExpressionValidator ID="ValidationNotes" runat="server" ControlToValidate="txtNotes" ValidationExpression="^[\s\S]{0,500}$" ErrorMessage="Notes up to 500 characters" Display="Dynamic" CssClass="err" ValidationGroup="Inv"></asp:RegularExpressionValidator></div>
            <div class="field">
                <asp:CheckBox ID="chkActiveStatus" runat="server" Text="Active" Checked="true" />
                <asp:CheckBox ID="ChkNotAvailable" runat="server" Text="Out of stock" />
                <asp:CheckBox ID="chkMainProductRelation" runat="server" Text="Main product of a relation" />
                <asp:CheckBox ID="chkNotIncludeProductRelation" runat="server" Text="Not in product relations" />
            </div>
            <div class="field"><label>Taxes</label>
                <asp:CheckBox ID="ChkKeyValueTax" runat="server" Text="Item tax" />
                <asp:CheckBox ID="chkTax1" runat="server" /><asp:Label ID="lblATax1" runat="server"></asp:Label>
                <asp:CheckBox ID="chkTax2" runat="server" /><asp:Label ID="lblATax2" runat="server"></asp:Label>
                <asp:CheckBox ID="chkTax3" runat="server" /><asp:Label ID="lblATax3" runat="server"></asp:Label>
                <asp:CheckBox ID="chkTax4" runat="server" /><asp:Label ID="lblATax4" runat="server"></asp:Label>
                <asp:CheckBox ID="chkTaxRate5" runat="server" /><asp:Label ID="lblATax5" runat="server"></asp:Label>
                <asp:CheckBox ID="chkTaxRate6" runat="server" /><asp:Label ID="lblATax6" runat="server"></asp:Label>
                <asp:HiddenField ID="hidNewTax" runat="server" />
            </div>
            <div class="field"><label>Image (web ordering)</label>
                <asp:FileUpload ID="Fileploadid" runat="server" accept="image/*" />
                <asp:Button ID="btnShowPopup" runat="server" Text="Upload image" CausesValidation="false" OnClientClick="return UploadImage();" />
                <asp:Button ID="btnRemove" runat="server" Text="Remove image" OnClick="btnRemove_Click" CausesValidation="false" />
                <asp:Label ID="lblImageError" runat="server" CssClass="muted"></asp:Label>
                <div id="itemImage" class="itemimg">
                    <asp:DataList ID="dtimg" runat="server" RepeatLayout="Flow">
                        <ItemTemplate><%# Convert.ToString(Eval("ImagePath")).Contains("/") ? "<img src=\"" + HttpUtility.HtmlAttributeEncode(System.Configuration.ConfigurationManager.AppSettings["FileServiceURL"] + Convert.ToString(Eval("ImagePath"))) + "\" alt=\"\" />" : "" %></ItemTemplate>
                    </asp:DataList>
                </div>
            </div>
            <div class="field"><label>Dish</label>
                <asp:CheckBox ID="chkSpicy" runat="server" Text="Spicy" /> <asp:CheckBox ID="chkChef" runat="server" Text="Chef's choice" />
                <asp:CheckBox ID="chkBeef" runat="server" Text="Beef" /> <asp:CheckBox ID="chkChicken" runat="server" Text="Chicken" /> <asp:CheckBox ID="chkPork" runat="server" Text="Pork" />
            </div>
            <div class="field"><label>Kitchen printers</label>
                <span class="pf"><asp:CheckBox ID="chk2Invoice2" runat="server" Text="Invoice 2" /></span>
                <span class="pf"><asp:CheckBox ID="chk2RP19" runat="server" /> <asp:Label ID="lblLPrinter19" runat="server" Text="Printer 19"></asp:Label></span>
                <span class="pf"><asp:CheckBox ID="chk2RP18" runat="server" /> <asp:Label ID="lblLPrinter18" runat="server" Text="Printer 18"></asp:Label></span>
                <span class="pf"><asp:CheckBox ID="chk2RP17" runat="server" /> <asp:Label ID="lblLPrinter17" runat="server" Text="Printer 17"></asp:Label></span>
                <span class="pf"><asp:CheckBox ID="chk2RP16" runat="server" /> <asp:Label ID="lblLPrinter16" runat="server" Text="Printer 16"></asp:Label></span>
                <span class="pf"><asp:CheckBox ID="chk2RP15" runat="server" /> <asp:Label ID="lblLPrinter15" runat="server" Text="Printer 15"></asp:Label></span>
                <span class="pf"><asp:CheckBox ID="chk2RP14" runat="server" /> <asp:Label ID="lblLPrinter14" runat="server" Text="Printer 14"></asp:Label></span>
                <span class="pf"><asp:CheckBox ID="chk2RP13" runat="server" /> <asp:Label ID="lblLPrinter13" runat="server" Text="Printer 13"></asp:Label></span>
                <span class="pf"><asp:CheckBox ID="chk2RP12" runat="server" /> <asp:Label ID="lblLPrinter12" runat="server" Text="Printer 12"></asp:Label></span>
                <span class="pf"><asp:CheckBox ID="chk2RP11" runat="server" /> <asp:Label ID="lblLPrinter11" runat="server" Text="Printer 11"></asp:Label></span>
                <span class="pf"><asp:CheckBox ID="chk2RP10" runat="server" /> <asp:Label ID="lblLPrinter10" runat="server" Text="Printer 10"></asp:Label></span>
                <span class="pf"><asp:CheckBox ID="chk2RP9" runat="server" /> <asp:Label ID="lblLPrinter9" runat="server" Text="Printer 9"></asp:Label></span>
                <span class="pf"><asp:CheckBox ID="chk2RP8" runat="server" /> <asp:Label ID="lblLPrinter8" runat="server" Text="Printer 8"></asp:Label></span>
                <span class="pf"><asp:CheckBox ID="chk2RP7" runat="server" /> <asp:Label ID="lblLPrinter7" runat="server" Text="Printer 7"></asp:Label></span>
                <span class="pf"><asp:CheckBox ID="chk2RP6" runat="server" /> <asp:Label ID="lblLPrinter6" runat="server" Text="Printer 6"></asp:Label></span>
                <span class="pf"><asp:CheckBox ID="chk2RP5" runat="server" /> <asp:Label ID="lblLPrinter5" runat="server" Text="Printer 5"></asp:Label></span>
                <span class="pf"><asp:CheckBox ID="chk2RP4" runat="server" /> <asp:Label ID="lblLPrinter4" runat="server" Text="Printer 4"></asp:Label></span>
                <span class="pf"><asp:CheckBox ID="chk2RP3" runat="server" /> <asp:Label ID="lblLPrinter3" runat="server" Text="Printer 3"></asp:Label></span>
                <span class="pf"><asp:CheckBox ID="chk2RP2" runat="server" /> <asp:Label ID="lblLPrinter2" runat="server" Text="Printer 2"></asp:Label></span>
                <span class="pf"><asp:CheckBox ID="chk2RP1" runat="server" /> <asp:Label ID="lblLPrinter1" runat="server" Text="Printer 1"></asp:Label></span>
                <asp:Button ID="btnSavePrinterMain" runat="server" Text="Done" CausesValidation="false" OnClientClick="return false;" />
                <asp:HiddenField ID="HideInvenPrinter" runat="server" />
                <asp:Label ID="lblmsgPrinterMain" runat="server" CssClass="muted"></asp:Label>
            </div>
            <div class="cols">
                <div class="field"><label>Take away charge</label><asp:DropDownList ID="cmbTakeAway" runat="server"></asp:DropDownList></div>
                <div class="field"><label>Web stock count</label><asp:TextBox ID="txtWebstockcount" runat="server" Text="0"></asp:TextBox></div>
                <div class="field"><label>Safety level</label><asp:TextBox ID="txtSafty" runat="server"></asp:TextBox></div>
                <div class="field"><label>Maximum level</label><asp:TextBox ID="txtMaximum" runat="server"></asp:TextBox></div>
                <div class="field"><label>Stock code (ERP)</label><asp:TextBox ID="txtStockCode" runat="server"></asp:TextBox></div>
                <div class="field"><label>Effective date</label><asp:TextBox ID="txtEffectiveDt" runat="server" placeholder="yyyy-mm-dd"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtEffectiveDt" Format="yyyy-MM-dd" /></div>
            </div>
            <div class="field">
                <asp:CheckBox ID="ChkShowItem" runat="server" Text="Show on web ordering" Checked="true" />
                <asp:CheckBox ID="chkTA" runat="server" Text="Take away" />
                <asp:CheckBox ID="chkPromo" runat="server" Text="Promotion (upselling)" />
                <asp:CheckBox ID="ChkNoDiscount" runat="server" Text="No discount" />
            </div>
            <div class="field"><label>Tax flags</label>
                <asp:CheckBox ID="chk2InventoryCate" runat="server" Text="Item tax" /> <asp:CheckBox ID="chk2Always" runat="server" Text="Always" />
                <asp:CheckBox ID="chk2TaxRate6" runat="server" Text="Tax 6" /> <asp:CheckBox ID="chk2TaxRate5" runat="server" Text="Tax 5" />
                <asp:CheckBox ID="chk2TaxRate4" runat="server" Text="Tax 4" /> <asp:CheckBox ID="chk2TaxRate3" runat="server" Text="Tax 3" />
                <asp:CheckBox ID="chk2scvc" runat="server" Text="Service charge" /> <asp:CheckBox ID="chk2GST" runat="server" Text="GST" />
                <asp:Button ID="btnSaveTaxMain" runat="server" Text="Done" CausesValidation="false" OnClientClick="return false;" />
                <asp:HiddenField ID="hidenInventoryTax" runat="server" />
                <asp:Label ID="lblmsgTaxMain" runat="server" CssClass="muted"></asp:Label>
            </div>
        </div>
    </asp:Panel>

    <asp:Panel ID="Misc" runat="server" class="tab-pane fade">
        <div class="panel">
            <h3>Price captions</h3>
            <div class="cols">
                <div class="field"><label>Price 1</label><asp:TextBox ID="txtCaptionPrice1" runat="server"></asp:TextBox></div>
                <div class="field"><label>Price 2</label><asp:TextBox ID="txtCaptionPrice2" runat="server"></asp:TextBox></div>
                <div class="field"><label>Price 3</label><asp:TextBox ID="txtCaptionPrice3" runat="server"></asp:TextBox></div>
                <div class="field"><label>Price 4</label><asp:TextBox ID="txtCaptionPrice4" runat="server"></asp:TextBox></div>
            </div>
            <asp:Button ID="btnPriceCaption" runat="server" Text="Save captions" OnClick="btnPriceCaption_Click" CausesValidation="false" />
        </div>
        <div class="panel">
            <h3>Master and slave barcodes</h3>
            <div class="cols">
                <div class="field"><label>Master barcode</label><asp:TextBox ID="TxtMBarcode" runat="server"></asp:TextBox></div>
                <div class="field"><label>Name</label><asp:TextBox ID="txtMName" runat="server" ReadOnly="true"></asp:TextBox></div>
                <div class="field"><label>Description</label><asp:TextBox ID="txtMDesc" runat="server" ReadOnly="true"></asp:TextBox></div>
            </div>
            <asp:Label ID="Label3" runat="server" Text="Slaves of this master (select one to remove it)"></asp:Label>
            <asp:Panel ID="Panel2" runat="server">
                <asp:GridView ID="GrdSlaveListUnderMaster" runat="server" CssClass="grid" AutoGenerateColumns="false" DataKeyNames="InventoryID"
                    OnSelectedIndexChanged="GrdSlaveListUnderMaster_OnSelectedIndexChanged" EmptyDataText="No slave barcodes">
                    <Columns>
                        <asp:BoundField DataField="InventoryID" HeaderText="ID" />
                        <asp:TemplateField HeaderText="Barcode"><ItemTemplate><asp:Label ID="lblBarCode" runat="server" Text='<%# Eval("Barcode") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        <asp:BoundField DataField="InventoryName" HeaderText="Name" />
                        <asp:BoundField DataField="Description" HeaderText="Description" />
                        <asp:CommandField ShowSelectButton="true" SelectText="Remove" />
                    </Columns>
                </asp:GridView>
            </asp:Panel>
            <p><asp:Label ID="Label1" runat="server" Text="Find slave items (class Slave barcode):"></asp:Label>
                <asp:DropDownList ID="cmbSSearch" runat="server">
                    <asp:ListItem>All</asp:ListItem>
                    <asp:ListItem>Barcode</asp:ListItem>
                    <asp:ListItem>Name</asp:ListItem>
                    <asp:ListItem>Description</asp:ListItem>
                </asp:DropDownList>
                <asp:TextBox ID="txtSearch" runat="server"></asp:TextBox>
                <asp:Button ID="btnSearchSlave" runat="server" Text="Search" OnClick="btnSearchSlave_Click" CausesValidation="false" /></p>
            <asp:Panel ID="Panel9" runat="server">
                <asp:GridView ID="GrdMasterSlaveInventory" runat="server" CssClass="grid" AutoGenerateColumns="false" DataKeyNames="InventoryID">
                    <Columns>
                        <asp:TemplateField HeaderText="Add"><ItemTemplate><asp:CheckBox ID="chkRow" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Barcode"><ItemTemplate><asp:Label ID="lblBarcode" runat="server" Text='<%# Eval("Barcode") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        <asp:BoundField DataField="InventoryName" HeaderText="Name" />
                        <asp:BoundField DataField="Description" HeaderText="Description" />
                    </Columns>
                </asp:GridView>
            </asp:Panel>
            <asp:Button ID="btnAddSlave" runat="server" Text="Add checked as slaves" OnClick="btnAddSlave_Click" CausesValidation="false" OnClientClick="ConfirmAddSlave();" />
        </div>
    </asp:Panel>

    <div id="s3bucketParameters" runat="server" class="muted">
        Client <asp:Label ID="lblclientname" runat="server"></asp:Label> / store <asp:Label ID="lblstorename" runat="server"></asp:Label>
        <asp:Label ID="lbldbpath" runat="server"></asp:Label>
        <asp:HiddenField ID="hdnPath" runat="server" />
        <asp:HiddenField ID="hdnurl" runat="server" />
        <asp:HiddenField ID="hdnfileid" runat="server" />
        <asp:HiddenField ID="IsExistImagePath" runat="server" />
    </div>
</asp:Content>
