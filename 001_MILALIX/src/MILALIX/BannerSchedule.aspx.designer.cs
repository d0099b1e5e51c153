namespace MILALIX
{
    public partial class BannerSchedule
    {
        protected global::System.Web.UI.UpdatePanel updatepanel1;

        protected global::System.Web.UI.WebControls.HiddenField hidvalue;

        protected global::System.Web.UI.WebControls.Label lblcurrent_db;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.WebControls.Label lblGreeting;
    }
}
