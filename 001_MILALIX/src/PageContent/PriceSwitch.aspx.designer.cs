namespace MILALIX
{
    public partial class PriceSwitch
    {
        protected global::System.Web.UI.UpdatePanel updatepanel1;
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.Button btnToggle;
        protected global::System.Web.UI.WebControls.GridView grdPriceSwitch;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.WebControls.DropDownList cmbSearch;
        protected global::System.Web.UI.WebControls.TextBox txtSearchVal;
        protected global::System.Web.UI.WebControls.CheckBox chkActiveonly;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.Panel Panel8;
        protected global::System.Web.UI.WebControls.GridView grdInventoryView;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.HiddenField hidRInventoryid;
        protected global::System.Web.UI.WebControls.HiddenField hidBarcode;
        protected global::System.Web.UI.WebControls.TextBox txtGroupName;
        protected global::System.Web.UI.WebControls.Button btnSaveGroup;
        protected global::System.Web.UI.WebControls.Button btnUpdateGroup;
        protected global::System.Web.UI.WebControls.Button btnGroupClear;
        protected global::System.Web.UI.WebControls.HiddenField hidpsid;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView grdPriceGroup;
        protected global::System.Web.UI.WebControls.TextBox txtPSInventoryid;
        protected global::System.Web.UI.WebControls.TextBox txtPSBarcode;
        protected global::System.Web.UI.WebControls.DropDownList cmbPriceGroupName;
        protected global::System.Web.UI.WebControls.DropDownList cmbPriceList;
        protected global::System.Web.UI.WebControls.TextBox txtT1_StTm;
        protected global::AjaxControlToolkit.MaskedEditExtender MaskedEditExtender3;
        protected global::AjaxControlToolkit.MaskedEditValidator MaskedEditValidator3;
        protected global::System.Web.UI.WebControls.TextBox txtT1_EndTm;
        protected global::AjaxControlToolkit.MaskedEditExtender MaskedEditExtender4;
        protected global::AjaxControlToolkit.MaskedEditValidator MaskedEditValidator4;
        protected global::System.Web.UI.WebControls.Button btnCreateSwitchPrice;
    }
}
