namespace MILALIX
{
    public partial class PriceCaptionSetting
    {
        protected global::System.Web.UI.UpdatePanel updatepanel1;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.WebControls.TextBox txtStartDt;

        protected global::AjaxControlToolkit.CalendarExtender calFirstDueDate;

        protected global::System.Web.UI.WebControls.TextBox txtEndDt;

        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;

        protected global::System.Web.UI.WebControls.Button btnGetReports;

        protected global::System.Web.UI.WebControls.TextBox txtPriceCaptionName;

        protected global::System.Web.UI.WebControls.TextBox txtPriceCaptionID;

        protected global::System.Web.UI.WebControls.TextBox txtPrice1Caption1;

        protected global::System.Web.UI.WebControls.TextBox txtPrice1Caption2;

        protected global::System.Web.UI.WebControls.TextBox txtPrice1Caption3;

        protected global::System.Web.UI.WebControls.TextBox txtPrice1Caption4;

        protected global::System.Web.UI.WebControls.Button btnSavePriceCaption;

        protected global::System.Web.UI.WebControls.Panel Panel8;

        protected global::System.Web.UI.WebControls.GridView grdPriceCaption;

        protected global::System.Web.UI.WebControls.Label lblGreeting;
    }
}
