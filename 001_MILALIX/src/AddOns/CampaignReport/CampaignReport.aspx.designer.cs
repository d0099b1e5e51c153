namespace MILALIX
{
    public partial class CampaignReport
    {
        protected global::System.Web.UI.UpdatePanel updatepanel1;
        protected global::System.Web.UI.WebControls.TextBox txtStartDt;
        protected global::AjaxControlToolkit.CalendarExtender calFirstDueDate;
        protected global::System.Web.UI.WebControls.TextBox txtEndDt;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.TextBox txtRMobileNo;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.DropDownList cmbCampaignType;
        protected global::System.Web.UI.WebControls.Button btnGetReports;
        protected global::System.Web.UI.WebControls.Button btnClear;
        protected global::System.Web.UI.WebControls.HiddenField hidMobileNo;
        protected global::System.Web.UI.WebControls.Label lblMsgTotalSelection;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl GridA;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.GridView grdWebTransHistory;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl GridB;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView grdMain;
        protected global::System.Web.UI.WebControls.TextBox txtMobSearch;
        protected global::System.Web.UI.WebControls.Button btnMemSearch;
        protected global::System.Web.UI.WebControls.Panel Panel8;
        protected global::System.Web.UI.WebControls.GridView grdMember;
        protected global::System.Web.UI.UpdateProgress UpdateProgress;
    }
}
