namespace MILALIX
{
    public partial class PromoCode
    {
        protected global::System.Web.UI.UpdatePanel updatepanel1;
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.HiddenField hidvaluePromoid;
        protected global::System.Web.UI.WebControls.TextBox txtPromocodeName;
        protected global::System.Web.UI.WebControls.TextBox txtPromoCode;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator Regex2;
        protected global::System.Web.UI.WebControls.DropDownList cmbPromoCodeType;
        protected global::System.Web.UI.WebControls.TextBox txtPromoValue;
        protected global::System.Web.UI.WebControls.Label lblperSynmbol;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.TextBox txtPromoStartDt;
        protected global::AjaxControlToolkit.CalendarExtender calFirstDueDate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.WebControls.TextBox txtPromoEnddt;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected global::System.Web.UI.WebControls.Button btnAdd;
        protected global::System.Web.UI.WebControls.Button btnUpdate;
        protected global::System.Web.UI.WebControls.Label lblGreeting;
        protected global::System.Web.UI.WebControls.TextBox txtInputPromocodeName;
        protected global::System.Web.UI.WebControls.TextBox txtSearchStartDt;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender2;
        protected global::System.Web.UI.WebControls.TextBox txtSearchEndDt;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender3;
        protected global::System.Web.UI.WebControls.DropDownList cmbSearchByPromoCodeType;
        protected global::System.Web.UI.WebControls.Button btnSearchPromocode;
        protected global::System.Web.UI.WebControls.Button btnClear;
        protected global::System.Web.UI.WebControls.Panel Panel9;
        protected global::System.Web.UI.WebControls.GridView GrdPromoCode;
    }
}
