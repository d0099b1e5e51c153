namespace MILALIX
{
    public partial class Layoutsetting
    {
        protected global::System.Web.UI.WebControls.TextBox txtStartDt;

        protected global::System.Web.UI.WebControls.TextBox txtEndDt;

        protected global::System.Web.UI.WebControls.TextBox txtntaxflag;

        protected global::System.Web.UI.WebControls.TextBox txtnvalue;

        protected global::System.Web.UI.WebControls.DropDownList cmbBranches;

        protected global::System.Web.UI.WebControls.Label lblBranchAliasName;

        protected global::System.Web.UI.WebControls.Button btnGetReports;

        protected global::System.Web.UI.WebControls.Label lblclientname;

        protected global::System.Web.UI.WebControls.Label lblstorename;

        protected global::System.Web.UI.WebControls.Label lblIsWeborderingMenuCreated;

        protected global::System.Web.UI.WebControls.GridView grdIniIndex;

        protected global::System.Web.UI.WebControls.GridView grdIniSettings;

        protected global::System.Web.UI.WebControls.GridView grdViewCart;

        protected global::System.Web.UI.WebControls.GridView grdPost;

        protected global::System.Web.UI.WebControls.GridView grdICRM;

        protected global::System.Web.UI.WebControls.GridView grdCRM;

        protected global::System.Web.UI.WebControls.GridView grdTakeAwaysetting;

        protected global::System.Web.UI.WebControls.GridView grdTakeAwaysettingonly;

        protected global::System.Web.UI.WebControls.GridView grdCharge;

        protected global::System.Web.UI.WebControls.GridView grdEmailSetting;

        protected global::System.Web.UI.WebControls.GridView grdSMSSetting;

        protected global::System.Web.UI.WebControls.GridView grdFomoSetting;

        protected global::System.Web.UI.WebControls.GridView grdweb;

        protected global::System.Web.UI.WebControls.Label lblInventoryrows;

        protected global::System.Web.UI.WebControls.Label lblPriceflagrows;

        protected global::System.Web.UI.WebControls.TextBox txtnTakeawaycaption;

        protected global::System.Web.UI.WebControls.DataList dtimg;

        protected global::System.Web.UI.WebControls.DataList dtimglogo;

        protected global::System.Web.UI.WebControls.DataList dtICRmimglogo;

        protected global::System.Web.UI.WebControls.DataList dtICRmimgBg;

        protected global::System.Web.UI.WebControls.DataList dtimgAdv;

        protected global::System.Web.UI.WebControls.HiddenField hdnPath;

        protected global::System.Web.UI.WebControls.HiddenField hdnurl;

        protected global::System.Web.UI.WebControls.HiddenField hdnfileid;
    }
}
