namespace MILALIX
{
    public partial class TopsaleNew
    {
        protected global::System.Web.UI.WebControls.Button btnExcel;
        protected global::System.Web.UI.WebControls.Button btnExcel2;
        protected global::System.Web.UI.UpdatePanel Upanel;
        protected global::System.Web.UI.WebControls.TextBox txtFromDt;
        protected global::AjaxControlToolkit.CalendarExtender calexdFrom;
        protected global::System.Web.UI.WebControls.TextBox txtToDt;
        protected global::AjaxControlToolkit.CalendarExtender calexdTo;
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.DropDownList CmbSelect;
        protected global::System.Web.UI.WebControls.TextBox txtID;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.DropDownList cmbTopBy;
        protected global::System.Web.UI.WebControls.TextBox txtTopN;
        protected global::System.Web.UI.WebControls.DropDownList cmbOrderBy;
        protected global::System.Web.UI.WebControls.Button btnApplySearch;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl idSearch;
        protected global::System.Web.UI.WebControls.Label lblSearchResult;
        protected global::System.Web.UI.WebControls.Panel Panel8;
        protected global::System.Web.UI.WebControls.GridView grv;
        protected global::System.Web.UI.WebControls.Button btnGetReports;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl idGenReport;
        protected global::System.Web.UI.WebControls.Label lblMsgTotalSelection;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.GridView grdTopSales;
        protected global::System.Web.UI.UpdateProgress UpdateProgress;
    }
}
