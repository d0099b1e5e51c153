namespace MILALIX
{
    public partial class PDPAContends
    {
        protected global::System.Web.UI.UpdatePanel updatepanel1;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.Label lblcurrentdb;
    }
}
