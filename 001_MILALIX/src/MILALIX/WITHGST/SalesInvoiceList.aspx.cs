/*
 * Shows a sales invoice list for a chosen date range and works out which branch database the
 * signed-in user is working in. Page_Load takes one of four paths based on the session flags
 * IsSuperAdmin, IsMultiBranch and PortalTypeId. For multi-branch users, the branch dropdown is
 * filled and ActiveCall resolves the active branch, reads page rights and the license for it, and
 * stores the branch alias in Session["selecteddb"]. Single-branch users get their rights from
 * their HQ branch instead. The two static web methods are called from client script, read
 * Session["selecteddb"] and return API data as JSON text, so they only work after ActiveCall has
 * run earlier in the session.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Configuration;
using MySql.Data.MySqlClient;
using CLS_DL;
using CLS_BL;
using CLS_PL;
using Newtonsoft.Json;

namespace MILALIX
{
    public partial class SalesInvoiceList : System.Web.UI.Page
    {
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();

        CLS_PL.PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        int K = 0;
        int L = 0;
        int S = 0;

        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;

        DataSet ds = new DataSet();
        MYSQLDB ObjMain = new MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();

        MySqlCommand Cmdv = new MySqlCommand();

        string UserId = string.Empty, UserName = string.Empty, PortalTypeId = string.Empty, cd_Id = string.Empty, Datapath = string.Empty, cd_BranchAlias = string.Empty, IsMultiBranch = string.Empty, IsSuperAdmin = string.Empty, ActiveCallvalue = string.Empty;
        
        string PID = string.Empty, Page_Acess = string.Empty, Read_Acess = string.Empty, Write_Acess = string.Empty, Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty, RPortalid = string.Empty;
        string Useridvalue = string.Empty, QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty, L_SalesInvoiceList = string.Empty;
        string Branchidval = string.Empty;
        string  BranchFullName = string.Empty, Curr_BranchFullName = string.Empty, Cmb_BranchName = string.Empty, HQ = string.Empty, Cm_id = string.Empty, ISHQ = string.Empty;
        DataSet DS = new DataSet();

        string Vw_Chk = string.Empty;

        /// <summary>
        /// Escapes a value for use inside a single-quoted SQL literal; null becomes an empty
        /// string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? string.Empty : MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// Quotes a value as a MySQL identifier, because a branch alias is also used as a schema
        /// name; for example, br`1 becomes `br``1`.
        /// </summary>
        private static string SqlName(string value)
        {
            return "`" + (value ?? string.Empty).Replace("`", "``") + "`";
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id passed to both rights lookups.
            PID = "68";
            // The dates default to today only on first load, so a postback keeps the range the
            // user entered.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // Redirect without a second argument ends the response, so none of the code below runs
            // for a missing user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // The order of these tests matters: a super admin who is also multi-branch must be
            // caught here, before the plain super-admin test below.
            if ((Convert.ToBoolean(Session["IsSuperAdmin"])) && (Session["PortalTypeId"].ToString() == "") && (Convert.ToBoolean(Session["IsMultiBranch"])))
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();

                    string Mquery = "select ActiveValue from portaldb.usermaster  where Userid='" + SqlText(Session["UserId"].ToString()) + "' ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(Mquery);

                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    { ActiveCall(); }

                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && (Session["PortalTypeId"].ToString() == ""))
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }
                // Read on every request, including postbacks; when the list was bound, index 0 is
                // the "Select Branch" placeholder.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }

            else if ((Convert.ToBoolean(Session["IsMultiBranch"])) && (Session["PortalTypeId"].ToString() == ""))
            {
                if (!IsPostBack)
                {
                    LoadBranchName();
                    ActiveCall();
                }
            }

            else if (((Session["PortalTypeId"].ToString() != "") || (!Convert.ToBoolean(Session["IsSuperAdmin"]))) && (!Convert.ToBoolean(Session["IsMultiBranch"])))
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;


                // Chains company id to HQ to the branch's full name, which is used only for the
                // label text.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName + "&nbsp;" + " "; ;


                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                // If no rights row is found, the session keeps whatever rights values it already
                // held.
                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);
                if (DT.Rows.Count > 0)
                {
                    Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                    Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                    Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                    Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();
                    Session["Page_Acess"] = Page_Acess;
                    Session["Read_Acess"] = Read_Acess;
                    Session["Write_Acess"] = Write_Acess;
                    Session["Isdowld_Acess"] = Isdowld_Acess;

                }

                // This path does not set Session["L_SalesInvoiceList"] itself, so the key must
                // already hold a value in the session.
                if ((Session["L_SalesInvoiceList"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
                {

                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {

                        // The alert is only a warning on first load; the page still renders.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Resolves the active branch alias, starting from the user's stored ActiveValue and
        /// falling back to the first branch when it is empty. It then selects that branch in the
        /// dropdown, loads branch-specific rights and the license, and either redirects to the
        /// denied page or records the branch in Session["selecteddb"].
        /// </summary>
        public void ActiveCall()
        {


            string Mquery = "select ActiveValue from portaldb.usermaster  where Userid='" + SqlText(Session["UserId"].ToString()) + "' ";
            ActiveCallvalue = ObjMain.ExecuteScalar(Mquery);
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            }


            // The alias is used as the schema name; if that schema's branches table has a row with
            // branchID 1 whose name equals the alias, the first branch is used instead and saved
            // back to usermaster.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + SqlName(ActiveCallvalue) + ".branches where Branchname='" + SqlText(ActiveCallvalue) + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
                UPDATEBRANCH(ActiveCallvalue);

            }

            cd_BranchAlias = ActiveCallvalue;
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);

            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

            // FindByText returns null when no item has this text, so the dropdown must already be
            // bound with a matching full name.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

            // The alias is passed as both arguments.
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);

            DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
            if (DT.Rows.Count > 0)
            {
                Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();
                Session["Page_Acess"] = Page_Acess;
                Session["Read_Acess"] = Read_Acess;
                Session["Write_Acess"] = Write_Acess;
                Session["Isdowld_Acess"] = Isdowld_Acess;

            }

            // The license is found through the company row for the selected branch id and alias,
            // then the portal type on its invoice details; a SALESINVOICELIST value of N denies
            // access.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid='" + SqlText(cmbBranches.SelectedItem.Value) + "' and cd_branchalias='" + SqlText(ActiveCallvalue) + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id='" + SqlText(Rcd_id) + "';");

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_SalesInvoiceList = DtLicense.Rows[0]["SALESINVOICELIST"].ToString();
                Session["L_SalesInvoiceList"] = L_SalesInvoiceList;
            }

            if ((Session["L_SalesInvoiceList"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
            {

                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                System.Threading.Thread.Sleep(2000);
            }
            // Reached only when access is granted, because the redirect above ends the request;
            // both web methods read this key.
            Session["selecteddb"] = ActiveCallvalue;
        }
        public void LoadBranchName()
        {
            // The "Select Branch" placeholder is inserted only when rows came back, so an empty
            // result leaves the list unbound.
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());

            if (DtNormalUser.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtNormalUser;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }
        public void LoadBranchName4SuperAdmin()
        {
            DtSuperAdmin = ObjUserBL.GetBranchOnSuperAdmin8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());


            if (DtSuperAdmin.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtSuperAdmin;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The as cast yields null for a missing or non-string user id, which sends the user to
            // login instead of running the update.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {



                Useridvalue = Session["UserId"].ToString();


                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + SqlText(ActiveCallvalue) + "' where Userid='" + SqlText(Useridvalue) + "'";
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        protected void btnGetReports_Click(object sender, EventArgs e)
        {

        }

        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Static page method, so the session is reached through HttpContext.Current; a missing
        /// selecteddb key makes ToString throw. Each call fetches a fresh bearer token. The API
        /// reply is parsed and turned back into text, so a reply that is not valid JSON throws
        /// here.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string GET_SITransactionbyDateRange(DateTime startdate, DateTime enddate)
        {
            HttpContext _context = HttpContext.Current;
            BL_API ObjapiBL = new BL_API();
            string _Datepath = _context.Session["selecteddb"].ToString();
            string bearerToken = string.Empty;
            bearerToken = ObjapiBL.GetBarerToken();
            string _response = ObjapiBL.GET_SITransactionbyDateRange(bearerToken, _Datepath, startdate, enddate);
            object responseObj = JsonConvert.DeserializeObject(_response);

            return responseObj.ToString();

        }
        /// <summary>
        /// Same flow as the date-range method, but for the payments of a single transaction id in
        /// the selected branch database.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string GET_SITranspayment_by_TranID(int transid)
        {
            HttpContext _context = HttpContext.Current;
            string _Datepath = _context.Session["selecteddb"].ToString();
            BL_API ObjapiBL = new BL_API();
            string bearerToken = string.Empty;
            bearerToken = ObjapiBL.GetBarerToken();
            string _response = ObjapiBL.Get_SITranspayment_By_TransID(bearerToken, _Datepath, transid);
            object responseObj = JsonConvert.DeserializeObject(_response);

            return responseObj.ToString();
        }
    }
}
