/*
 * Runs an inventory batch adjustment page. On load it sorts the signed-in user into one of four
 * session cases: super admin with several branches, super admin, multi-branch user, or
 * single-branch user. It then fills the branch drop-down and writes page rights and the
 * batch-adjust license flag into session, sending the user to the denied page when either is "N".
 * The active branch is stored in the user's ActiveValue column and in Session["selecteddb"];
 * ActiveCall and the drop-down handler set it, and UPDATEBRANCH writes it back. The static web
 * methods fetch a bearer token and pass that session database, plus any JSON, to a BL_API call.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using MySql.Data.MySqlClient;
using Microsoft.Security.Application;
using Newtonsoft.Json;
using System.Configuration;

namespace MILALIX
{
    public partial class InventoryBatchAdjust : System.Web.UI.Page
    {
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();

        int K = 0;
        int L = 0;
        /// <summary>
        /// Holds the affected-row count returned by the ActiveValue update in UPDATEBRANCH.
        /// </summary>
        int S = 0;

        /// <summary>
        /// Both connection strings are read when the page object is built on each request, so a
        /// missing ConMysql or ConRDS entry makes ConnectionStrings return null and construction
        /// throw.
        /// </summary>
        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both timestamps are taken once per request, when the page instance is created; the
        /// date-only form is used to default the date boxes.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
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
        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        string ActiveCallvalue = string.Empty;

        string PID = string.Empty;
        /// <summary>
        /// These four flags are copied from the first rights row; the code only ever compares them
        /// to "N".
        /// </summary>
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty;
        string L_InventoryBatchAdjust = string.Empty;

        string Branchidval = string.Empty;

        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;

        DateTime MonthstartDt;
        DataSet DS = new DataSet();

        string Vw_Chk = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id passed to every rights lookup (GetPageRightsDetailsPid and
            // GetPageRightsDetailsPIDNew) so the rights returned are the ones for this page.
            PID = "59";
            // The date boxes default to today only on the first request, so postbacks keep
            // whatever the user picked.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }
            // First day of the current month, built from today's year and month with day fixed to
            // 1.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // Response.Redirect with one argument ends the response, so nothing below runs for a
            // session without a user name.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // The cases are tested in order: super admin plus multi-branch first, then super admin
            // alone, then multi-branch alone, then the single-branch case. Convert.ToBoolean turns
            // a null session value into false.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    // Reads the stored active branch once here; ActiveCall reads the same column
                    // again and makes the final choice.
                    string Query1 = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(Query1);

                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }
                // On the first load this is the "Select Branch" placeholder, because the
                // placeholder is inserted at index 0 and is selected by default.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }

            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchName();
                    ActiveCall();
                }
            }

            else if (((Session["PortalTypeId"].ToString() != "") || (Convert.ToBoolean(Session["IsSuperAdmin"]) == false)) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)
            {

                // Single-branch users cannot switch branches, so the drop-down is hidden and the
                // branch comes from Session["Branch_HQ"].
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                // Company id leads to the HQ value, which together with the session branch gives
                // the full branch name.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // Rights are looked up by user and page id only, with no branch; when no row comes
                // back, the session keeps its earlier rights values.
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

                // This path never sets Session["L_InventoryBatchAdjust"], so the check uses the
                // value already in session.
                if ((Session["L_InventoryBatchAdjust"].ToString()) == "N" || (Session["Page_Acess"].ToString()) == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // The download right is checked only on first load: "N" shows an alert;
                        // any other value shows the report button.
                        if ((Session["Isdowld_Acess"].ToString()) == "N")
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
        /// Picks the active branch database: the stored ActiveValue, or the first branch when it is
        /// empty. If that name is the branch with id 1 in its own branches table, it is swapped for
        /// the first branch and saved. After that it loads rights and license for the branch,
        /// selects it in the drop-down and publishes it as Session["selecteddb"].
        /// </summary>
        public void ActiveCall()
        {
            string Query1 = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(Query1);
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            }
            // The query uses the branch name as the schema name; a non-empty result means the
            // active value names branch 1 of its own database.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

            cd_BranchAlias = ActiveCallvalue;
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // A drop-down loader must run first: FindByText returns null when no item has this
            // text, and setting Selected on it then throws.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

            // Resolves the numeric branch id from the branch name, which is passed as both
            // arguments, so rights can be fetched per branch.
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

            // Follows the chain from the selected branch id and alias to a company id, then its
            // portal type, then the license row whose INVENTORYBATCHADJUST column gates this page.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_InventoryBatchAdjust = DtLicense.Rows[0]["INVENTORYBATCHADJUST"].ToString();
                Session["L_InventoryBatchAdjust"] = L_InventoryBatchAdjust;
            }

            // A single "N" in either the license or the page rights is enough to deny. This
            // redirect ends the response, so the label and session below are not set.
            if ((Session["L_InventoryBatchAdjust"].ToString()) == "N" || (Session["Page_Acess"].ToString()) == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // cd_BranchAlias now holds the drop-down's display text rather than the alias it
                // was given above.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;

                System.Threading.Thread.Sleep(2000);
            }

            lblcurrentdb.Text = Cmb_BranchName.ToString().Trim();
            // Every static web method reads its target database from this key.
            Session["selecteddb"] = ActiveCallvalue;
        }

        /// <summary>
        /// Binds the branch list for a non-super-admin multi-branch user. Branch full names are
        /// shown and branch ids are the values.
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

                // The placeholder at index 0 is what the change handler tests for with
                // SelectedIndex 0. When the lookup returns no rows, the list is not bound and the
                // placeholder is not added.
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        /// <summary>
        /// Same binding as LoadBranchName, but fed from the super-admin branch lookup.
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
        /// The parameter hides the field of the same name, so the value written is the one passed
        /// in.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The "as string" cast gives null when UserId is stored as another type, for example a
            // boxed int. In that case the update is skipped and the user is sent to the login
            // page.
            if (!String.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue;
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
        //Change Branch Combo Code
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbBranches.SelectedIndex == 0)
            {
                // Index 0 is the placeholder. The redirect passes false, so the response is not
                // ended and the statements after this if/else still run.
                Response.Redirect("PDPAContends.aspx", false);
            }
            else
            {
                // Unlike the first load, rights here are keyed by the drop-down value, which is
                // the branch id.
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

                // This query has no schema prefix, so it runs against the connection's default
                // database.
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");
                if (ISHQ != "")
                {
                    // When the current value is branch 1, the first branch is saved instead.
                    // DtLicense is not reloaded on this path, so the license check below falls
                    // back to the session value.
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    // Turns the chosen full name back into the branch alias, then follows company
                    // id, then portal type, to reach the license row.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + Cmb_BranchName + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                if (DtLicense.Rows.Count > 0)
                {
                    L_InventoryBatchAdjust = DtLicense.Rows[0]["INVENTORYBATCHADJUST"].ToString();
                    Session["L_InventoryBatchAdjust"] = L_InventoryBatchAdjust;
                }

                if ((Session["L_InventoryBatchAdjust"].ToString()) == "N" || (Session["Page_Acess"].ToString()) == "N")
                {
                    Response.Redirect("DeniedPage.aspx", false);
                }
            }
            // The branch resolved above becomes the saved active value, the session database and
            // the label text for later web method calls.
            UPDATEBRANCH(Cmb_BranchName);
            Session["selecteddb"] = Cmb_BranchName;
            lblcurrentdb.Text = Cmb_BranchName.ToString().Trim();
            // Calls the client-side init() again once the postback completes, so the page scripts
            // reload data for the new branch.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Script", " init();", true);
        }

        /// <summary>
        /// Each read method follows the same steps: take the database from Session["selecteddb"],
        /// fetch a new bearer token, call the matching BL_API GET, then parse the reply with
        /// Json.NET and return it as a string again. A missing session key makes ToString throw
        /// before any API call.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string getInventories()
        {
            var context = HttpContext.Current;
            string database = context.Session["selecteddb"].ToString();

            CLS_BL.BL_API bL_API = new CLS_BL.BL_API();
            string BarerToken = string.Empty;
            BarerToken = bL_API.GetBarerToken();
            string result = bL_API.GET_Inventories(BarerToken, database);
            // Parsing into a token and calling ToString hands the client indented JSON rather than
            // the raw reply text.
            dynamic stuff = JsonConvert.DeserializeObject(result);
            return stuff.ToString();
        }

        [System.Web.Services.WebMethod]
        public static string getCategories()
        {
            var context = HttpContext.Current;
            string database = context.Session["selecteddb"].ToString();

            CLS_BL.BL_API bL_API = new CLS_BL.BL_API();
            string BarerToken = string.Empty;
            BarerToken = bL_API.GetBarerToken();
            string result = bL_API.GET_Categories(BarerToken, database);
            dynamic stuff = JsonConvert.DeserializeObject(result);
            return stuff.ToString();
        }

        [System.Web.Services.WebMethod]
        public static string getInventoryCostAverage()
        {
            var context = HttpContext.Current;
            string database = context.Session["selecteddb"].ToString();

            CLS_BL.BL_API bL_API = new CLS_BL.BL_API();
            string BarerToken = string.Empty;
            BarerToken = bL_API.GetBarerToken();
            string result = bL_API.GET_InventoryCostAverage(BarerToken, database);
            dynamic stuff = JsonConvert.DeserializeObject(result);
            return stuff.ToString();
        }

        [System.Web.Services.WebMethod]
        public static string getInventoryCostAverageDetail()
        {
            var context = HttpContext.Current;
            string database = context.Session["selecteddb"].ToString();

            CLS_BL.BL_API bL_API = new CLS_BL.BL_API();
            string BarerToken = string.Empty;
            BarerToken = bL_API.GetBarerToken();
            string result = bL_API.GET_InventoryCostAverageDetail(BarerToken, database);
            dynamic stuff = JsonConvert.DeserializeObject(result);
            return stuff.ToString();
        }

        [System.Web.Services.WebMethod]
        public static string getStockAdjustGroupUnit()
        {
            var context = HttpContext.Current;
            string database = context.Session["selecteddb"].ToString();

            CLS_BL.BL_API bL_API = new CLS_BL.BL_API();
            string BarerToken = string.Empty;
            BarerToken = bL_API.GetBarerToken();
            string result = bL_API.GET_StockAdjustGroupUnit(BarerToken, database);
            dynamic stuff = JsonConvert.DeserializeObject(result);
            return stuff.ToString();
        }

        [System.Web.Services.WebMethod]
        public static string getStockAdjustUnit()
        {
            var context = HttpContext.Current;
            string database = context.Session["selecteddb"].ToString();

            CLS_BL.BL_API bL_API = new CLS_BL.BL_API();
            string BarerToken = string.Empty;
            BarerToken = bL_API.GetBarerToken();
            string result = bL_API.GET_StockAdjustUnit(BarerToken, database);
            dynamic stuff = JsonConvert.DeserializeObject(result);
            return stuff.ToString();
        }


        /// <summary>
        /// Returns an empty string without calling the API when the user is not signed in. The
        /// target database is taken from Session["selecteddb"].
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string POST_StockAdjustGroup(string db, string json)
        {
            if (!CLS_BL.BL_USER.IsSignedIn()) return string.Empty;
            var context = HttpContext.Current;

            CLS_BL.BL_API bL_API = new CLS_BL.BL_API();
            string BarerToken = string.Empty;
            BarerToken = bL_API.GetBarerToken();
            string result = bL_API.POST_StockAdjustGroup(BarerToken, context.Session["selecteddb"].ToString(), json);
            dynamic stuff = JsonConvert.DeserializeObject(result);
            return stuff.ToString();
        }

        /// <summary>
        /// Sends only the token and the JSON body; no database name is passed to this update.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string PUT_StockAdjustGroup_By_ID(string json)
        {
            if (!CLS_BL.BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API bL_API = new CLS_BL.BL_API();
            string BarerToken = string.Empty;
            BarerToken = bL_API.GetBarerToken();
            string result = bL_API.PUT_StockAdjustGroupUnit_by_ID(BarerToken, json);
            dynamic stuff = JsonConvert.DeserializeObject(result);
            return stuff.ToString();
        }

        /// <summary>
        /// Follows the same sign-in check and session-database rule as POST_StockAdjustGroup, for
        /// stock adjust units.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string POST_StockAdjustUnit(string db, string json)
        {
            if (!CLS_BL.BL_USER.IsSignedIn()) return string.Empty;
            var context = HttpContext.Current;

            CLS_BL.BL_API bL_API = new CLS_BL.BL_API();
            string BarerToken = string.Empty;
            BarerToken = bL_API.GetBarerToken();
            string result = bL_API.POST_StockAdjustUnit(BarerToken, context.Session["selecteddb"].ToString(), json);
            dynamic stuff = JsonConvert.DeserializeObject(result);
            return stuff.ToString();
        }

        /// <summary>
        /// Like PUT_StockAdjustGroup_By_ID, only the token and the JSON body are passed on.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string PUT_StockAdjustUnit_by_ID(string json)
        {
            if (!CLS_BL.BL_USER.IsSignedIn()) return string.Empty;
            CLS_BL.BL_API bL_API = new CLS_BL.BL_API();
            string BarerToken = string.Empty;
            BarerToken = bL_API.GetBarerToken();
            string result = bL_API.PUT_StockAdjustUnit_by_ID(BarerToken, json);
            dynamic stuff = JsonConvert.DeserializeObject(result);
            return stuff.ToString();
        }

        /// <summary>
        /// Forwards the caller's JSON with the session database and a new token, and returns the
        /// parsed reply as a string.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string PUT_InventoryCostAverage(string jsondata)
        {
            var context = HttpContext.Current;
            CLS_BL.BL_API bL_API = new CLS_BL.BL_API();
            string BarerToken = string.Empty;
            BarerToken = bL_API.GetBarerToken();
            string database = context.Session["selecteddb"].ToString();
            string result = bL_API.PUT_InventoryCostAverage(BarerToken, database, jsondata);
            dynamic stuff = JsonConvert.DeserializeObject(result);
            return stuff.ToString();
        }

        /// <summary>
        /// Same flow as PUT_InventoryCostAverage, but sent as a POST for the cost average detail
        /// records.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string POST_InventoryCostAverageDetail(string jsondata)
        {
            var context = HttpContext.Current;
            CLS_BL.BL_API bL_API = new CLS_BL.BL_API();
            string BarerToken = string.Empty;
            string database = context.Session["selecteddb"].ToString();
            BarerToken = bL_API.GetBarerToken();
            string result = bL_API.POST_InventoryCostAverageDetail(BarerToken, database, jsondata);
            dynamic stuff = JsonConvert.DeserializeObject(result);
            return stuff.ToString();
        }

        /// <summary>
        /// Sends the batch adjustment JSON to the session database in one POST and returns the
        /// parsed reply as a string.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string POST_InventoryAdjust(string jsondata)
        {
            var context = HttpContext.Current;
            CLS_BL.BL_API bL_API = new CLS_BL.BL_API();
            string BarerToken = string.Empty;
            string database = context.Session["selecteddb"].ToString();
            BarerToken = bL_API.GetBarerToken();
            string result = bL_API.POST_InventoryAdjust(BarerToken, database, jsondata);
            dynamic stuff = JsonConvert.DeserializeObject(result);
            return stuff.ToString();
        }
    }
}
