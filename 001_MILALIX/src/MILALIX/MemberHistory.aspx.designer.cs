namespace MILALIX
{
    public partial class MemberHistory
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl customeridmsg;

        protected global::System.Web.UI.WebControls.TextBox txtStartDt;

        protected global::System.Web.UI.WebControls.TextBox txtEndDt;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divA;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivB;

        protected global::System.Web.UI.WebControls.Label lblSelectionResult;

        protected global::System.Web.UI.WebControls.GridView grdMember1;

        protected global::System.Web.UI.WebControls.DropDownList cmbCampaignType;

        protected global::System.Web.UI.WebControls.TextBox txtRMobileNo;

        protected global::System.Web.UI.WebControls.TextBox txtRCustomerName;

        protected global::System.Web.UI.WebControls.TextBox txtRcid;

        protected global::System.Web.UI.WebControls.TextBox txtCommonValue;

        protected global::System.Web.UI.WebControls.TextBox RtxtUserName;

        protected global::System.Web.UI.WebControls.GridView grdCompaigncashback;

        protected global::System.Web.UI.WebControls.GridView grdPointredemption;

        protected global::System.Web.UI.WebControls.TextBox txtMobileNo1;
    }
}
