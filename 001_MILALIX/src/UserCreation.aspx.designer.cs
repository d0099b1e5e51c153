namespace MILALIX
{


    public partial class UserCreation
    {
        protected global::System.Web.UI.UpdatePanel updatepanel1;

        protected global::System.Web.UI.WebControls.DropDownList cmbCompanyName;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranchHeader;

        protected global::System.Web.UI.WebControls.TextBox txtUserName;

        protected global::System.Web.UI.WebControls.TextBox txtPassword;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.WebControls.CheckBox chkIsMultiBranch;

        protected global::System.Web.UI.WebControls.CheckBox chkIsSuperAdmin;

        protected global::System.Web.UI.WebControls.Button btnSave;

        protected global::System.Web.UI.WebControls.Label lblGreeting;

        protected global::System.Web.UI.WebControls.HiddenField hidCmid;
    }
}
