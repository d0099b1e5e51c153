<%@ Page Title="Inventory View" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.InventoryView" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <style type="text/css">
        .popup { display: none; background: #fff; border: 1px solid #8a97a8; border-radius: 4px; padding: 14px; min-width: 420px; max-height: 75vh; overflow: auto; box-shadow: 0 4px 18px rgba(0,0,0,.25); }
        .popup h3 { display: flex; justify-content: space-between; gap: 12px; }
        .cols { display: flex; flex-wrap: wrap; gap: 0 18px; }
        .cols .field { width: 220px; }
        .pf { display: inline-block; min-width: 120px; margin: 2px 6px 2px 0; }
        input[type=image] { min-width: 24px; height: 24px; border: 1px solid #b9c2cf; border-radius: 3px; background: #e8edf3; vertical-align: middle; font-size: 11px; }
    </style>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Inventory View</h2>
    <div class="panel">
        <asp:ImageButton ID="btnInventoryCreation" runat="server" AlternateText="Inventory creation" OnClick="btnInventoryCreation_Click" />
        <asp:ImageButton ID="btnNewInventory" runat="server" AlternateText="New item" />
        ID <asp:TextBox ID="txtInventoryid" runat="server" AutoPostBack="true" OnTextChanged="txtInventoryid_TextChanged" Width="80px"></asp:TextBox>
        Name <asp:TextBox ID="txtInventoryNameSearch" runat="server" AutoPostBack="true" OnTextChanged="txtInventoryNameSearch_TextChanged"></asp:TextBox>
        Barcode <asp:TextBox ID="txtBarcodesearch" runat="server"></asp:TextBox>
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
        <asp:Button ID="btnSave" runat="server" Text="Add to adjust" OnClick="btnSave_Click" />
        <asp:Button ID="btnAdjustStock" runat="server" Text="Adjust stock" OnClick="btnAdjustStock_Click" />
        <asp:Label ID="Label1" runat="server" CssClass="muted"></asp:Label>
    </div>
    <asp:GridView ID="grdInventoryView" runat="server" CssClass="grid" AutoGenerateColumns="false" AllowPaging="true" PageSize="50" AllowSorting="true"
        OnPageIndexChanging="grdInventoryView_PageIndexChanging" OnSorting="OnSorting" EmptyDataText="No items">
        <Columns>
            <asp:TemplateField HeaderText="ID" SortExpression="InventoryID"><ItemTemplate><asp:Label ID="lblInventoryID" runat="server" Text='<%# Eval("InventoryID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Barcode" SortExpression="BarCode"><ItemTemplate><asp:Label ID="lblBarCode" runat="server" Text='<%# Eval("BarCode") %>'></asp:Label></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="InventoryName" HeaderText="Name" SortExpression="InventoryName" />
            <asp:BoundField DataField="CategoryName" HeaderText="Category" />
            <asp:BoundField DataField="Price" HeaderText="Price" DataFormatString="{0:N2}" />
            <asp:BoundField DataField="OnHandICA" HeaderText="On hand" DataFormatString="{0:0.###}" />
            <asp:TemplateField HeaderText="Adjust qty"><ItemTemplate><asp:TextBox ID="txtAdjust" runat="server" Width="70px"></asp:TextBox></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>

    <%-- item --%>
    <ajaxToolkit:ModalPopupExtender ID="mp1" runat="server" PopupControlID="Panel1" TargetControlID="btnNewInventory" CancelControlID="btCloset" />
    <asp:Panel ID="Panel1" runat="server" CssClass="popup">
        <asp:UpdatePanel ID="UpdatePanel1" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <h3>Item <asp:Label ID="btCloset" runat="server" Text="close" CssClass="btn"></asp:Label></h3>
        <p><asp:Label ID="LblInvIDCaption" runat="server" Text="Inventory ID" Visible="false"></asp:Label> <asp:Label ID="lblInventoryID" runat="server" Visible="false"></asp:Label></p>
        <div class="cols">
            <div class="field"><label>Barcode</label><asp:TextBox ID="txtBarcode" runat="server" Width="150px"></asp:TextBox>
                <asp:ImageButton ID="ButtonSB" runat="server" AlternateText="Find" OnClick="btnSearchBarcode_Click" /></div>
            <div class="field"><label>Name</label><asp:TextBox ID="txtInventoryName" runat="server" AutoPostBack="true" OnTextChanged="txtInventoryName_TextChanged"></asp:TextBox></div>
            <div class="field"><label>Class</label><asp:DropDownList ID="cmbClass" runat="server">
                <asp:ListItem Value="0">Normal</asp:ListItem><asp:ListItem Value="3">Assembly</asp:ListItem><asp:ListItem Value="9">Package</asp:ListItem>
                <asp:ListItem Value="10">Master barcode</asp:ListItem><asp:ListItem Value="11">Slave barcode</asp:ListItem></asp:DropDownList></div>
            <div class="field"><label>Description</label><asp:TextBox ID="txtDescription" runat="server"></asp:TextBox></div>
            <div class="field"><label>Unit</label><asp:DropDownList ID="cmbUnits" runat="server">
                <asp:ListItem>PCS</asp:ListItem><asp:ListItem>CUP</asp:ListItem><asp:ListItem>KG</asp:ListItem></asp:DropDownList></div>
            <div class="field"><label>Price 1</label><asp:TextBox ID="txtPrice1" runat="server"></asp:TextBox></div>
            <div class="field"><label>Price 2</label><asp:TextBox ID="txtPrice2" runat="server"></asp:TextBox></div>
            <div class="field"><label>Price 3</label><asp:TextBox ID="txtPrice3" runat="server"></asp:TextBox></div>
            <div class="field"><label>Price 4</label><asp:TextBox ID="txtPrice4" runat="server"></asp:TextBox></div>
            <div class="field"><label>Reorder level</label><asp:TextBox ID="txtReorder" runat="server"></asp:TextBox></div>
            <div class="field"><label>Safety level</label><asp:TextBox ID="txtSafty" runat="server"></asp:TextBox></div>
            <div class="field"><label>Maximum level</label><asp:TextBox ID="txtMaximum" runat="server"></asp:TextBox></div>
            <div class="field"><label>Category</label><asp:DropDownList ID="cmbCategoryName" runat="server"></asp:DropDownList>
                <asp:ImageButton ID="btnCategoryAdd" runat="server" AlternateText="+" /></div>
            <div class="field"><label>Group 1</label><asp:DropDownList ID="cmbGroup1" runat="server"></asp:DropDownList> <asp:ImageButton ID="btnGroup1" runat="server" AlternateText="+" /></div>
            <div class="field"><label>Group 2</label><asp:DropDownList ID="cmbGroup2" runat="server"></asp:DropDownList> <asp:ImageButton ID="btnGroup22" runat="server" AlternateText="+" /></div>
            <div class="field"><label>Group 3</label><asp:DropDownList ID="cmbGroup3" runat="server"></asp:DropDownList> <asp:ImageButton ID="btnGroup3" runat="server" AlternateText="+" /></div>
            <div class="field"><label>Group 4</label><asp:DropDownList ID="cmbGroup4" runat="server"></asp:DropDownList> <asp:ImageButton ID="btnGroup4" runat="server" AlternateText="+" /></div>
            <div class="field"><label>Group 5</label><asp:DropDownList ID="cmbGroup5" runat="server"></asp:DropDownList> <asp:ImageButton ID="btnGroup5" runat="server" AlternateText="+" /></div>
            <div class="field"><label>Stock code</label><asp:TextBox ID="txtStockCode" runat="server"></asp:TextBox></div>
            <div class="field"><label>Effective date</label><asp:TextBox ID="txtEffectiveDt" runat="server" placeholder="yyyy-mm-dd"></asp:TextBox></div>
        </div>
        <p>Tax <asp:ImageButton ID="ImgTaxsetting1" runat="server" AlternateText="Tax setting" />
           Printers <asp:ImageButton ID="ImgInvenPrintsetting" runat="server" AlternateText="Printer setting" /></p>
        <asp:Button ID="btnSubmit" runat="server" Text="Save" OnClick="btnSubmit_Click" />
        <asp:Button ID="btnUpdateInv" runat="server" Text="Update" OnClick="btnUpdateInv_Click" />
        <asp:Button ID="btncancelnew" runat="server" Text="Cancel" OnClick="btncancelnew_Click" />
    </asp:Panel>

    <%-- item tax / printers --%>
    <ajaxToolkit:ModalPopupExtender ID="MPE21" runat="server" PopupControlID="PNL21" TargetControlID="ImgTaxsetting1" CancelControlID="btnClosenew21" />
    <asp:Panel ID="PNL21" runat="server" CssClass="popup">
        <asp:UpdatePanel ID="UpdatePanel9" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <h3>Item tax <asp:Button ID="btnClosenew21" runat="server" Text="Close" /></h3>
        <asp:CheckBox ID="chk2InventoryCate" runat="server" Text="Item tax" /> <asp:CheckBox ID="chk2Always" runat="server" Text="Always" />
        <asp:CheckBox ID="chk2TaxRate6" runat="server" Text="Tax 6" /> <asp:CheckBox ID="chk2TaxRate5" runat="server" Text="Tax 5" />
        <asp:CheckBox ID="chk2TaxRate4" runat="server" Text="Tax 4" /> <asp:CheckBox ID="chk2TaxRate3" runat="server" Text="Tax 3" />
        <asp:CheckBox ID="chk2scvc" runat="server" Text="Service charge" /> <asp:CheckBox ID="chk2GST" runat="server" Text="GST" />
        <p><asp:Button ID="btnSaveTax2" runat="server" Text="Keep" OnClick="btnSaveTax2_Click" /></p>
        <asp:HiddenField ID="hidenInventoryTax" runat="server" />
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="MPEPrintset" runat="server" PopupControlID="PLPInvenSet" TargetControlID="ImgInvenPrintsetting" CancelControlID="btnClse" />
    <asp:Panel ID="PLPInvenSet" runat="server" CssClass="popup">
        <asp:UpdatePanel ID="UPanelNew" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <h3>Item printers <asp:Button ID="btnClse" runat="server" Text="Close" /></h3>
        <div>
            <span class="pf"><asp:CheckBox ID="chk2Invoice2" runat="server" Text="Invoice 2" /></span>
            <span class="pf"><asp:CheckBox ID="chk2RP19" runat="server" Text="Printer 19" /></span>
            <span class="pf"><asp:CheckBox ID="chk2RP18" runat="server" Text="Printer 18" /></span>
            <span class="pf"><asp:CheckBox ID="chk2RP17" runat="server" Text="Printer 17" /></span>
            <span class="pf"><asp:CheckBox ID="chk2RP16" runat="server" Text="Printer 16" /></span>
            <span class="pf"><asp:CheckBox ID="chk2RP15" runat="server" Text="Printer 15" /></span>
            <span class="pf"><asp:CheckBox ID="chk2RP14" runat="server" Text="Printer 14" /></span>
            <span class="pf"><asp:CheckBox ID="chk2RP13" runat="server" Text="Printer 13" /></span>
            <span class="pf"><asp:CheckBox ID="chk2RP12" runat="server" Text="Printer 12" /></span>
            <span class="pf"><asp:CheckBox ID="chk2RP11" runat="server" Text="Printer 11" /></span>
            <span class="pf"><asp:CheckBox ID="chk2RP10" runat="server" Text="Printer 10" /></span>
            <span class="pf"><asp:CheckBox ID="chk2RP9" runat="server" Text="Printer 9" /></span>
            <span class="pf"><asp:CheckBox ID="chk2RP8" runat="server" Text="Printer 8" /></span>
            <span class="pf"><asp:CheckBox ID="chk2RP7" runat="server" Text="Printer 7" /></span>
            <span class="pf"><asp:CheckBox ID="chk2RP6" runat="server" Text="Printer 6" /></span>
            <span class="pf"><asp:CheckBox ID="chk2RP5" runat="server" Text="Printer 5" /></span>
            <span class="pf"><asp:CheckBox ID="chk2RP4" runat="server" Text="Printer 4" /></span>
            <span class="pf"><asp:CheckBox ID="chk2RP3" runat="server" Text="Printer 3" /></span>
            <span class="pf"><asp:CheckBox ID="chk2RP2" runat="server" Text="Printer 2" /></span>
            <span class="pf"><asp:CheckBox ID="chk2RP1" runat="server" Text="Printer 1" /></span>
        </div>
        <p><asp:Button ID="btnSavePrinter2" runat="server" Text="Keep" OnClick="btnSavePrinter2_Click" /></p>
        <asp:HiddenField ID="HideInvenPrinter" runat="server" />
    </asp:Panel>

    <%-- groups --%>
    <ajaxToolkit:ModalPopupExtender ID="ModalPopupExtender2" runat="server" PopupControlID="Panel3" TargetControlID="btnGroup1" CancelControlID="btnClose1" />
    <asp:Panel ID="Panel3" runat="server" CssClass="popup">
        <asp:UpdatePanel ID="UpdatePanel3" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <h3>New Group 1 <asp:Button ID="btnClose1" runat="server" Text="Close" CausesValidation="false" /></h3>
        Name <asp:TextBox ID="txtGroupName" runat="server" MaxLength="50"></asp:TextBox>
        <asp:Button ID="btnSave1" runat="server" Text="Save" OnClick="btnSave1_Click" CausesValidation="false" />
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="mp3" runat="server" PopupControlID="Panel4" TargetControlID="btnGroup22" CancelControlID="btnClose2" />
    <asp:Panel ID="Panel4" runat="server" CssClass="popup">
        <asp:UpdatePanel ID="UpdatePanel4" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <h3>New Group 2 <asp:Button ID="btnClose2" runat="server" Text="Close" CausesValidation="false" /></h3>
        Name <asp:TextBox ID="txtGroupName1" runat="server" MaxLength="50"></asp:TextBox>
        <asp:Button ID="btnSave2" runat="server" Text="Save" OnClick="btnSave2_Click" CausesValidation="false" />
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="ModalPopupExtender3" runat="server" PopupControlID="Panel5" TargetControlID="btnGroup3" CancelControlID="btnClose3" />
    <asp:Panel ID="Panel5" runat="server" CssClass="popup">
        <asp:UpdatePanel ID="UpdatePanel5" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <h3>New Group 3 <asp:Button ID="btnClose3" runat="server" Text="Close" CausesValidation="false" /></h3>
        Name <asp:TextBox ID="txtGroupName3" runat="server" MaxLength="50"></asp:TextBox>
        <asp:Button ID="btnSave3" runat="server" Text="Save" OnClick="btnSave3_Click" CausesValidation="false" />
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="ModalPopupExtender4" runat="server" PopupControlID="Panel6" TargetControlID="btnGroup4" CancelControlID="btnClose4" />
    <asp:Panel ID="Panel6" runat="server" CssClass="popup">
        <asp:UpdatePanel ID="UpdatePanel6" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <h3>New Group 4 <asp:Button ID="btnClose4" runat="server" Text="Close" CausesValidation="false" /></h3>
        Name <asp:TextBox ID="txtGroupName4" runat="server" MaxLength="50"></asp:TextBox>
        <asp:Button ID="btnSave4" runat="server" Text="Save" OnClick="btnSave4_Click" CausesValidation="false" />
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="ModalPopupExtender5" runat="server" PopupControlID="Panel7" TargetControlID="btnGroup5" CancelControlID="btnClose5" />
    <asp:Panel ID="Panel7" runat="server" CssClass="popup">
        <asp:UpdatePanel ID="UpdatePanel7" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <h3>New Group 5 <asp:Button ID="btnClose5" runat="server" Text="Close" CausesValidation="false" /></h3>
        Name <asp:TextBox ID="txtGroupName5" runat="server" MaxLength="50"></asp:TextBox>
        <asp:Button ID="btnSave5" runat="server" Text="Save" OnClick="btnSave5_Click" CausesValidation="false" />
    </asp:Panel>

    <%-- categories --%>
    <ajaxToolkit:ModalPopupExtender ID="ModalPopupExtender1" runat="server" PopupControlID="Panel2" TargetControlID="btnCategoryAdd" CancelControlID="btnClose11" />
    <asp:Panel ID="Panel2" runat="server" CssClass="popup">
        <asp:UpdatePanel ID="UPanelAddNewCategory" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <h3>Categories <asp:Button ID="btnClose11" runat="server" Text="Close" /></h3>
        <asp:UpdatePanel ID="UpdatePanel2" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <div class="cols">
            <div class="field"><label>Category no.</label><asp:TextBox ID="txtCategoryNos" runat="server" AutoPostBack="true" OnTextChanged="txtCategoryNos_TextChanged"></asp:TextBox></div>
            <div class="field"><label>Name</label><asp:TextBox ID="txtCategoryName" runat="server"></asp:TextBox></div>
            <div class="field"><label>Description</label><asp:TextBox ID="txtCategoryDescription" runat="server"></asp:TextBox></div>
        </div>
        <p><asp:CheckBox ID="chkActiveStatus" runat="server" Text="Active" />
            <asp:CheckBox ID="chkT" runat="server" Text="Tax" /> <asp:ImageButton ID="imgTaxSetting" runat="server" AlternateText="Tax setting" /> <asp:ImageButton ID="imgCopy2AllTax" runat="server" AlternateText="Copy tax" />
            <asp:CheckBox ID="chkP" runat="server" Text="Printers" /> <asp:ImageButton ID="ImgPrintsetting" runat="server" AlternateText="Printer setting" /> <asp:ImageButton ID="imgCopy2AllPSetting" runat="server" AlternateText="Copy printers" /></p>
        <p><asp:Button ID="btnSaveCategory" runat="server" Text="Save category" OnClick="btnSaveCategory_Click" />
            <asp:Button ID="btnUpdate" runat="server" Text="Update category" OnClick="btnUpdate_Click" />
            <ajaxToolkit:ConfirmButtonExtender ID="cbeConfirmName" runat="server" TargetControlID="btnUpdate" ConfirmText="Update this category?" /></p>
        <asp:HiddenField ID="hideCategoryTax" runat="server" />
        <asp:HiddenField ID="hidecategoryPrinter" runat="server" />
        <p><asp:TextBox ID="txtCateSearch" runat="server" placeholder="category name"></asp:TextBox> <asp:Button ID="btnCateSearch" runat="server" Text="Find" OnClick="btnCateSearch_Click" /></p>
        <asp:Panel ID="Panel8" runat="server">
            <asp:GridView ID="grdCategory" runat="server" CssClass="grid" AutoGenerateColumns="false" OnSelectedIndexChanged="grdCategory_SelectedIndexChanged">
                <Columns>
                    <asp:TemplateField HeaderText="No."><ItemTemplate><asp:Label ID="lblCategoryNo1" runat="server" Text='<%# Eval("CategoryID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="CategoryName" HeaderText="Category" />
                    <asp:CommandField ShowSelectButton="true" SelectText="Edit" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="MPE1" runat="server" PopupControlID="PNL1" TargetControlID="imgTaxSetting" CancelControlID="btnClosenew1" />
    <asp:Panel ID="PNL1" runat="server" CssClass="popup">
        <asp:UpdatePanel ID="Upanelnew1" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <h3>Category tax <asp:Button ID="btnClosenew1" runat="server" Text="Close" /></h3>
        <asp:CheckBox ID="chkInvandCate" runat="server" Text="Item and category" /> <asp:CheckBox ID="chkAlways" runat="server" Text="Always" />
        <asp:CheckBox ID="chkTaxRate6" runat="server" Text="Tax 6" /> <asp:CheckBox ID="chkTaxRate5" runat="server" Text="Tax 5" />
        <asp:CheckBox ID="chkTax4" runat="server" Text="Tax 4" /> <asp:CheckBox ID="chkTax3" runat="server" Text="Tax 3" />
        <asp:CheckBox ID="chkScvc" runat="server" Text="Service charge" /> <asp:CheckBox ID="chkGstt" runat="server" Text="GST" />
        <p><asp:Button ID="btnSaveTax" runat="server" Text="Keep" OnClick="btnSaveTax_Click" /></p>
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="MPE2" runat="server" PopupControlID="PNL2" TargetControlID="ImgPrintsetting" CancelControlID="btnClosenew2" />
    <asp:Panel ID="PNL2" runat="server" CssClass="popup">
        <asp:UpdatePanel ID="UpdatePanel8" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <h3>Category printers <asp:Button ID="btnClosenew2" runat="server" Text="Close" /></h3>
        <div>
            <span class="pf"><asp:CheckBox ID="chkPrinterInven" runat="server" Text="Invoice 2" /></span>
            <span class="pf"><asp:CheckBox ID="chkRP19" runat="server" Text="Printer 19" /></span>
            <span class="pf"><asp:CheckBox ID="chkRP18" runat="server" Text="Printer 18" /></span>
            <span class="pf"><asp:CheckBox ID="chkRP17" runat="server" Text="Printer 17" /></span>
            <span class="pf"><asp:CheckBox ID="chkRP16" runat="server" Text="Printer 16" /></span>
            <span class="pf"><asp:CheckBox ID="chkRP15" runat="server" Text="Printer 15" /></span>
            <span class="pf"><asp:CheckBox ID="chkRP14" runat="server" Text="Printer 14" /></span>
            <span class="pf"><asp:CheckBox ID="chkRP13" runat="server" Text="Printer 13" /></span>
            <span class="pf"><asp:CheckBox ID="chkRP12" runat="server" Text="Printer 12" /></span>
            <span class="pf"><asp:CheckBox ID="chkRP11" runat="server" Text="Printer 11" /></span>
            <span class="pf"><asp:CheckBox ID="chkRP10" runat="server" Text="Printer 10" /></span>
            <span class="pf"><asp:CheckBox ID="chkRP9" runat="server" Text="Printer 9" /></span>
            <span class="pf"><asp:CheckBox ID="chkRP8" runat="server" Text="Printer 8" /></span>
            <span class="pf"><asp:CheckBox ID="chkRP7" runat="server" Text="Printer 7" /></span>
            <span class="pf"><asp:CheckBox ID="chkRP6" runat="server" Text="Printer 6" /></span>
            <span class="pf"><asp:CheckBox ID="chkRP5" runat="server" Text="Printer 5" /></span>
            <span class="pf"><asp:CheckBox ID="chkRP4" runat="server" Text="Printer 4" /></span>
            <span class="pf"><asp:CheckBox ID="chkRP3" runat="server" Text="Printer 3" /></span>
            <span class="pf"><asp:CheckBox ID="chkRP2" runat="server" Text="Printer 2" /></span>
            <span class="pf"><asp:CheckBox ID="chkRP1" runat="server" Text="Printer 1" /></span>
        </div>
        <p><asp:Button ID="btnSavePrinter" runat="server" Text="Keep" OnClick="btnSavePrinter_Click" /></p>
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="MPECopy2AllTax" runat="server" PopupControlID="PNLCopy2AllTax" TargetControlID="imgCopy2AllTax" CancelControlID="CpyTaxClose" />
    <asp:Panel ID="PNLCopy2AllTax" runat="server" CssClass="popup">
        <asp:UpdatePanel ID="UpdatePanel10" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <h3>Copy the category's tax <asp:Button ID="CpyTaxClose" runat="server" Text="Close" /></h3>
        <asp:DropDownList ID="cmbCopytoallTax" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbCopytoallTax_SelectedIndexChanged">
            <asp:ListItem>Select</asp:ListItem><asp:ListItem>AllCategory</asp:ListItem><asp:ListItem>Custom</asp:ListItem></asp:DropDownList>
        <asp:Button ID="btnCopy2Tax" runat="server" Text="Copy" OnClick="btnCopy2Tax_Click" />
        <asp:Panel ID="Panel9" runat="server">
            <asp:GridView ID="grdCopyTax" runat="server" CssClass="grid" AutoGenerateColumns="false" Visible="false">
                <Columns>
                    <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="No."><ItemTemplate><asp:Label ID="lblCategoryNo1" runat="server" Text='<%# Eval("CategoryID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="CategoryName" HeaderText="Category" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="MPECopy2AllPrinter" runat="server" PopupControlID="PNLCopy2AllPrinter" TargetControlID="imgCopy2AllPSetting" CancelControlID="CpyPrinterClose" />
    <asp:Panel ID="PNLCopy2AllPrinter" runat="server" CssClass="popup">
        <asp:UpdatePanel ID="PNLCopyPrinter" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <h3>Copy the category's printers <asp:Button ID="CpyPrinterClose" runat="server" Text="Close" /></h3>
        <asp:DropDownList ID="cmbCopytoPrinter" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbCopytoPrinter_SelectedIndexChanged">
            <asp:ListItem>Select</asp:ListItem><asp:ListItem>AllCategory</asp:ListItem><asp:ListItem>Custom</asp:ListItem></asp:DropDownList>
        <asp:Button ID="btnCopy2Printer" runat="server" Text="Copy" OnClick="btnCopy2Printer_Click" />
        <asp:Panel ID="Panel10" runat="server">
            <asp:GridView ID="grdPrinter" runat="server" CssClass="grid" AutoGenerateColumns="false" Visible="false">
                <Columns>
                    <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="No."><ItemTemplate><asp:Label ID="lblCategoryNo1" runat="server" Text='<%# Eval("CategoryID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="CategoryName" HeaderText="Category" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </asp:Panel>

    <%-- stock adjust --%>
    <ajaxToolkit:ModalPopupExtender ID="MPEInvAdjustView" runat="server" PopupControlID="PaneInvAdjView" TargetControlID="btnCloseInvAdjView" CancelControlID="btnCloseInvAdjView" />
    <asp:Panel ID="PaneInvAdjView" runat="server" CssClass="popup">
        <h3>Stock adjust <asp:Button ID="btnCloseInvAdjView" runat="server" Text="Close" /></h3>
        <asp:UpdatePanel ID="UpdatePanelInvAdjView1" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <asp:Panel ID="Panelnew1" runat="server">
            <asp:GridView ID="GrdInvAdjView" runat="server" CssClass="grid" AutoGenerateColumns="false" OnRowDeleting="GrdInvAdjView_RowDeleting" EmptyDataText="No items to adjust">
                <Columns>
                    <asp:TemplateField HeaderText="No."><ItemTemplate><asp:Label ID="lblSNo" runat="server" Text='<%# Eval("SNo") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblInvID" runat="server" Text='<%# Eval("InventoryID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="Barcode"><ItemTemplate><asp:Label ID="lblBarcode" runat="server" Text='<%# Eval("Barcode") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="Qty"><ItemTemplate><asp:Label ID="lblQty" runat="server" Text='<%# Eval("Qty") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                    <asp:CommandField ShowDeleteButton="true" DeleteText="Remove" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:Button ID="btnAdjustStockSubmit" runat="server" Text="Adjust stock" OnClick="btnAdjustStockSubmit_Click" />
    </asp:Panel>
</asp:Content>
