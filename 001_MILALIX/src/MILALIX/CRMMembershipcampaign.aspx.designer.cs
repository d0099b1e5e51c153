namespace MILALIX
{
    public partial class CRMMembershipcampaign
    {
        protected global::System.Web.UI.UpdatePanel updatepanel1;
        protected global::System.Web.UI.WebControls.TextBox txtStartDt;
        protected global::AjaxControlToolkit.CalendarExtender calFirstDueDate;
        protected global::System.Web.UI.WebControls.TextBox txtEndDt;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;
        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;
        protected global::System.Web.UI.WebControls.Button btnGetReports;
        protected global::System.Web.UI.WebControls.Button btnAddNew;
        protected global::System.Web.UI.WebControls.TextBox txtMembershipName;
        protected global::System.Web.UI.WebControls.TextBox txtCashbackRate;
        protected global::System.Web.UI.WebControls.DropDownList cmbLPLink;
        protected global::System.Web.UI.WebControls.Label lblPointExpiryInMonths;
        protected global::System.Web.UI.WebControls.DropDownList cmbPointInMonths;
        protected global::System.Web.UI.WebControls.TextBox txtNotes;
        protected global::System.Web.UI.WebControls.Button btnCBSave;
        protected global::System.Web.UI.WebControls.Button btnCBUpdate;
        protected global::System.Web.UI.WebControls.HiddenField hidmid;
        protected global::System.Web.UI.WebControls.Button btnaddNew2;
        protected global::System.Web.UI.WebControls.TextBox txtLPName;
        protected global::System.Web.UI.WebControls.TextBox txtLpRate;
        protected global::System.Web.UI.WebControls.TextBox txtRDRate;
        protected global::System.Web.UI.WebControls.TextBox txtCheckPoints;
        protected global::System.Web.UI.WebControls.TextBox txtLPNotes;
        protected global::System.Web.UI.WebControls.Button btnLPSave;
        protected global::System.Web.UI.WebControls.Button btnLPUpdate;
        protected global::System.Web.UI.WebControls.HiddenField hidLPid;
        protected global::System.Web.UI.WebControls.TextBox txtsMembershipName;
        protected global::System.Web.UI.WebControls.Button btnCashBackSearch;
        protected global::System.Web.UI.WebControls.Button btnclearPop;
        protected global::System.Web.UI.WebControls.Panel Panel8;
        protected global::System.Web.UI.WebControls.GridView grdCashBack;
        protected global::System.Web.UI.WebControls.TextBox txtRLPName;
        protected global::System.Web.UI.WebControls.Button btnLPSearch;
        protected global::System.Web.UI.WebControls.Button btnClearForLaoyaltyPoint;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView grdLP;
        protected global::System.Web.UI.WebControls.TextBox txtRPointExpiryMonth;
        protected global::System.Web.UI.WebControls.Button btnSavePointExpiry;
        protected global::System.Web.UI.WebControls.Button btnUpdatePointExpiry;
        protected global::System.Web.UI.WebControls.Button Button2;
        protected global::System.Web.UI.WebControls.HiddenField hidpeid;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.GridView grdPointExpiryMonths;
    }
}
