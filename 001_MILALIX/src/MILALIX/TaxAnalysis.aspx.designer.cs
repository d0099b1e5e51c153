namespace MILALIX
{
    public partial class TaxAnalysis
    {
        protected global::System.Web.UI.WebControls.Button btnExcel;
        protected global::System.Web.UI.UpdatePanel Upanel;
        protected global::System.Web.UI.WebControls.TextBox txtFromDt;
        protected global::AjaxControlToolkit.CalendarExtender calexdFrom;
        protected global::System.Web.UI.WebControls.TextBox txtToDt;
        protected global::AjaxControlToolkit.CalendarExtender calexdTo;
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.Button btnGetReports;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl idTax;
        protected global::System.Web.UI.WebControls.Label lblMsgTotalSelection;
        protected global::System.Web.UI.WebControls.Label DTTT;
        protected global::System.Web.UI.WebControls.GridView grdTaxAnalysis;
        protected global::System.Web.UI.UpdateProgress UpdateProgress;
    }
}
