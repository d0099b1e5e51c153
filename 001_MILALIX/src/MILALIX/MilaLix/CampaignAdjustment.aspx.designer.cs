namespace MILALIX
{
    public partial class CampaignAdjustment
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl customeridmsg;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl customeridmsg1;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.DropDownList cmbCampaignType;

        protected global::System.Web.UI.WebControls.TextBox txtMobSearch;

        protected global::System.Web.UI.WebControls.GridView grdMember;

        protected global::System.Web.UI.WebControls.GridView grdMember1;

        protected global::System.Web.UI.WebControls.TextBox txtCID;

        protected global::System.Web.UI.WebControls.TextBox txtUserName;

        protected global::System.Web.UI.WebControls.TextBox txtCustomerName;

        protected global::System.Web.UI.WebControls.HiddenField hidMembershipType;

        protected global::System.Web.UI.WebControls.TextBox txtActiveCompaignType;

        protected global::System.Web.UI.WebControls.TextBox txtRate;

        protected global::System.Web.UI.WebControls.TextBox txtCurrentValue;

        protected global::System.Web.UI.WebControls.TextBox txtNotes;

        protected global::System.Web.UI.WebControls.TextBox txtAdjustValue;

        protected global::System.Web.UI.WebControls.TextBox txtCreatedBy;

        protected global::System.Web.UI.WebControls.TextBox RtxtUserName;

        protected global::System.Web.UI.WebControls.GridView grdCompaignAdjustList;

        protected global::System.Web.UI.WebControls.TextBox txtRMobileNo;

        protected global::System.Web.UI.WebControls.TextBox txtRcid;

        protected global::System.Web.UI.WebControls.TextBox txtRCustomerName;

        protected global::System.Web.UI.WebControls.TextBox txtUserName1;

        protected global::System.Web.UI.WebControls.TextBox txtEndDt;

        protected global::System.Web.UI.WebControls.TextBox txtStartDt;
    }
}
