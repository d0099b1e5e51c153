namespace MILALIX
{
    public partial class ChangePassword
    {
        protected global::System.Web.UI.WebControls.TextBox txtOldPassword;

        protected global::System.Web.UI.WebControls.TextBox txtNewPassword;

        protected global::System.Web.UI.WebControls.TextBox txtRepeatPassword;

        protected global::System.Web.UI.WebControls.Button btnSave;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator Regex5;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
    }
}
