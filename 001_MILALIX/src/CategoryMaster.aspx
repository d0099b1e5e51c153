<%@ Page Title="Category Master" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.CategoryMaster" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <style type="text/css">
        .opt { display: inline-block; min-width: 150px; margin: 2px 8px 2px 0; }
        #imgCategory { max-width: 160px; max-height: 120px; display: none; }
    </style>
    <script type="text/javascript">
        function ShowModalCategoryItems() { document.getElementById('modalCategoryItems').style.display = 'block'; }
        // Shows the selected category's image (hdnurl) next to its name.
        function loadImage() {
            var url = document.getElementById('<%= hdnurl.ClientID %>').value;
            var img = document.getElementById('imgCategory');
            if (!img) return;
            if (url) { img.onerror = function () { img.style.display = 'none'; }; img.src = url; img.style.display = 'inline'; }
            else img.style.display = 'none';
        }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Category Master</h2>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                <asp:Button ID="btnAddNew" runat="server" Text="Add New" OnClick="btnAddNew_Click" CausesValidation="false" />
                <asp:Button ID="btnNavImport" runat="server" Text="Import from NAV" OnClick="btnNavImport_Click" Visible="false" />
                <span class="muted">Client <asp:Label ID="lblclientname" runat="server"></asp:Label> / <asp:Label ID="lblstorename" runat="server"></asp:Label></span>
            </div>
            <div class="panel">
                <asp:HiddenField ID="hidCategoryNo" runat="server" />
                <div class="field">
                    <label>Category name</label>
                    <asp:TextBox ID="txtCategoryName" runat="server" MaxLength="100"></asp:TextBox>
                </div>
                <div class="field">
                    <label>Description</label>
                    <asp:TextBox ID="txtCategoryDescription" runat="server" MaxLength="200"></asp:TextBox>
                </div>
                <div class="field">
                    <asp:CheckBox ID="chkActiveStatus" runat="server" Text="Active" />
                    <asp:CheckBox ID="chkT" runat="server" Text="Tax set" />
                    <asp:CheckBox ID="chkP" runat="server" Text="Printer set" />
                </div>
                <div class="field">
                    <label>Image of <asp:Label ID="lblCategoryName" runat="server"></asp:Label></label>
                    <img id="imgCategory" alt="" />
                    <asp:FileUpload ID="Fileploadid" runat="server" />
                    <asp:Label ID="lblImageError" runat="server" CssClass="err"></asp:Label>
                    <div id="s3bucketParameters" runat="server" style="display:none">
                        <asp:Label ID="lbldbpath" runat="server"></asp:Label>
                        <asp:HiddenField ID="hdnPath" runat="server" />
                        <asp:HiddenField ID="hdnurl" runat="server" />
                        <asp:HiddenField ID="hdnfileid" runat="server" />
                        <asp:HiddenField ID="IsExistImagePath" runat="server" />
                    </div>
                </div>
                <h3>Tax</h3>
                <div class="field">
                    <span class="opt"><asp:CheckBox ID="chkInvandCate" runat="server" Text="Inventory and category" /></span>
                    <span class="opt"><asp:CheckBox ID="chkAlways" runat="server" Text="Always" /></span>
                        <span class="opt"><asp:CheckBox ID="chkTaxRate6" runat="server" /> <asp:Label ID="lblATax6" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkTaxRate5" runat="server" /> <asp:Label ID="lblATax5" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkTax4" runat="server" /> <asp:Label ID="lblATax4" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkTax3" runat="server" /> <asp:Label ID="lblATax3" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkScvc" runat="server" /> <asp:Label ID="lblATax2" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkGstt" runat="server" /> <asp:Label ID="lblATax1" runat="server"></asp:Label></span>
                </div>
                <asp:Button ID="btnSaveTax" runat="server" Text="Set Tax" OnClick="btnSaveTax_Click" />
                <asp:HiddenField ID="hidenCategoryTax" runat="server" />
                <asp:Label ID="lblmsgCat_Tax" runat="server" CssClass="muted"></asp:Label>
                <div class="field">
                    Copy tax of the selected category to
                    <asp:DropDownList ID="cmbCopytoallTax" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbCopytoallTax_SelectedIndexChanged">
                        <asp:ListItem>Select</asp:ListItem>
                        <asp:ListItem>AllCategory</asp:ListItem>
                        <asp:ListItem>Custom</asp:ListItem>
                    </asp:DropDownList>
                    <asp:Button ID="btnCopy2Tax" runat="server" Text="Copy Tax" OnClick="btnCopy2Tax_Click" />
                    <asp:Label ID="lblTaxMessage" runat="server" CssClass="muted"></asp:Label>
                    <asp:Panel ID="Panel9" runat="server">
                            <asp:GridView ID="grdCopyTax" runat="server" AutoGenerateColumns="false" CssClass="grid" Visible="false">
                                <Columns>
                                    <asp:TemplateField HeaderText="Select">
                                        <ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate>
                                    </asp:TemplateField>
                                    <asp:TemplateField HeaderText="No">
                                        <ItemTemplate><asp:Label ID="lblCategoryNo1" runat="server" Text='<%# Eval("CategoryID") %>'></asp:Label></ItemTemplate>
                                    </asp:TemplateField>
                                    <asp:BoundField DataField="CategoryName" HeaderText="Category" />
                                </Columns>
                            </asp:GridView>
                    </asp:Panel>
                </div>
                <h3>Printers</h3>
                <div class="field">
                    <span class="opt"><asp:CheckBox ID="chkPrinterInven" runat="server" Text="Print" /></span>
                        <span class="opt"><asp:CheckBox ID="chkRP19" runat="server" /> <asp:Label ID="lblLPrinter19" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkRP18" runat="server" /> <asp:Label ID="lblLPrinter18" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkRP17" runat="server" /> <asp:Label ID="lblLPrinter17" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkRP16" runat="server" /> <asp:Label ID="lblLPrinter16" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkRP15" runat="server" /> <asp:Label ID="lblLPrinter15" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkRP14" runat="server" /> <asp:Label ID="lblLPrinter14" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkRP13" runat="server" /> <asp:Label ID="lblLPrinter13" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkRP12" runat="server" /> <asp:Label ID="lblLPrinter12" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkRP11" runat="server" /> <asp:Label ID="lblLPrinter11" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkRP10" runat="server" /> <asp:Label ID="lblLPrinter10" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkRP9" runat="server" /> <asp:Label ID="lblLPrinter9" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkRP8" runat="server" /> <asp:Label ID="lblLPrinter8" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkRP7" runat="server" /> <asp:Label ID="lblLPrinter7" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkRP6" runat="server" /> <asp:Label ID="lblLPrinter6" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkRP5" runat="server" /> <asp:Label ID="lblLPrinter5" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkRP4" runat="server" /> <asp:Label ID="lblLPrinter4" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkRP3" runat="server" /> <asp:Label ID="lblLPrinter3" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkRP2" runat="server" /> <asp:Label ID="lblLPrinter2" runat="server"></asp:Label></span>
                        <span class="opt"><asp:CheckBox ID="chkRP1" runat="server" /> <asp:Label ID="lblLPrinter1" runat="server"></asp:Label></span>
                </div>
                <asp:Button ID="btnSavePrinter" runat="server" Text="Set Printers" OnClick="btnSavePrinter_Click" />
                <asp:HiddenField ID="HideCatPrinter" runat="server" />
                <asp:Label ID="lblmsgCate_Printer" runat="server" CssClass="muted"></asp:Label>
                <div class="field">
                    Copy printers of the selected category to
                    <asp:DropDownList ID="cmbCopytoPrinter" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbCopytoPrinter_SelectedIndexChanged">
                        <asp:ListItem>Select</asp:ListItem>
                        <asp:ListItem>AllCategory</asp:ListItem>
                        <asp:ListItem>Custom</asp:ListItem>
                    </asp:DropDownList>
                    <asp:Button ID="btnCopy2Printer" runat="server" Text="Copy Printers" OnClick="btnCopy2Printer_Click" />
                    <asp:Label ID="lblMessage" runat="server" CssClass="muted"></asp:Label>
                    <asp:Panel ID="Panel10" runat="server">
                            <asp:GridView ID="grdPrinter" runat="server" AutoGenerateColumns="false" CssClass="grid" Visible="false">
                                <Columns>
                                    <asp:TemplateField HeaderText="Select">
                                        <ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate>
                                    </asp:TemplateField>
                                    <asp:TemplateField HeaderText="No">
                                        <ItemTemplate><asp:Label ID="lblCategoryNo1" runat="server" Text='<%# Eval("CategoryID") %>'></asp:Label></ItemTemplate>
                                    </asp:TemplateField>
                                    <asp:BoundField DataField="CategoryName" HeaderText="Category" />
                                </Columns>
                            </asp:GridView>
                    </asp:Panel>
                </div>
                <asp:Button ID="btnSaveCategory" runat="server" Text="Save" OnClick="btnSaveCategory_Click" />
                <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" Visible="false" />
                <asp:Button ID="btnDelete" runat="server" Text="Delete" OnClick="btnDelete_Click" Visible="false" OnClientClick="return confirm('Delete this category?');" />
            </div>
            <div class="panel">
                <asp:TextBox ID="txtCateSearch" runat="server" placeholder="Category name"></asp:TextBox>
                <asp:Button ID="btnCateSearch" runat="server" Text="Search" OnClick="btnCateSearch_Click" />
                <div id="modalCategoryItems">
                    <asp:Panel ID="Panel8" runat="server">
                        <asp:GridView ID="grdCategory" runat="server" AutoGenerateColumns="false" CssClass="grid" DataKeyNames="CategoryID" OnSelectedIndexChanged="grdCategory_SelectedIndexChanged">
                            <Columns>
                                <asp:ButtonField CommandName="Select" Text="Select" />
                                <asp:TemplateField HeaderText="No">
                                    <ItemTemplate><asp:Label ID="lblCategoryNo1" runat="server" Text='<%# Eval("CategoryID") %>'></asp:Label></ItemTemplate>
                                </asp:TemplateField>
                                <asp:BoundField DataField="CategoryName" HeaderText="Category" />
                            </Columns>
                        </asp:GridView>
                    </asp:Panel>
                </div>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel1">
        <ProgressTemplate><span class="muted">Please wait...</span></ProgressTemplate>
    </asp:UpdateProgress>
</asp:Content>
