/*
 * Shows the session user's name in the master page header on every request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CLS_BL;
using MySql.Data.MySqlClient;
using System.Data.SqlClient;
using System.Data.Common;
using CLS_DL;
using CLS_PL;


namespace MILALIX
{
    public partial class Mine : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Convert.ToString gives an empty string when the session has no UserName entry.
            lblSessionUser.Text = Convert.ToString(Session["UserName"]);
            
        }
    }
}
