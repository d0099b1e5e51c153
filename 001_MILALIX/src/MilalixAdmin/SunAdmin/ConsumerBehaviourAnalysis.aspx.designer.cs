namespace MILALIX
{
    public partial class ConsumerBehaviourAnalysis
    {
        protected global::System.Web.UI.WebControls.Button btnExcel;
        protected global::System.Web.UI.UpdatePanel Upanel;
        protected global::System.Web.UI.WebControls.TextBox txtFromDt;
        protected global::AjaxControlToolkit.CalendarExtender calFirstDueDate;
        protected global::System.Web.UI.WebControls.TextBox txtToDt;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.DropDownList CmbSelect;
        protected global::System.Web.UI.WebControls.DropDownList cmbSelectby;
        protected global::System.Web.UI.WebControls.TextBox txtID;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.Button btnApplySearch;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl idSearch;
        protected global::System.Web.UI.WebControls.Label lblSearchResult;
        protected global::System.Web.UI.WebControls.Panel Panel8;
        protected global::System.Web.UI.WebControls.GridView grv;
        protected global::System.Web.UI.WebControls.Button btnGenerate;
        protected global::System.Web.UI.WebControls.HiddenField hidDropdownValue;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl idGenReport;
        protected global::System.Web.UI.WebControls.Label lblMsgTotalSelection;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.UpdateProgress UpdateProgress;
    }
}
