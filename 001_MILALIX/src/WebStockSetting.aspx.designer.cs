namespace MILALIX
{
    public partial class WebStockSetting
    {
        protected global::System.Web.UI.UpdatePanel updatepanel1;
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.TextBox txtWebpresetvalue;
        protected global::System.Web.UI.WebControls.TextBox txtWebPresetTime;
        protected global::AjaxControlToolkit.MaskedEditExtender MaskedEditExtender5;
        protected global::AjaxControlToolkit.MaskedEditValidator MaskedEditValidator5;
        protected global::System.Web.UI.WebControls.Button btnUpdate;
        protected global::System.Web.UI.WebControls.Panel Panel8;
        protected global::System.Web.UI.WebControls.GridView grdWebStockSetting;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.DropDownList cmbSearch;
        protected global::System.Web.UI.WebControls.TextBox txtSearchVal;
        protected global::System.Web.UI.WebControls.CheckBox chkActiveonly;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView grdInventoryView;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.Label lblGreeting;
        protected global::System.Web.UI.UpdateProgress UpdateProgress;
    }
}
