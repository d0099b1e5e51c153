/*
 * Backs a sales invoice page for a multi-branch portal. On load it checks that a user is logged
 * in, then uses the IsSuperAdmin, IsMultiBranch and PortalTypeId session flags to pick how the
 * branch list is filled, which branch is active, and how page rights and the SALESINVOICE license
 * are checked, redirecting to DeniedPage.aspx when either says "N". The active branch database is
 * stored in Session["selecteddb"] by ActiveCall or by a branch change, and every static web method
 * except GET_AllCustomer and GetDecryptedValues reads it, so one of those must run before the
 * browser calls them. Each web method fetches a fresh bearer token and forwards the call to
 * BL_API, and the write and delete methods first refuse when Session["Write_Acess"] is "N".
 */
using System;
using System.Data;
using System.Drawing;
using System.Web.UI;
using Microsoft.Security.Application;
using System.Web.UI.WebControls;
using MySql.Data.MySqlClient;
using System.Data.SqlClient;
using CLS_BL;
using CLS_DL;
using CLS_PL;
using System.Text;
using System.Threading;

using MilaLix.Model;
using Newtonsoft.Json;
using System.Configuration;
using System.Web;
using System.Web.Services;
using RestSharp;
using Newtonsoft.Json.Linq;

namespace MILALIX
{
    public partial class SalesInvoice : System.Web.UI.Page
    {
        BL_SELECT ObjSel = new BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();

        /// <summary>
        /// S receives the affected-row count from the ActiveValue update in UPDATEBRANCH.
        /// </summary>
        int K = 0;
        int L = 0;
        int S = 0;
        /// <summary>
        /// Both connection strings are read when the page object is built, so a missing "ConMysql"
        /// or "ConRDS" entry makes the indexer return null and fails every request before Page_Load
        /// runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Captured once per page instance, and ASP.NET builds a new instance for every request, so
        /// these reflect the time of the current request.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        /// <summary>
        /// Like every instance field, these branch and user values are rebuilt empty on each
        /// request, and only what is copied into Session survives a postback.
        /// </summary>
        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        string ActiveCallvalue = string.Empty;

        /// <summary>
        /// The access fields hold "N" or another flag text copied from the first row of a rights or
        /// license lookup, and they are mirrored into Session so the static web methods can read
        /// them.
        /// </summary>
        string PID = string.Empty;
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty;
        string L_SalesInvoice = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;
        /// <summary>
        /// First day of the current month, set on every load.
        /// </summary>
        DateTime MonthstartDt;




        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id handed to the page-rights lookups so they return this page's row.
            PID = "66";

            // Dates default to today only on the first request, so dates the user edits survive
            // postbacks.
            if (!this.IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;


            }
            // Any day in a month yields day 1 of that same month at midnight.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Response.Redirect(string) ends the response, so nothing below runs for a visitor
            // with no UserName in session.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }


