/*
 * Guards the mobile inventory batch adjust page and serves its data to client script. Page_Load
 * sorts the user by session flags into super-admin, multi-branch and single-branch paths that
 * settle which branch is active. The single-branch path and ActiveCall load page rights for PID
 * and the license flag into the session, and redirect to DeniedPage.aspx when either is "N".
 * ActiveCall and the branch dropdown handler record the chosen branch in
 * portaldb.usermaster.ActiveValue through UPDATEBRANCH, and ActiveCall also stores it in
 * Session["selecteddb"]. The static web methods read that session value, get a bearer token and
 * return the API's JSON, so they depend on it being set.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using CLS_BL;
using CLS_DL;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Serializers;
using System.Text;
using System.Security.Cryptography;


namespace MILALIX
{
    public partial class MobileInventoryBatchAdjust : System.Web.UI.Page
    {
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();

        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();

        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();

        int K = 0;
        int L = 0;
        /// <summary>
        /// Receives the value returned by ObjMain.ExecuteNonQuery when UPDATEBRANCH writes
        /// ActiveValue.
        /// </summary>
        int S = 0;

        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;

        /// <summary>
        /// Both date strings are built when the page object is created, so each request gets the
        /// time of that request.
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

        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        /// <summary>
        /// Branch name that also serves as a database schema name; ActiveCall prefixes it to
        /// ".branches" and puts it in Session["selecteddb"].
        /// </summary>
        string ActiveCallvalue = string.Empty;

        /// <summary>
        /// Set in Page_Load and passed to every page-rights lookup to identify this page.
        /// </summary>
        string PID = string.Empty;

        /// <summary>
        /// Access flags copied from the first page-rights row and mirrored into the session, where
        /// the "N" checks read them.
        /// </summary>
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;

        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;

        DateTime MonthstartDt;

        string L_MaxUserCnt = string.Empty;
        /// <summary>
        /// Copied from the MOBILEINVENTORYBATCHADJUST column of the license table; "N" sends the
        /// user to DeniedPage.aspx.
        /// </summary>
        string L_MobileInventoryBatchAdjust = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;

        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;

        DataSet DS = new DataSet();

        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;

        string Vw_Chk = string.Empty;



        protected void Page_Load(object sender, EventArgs e)
        {
            // Must be set before any branch below calls a page-rights lookup.
            PID = "62";
            // Defaults the date range only on first load, so dates entered by the user survive
            // postbacks.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }

            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);


            // Response.Redirect ends the response here, so no branch below runs without a
            // logged-in user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

          

            // Super admin with an empty portal type and multiple branches; all three conditions
            // are checked first because the next two branches test subsets of them.
            if (System.Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && System.Convert.ToBoolean(Session["IsMultiBranch"]))
            {
               
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();

                    string Qry = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(Qry);
                    // Only a single space or the placeholder text skips ActiveCall; an empty
                    // result still calls it, and ActiveCall then falls back to the first branch.
                    if (ActiveCallvalue != " " && ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }



                }
            }
            else if (System.Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }

                cd_BranchAlias = cmbBranches.SelectedItem.Text;


            }
            else if (System.Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchName();
                    ActiveCall();

                }
            }
          

            else if ((Session["PortalTypeId"].ToString() != "" || System.Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && System.Convert.ToBoolean(Session["IsMultiBranch"]) == false)
            {
               
                    cmbBranches.Enabled = false;
                    cmbBranches.Visible = false;

                    // Chain of lookups: Cd_Id gives the company id, the company id gives HQ, and
                    // HQ with Branch_HQ gives the branch's full name.
                    Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());

                    HQ = ObjSel.Get_HQ(Cm_id);

                    Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                    cd_BranchAlias = Session["Branch_HQ"].ToString();
                    Datapath = Session["DataPath"].ToString();
                    PortalTypeId = Session["PortalTypeId"].ToString();
               

                // This lookup takes no branch id, unlike the one in ActiveCall; when it returns no
                // rows the session keeps its earlier flags.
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
                
               

                // The license flag is read from the session as it stands; this path does not
                // refresh it.
                if (Session["L_MobileInventoryBatchAdjust"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {

                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {


                    if (!IsPostBack)
                    {
                       

                        // Only warns through an injected alert; the page still loads.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Escapes a value for use inside a single-quoted MySQL literal, e.g. O'Neil becomes
        /// O\'Neil; null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? string.Empty : MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// Settles the active branch, selects it in the dropdown, loads rights and license for it,
        /// then publishes it to the session and starts the client data load; the dropdown must
        /// already be bound.
        /// </summary>
        public void ActiveCall()
        {
            string Qry = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(Qry);

            // No stored choice yet, so the first branch available to this user is used.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            }
            // The value is used both as schema name and as branch name: a row in its own branches
            // table with branchID 1 and the same name marks it as the HQ.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + SqlText(ActiveCallvalue) + "' and branchID=1;");

            // The HQ is replaced by the first branch, and that choice is saved so later loads
            // start from it.
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;

            // Turns the alias into the full name shown in the dropdown, then maps that full name
            // back to the stored branch value.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);


            // Selects the matching dropdown item so SelectedItem.Value below is this branch's id.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);

            // Branch-specific rights override any flags already in the session when a row is
            // returned.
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
            // License lookup chain: company row by branch id and alias, its portal type from
            // invoicedetails, then that portal type's license row.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + SqlText(ActiveCallvalue) + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_MobileInventoryBatchAdjust = DtLicense.Rows[0]["MOBILEINVENTORYBATCHADJUST"].ToString();

                Session["L_MobileInventoryBatchAdjust"] = L_MobileInventoryBatchAdjust;
               
            }

            // Either flag being "N" redirects; any other value, including an empty one, lets the
            // page through.
            if (Session["L_MobileInventoryBatchAdjust"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {

                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                lblcurrentdb.Text = ActiveCallvalue.Trim();



                // Holds the request for two seconds before continuing.
                System.Threading.Thread.Sleep(2000);

            }

            // The only place shown that sets the database name the web methods read.
            Session["selecteddb"] = ActiveCallvalue;

            // The startup script runs loadData() in the browser once the response is rendered.
            ScriptManager.RegisterStartupScript(this, GetType(), "Script", " loadData();", true);

        }
        /// <summary>
        /// Binds the branches of a normal multi-branch user; full name is shown and Branchid is the
        /// value.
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
                // The placeholder at index 0 is what cmbBranches_SelectedIndexChanged treats as
                // leaving the page; with no rows the list stays unbound and has no placeholder.
                cmbBranches.Items.Insert(0, "Select Branch");

            }
        }
        /// <summary>
        /// Same binding as LoadBranchName, using the super-admin branch list.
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
        /// Saves the branch as the user's ActiveValue, which ActiveCall reads on the next first
        /// load; the parameter hides the field of the same name, so the field is left unchanged.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The as-cast yields null when UserId is stored as a non-string, which also leads to
            // the login redirect.
            if (!String.IsNullOrEmpty(Session["UserId"] as String))
            {
                Useridvalue = Session["UserId"].ToString();

                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + SqlText(ActiveCallvalue) + "' where Userid=" + Useridvalue;
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }


        }

        /// <summary>
        /// Handles a branch change: reloads rights for the chosen branch id, resolves its alias and
        /// license, saves the alias and updates the label.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            System.Threading.Thread.Sleep(1000);
            // Index 0 is the "Select Branch" placeholder, so choosing it leaves the page.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("PromoCode.aspx");
            }
            else
            {
                // The selected value is the Branchid bound in LoadBranchName or
                // LoadBranchName4SuperAdmin.
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(),PID, Microsoft.Security.Application.Encoder.HtmlEncode(cmbBranches.SelectedItem.Value));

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
                // This query is unqualified, so it reads the branches table of the connection's
                // default database, matched against whatever ActiveCallvalue holds on this
                // request.
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + SqlText(ActiveCallvalue) + "' and branchID=1;");

                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());

                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {

                     // Maps the shown full name back to the stored alias used in the company
                     // lookup and saved by UPDATEBRANCH.
                     BranchFullName = cmbBranches.SelectedItem.Text;

                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    

                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + SqlText(Cmb_BranchName) + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

                }

                // Runs after either branch above and saves Cmb_BranchName as the active value.
                UPDATEBRANCH(Cmb_BranchName);
                // With no license row the session keeps its previous flag, including after the HQ
                // branch, where DtLicense is not reloaded.
                if (DtLicense.Rows.Count > 0)
                {
                    L_MobileInventoryBatchAdjust = DtLicense.Rows[0]["MOBILEINVENTORYBATCHADJUST"].ToString();

                     Session["L_MobileInventoryBatchAdjust"] = L_MobileInventoryBatchAdjust;
                    
                }


                if (Session["L_MobileInventoryBatchAdjust"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {

                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    // Session["selecteddb"] is not changed in this handler, so the web methods
                    // keep using the value set by the last ActiveCall.
                    lblcurrentdb.Text = Cmb_BranchName.ToString().Trim();

                }
            }

            // Reruns loadData() in the browser after the change so the data reflects the current
            // state.
            ScriptManager.RegisterStartupScript(this, GetType(), "Script", " loadData();", true);

        }



        /// <summary>
        /// Page method for client script: reads the database name from the session, gets a fresh
        /// bearer token, calls the API for that database and returns its response.
        /// </summary>
        [WebMethod]
        public static string getInventories()
        {
            HttpContext context = HttpContext.Current;
            string ActiveConnection = context.Session["selecteddb"].ToString();
            CLS_BL.BL_API ObjApi = new CLS_BL.BL_API();

            string BearerToken = string.Empty;
            BearerToken = ObjApi.GetBarerToken();
            string ListResult = ObjApi.GET_Inventories(BearerToken, ActiveConnection);
            // Parsing and calling ToString returns the API's JSON content as formatted text.
            object f = JsonConvert.DeserializeObject(ListResult);
            return f.ToString();
        }

        /// <summary>
        /// Same flow as getInventories, calling GET_Categories.
        /// </summary>
        [WebMethod]
        public static string getCategories()
        {
            HttpContext context = HttpContext.Current;
            string ActiveConnection = context.Session["selecteddb"].ToString();
            CLS_BL.BL_API ObjApi = new CLS_BL.BL_API();

            string BearerToken = string.Empty;

            BearerToken = ObjApi.GetBarerToken();
            string ListResult = ObjApi.GET_Categories(BearerToken, ActiveConnection);
            object f = JsonConvert.DeserializeObject(ListResult);
            return f.ToString();
        }

        /// <summary>
        /// Same flow as getInventories, calling GET_InventoryCostAverage.
        /// </summary>
        [WebMethod]
        public static string getInventoryCostAverage()
        {
            HttpContext context = HttpContext.Current;
            string ActiveConnection = context.Session["selecteddb"].ToString();
            CLS_BL.BL_API ObjApi = new CLS_BL.BL_API();

            string BearerToken = string.Empty;
            BearerToken = ObjApi.GetBarerToken();
            string ListResult = ObjApi.GET_InventoryCostAverage(BearerToken, ActiveConnection);
            object f = JsonConvert.DeserializeObject(ListResult);
            return f.ToString();
        }

        /// <summary>
        /// Same flow as getInventories, calling GET_InventoryCostAverageDetail.
        /// </summary>
        [WebMethod]
        public static string getInventoryCostAverageDetail()
        {
            HttpContext context = HttpContext.Current;
            string ActiveConnection = context.Session["selecteddb"].ToString();
            CLS_BL.BL_API ObjApi = new CLS_BL.BL_API();

            string BearerToken = string.Empty;
            BearerToken = ObjApi.GetBarerToken();
            string ListResult = ObjApi.GET_InventoryCostAverageDetail(BearerToken, ActiveConnection);
            object f = JsonConvert.DeserializeObject(ListResult);
            return f.ToString();
        }
        /// <summary>
        /// Same flow as getInventories, calling GET_StockAdjustGroupUnit.
        /// </summary>
        [WebMethod]
        public static string getStockAdjustGroupUnit()
        {
            HttpContext context = HttpContext.Current;
            string ActiveConnection = context.Session["selecteddb"].ToString();
            CLS_BL.BL_API ObjApi = new CLS_BL.BL_API();

            string BearerToken = string.Empty;
            BearerToken = ObjApi.GetBarerToken();
            string ListResult = ObjApi.GET_StockAdjustGroupUnit(BearerToken, ActiveConnection);
            object f = JsonConvert.DeserializeObject(ListResult);
            return f.ToString();
        }

        /// <summary>
        /// Same flow as getInventories, calling GET_StockAdjustUnit; each call requests its own
        /// token.
        /// </summary>
        [WebMethod]
        public static string getStockAdjustUnit()
        {
            HttpContext context = HttpContext.Current;
            string ActiveConnection = context.Session["selecteddb"].ToString();
            CLS_BL.BL_API ObjApi = new CLS_BL.BL_API();

            string BearerToken = string.Empty;
            BearerToken = ObjApi.GetBarerToken();
            string ListResult = ObjApi.GET_StockAdjustUnit(BearerToken, ActiveConnection);
            object f = JsonConvert.DeserializeObject(ListResult);
            return f.ToString();
        }
    }
}
