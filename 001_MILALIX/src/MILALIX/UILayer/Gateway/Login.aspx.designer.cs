namespace MILALIX
{


    public partial class Login
    {

        protected global::System.Web.UI.WebControls.Label lblcustText;

        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.UpdatePanel Upanl;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.TextBox txtUserName;

        protected global::System.Web.UI.WebControls.TextBox txtPassword;

        protected global::System.Web.UI.WebControls.LinkButton lnkForgetPassword;

        protected global::System.Web.UI.WebControls.Button btnSingnin;

        protected global::System.Web.UI.WebControls.Label lblMsg1;

        protected global::System.Web.UI.UpdateProgress UpdateProgress;
    }
}