            // The combined super-admin and multi-branch case has to be tested first, because the
            // next two branches each test only one of those flags and would otherwise catch it.
            // Convert.ToBoolean turns a missing session flag into false, but PortalTypeId must be
            // present because ToString is called on it.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!this.IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    // Reads the active branch value stored for this user.
                    string ActiveQuery = "select ActiveValue from portaldb.usermaster  where Userid='" + SqlEscape(Session["UserId"].ToString()) + "' ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(ActiveQuery);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        // Branch list loading, active-branch resolution and the rights and license
                        // checks happen only on the first request, and later postbacks rely on
                        // cmbBranches_SelectedIndexChanged.
                        ActiveCall();
                    }
                }

            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!this.IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }
                // On first load this is the "Select Branch" placeholder inserted at index 0, and
                // on a postback it is whatever item view state restored.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;

            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!this.IsPostBack)
                {
                    // LoadBranchName must run before ActiveCall, because ActiveCall selects an
                    // item in the list by its text.
                    LoadBranchName();
                    ActiveCall();
                }

            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // Resolves the branch's display name from the company id, then its HQ value and
                // Session["Branch_HQ"].
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp;" + " ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();

                PortalTypeId = Session["PortalTypeId"].ToString();
                // Rights here come from the page id alone, without a branch id, unlike ActiveCall
                // and the branch-change handler.
                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);
                // When no rights row is found, the session values from any earlier assignment stay
                // in force for the check below.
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


                // Session["L_SalesInvoice"] is not set in this branch, so it must already be in
                // session, and ToString throws if it is missing.
                if (Session["L_SalesInvoice"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {

                    Response.Redirect("DeniedPage.aspx");

                }
                else
                {
                    if (!this.IsPostBack)
                    {
                        // Only on first load: a user without download rights gets a browser alert
                        // written into the response, and everyone else gets the reports button
                        // shown.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            btnGetReports.Visible = true;
                        }
                    }



                }

            }



        }

        /// <summary>
        /// Works out the active branch database for multi-branch users and applies that branch's
        /// rights and license. It reads the stored ActiveValue and falls back to GetFirstBranch8
        /// when that is empty. If the value names the HQ branch it swaps in the first branch and
        /// saves it. It then selects the branch in the drop-down, loads rights for the branch id,
        /// follows the selected branch id and alias through companydetails and invoicedetails to a
        /// license row, and redirects when either flag is "N". The last step stores the value in
        /// Session["selecteddb"].
        /// </summary>
        public void ActiveCall()
        {
            string ActiveQuery = "select ActiveValue from portaldb.usermaster  where Userid='" + SqlEscape(Session["UserId"].ToString()) + "' ";
            ActiveCallvalue = ObjMain.ExecuteScalar(ActiveQuery);
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            }
            // The stored value is used as a schema name: if that schema's branches table has a row
            // with branchID 1 and the same name, the value points at the HQ branch. The result is
            // non-empty and the first branch is substituted and saved instead.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + SqlIdentifier(ActiveCallvalue) + ".branches where Branchname='" + SqlEscape(ActiveCallvalue) + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // The list must already contain an item whose text exactly matches this full name,
            // because FindByText returns null when none does.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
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
            // The license is reached through a chain: the selected branch id and alias give cd_id,
            // cd_id gives the portal type, and the portal type gives the license row.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid='" + SqlEscape(cmbBranches.SelectedItem.Value) + "' and cd_branchalias='" + SqlEscape(ActiveCallvalue) + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id='" + SqlEscape(Rcd_id) + "';");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                // Keeps the previous session value when the portal type has no license row.
                L_SalesInvoice = DtLicense.Rows[0]["SALESINVOICE"].ToString();

                Session["L_SalesInvoice"] = L_SalesInvoice;
            }

            if (Session["L_SalesInvoice"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {

                // The redirect ends the request, so a denied user never gets Session["selecteddb"]
                // updated below.
                Response.Redirect("DeniedPage.aspx");

            }
            else
            {
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                Thread.Sleep(2000);
            }
            // This is the database name every static web method below reads, so a fresh postback
            // sees the branch resolved here.
            Session["selecteddb"] = ActiveCallvalue;
        }

        /// <summary>
        /// Fills the branch drop-down for a normal multi-branch user, showing full names and using
        /// branch ids as values. "Select Branch" is inserted at index 0 after binding. When the
        /// query returns no rows the list is left unbound.
        /// </summary>
        public void LoadBranchName()
        {
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());

            if (DtNormalUser.Rows.Count > 0)
            {

                cmbBranches.DataSource = DtNormalUser;

                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // The placeholder must sit at index 0, because cmbBranches_SelectedIndexChanged
                // treats index 0 as "no branch" and reloads the page.
                cmbBranches.Items.Insert(0, "Select Branch");


            }
        }
        /// <summary>
        /// Same binding as LoadBranchName, but the rows come from the super-admin branch query, so
        /// the list can hold a different set of branches.
        /// </summary>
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
        /// <summary>
        /// Saves the given branch value as the user's ActiveValue, which ActiveCall and the
        /// super-admin load path read back on the next first load. Without a string UserId in
        /// session it redirects to the login page instead.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (!String.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + SqlEscape(ActiveCallvalue) + "' where Userid='" + SqlEscape(Useridvalue) + "'";

                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Null becomes an empty string, and any other value goes through MySqlHelper.EscapeString
        /// so quote and backslash characters stay inside the surrounding single-quoted SQL literal.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? string.Empty : MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// Wraps a value in MySQL backticks and doubles any backtick inside it, so a value of ab`c
        /// becomes `ab``c`, and null becomes the empty identifier ``.
        /// </summary>
        private static string SqlIdentifier(string value)
        {
            return "`" + (value ?? string.Empty).Replace("`", "``") + "`";
        }

        protected void btnGetReports_Click(object sender, EventArgs e)
        {
        }





        /// <summary>
        /// Choosing the placeholder reloads the page. Choosing a branch reloads rights for that
        /// branch id, resolves the branch's real alias from its full name, re-runs the license
        /// chain, and redirects on "N". Otherwise it points Session["selecteddb"] at the chosen
        /// branch, and finally saves the choice as the user's ActiveValue.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Redirecting ends the request, so the UPDATEBRANCH call at the end is skipped for the
            // placeholder.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("SalesInvoice.aspx");
            }

            else
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, cmbBranches.SelectedItem.Value);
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
                BranchFullName = cmbBranches.SelectedItem.Text;
                // The drop-down text is a display name, and GetBranchRealValue turns it back into
                // the alias used both in companydetails and as the database name.
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid='" + SqlEscape(cmbBranches.SelectedItem.Value) + "' and cd_branchalias='" + SqlEscape(cd_BranchAlias) + "';");
                RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id='" + SqlEscape(Rcd_id) + "';");
                DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                if (DtLicense.Rows.Count > 0)
                {
                    L_SalesInvoice = DtLicense.Rows[0]["SALESINVOICE"].ToString();

                    Session["L_SalesInvoice"] = L_SalesInvoice;
                }

                if (Session["L_SalesInvoice"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {

                    Response.Redirect("DeniedPage.aspx");

                }

                else
                {

                    if (Session["Write_Acess"].ToString() == "N")
                    {
                    }

                    if (Session["Isdowld_Acess"].ToString() == "N")
                    {
                    }
                    string Txtstartdate = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text);
                    string Txtenddate = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text);


                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    cd_BranchAlias = Cmb_BranchName;
                    // From here on the static web methods address the newly chosen branch
                    // database.
                    Session["selecteddb"] = cd_BranchAlias;
                }

            }

            // Only reached on the allowed path, because both redirects above end the request, so
            // the saved ActiveValue always matches the selecteddb just set.
            UPDATEBRANCH(cd_BranchAlias);
        }


        /// <summary>
        /// Template shared by the read-only web methods: take the branch database from
        /// Session["selecteddb"], get a new bearer token, call the matching BL_API getter, then
        /// parse and re-serialize the JSON. Invalid JSON in the reply throws, and a session without
        /// selecteddb throws on ToString.
        /// </summary>
        [WebMethod]
        public static string getInventories()
        {
            HttpContext context = HttpContext.Current;
            string selecteddb = context.Session["selecteddb"].ToString();
            BL_API BLAPI = new BL_API();
            string TOKEN = String.Empty;
            TOKEN = BLAPI.GetBarerToken();
            string GET = BLAPI.GET_Inventories(TOKEN, selecteddb);
            // JsonConvert.DeserializeObject without a type gives a JToken, and its ToString writes
            // the same data back as indented JSON text.
            dynamic jsonstr = JsonConvert.DeserializeObject(GET);
            return jsonstr.ToString();
        }

        [WebMethod]
        public static string getCategories()
        {
            HttpContext context = HttpContext.Current;
            string selecteddb = context.Session["selecteddb"].ToString();
            BL_API BLAPI = new BL_API();
            string TOKEN = String.Empty;
            TOKEN = BLAPI.GetBarerToken();
            string GET = BLAPI.GET_Categories(TOKEN, selecteddb);
            dynamic jsonstr = JsonConvert.DeserializeObject(GET);
            return jsonstr.ToString();

        }
        [WebMethod]
        public static string getInventoryCostAverage()
        {
            HttpContext context = HttpContext.Current;
            string selecteddb = context.Session["selecteddb"].ToString();
            BL_API BLAPI = new BL_API();
            string TOKEN = String.Empty;
            TOKEN = BLAPI.GetBarerToken();
            string GET = BLAPI.GET_InventoryCostAverage(TOKEN, selecteddb);
            dynamic jsonstr = JsonConvert.DeserializeObject(GET);
            return jsonstr.ToString();

        }
        [WebMethod]
        public static string getInventoryCostAverageDetail()
        {
            HttpContext context = HttpContext.Current;
            string selecteddb = context.Session["selecteddb"].ToString();
            BL_API BLAPI = new BL_API();
            string TOKEN = String.Empty;
            TOKEN = BLAPI.GetBarerToken();
            string GET = BLAPI.GET_InventoryCostAverageDetail(TOKEN, selecteddb);
            dynamic jsonstr = JsonConvert.DeserializeObject(GET);
            return jsonstr.ToString();

        }



        /// <summary>
        /// Template shared by the write web methods: a stored Write_Acess of "N" returns the
        /// literal string "false" before any token is fetched. Otherwise the posted JSON goes to
        /// the branch database in selecteddb. This method returns the API reply unchanged rather
        /// than re-serializing it.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string POST_SITransaction(string jsondata)
        {
            HttpContext context = HttpContext.Current;
            if (context.Session["Write_Acess"] as string == "N") return "false";
            string selecteddb = context.Session["selecteddb"].ToString();
            BL_API BLAPI = new BL_API();
            string TOKEN = String.Empty;
            TOKEN = BLAPI.GetBarerToken();

            string POST = BLAPI.POST_SITransaction(TOKEN, selecteddb, jsondata);
            return POST;
        }
        /// <summary>
        /// Same guard and flow as POST_SITransaction, posting payment data through
        /// BL_API.POST_SITranspyment.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string POST_SITranspayment(string jsondata)
        {
            HttpContext context = HttpContext.Current;
            if (context.Session["Write_Acess"] as string == "N") return "false";
            string selecteddb = context.Session["selecteddb"].ToString();
            BL_API BLAPI = new BL_API();
            string TOKEN = String.Empty;
            TOKEN = BLAPI.GetBarerToken();

            string POST = BLAPI.POST_SITranspyment(TOKEN, selecteddb, jsondata);
            return POST;
        }


        /// <summary>
        /// Same guard and flow, sending the JSON as an update through BL_API.PUT_SITrans and
        /// returning its reply as is.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string PUT_SITrans(string jsondata)
        {
            HttpContext context = HttpContext.Current;
            if (context.Session["Write_Acess"] as string == "N") return "false";
            string selecteddb = context.Session["selecteddb"].ToString();
            BL_API BLAPI = new BL_API();
            string TOKEN = String.Empty;
            TOKEN = BLAPI.GetBarerToken();
            string POST = BLAPI.PUT_SITrans(TOKEN, selecteddb, jsondata);
            return POST;
        }




        /// <summary>
        /// Fetches the latest sales-invoice transaction for the branch in selecteddb.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string GET_LASTSITrans()
        {
            HttpContext context = HttpContext.Current;
            string selecteddb = context.Session["selecteddb"].ToString();
            BL_API BLAPI = new BL_API();
            string TOKEN = String.Empty;
            TOKEN = BLAPI.GetBarerToken();
            string GET = BLAPI.GET_LASTSITrans(TOKEN, selecteddb);
            dynamic jsonstr = JsonConvert.DeserializeObject(GET);
            return jsonstr.ToString();

        }




        /// <summary>
        /// Returns the tax list for the active branch database as indented JSON.
        /// </summary>
        [WebMethod]
        public static string GET_AllTax()
        {
            HttpContext context = HttpContext.Current;
            string selecteddb = context.Session["selecteddb"].ToString();
            BL_API BLAPI = new BL_API();
            string TOKEN = String.Empty;
            TOKEN = BLAPI.GetBarerToken();
            string GET = BLAPI.GET_AllTax(TOKEN, selecteddb);
            dynamic jsonstr = JsonConvert.DeserializeObject(GET);
            return jsonstr.ToString();
        }

        /// <summary>
        /// Unlike the other lookups, this scopes the request by Session["Branch_HQ"] rather than
        /// selecteddb, and BL_API.iCRM_GetAllCustomer takes that value before the token.
        /// </summary>
        [WebMethod]
        public static string GET_AllCustomer()
        {
            HttpContext context = HttpContext.Current;
            string selecteddb = context.Session["Branch_HQ"].ToString();

            BL_API BLAPI = new BL_API();
            string TOKEN = String.Empty;
            TOKEN = BLAPI.GetBarerToken();
            string GET = BLAPI.iCRM_GetAllCustomer(selecteddb, TOKEN);
            dynamic jsonstr = JsonConvert.DeserializeObject(GET);
            return jsonstr.ToString();
        }

        /// <summary>
        /// Builds a JSON body holding the cipher text and the key by string concatenation and posts
        /// it to the decryption endpoint. Any exception from the call or from parsing the reply is
        /// turned into the string "false".
        /// </summary>
        [WebMethod]
        public static string GetDecryptedValues(string cipertext)
        {
            HttpContext context = HttpContext.Current;
            BL_API BLAPI = new BL_API();
            try
            {
                string key = "YOUR_DECRYPTION_KEY";
                string ciphertVal = cipertext;
                string JSONBODY = "{\"cipherText\":\"" + ciphertVal + "\",\"key\":\"" + key + "\"}";
                string TOKEN = BLAPI.GetBarerToken();

                string GET = BLAPI.API_POSTCALL_GET_DECRYPTED(TOKEN,  JSONBODY);
                dynamic jsonstr = JsonConvert.DeserializeObject(GET);
                return jsonstr.ToString();
            }
            catch (Exception)
            {
                return "false";
            }
        }

        /// <summary>
        /// Returns the payment types for the active branch database.
        /// </summary>
        [WebMethod]
        public static string GET_AllPaymentType()
        {
            HttpContext context = HttpContext.Current;
            string selecteddb = context.Session["selecteddb"].ToString();
            BL_API BLAPI = new BL_API();
            string TOKEN = String.Empty;
            TOKEN = BLAPI.GetBarerToken();
            string GET = BLAPI.GET_AllPaymentType(TOKEN, selecteddb);
            dynamic jsonstr = JsonConvert.DeserializeObject(GET);
            return jsonstr.ToString();
        }

        /// <summary>
        /// Fetches the latest payment record for the branch in selecteddb.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string GET_LASTSITranspayment()
        {
            HttpContext context = HttpContext.Current;
            string selecteddb = context.Session["selecteddb"].ToString();
            BL_API BLAPI = new BL_API();
            string TOKEN = String.Empty;
            TOKEN = BLAPI.GetBarerToken();
            string GET = BLAPI.GET_LASTSITranspayment(TOKEN, selecteddb);
            dynamic jsonstr = JsonConvert.DeserializeObject(GET);
            return jsonstr.ToString();

        }
        /// <summary>
        /// The integer transaction id is passed through unchanged to select that transaction's
        /// payments.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string GET_SITranspayment_by_TranID(int transid)
        {
            HttpContext context = HttpContext.Current;
            string selecteddb = context.Session["selecteddb"].ToString();
            BL_API BLAPI = new BL_API();
            string TOKEN = String.Empty;
            TOKEN = BLAPI.GetBarerToken();
            string GET = BLAPI.Get_SITranspayment_By_TransID(TOKEN, selecteddb, transid);
            dynamic jsonstr = JsonConvert.DeserializeObject(GET);
            return jsonstr.ToString();

        }

        /// <summary>
        /// Delete methods share the write guard, and unlike the POST methods they parse and
        /// re-serialize the API reply. Header, detail and payment deletions are separate calls, so
        /// the caller decides which ones to make and in what order.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string DELETE_SITransbyTransid(int transid)
        {
            HttpContext context = HttpContext.Current;
            if (context.Session["Write_Acess"] as string == "N") return "false";
            string selecteddb = context.Session["selecteddb"].ToString();
            BL_API BLAPI = new BL_API();
            string TOKEN = String.Empty;
            TOKEN = BLAPI.GetBarerToken();
            string DELETE = BLAPI.DELETE_SITransbyTransID(TOKEN, selecteddb, transid);
            dynamic jsonstr = JsonConvert.DeserializeObject(DELETE);
            return jsonstr.ToString();

        }
        /// <summary>
        /// Removes the detail lines of the given transaction id in the active branch database.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string DELETE_SITransdetailbyTransid(int transid)
        {
            HttpContext context = HttpContext.Current;
            if (context.Session["Write_Acess"] as string == "N") return "false";
            string selecteddb = context.Session["selecteddb"].ToString();
            BL_API BLAPI = new BL_API();
            string TOKEN = String.Empty;
            TOKEN = BLAPI.GetBarerToken();
            string DELETE = BLAPI.DELETE_SITransdetailbyTransID(TOKEN, selecteddb, transid);
            dynamic jsonstr = JsonConvert.DeserializeObject(DELETE);
            return jsonstr.ToString();

        }


        /// <summary>
        /// Removes the payment records of the given transaction id in the active branch database.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string DELETE_SITranspaymentbyTransid(int transid)
        {
            HttpContext context = HttpContext.Current;
            if (context.Session["Write_Acess"] as string == "N") return "false";
            string selecteddb = context.Session["selecteddb"].ToString();
            BL_API BLAPI = new BL_API();
            string TOKEN = String.Empty;
            TOKEN = BLAPI.GetBarerToken();
            string DELETE = BLAPI.DELETE_SITranspaymentbyTransID(TOKEN, selecteddb, transid);
            dynamic jsonstr = JsonConvert.DeserializeObject(DELETE);
            return jsonstr.ToString();
        }

        /// <summary>
        /// Posts costing data for transaction detail lines and returns the raw API reply, like the
        /// other POST methods except POST_InventoryCostAverageDetail.
        /// </summary>
        [WebMethod]
        public static string POST_SITransdetailCosting(string jsondata)
        {
            HttpContext context = HttpContext.Current;
            if (context.Session["Write_Acess"] as string == "N") return "false";
            string selecteddb = context.Session["selecteddb"].ToString();
            BL_API BLAPI = new BL_API();
            string TOKEN = String.Empty;
            TOKEN = BLAPI.GetBarerToken();

            string POST = BLAPI.POST_SITransDetailCosting(TOKEN, selecteddb, jsondata);
            return POST;
        }


        /// <summary>
        /// Guarded like the other writes, but the reply is parsed and returned as indented JSON, so
        /// a reply that is not valid JSON throws here.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string POST_InventoryCostAverageDetail(string jsondata)
        {
            HttpContext context = HttpContext.Current;
            if (context.Session["Write_Acess"] as string == "N") return "false";
            BL_API BLAPI = new BL_API();
            string TOKEN = String.Empty;
            string selecteddb = context.Session["selecteddb"].ToString();
            TOKEN = BLAPI.GetBarerToken();
            string POST = BLAPI.POST_InventoryCostAverageDetail(TOKEN, selecteddb, jsondata);
            dynamic jsonstr = JsonConvert.DeserializeObject(POST);
            return jsonstr.ToString();
        }
    }
}
