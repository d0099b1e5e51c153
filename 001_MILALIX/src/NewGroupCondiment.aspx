<%@ Page Title="Group Condiment" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.NewGroupCondiment" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <link href="Styles/condiments.css" rel="stylesheet" type="text/css" />
    <script src="Scripts/condiments.js" type="text/javascript"></script>
    <script type="text/javascript">
        // the image of the condiment being edited (its row's image path)
        function loadImage() {
            var id = document.querySelector('input[id$="txtCondimentID"]').value, img = document.getElementById('divCondimentImage');
            var ids = document.querySelectorAll('span[id$="lblCondimentID"]');
            img.style.display = 'none';
            for (var i = 0; i < ids.length; i++) {
                var path = ids[i].closest('tr').querySelector('span[id$="lblImagePath"]').textContent;
                if (ids[i].textContent === id && path) { img.src = path; img.style.display = ''; }
            }
        }
        // the chosen image goes to the file service (as InventoryMaster's does); its url is kept in hdnPath for the save
        function UploadImage() {
            var file = document.querySelector('input[id$="Fileploadid"]').files[0], msg = document.querySelector('span[id$="lblImageError"]');
            if (!file) { alert('Please choose an image file'); return false; }
            var data = new FormData();
            data.append('file', file, file.name);
            data.append('bucketName', 'example-images-bucket');
            data.append('clientname', document.querySelector('span[id$="lblclientname"]').innerText);
            data.append('storeName', document.querySelector('span[id$="lblstorename"]').innerText);
            data.append('folder', 'Condiment');
            fetch('<%= System.Configuration.ConfigurationManager.AppSettings["FileServiceURL"] %>' + 'Upload', { method: 'POST', body: data })
                .then(function (r) { if (!r.ok) throw new Error('upload failed'); return r.json(); })
                .then(function (res) {
                    document.querySelector('input[id$="hdnPath"]').value = JSON.stringify({ dbPath: res.url });
                    msg.innerText = ' Image uploaded, save the condiment to keep it ';
                })
                .catch(function (e) { msg.innerText = ' Image not uploaded: ' + e.message; });
            return false;
        }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Group Condiment</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel row">
                <asp:Label ID="Label1" runat="server" Text="Branch"></asp:Label>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                <asp:Button ID="btnAddNew" runat="server" Text="New group" OnClick="btnAddNew_Click" />
                <input type="button" value="Group list" onclick="ShowModalCondimentGroupList();" />
                <asp:Label ID="lblGreeting" runat="server" CssClass="muted"></asp:Label>
            </div>
            <div class="panel">
                <h3>Condiment group</h3>
                <div class="row"><label>Group ID</label><asp:TextBox ID="txtCondimentGroupID" runat="server" ReadOnly="true"></asp:TextBox></div>
                <div class="row"><label>Group name</label><asp:TextBox ID="txtCondimentGroup" runat="server" MaxLength="100"></asp:TextBox></div>
                <div class="row"><label>Default qty</label><asp:TextBox ID="txtCondimentGroupDefaultQTY" runat="server" Text="0"></asp:TextBox>
                    <asp:CheckBox ID="chkoptional" runat="server" Text="Optional" /></div>
                <asp:Button ID="btnSave" runat="server" Text="Save group" OnClick="btnSave_Click" />
            </div>
            <div class="panel">
                <h3>Condiments of the group</h3>
                <div class="row"><label>Condiment ID</label><asp:TextBox ID="txtCondimentID" runat="server" ReadOnly="true"></asp:TextBox></div>
                <div class="row"><label>Condiment name</label><asp:TextBox ID="txtCondimentName" runat="server" MaxLength="100" AutoPostBack="true" OnTextChanged="txtCondimentName_OnTextChanged"></asp:TextBox></div>
                <div class="row"><label>Description</label><asp:TextBox ID="txtCondimentDesc" runat="server" MaxLength="200"></asp:TextBox></div>
                <div class="row"><label>Default qty</label><asp:TextBox ID="txtCondimentDefaultQTY" runat="server" Text="0"></asp:TextBox></div>
                <div class="row"><label>Image</label><asp:FileUpload ID="Fileploadid" runat="server" accept="image/*" />
                    <input type="button" value="Upload image" onclick="return UploadImage();" />
                    <asp:Label ID="lblImageError" runat="server" CssClass="err"></asp:Label>
                    <img id="divCondimentImage" alt="" style="display:none;max-height:60px" /></div>
                <asp:Button ID="btnAddCondiment" runat="server" Text="Save condiment" OnClick="btnAddCondiment_Click" />
                <asp:Button ID="btnClearCondiment" runat="server" Text="Clear" OnClick="btnClearCondiment_Click" />
                <asp:Panel ID="Panel8" runat="server">
                    <asp:GridView ID="grdCondimentList" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowCommand="grdCondimentList_OnRowCommand">
                        <Columns>
                            <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblCondimentID" runat="server" Text='<%# Eval("condimentid") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Condiment"><ItemTemplate><asp:Label ID="lblCondimentName" runat="server" Text='<%# Eval("condimentname") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Description"><ItemTemplate><asp:Label ID="lblDescription" runat="server" Text='<%# Eval("condimentdesc") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Default qty"><ItemTemplate><asp:Label ID="lblDefaultQTY" runat="server" Text='<%# Eval("condimentdefaultqty") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Image"><ItemTemplate><asp:Label ID="lblImagePath" runat="server" Text='<%# Eval("ImagePath") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Available"><ItemTemplate><asp:CheckBox ID="chkAvailable" runat="server" AutoPostBack="true" OnCheckedChanged="chkAvailable_Changed" Checked='<%# Convert.ToBoolean(Eval("Available")) %>' /></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Single selection"><ItemTemplate><asp:CheckBox ID="chkSingleSelection" runat="server" AutoPostBack="true" OnCheckedChanged="chkSingleSelection_Changed" Checked='<%# Convert.ToBoolean(Eval("SingleSelection")) %>' /></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="No sub condiment"><ItemTemplate><asp:CheckBox ID="chknosubcondiment" runat="server" AutoPostBack="true" OnCheckedChanged="chknosubcondiment_Changed" Checked='<%# Convert.ToBoolean(Eval("nosubcondiment")) %>' /></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Special"><ItemTemplate><asp:CheckBox ID="chkSpecialCondiment" runat="server" AutoPostBack="true" OnCheckedChanged="chkCondimentStatus_Changed" Checked='<%# Convert.ToBoolean(Eval("SpecialCondiment")) %>' /></ItemTemplate></asp:TemplateField>
                            <asp:ButtonField CommandName="EditRow" Text="Edit" />
                            <asp:ButtonField CommandName="DeleteRow" Text="Delete" />
                            <asp:ButtonField CommandName="ViewRow" Text="Printers" />
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
            </div>

            <div id="ModalCondimentGroupList" class="modal">
                <input type="button" class="close" value="Close" onclick="return closeModal('ModalCondimentGroupList');" />
                <h3>Condiment groups</h3>
                <div class="row">
                    <asp:TextBox ID="txtInputCondimentGroup" runat="server"></asp:TextBox>
                    <asp:Button ID="btnApplySearchCndimentGroup" runat="server" Text="Search" OnClick="btnApplySearchCndimentGroup_Click" />
                </div>
                <asp:Panel ID="Panel1" runat="server">
                    <asp:GridView ID="grdCondimentGroupList" runat="server" AutoGenerateColumns="false" CssClass="grid" OnSelectedIndexChanged="OnSelectedIndexChangedGroup">
                        <Columns>
                            <asp:ButtonField CommandName="Select" Text="Select" />
                            <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblGCondimentID" runat="server" Text='<%# Eval("CondimentGroupID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Group"><ItemTemplate><asp:Label ID="lblGCondimentName" runat="server" Text='<%# Eval("condimentGroupName") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Default qty"><ItemTemplate><asp:Label ID="lblGCondimentDefaultQTY" runat="server" Text='<%# Eval("condimentgroupdefaultqty") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
            </div>

            <div id="KitchenFlagModal" class="modal">
                <input type="button" class="close" value="Close" onclick="return closeModal('KitchenFlagModal');" />
                <h3>Kitchen printers of <asp:Label ID="modallblCondimentName" runat="server"></asp:Label> (<asp:Label ID="modallblCondmentID" runat="server"></asp:Label>)</h3>
                <div class="row"><asp:CheckBox ID="chkPrinterInven" runat="server" Text="Print to kitchen" Enabled="false" /></div>
                <div class="row">
                <span><asp:CheckBox ID="chkRP19" runat="server" /> <asp:Label ID="lblLPrinter19" runat="server"></asp:Label></span>
                <span><asp:CheckBox ID="chkRP18" runat="server" /> <asp:Label ID="lblLPrinter18" runat="server"></asp:Label></span>
                <span><asp:CheckBox ID="chkRP17" runat="server" /> <asp:Label ID="lblLPrinter17" runat="server"></asp:Label></span>
                <span><asp:CheckBox ID="chkRP16" runat="server" /> <asp:Label ID="lblLPrinter16" runat="server"></asp:Label></span>
                <span><asp:CheckBox ID="chkRP15" runat="server" /> <asp:Label ID="lblLPrinter15" runat="server"></asp:Label></span>
                <span><asp:CheckBox ID="chkRP14" runat="server" /> <asp:Label ID="lblLPrinter14" runat="server"></asp:Label></span>
                <span><asp:CheckBox ID="chkRP13" runat="server" /> <asp:Label ID="lblLPrinter13" runat="server"></asp:Label></span>
                <span><asp:CheckBox ID="chkRP12" runat="server" /> <asp:Label ID="lblLPrinter12" runat="server"></asp:Label></span>
                <span><asp:CheckBox ID="chkRP11" runat="server" /> <asp:Label ID="lblLPrinter11" runat="server"></asp:Label></span>
                <span><asp:CheckBox ID="chkRP10" runat="server" /> <asp:Label ID="lblLPrinter10" runat="server"></asp:Label></span>
                <span><asp:CheckBox ID="chkRP9" runat="server" /> <asp:Label ID="lblLPrinter9" runat="server"></asp:Label></span>
                <span><asp:CheckBox ID="chkRP8" runat="server" /> <asp:Label ID="lblLPrinter8" runat="server"></asp:Label></span>
                <span><asp:CheckBox ID="chkRP7" runat="server" /> <asp:Label ID="lblLPrinter7" runat="server"></asp:Label></span>
                <span><asp:CheckBox ID="chkRP6" runat="server" /> <asp:Label ID="lblLPrinter6" runat="server"></asp:Label></span>
                <span><asp:CheckBox ID="chkRP5" runat="server" /> <asp:Label ID="lblLPrinter5" runat="server"></asp:Label></span>
                <span><asp:CheckBox ID="chkRP4" runat="server" /> <asp:Label ID="lblLPrinter4" runat="server"></asp:Label></span>
                <span><asp:CheckBox ID="chkRP3" runat="server" /> <asp:Label ID="lblLPrinter3" runat="server"></asp:Label></span>
                <span><asp:CheckBox ID="chkRP2" runat="server" /> <asp:Label ID="lblLPrinter2" runat="server"></asp:Label></span>
                <span><asp:CheckBox ID="chkRP1" runat="server" /> <asp:Label ID="lblLPrinter1" runat="server"></asp:Label></span>
                </div>
                <asp:HiddenField ID="HideCatPrinter" runat="server" />
                <asp:Label ID="lblmsgCate_Printer" runat="server" CssClass="muted"></asp:Label>
                <asp:Button ID="btnSavePrinter" runat="server" Text="Save printers" OnClick="btnSavePrinter_Click" />
            </div>

            <div id="s3bucketParameters" runat="server" style="display:none">
                <asp:Label ID="lblclientname" runat="server"></asp:Label>
                <asp:Label ID="lblstorename" runat="server"></asp:Label>
                <asp:Label ID="lbldbpath" runat="server"></asp:Label>
                <asp:HiddenField ID="hdnPath" runat="server" />
                <asp:HiddenField ID="hdnurl" runat="server" />
                <asp:HiddenField ID="hdnfileid" runat="server" />
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="updatepanel1">
        <ProgressTemplate><span class="muted">Please wait...</span></ProgressTemplate>
    </asp:UpdateProgress>
</asp:Content>
