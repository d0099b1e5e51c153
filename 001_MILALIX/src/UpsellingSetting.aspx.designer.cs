namespace MILALIX
{
    public partial class UpsellingSetting
    {
        protected global::System.Web.UI.UpdatePanel updatepanel1;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.WebControls.TextBox txtStartDt;

        protected global::AjaxControlToolkit.CalendarExtender calFirstDueDate;

        protected global::System.Web.UI.WebControls.TextBox txtEndDt;

        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.Button btnGetReports;

        protected global::System.Web.UI.WebControls.Panel Panel1;

        protected global::System.Web.UI.WebControls.GridView grdPromotionPositioning;

        protected global::System.Web.UI.WebControls.DropDownList cmbSearchType;

        protected global::System.Web.UI.WebControls.TextBox txtInput;

        protected global::System.Web.UI.WebControls.Button btnSearchItem;

        protected global::System.Web.UI.WebControls.Panel Panel2;

        protected global::System.Web.UI.WebControls.GridView grdItemList;

        protected global::System.Web.UI.WebControls.Button btnAddPromoItem;
    }
}
