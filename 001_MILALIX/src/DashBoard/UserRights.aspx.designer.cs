namespace MILALIX
{
    public partial class UserRights
    {
        protected global::System.Web.UI.WebControls.HiddenField hidCmid;

        protected global::System.Web.UI.WebControls.Label lblLicsenceType;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.Button btnUpdate;

        protected global::System.Web.UI.WebControls.Label lblMultipleRightsLABEL;

        protected global::System.Web.UI.WebControls.DropDownList cmbCompanyName;

        protected global::System.Web.UI.WebControls.DropDownList cmbUser;

        protected global::System.Web.UI.WebControls.Button btnSubmit;

        protected global::System.Web.UI.WebControls.DropDownList CmbBranchList;

        protected global::System.Web.UI.WebControls.Label lblMultiBranchMsg;

        protected global::System.Web.UI.WebControls.Label lbl1;

        protected global::System.Web.UI.WebControls.GridView grdChkMultiBranch;

        protected global::System.Web.UI.WebControls.GridView grdUserRights;

        protected global::System.Web.UI.WebControls.Label lblLicsenceValue;
    }
}
