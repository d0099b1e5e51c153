namespace MILALIX
{
    public partial class PointsHistory
    {
        protected global::System.Web.UI.WebControls.Button btnExcelHeader;

        protected global::System.Web.UI.WebControls.Button btnExcel;

        protected global::System.Web.UI.UpdatePanel updatepanel1;

        protected global::System.Web.UI.WebControls.TextBox txtStartDt;

        protected global::AjaxControlToolkit.CalendarExtender calFirstDueDate;

        protected global::System.Web.UI.WebControls.TextBox txtEndDt;

        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.TextBox txtCustomerName;

        protected global::System.Web.UI.WebControls.TextBox txtCutomerNumber;

        protected global::System.Web.UI.WebControls.Button btnSearch;

        protected global::System.Web.UI.WebControls.Label lblSearchResult;

        protected global::System.Web.UI.WebControls.Panel Panel8;

        protected global::System.Web.UI.WebControls.GridView grdCustomerMaster;

        protected global::System.Web.UI.WebControls.Button BtnGenerate;

        protected global::System.Web.UI.WebControls.Label lblGreeting;

        protected global::System.Web.UI.WebControls.Label lblSearchResult2;

        protected global::System.Web.UI.WebControls.GridView grdPointsHead;

        protected global::System.Web.UI.UpdateProgress UpdateProgress;
    }
}
