namespace MILALIX
{
    public partial class Iorderlasetting
    {
        protected global::System.Web.UI.WebControls.Label lblSInvetoryName;

        protected global::System.Web.UI.WebControls.Label lblSInvetoryDesc;

        protected global::System.Web.UI.WebControls.CheckBox chkCommonUpdate;

        protected global::System.Web.UI.WebControls.Label lblCommonUpateText;

        protected global::System.Web.UI.WebControls.CheckBox chkNotAvilable;

        protected global::System.Web.UI.WebControls.Label lblNotAvilable;

        protected global::System.Web.UI.WebControls.CheckBox chkOutofStock;

        protected global::System.Web.UI.WebControls.Label lblOutofStock;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.GridView grdTimingbyid;

        protected global::System.Web.UI.WebControls.Button btnGeneratebyinventoryid;

        protected global::System.Web.UI.WebControls.Button btnGenerateIorderlaTiming;

        protected global::System.Web.UI.WebControls.GridView grdTiming;

        protected global::System.Web.UI.WebControls.HiddenField hidvalue;

        protected global::System.Web.UI.WebControls.GridView grdInventoryView;

        protected global::System.Web.UI.WebControls.Label lblRInventoryName;

        protected global::System.Web.UI.WebControls.Label lblRInventoryDescription;

        protected global::System.Web.UI.WebControls.TextBox txtSearchVal;

        protected global::System.Web.UI.WebControls.DropDownList cmbSearch;

        protected global::System.Web.UI.WebControls.CheckBox chkActiveonly;
    }
}
