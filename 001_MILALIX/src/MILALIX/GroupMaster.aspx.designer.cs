namespace MILALIX
{
    public partial class GroupMaster
    {
        protected global::System.Web.UI.UpdatePanel updatepanel1;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.WebControls.Button btnAddNew;

        protected global::System.Web.UI.WebControls.DropDownList cmbGroupMain;

        protected global::System.Web.UI.WebControls.TextBox txtGroupName;

        protected global::System.Web.UI.WebControls.TextBox txtDescription;

        protected global::System.Web.UI.WebControls.HiddenField hidGroup1;

        protected global::System.Web.UI.WebControls.HiddenField hidGroupName;

        protected global::System.Web.UI.WebControls.Button btnSave1;

        protected global::System.Web.UI.WebControls.Button btnUpdate1;

        protected global::System.Web.UI.WebControls.DropDownList cmbSearchGroup;

        protected global::System.Web.UI.WebControls.TextBox txtSearchGroupName;

        protected global::System.Web.UI.WebControls.Button btnSearch;

        protected global::System.Web.UI.WebControls.Panel Panel1;

        protected global::System.Web.UI.WebControls.GridView grdGroupnew;
    }
}
