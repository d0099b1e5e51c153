namespace MILALIX
{
    public partial class MenuGroupCreation
    {
        protected global::System.Web.UI.WebControls.TextBox txtStartDt;

        protected global::System.Web.UI.WebControls.TextBox txtEndDt;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.Button btnGetReports;

        protected global::System.Web.UI.WebControls.Button btnUpdateMenugroup;

        protected global::System.Web.UI.WebControls.CheckBox chkIsActive;

        protected global::System.Web.UI.WebControls.TextBox txtMenuGroupname;

        protected global::System.Web.UI.WebControls.HiddenField hidSeqNo;

        protected global::System.Web.UI.WebControls.HiddenField hidmid;

        protected global::System.Web.UI.WebControls.GridView grdMenuGroupName;

        protected global::System.Web.UI.WebControls.TextBox txtmenugroupsname;

        protected global::System.Web.UI.WebControls.TextBox txtRSeqNo;

        protected global::System.Web.UI.WebControls.Button btnSaveMenugroup;

        protected global::System.Web.UI.WebControls.GridView grdGroupMenuLink;
    }
}
