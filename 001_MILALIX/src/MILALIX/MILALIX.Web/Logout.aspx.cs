/*
 * Logs a user out. The page first checks that the session holds a user name and password, then
 * looks up the user's id by those credentials. It writes the session's first branch back as the
 * user's active value and marks the user inactive with a timestamp. It then disables response
 * caching, ends the session and redirects to the login page. Both updates go through
 * ExecuteUpdate, and any exception is logged while the session is still ended.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;

namespace MILALIX
{
    public class Logout : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        DataTable DtResult = new DataTable();
        private int K = 0,L=0,S=0;
        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Formatted once, when the page instance is created for the request, and stored as UPTTIME
        /// when the user is marked inactive.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        string UserId = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // If either credential is missing there is nothing to log out, so the request
                // stops here with a redirect.
                if (Session["UserName"] == null || Session["Password"] == null)
                {
                    Response.Redirect("Login.aspx", true);
                    return;
                }
                else
                {
                    string Query_UserId = "SELECT Userid FROM portaldb.Usermaster WHERE UserName=@UserName AND Password=@Password";
                    MySql.Data.MySqlClient.MySqlParameter[] para1 = {
                                                                               new MySql.Data.MySqlClient.MySqlParameter("@UserName", Session["UserName"].ToString()),
                                                                                new MySql.Data.MySqlClient.MySqlParameter("@Password", Session["Password"])
                                                                            };
                    // The id comes from the stored name and password, not from Session["UserId"],
                    // which UPDATEBRANCH reads instead.
                    UserId = ObjMain.NewExecuteScalar(Query_UserId, para1);
                    // Both updates must run before Session.Abandon and Clear below, because they
                    // read UserId and Fistbranch from the session.
                    UPDATEBRANCH();
                    UPTActiveUserid(UserId);
                    // An expiry in the past plus no-cache and no-store keep the browser from
                    // showing cached signed-in pages after logout.
                    Response.Cache.SetExpires(DateTime.UtcNow.AddMinutes(-1));
                    Response.Cache.SetCacheability(HttpCacheability.NoCache);
                    Response.Cache.SetNoStore();
                    Session.Abandon();
                    Session.Clear();
                    // Passing false and then calling CompleteRequest ends the request without the
                    // ThreadAbortException that Redirect with true raises.
                    Response.Redirect("Login.aspx", false);

                    HttpContext.Current.ApplicationInstance.CompleteRequest();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error on Logout : ", ex);
                Session.Abandon();
                Session.Clear();
                Response.Redirect("Login.aspx", true);
            }
        }
        public void UPDATEBRANCH()
        {
            // The `as string` cast yields null for a missing or non-string value, so both cases
            // take the redirect branch.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                S = ExecuteUpdate(QueryCurr_Select,
                    new MySql.Data.MySqlClient.MySqlParameter("@ActiveValue", Session["Fistbranch"].ToString()),
                    new MySql.Data.MySqlClient.MySqlParameter("@Userid", Useridvalue));
            }
            else
            {
                Response.Redirect("Login.aspx");
            }

        }
        public void UPTActiveUserid(string UserId)
        {
            string Activevalue = "0";
            // Sets Active to "0". A null id from the lookup is sent as DBNull.
            L = ExecuteUpdate("Update portaldb.Usermaster set  Active=@Active, UPTTIME=@UptTime where   Userid=@Userid ",
                new MySql.Data.MySqlClient.MySqlParameter("@Active", Activevalue),
                new MySql.Data.MySqlClient.MySqlParameter("@UptTime", Curr_Date),
                new MySql.Data.MySqlClient.MySqlParameter("@Userid", (object)UserId ?? DBNull.Value));

        }

        /// <summary>
        /// Opens a new connection for each statement and returns the number of rows affected; the
        /// using blocks dispose the connection and command even on failure.
        /// </summary>
        private int ExecuteUpdate(string query, params MySql.Data.MySqlClient.MySqlParameter[] parameters)
        {
            using (var con = new MySql.Data.MySqlClient.MySqlConnection(ConStr))
            using (var cmd = new MySql.Data.MySqlClient.MySqlCommand(query, con))
            {
                cmd.Parameters.AddRange(parameters);
                con.Open();
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
