namespace MILALIX
{
    public partial class OperatingHours
    {
        protected global::System.Web.UI.UpdatePanel updatepanel1;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Type1;

        protected global::System.Web.UI.WebControls.GridView grdOperatingHours;

        protected global::System.Web.UI.WebControls.Button btnSave;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Type2;

        protected global::System.Web.UI.WebControls.GridView grdShiftOperativeHours;

        protected global::System.Web.UI.WebControls.Label lblShiftOperativeHrs;

        protected global::System.Web.UI.WebControls.Button btnSave2;
    }
}
