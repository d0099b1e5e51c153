/*
 * Lets a signed-in administrator grant page rights (page access, read, write, download) to users
 * of a company, per branch, and record which sub-branches a multi-branch or super-admin user may
 * reach. Page_Load checks the session, stores the caller's cm_id in hidCmid, and then takes one of
 * four paths chosen by the session flags IsSuperAdmin, IsMultiBranch and PortalTypeId. ActiveCall
 * resolves the caller's active branch, checks the caller's own rights and licence for this page,
 * and fills the company, user and page lists on the first request. Choosing a user, and then a
 * branch, loads any stored rights into two grids. grdUserRights_RowDataBound enables or disables
 * each page's checkboxes from the branch's licence tier. btnSubmit_Click inserts rows into
 * pagedetails and subcompmaster, and btnUpdate_Click updates or inserts them.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CLS_BL;
using CLS_PL;
using CLS_DL;
using MySql.Data.MySqlClient;
using System.Web.Services;
using System.Web.Script.Serialization;

namespace MILALIX
{
    public partial class UserRights : System.Web.UI.Page
    {
        /// <summary>
        /// Branch and company lookups. Page_Load uses GETcmid, Get_HQ and GetBranchFullName on the
        /// single-branch path, and ActiveCall uses GetFirstBranch when it needs a fallback branch
        /// alias.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();

        /// <summary>
        /// Supplies the company list that LoadCompany binds to cmbCompanyName, filtered by the
        /// cm_id kept in hidCmid.
        /// </summary>
        BLCompany ObjBL = new BLCompany();

        PLCOMMON ObjPL = new PLCOMMON();

        /// <summary>
        /// Business-layer object used for most rights and branch queries: page rights by user and
        /// page id, licence flags by portal type, branch name translations, the branch lists for
        /// cmbBranches and the stored rights and sub-branch rows of the user chosen in cmbUser.
        /// </summary>
        BL_USER ObjUserBL = new BL_USER();

        /// <summary>
        /// One instance serves as a scratch record while the submit, update and AutoCreate loops
        /// walk the grids. Each selected page row overwrites Pid, UserId and the four Y/N flags
        /// before its insert or update, and each selected branch row overwrites IsMultiBranch.
        /// Values left from one row therefore never reach the next row's statement.
        /// </summary>
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        
        /// <summary>
        /// K, L and S receive the integer that ObjMain.ExecuteQuery returns for writes to
        /// pagedetails, subcompmaster and usermaster respectively.
        /// </summary>
        int K = 0, L = 0, S=0;

        /// <summary>
        /// Both connection strings are read while the page object is being constructed. If either
        /// named entry is absent from configuration, the ConnectionStrings indexer yields null and
        /// reading ConnectionString throws, so the request fails before Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// ASP.NET builds a new page instance for every request, so these strings hold the server
        /// clock of the current request. HH gives a 24-hour clock, and the two patterns always
        /// produce strings of 19 and 10 characters.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");

        /// <summary>
        /// These result holders are fields so that helper methods can pass query results to one
        /// another within a single request. DT is reassigned by many methods, so its rows are only
        /// what the most recent caller loaded. ReadUserRightsData and ReadUserRightsDataForUser
        /// reload it themselves before they use it.
        /// </summary>
        DataSet ds = new DataSet();
        MYSQLDB ObjMain = new MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        DataTable DtSubBranch = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        /// <summary>
        /// Like every other field here, these working strings start empty on each request. State
        /// that must last across postbacks goes into Session, into the hidden field hidCmid or into
        /// control view state, never into these fields.
        /// </summary>
        string cd_id = string.Empty;
        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsmultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        /// <summary>
        /// Holds the alias of the caller's active branch, read from usermaster.ActiveValue.
        /// ActiveCall also uses it as the schema name in its branches query.
        /// </summary>
        string ActiveCallvalue = string.Empty;
        string PID = string.Empty;
        /// <summary>
        /// The caller's own four Y/N rights for this page (PID). They are copied into Session, and
        /// the deny check reads them back from there.
        /// </summary>
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        /// <summary>
        /// Rcd_id and RPortalid hold the cd_id and portal type that ActiveCall resolves for the
        /// selected branch. The submit and update handlers reuse Rcd_id as a temporary holder for
        /// the chosen user's cd_id.
        /// </summary>
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty;
        /// <summary>
        /// Licence flag RETAILPAYMENT for the selected branch's portal type. It is mirrored into
        /// Session["L_RetailPayment"], and the value "N" sends the caller to DeniedPage.aspx.
        /// </summary>
        string L_RetailPayment = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string cm_id = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;

        //READ MULTIBRANCH
        DataSet DS = new DataSet();
        string SingleBranchName = string.Empty;

        //READ USER RIGHTS CONTROLS VARIABLE
        string Pd_id = string.Empty;
        /// <summary>
        /// Per-row holders for the rights readers. Each pass of their loops overwrites them with
        /// the current row's values, so after a loop they hold the last row only.
        /// </summary>
        string Pid = string.Empty;
        string PageName = string.Empty;
        string PageAcess = string.Empty;
        string Readvalue= string.Empty;
        string Writevalue = string.Empty;
        string DLValue = string.Empty;

        //MULTIBRANCH VARIABLE
        string Cd_hq = string.Empty;

        /// <summary>
        /// Columns of each subcompmaster row that ReadSubBranchData reads. Only RMultiAcess decides
        /// the state of a checkbox.
        /// </summary>
        string Rsb_Id = string.Empty;
        string Rcm_id = string.Empty;
        string Rcd_BranchId = string.Empty;
        string RUserid = string.Empty;
        string RMultiAcess = string.Empty;
        /// <summary>
        /// Result of the existence probe in btnUpdate_Click. An empty string means no pagedetails
        /// row matched, and the handler then inserts instead of updating.
        /// </summary>
        string DataChk=string.Empty;

        /// <summary>
        /// cm_id of the signed-in user. It is re-read on every request and copied into hidCmid, so
        /// the company filter for users, companies and HQ lookups follows the login rather than any
        /// selection on the page.
        /// </summary>
        string GCmid = string.Empty;
        string Vw_Chk = string.Empty;

        /// <summary>
        /// First day of the current month, rebuilt on every request in Page_Load.
        /// </summary>
        private DateTime MonthstartDt;

        /// <summary>
        /// Runs on every request. It checks the login, stores the caller's cm_id, then chooses one
        /// of four role paths. Those paths load branch lists and rights either on the first request
        /// only or on every request, depending on the path.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id under which this page's rights are stored. GetPageRightsDetailsPid and
            // GetPageRightsDetailsPIDNew look up the caller's row for it.
            PID = "10";

            // A missing UserName means no login. Response.Redirect with one argument ends the
            // response, so the code below never runs for such a request.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // Resolves the caller's company id. string.Format puts the fixed schema name portaldb
            // into the query, and the user id is bound as a parameter. The result is stored both
            // in GCmid and in hidCmid, where LoadCompany, LoadUsersList and the HQ lookups read
            // it.
            if (!string.IsNullOrEmpty(Session["UserId"].ToString()))
            {
                string myStringVariable11 = "select cm_id from  {0}.usermaster where userid=@userid;";
                string sqlQry11 = string.Format(myStringVariable11, "portaldb");
                MySqlParameter[] MyPara11 = { new MySqlParameter("@userid", Session["UserId"].ToString()) };
                GCmid = ObjMain.NewExecuteScalar(sqlQry11, MyPara11);
                hidCmid.Value = GCmid;
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
           
            // Keeps the licence label hidden until grdUserRights_RowDataBound shows it for a
            // chosen branch. This runs only on the first GET; after that the label's visibility
            // comes back from view state.
            if (!IsPostBack)
            {
               
                lblLicsenceType.Visible = false;
            }


            // The year and month come from the current clock and the day is fixed at 1. For
            // example, any moment in the third month of a year yields midnight on day 1 of that
            // month.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // LOGIN SECTION FOR SUPERADMIN CHECKING AND LOGIN
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {


                // Reached only when the session marks the caller as both super admin and
                // multi-branch and PortalTypeId is empty. Convert.ToBoolean on a null session
                // value returns false, so a missing flag sends the request on to a later branch.
                // The branch list must be loaded before ActiveCall, because ActiveCall selects an
                // item in cmbBranches by its text.
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    // Reads the caller's stored active branch with a parameterised query.
                    // ActiveCall reads the same column again and works from its own read.
                    string Strsql = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
                    MySqlParameter[] MyPara = { new MySqlParameter("@Userid", Session["UserId"].ToString()) };
                    ActiveCallvalue = ObjMain.NewExecuteScalar(Strsql, MyPara);

                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }


                }

            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {

                // Super admin who is not multi-branch. The branch list is loaded only on the first
                // request; on postbacks its items come back from view state.
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();

                }
                // Runs on every request and takes the visible text of the selected branch, which
                // is a full branch name, not a schema alias. On the first request this is the
                // "Select Branch" placeholder, because nothing else has been selected yet.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
              
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                // Multi-branch caller who is not a super admin. LoadBranchName must run before
                // ActiveCall for the same reason as on the super-admin path. Both run only on the
                // first GET, so rights and licence are checked once, when the page is opened.
                if (!IsPostBack)
                {
                    LoadBranchName();  
                    ActiveCall();
                }
               
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // Single-branch caller, or a caller whose PortalTypeId is set, who is not
                // multi-branch. A multi-branch caller with a non-empty PortalTypeId matches none
                // of the four conditions, and Page_Load then ends without loading branches or
                // rights.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // Walks from the session's cd_id to its cm_id, then to that company's HQ value,
                // then to the full name of the branch in Session["Branch_HQ"]. The full name is
                // shown in lblBranchAliasName, with &nbsp; entities for spacing.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
              
                HQ = ObjSel.Get_HQ(Cm_id);

                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();

                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
               
                // Reads the caller's rights for this page on every request on this path. When no
                // row comes back, Session keeps whatever an earlier request stored, and the deny
                // check below uses those stored values.
                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(),PID);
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

                // Either a licence without RETAILPAYMENT or a page-access flag of "N" denies the
                // page. Only the exact text "N" denies; any other value, including an empty
                // string, lets the request through.
                if (Session["L_RetailPayment"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // Response.Write sends the script tag ahead of the page markup. The alert
                        // therefore appears before the page renders, and only on the first GET.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Settles on one branch alias for the caller and stores it in usermaster when needed. It
        /// then checks the caller's rights and licence for that branch and, if both allow the page,
        /// fills the company, user and page lists on the first request. Callers must have filled
        /// cmbBranches first.
        /// </summary>
        public void ActiveCall()
        {

            string Strsql = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
            MySqlParameter[] MyPara = { new MySqlParameter("@Userid", Session["UserId"].ToString()) };
            ActiveCallvalue = ObjMain.NewExecuteScalar(Strsql, MyPara);

            // A caller who has never chosen a branch has an empty ActiveValue. The first branch
            // under Session["Branch_HQ"] stands in for it.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }
            MySqlParameter[] MyParaHq = { new MySqlParameter("@Branchname", ActiveCallvalue) };
            // Looks in the branches table of the schema named by the alias for a branch of the
            // same name whose branchID is 1. A non-empty result means the alias refers to that
            // branch-1 entry. The alias is then replaced with the first branch and written back
            // through UPDATEBRANCH, so the next request starts from the replacement.
            ISHQ = ObjMain.NewExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname=@Branchname and branchID=1;", MyParaHq);
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;

            // Turns the alias into a full branch name, and the full name into the branch's value.
            // Selecting by the full name only works because the cmbBranches items use
            // branchfullname as their text, as bound by LoadBranchName and
            // LoadBranchName4SuperAdmin.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

            // Branch id of the active alias, looked up inside the alias's own schema. When it is
            // empty, the rights lookup falls back to the branch id stored in
            // Session["Fistbranch"].
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            if (Branchidval != "")
            {

                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
            }
            else
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Session["Fistbranch"].ToString());
            }
            // Mirrors the caller's rights into Session. The deny check below and the single-branch
            // path of Page_Load both read these session keys.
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

            // Finds the companydetails row whose branch id is the selected cmbBranches value and
            // whose alias is the active alias. Its portal type, taken from invoicedetails, selects
            // the licence row. Both ids are bound as parameters.
            MySqlParameter[] MyPara1 = { new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value), new MySqlParameter("@cd_branchalias", ActiveCallvalue) };
            Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", MyPara1);
            MySqlParameter[] MyPara2 = { new MySqlParameter("@cd_id", Rcd_id) };
            RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", MyPara2);

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

            if (DtLicense.Rows.Count > 0)
            {

                // Only the first licence row is read. If no row matches, Session keeps an earlier
                // RETAILPAYMENT value.
                L_RetailPayment = DtLicense.Rows[0]["RETAILPAYMENT"].ToString();

                Session["L_RetailPayment"] = L_RetailPayment;
            }

            // Same deny rule as the single-branch path in Page_Load, now applied to the active
            // branch's licence and rights.
            if (Session["L_RetailPayment"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // Replaces the alias with the selected item's full name, so after this point
                // cd_BranchAlias holds display text.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                if (!IsPostBack)
                {
                    // The company, user and page lists, the hidden update button and the hidden
                    // labels are set up only on the first GET. Postbacks keep the user's
                    // selections in view state instead of rebinding over them.
                    LoadCompany();
                    LoadUsersList();
                    LoadPageList();
                    btnUpdate.Visible = false;
                    lblMultipleRightsLABEL.Visible = false;
                 
                    lblLicsenceType.Visible = false;
                }
                System.Threading.Thread.Sleep(2000);
            }

        }

        /// <summary>
        /// Binds the companies for the cm_id in hidCmid, with cm_name shown and cm_id as the value.
        /// hidCmid has already been set by Page_Load earlier in the same request.
        /// </summary>
        public void LoadCompany()
        {
            cmbCompanyName.DataSource = ObjBL.GetCompanyList(hidCmid.Value);
            cmbCompanyName.DataTextField = "cm_name";
            cmbCompanyName.DataValueField = "cm_id";
            cmbCompanyName.DataBind();
          
        }

        /// <summary>
        /// Binds the branches available to a normal multi-branch caller. The text is branchfullname
        /// and the value is Branchid, which ActiveCall relies on when it selects by full name.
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
                // The placeholder goes at index 0, so real branches start at index 1. When the
                // query returns no rows, the list is left untouched and gets no placeholder.
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        /// <summary>
        /// Super-admin version of LoadBranchName. It has the same binding, the same text and value
        /// fields and the same placeholder rule, but the rows come from GetBranchOnSuperAdmin8.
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
        /// Stores the given alias as the caller's ActiveValue, so the next ActiveCall starts from
        /// it. The parameter has the same name as the field ActiveCallvalue and hides it inside
        /// this method.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The as-cast yields null when the session value is missing or is not a string. Both
            // cases take the redirect to Login.aspx instead of writing.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();

                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] MyPara = { new MySqlParameter("@ActiveValue", ActiveCallvalue), new MySqlParameter("@Userid", Useridvalue) };
                S = ObjMain.ExecuteQuery(QueryCurr_Select, MyPara);
            }
            else
            {

                Response.Redirect("Login.aspx");
            }
        }

        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Lists the users of the company in hidCmid, with UserName shown and UserId as the value.
        /// The "Select Users" placeholder at index 0 is what cmbUsers_SelectedIndexChanged treats
        /// as no choice.
        /// </summary>
        public void LoadUsersList()
        {
            DT = ObjUserBL.GetUserListViaCm_id(hidCmid.Value);
            cmbUser.DataSource = DT;
            cmbUser.DataTextField = "UserName";
            cmbUser.DataValueField = "UserId";
            cmbUser.DataBind();
            cmbUser.Items.Insert(0, "Select Users");
        }


        /// <summary>
        /// Decides from the chosen user's usermaster flags whether to edit single-branch rights at
        /// once or to ask for a branch first. Index 0 is the placeholder and only raises an alert.
        /// </summary>
        protected void cmbUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbUser.SelectedIndex == 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Select User for Rights Permission ');", true);
            }
            else
            {
                //READ ISMULTIBRANCH OR NOT ISMULTIBRANCH
                string myStringVariable1 = "select IsMultiBranch from {0}.Usermaster  where UserId=@UserId;";

                // Both flags are read as text from usermaster for the chosen user, with the id
                // bound as a parameter.
                string sqlQry1 = string.Format(myStringVariable1, "portaldb");
                MySqlParameter[] MyPara1 = { new MySqlParameter("@UserId", cmbUser.SelectedItem.Value) };
                IsmultiBranch = ObjMain.NewExecuteScalar(sqlQry1, MyPara1);

                //READ ISUSERISSUPERADMIN OR NOT 
                string myStringVariable = "select Issuperadmin from {0}.Usermaster  where UserId=@UserId;";

                string Sqlqry = string.Format(myStringVariable, "portaldb");
                MySqlParameter[] MyPara = { new MySqlParameter("@UserId", cmbUser.SelectedItem.Value) };

                IsSuperAdmin = ObjMain.NewExecuteScalar(Sqlqry, MyPara);

                // Convert.ToBoolean(string) accepts only the words true or false, in any letter
                // case and with surrounding spaces, and returns false for a null string. Other
                // text, such as 1 or an empty string, throws FormatException. The second condition
                // is the exact complement of the first, so every user who passes the conversion
                // takes one of the two branches.
                if (!Convert.ToBoolean(IsmultiBranch) && !Convert.ToBoolean(IsSuperAdmin))  //SINGLEBRANCH USER ONLY 
                {
                    // A single-branch user who already has stored rights is put into update mode.
                    // The alias in the first stored row leads to the company and then to the
                    // branch's display name.
                    DT = ObjUserBL.GetUserRightsDataByUserId(cmbUser.SelectedItem.Value);
                    if (DT.Rows.Count > 0)
                    {
                        SingleBranchName = DT.Rows[0]["BranchAlias"].ToString();
                        string myStringVariable2 = "select  cm_id from  {0}.companydetails  where cd_branchalias=@cd_branchalias; ";
                        string Strsql = string.Format(myStringVariable2, "portaldb");
                        MySqlParameter[] MyPara2 = { new MySqlParameter("@cd_branchalias", SingleBranchName) };

                        cm_id = ObjMain.NewExecuteScalar(Strsql, MyPara2);

                        string myStringVariable3 = "select cd_branchname from  {0}.companydetails  where cm_id=@cm_id and  cd_BranchAlias=@cd_BranchAlias;";
                        string Strsql1 = string.Format(myStringVariable3, "portaldb");
                        MySqlParameter[] MyPara3 = { new MySqlParameter("@cm_id", cm_id), new MySqlParameter("@cd_BranchAlias", SingleBranchName) };
                        BranchFullName = ObjMain.NewExecuteScalar(Strsql1, MyPara3);
                        // Update mode: only btnUpdate is shown, and the sub-branch selector is
                        // hidden. btnUpdate_Click reads that hidden selector as the sign to use
                        // the user's own branch.
                        btnSubmit.Visible = false;
                        btnUpdate.Visible = true;
                        CmbBranchList.Visible = false;


                        lblMultiBranchMsg.Visible = true;
                        lblMultipleRightsLABEL.Visible = false;
                        lbl1.Visible = false;
                        lblMultiBranchMsg.Text = " |  USER TYPE -<b>&nbsp;&nbsp; Single Branch Access  </b> &nbsp;&nbsp;| &nbsp;&nbsp;BRANCH NAME :<b> "+ BranchFullName + "</b>  | ";


                        // LoadPageList binds the full page list, and the grid is then rebound to
                        // the user's stored rows. The grid rows and DT rows then line up by index,
                        // which ReadUserRightsDataForUser requires.
                        LoadPageList();


                        grdChkMultiBranch.Visible = false;

                        DT = ObjUserBL.GetUserRightsDataByUserId(cmbUser.SelectedItem.Value);
                        grdUserRights.DataSource = DT;
                        grdUserRights.DataBind();
                        ReadUserRightsDataForUser();
                    }
                    else
                    {
                        // No stored rights yet: submit mode, with the full page list shown
                        // unticked.
                        btnSubmit.Visible = true;
                        btnUpdate.Visible = false;
                        CmbBranchList.Visible = false;
                        lblMultiBranchMsg.Visible = false;
                        LoadPageList();
                    }

                }
                else if (Convert.ToBoolean(IsmultiBranch) || Convert.ToBoolean(IsSuperAdmin))   //MULTIBRANCH USER AND SUPERADMIN
                {
                    // Multi-branch users and super admins must choose one of their sub-branches
                    // first. CmbBranchList_SelectedIndexChanged then loads the stored rights.
                    CmbBranchList.Visible = true;
                    lblMultiBranchMsg.Visible = false;
                    lbl1.Visible = true;
                    
                    LoadSubCompList();

                }
            }
        }
        /// <summary>
        /// Binds the full page catalogue to grdUserRights. Every DataBind raises
        /// grdUserRights_RowDataBound once for each data row, so the licence enabling runs again on
        /// each rebind.
        /// </summary>
        public void LoadPageList()
        {

            DataTable dt = new DataTable();

            dt = ObjUserBL.GetPageRightsList();

            grdUserRights.DataSource = dt;
            grdUserRights.DataBind();

        }

        /// <summary>
        /// Fills CmbBranchList with the chosen user's sub-branches. It also sets Cd_hq, cd_id and
        /// cm_id from usermaster and companydetails as it goes.
        /// </summary>
        public void LoadSubCompList()
        {
            string myStringVariable1 = "select  cd_BranchAlias from {0}.Usermaster  where UserId=@UserId;";
            string sqlQry1 = string.Format(myStringVariable1, "portaldb");
            MySqlParameter[] MyPara1 = { new MySqlParameter("@UserId", cmbUser.SelectedItem.Value) };
            Cd_hq = ObjMain.NewExecuteScalar(sqlQry1, MyPara1);

            string myStringVariable = "select  cd_id  from {0}.Usermaster  where UserId=@UserId; ";
            string sqlQry = string.Format(myStringVariable, "portaldb");
            MySqlParameter[] MyPara = { new MySqlParameter("@UserId", cmbUser.SelectedItem.Value) };
            cd_id = ObjMain.NewExecuteScalar(sqlQry, MyPara);

            string myStringVariable2 = "select  cm_id  from {0}.companydetails  where cd_id=@cd_id; ";
            string sqlQry2 = string.Format(myStringVariable2, "portaldb");
            MySqlParameter[] MyPara2 = { new MySqlParameter("@cd_id", cd_id) };
            cm_id = ObjMain.NewExecuteScalar(sqlQry2, MyPara2);


            // The schema name Cd_hq is placed into the query text, so with Cd_hq equal to abc the
            // rows come from abc.branches. Branch 1 is left out. The column alias "branches" is
            // the DataTextField bound below.
            string myStringVariable3 = "select BranchID, Branchfullname  branches from {0}.branches  where BranchId !=1;";
            string sqlQry3 = string.Format(myStringVariable3, Cd_hq);
            DtSubBranch = ObjMain.GetData_DT(sqlQry3);
    
            CmbBranchList.DataSource = DtSubBranch;
            CmbBranchList.DataTextField = "branches";
            CmbBranchList.DataValueField = "BranchID";
            CmbBranchList.DataBind();
            CmbBranchList.Items.Insert(0, "Select Branch");
        }

        public void ReadUserRightsDataForUser()        //for single branch user only
        {
            DT = ObjUserBL.GetUserRightsDataByUserId(cmbUser.SelectedItem.Value);

            for (int I = 0; I < DT.Rows.Count; I++)
            {
                DataRow DR = DT.Rows[I];
                Pd_id = DR["Pd_id"].ToString();
                Pid = DR["Pid"].ToString();
                PageName = DR["PageName"].ToString();
                PageAcess = DR["Acess_Status"].ToString();
                Readvalue = DR["Read_Access"].ToString();
                Writevalue = DR["Write_Access"].ToString();
                DLValue = DR["IDwld_Access"].ToString();

                // FindControl on a cell searches that cell's naming container, the GridViewRow, so
                // the checkbox is found whichever column holds it.
                CheckBox chkPageAccess = (CheckBox)grdUserRights.Rows[I].Cells[0].FindControl("chkPageAccess");
                CheckBox chkRead = (CheckBox)grdUserRights.Rows[I].Cells[0].FindControl("chkRead");
                CheckBox chkWrite = (CheckBox)grdUserRights.Rows[I].Cells[0].FindControl("chkWrite");

                // Only the exact text "Y" ticks a box. "N", lowercase "y" and an empty value all
                // clear it.
                if (PageAcess.Equals("Y"))
                {
                    chkPageAccess.Checked = true;
                }
                else
                {
                    chkPageAccess.Checked = false;
                }


                if (Readvalue.Equals("Y"))
                {
                    chkRead.Checked = true;
                }
                else
                {
                    chkRead.Checked = false;
                }

                if (Writevalue.Equals("Y"))
                {
                    chkWrite.Checked = true;
                }
                else
                {
                    chkWrite.Checked = false;
                }

                CheckBox chkDownload = (CheckBox)grdUserRights.Rows[I].Cells[0].FindControl("chkDownload");
                if (DLValue.Equals("Y"))
                {
                    chkDownload.Checked = true;
                }
                else
                {
                    chkDownload.Checked = false;
                }
            }
        }
        /// <summary>
        /// For each data row, once a sub-branch is chosen, enables or disables that page's four
        /// checkboxes according to the licence tier of the branch. It runs for every row on every
        /// bind.
        /// </summary>
        protected void grdUserRights_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            string Day_VView = string.Empty;

            // Header, footer and pager rows are skipped, because only data rows contain the label
            // and the checkboxes.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblPid = e.Row.FindControl("lblPid") as Label;
                Label lblPageName = e.Row.FindControl("lblPageName") as Label;
                CheckBox chkPageAccess = e.Row.FindControl("chkPageAccess") as CheckBox;
                CheckBox chkRead = e.Row.FindControl("chkRead") as CheckBox;
                CheckBox chkWrite = e.Row.FindControl("chkWrite") as CheckBox;
                CheckBox chkDownload = e.Row.FindControl("chkDownload") as CheckBox;



                // Licence filtering applies only when CmbBranchList is off its placeholder. The
                // three queries below run again for each data row.
                if (CmbBranchList.SelectedIndex != 0)
                {

                    lblLicsenceType.Visible = true;

                    // The local variable alias receives the cd_id of the chosen branch within the
                    // company in hidCmid. The next query uses it together with cm_id to read the
                    // branch's portal type from invoicedetails.
                    string myStringVariable = "select  cd_id from {0}.companydetails where cm_id=@cm_id and cd_branchid=@cd_branchid;";
                    string sqlQry = string.Format(myStringVariable, "portaldb");
                    MySqlParameter[] MyPara = { new MySqlParameter("@cm_id", hidCmid.Value), new MySqlParameter("@cd_branchid", CmbBranchList.SelectedValue) };
                    string alias = ObjMain.NewExecuteScalar(sqlQry, MyPara);


                    string myStringVariable1 = "select portaltypeid from {0}.invoicedetails where cm_id=@cm_id and cd_id=@cd_id;";
                    string sqlQry1 = string.Format(myStringVariable1, "portaldb");
                    MySqlParameter[] MyPara1 = { new MySqlParameter("@cm_id", hidCmid.Value), new MySqlParameter("@cd_id", alias) };
                    string RPortalid = ObjMain.NewExecuteScalar(sqlQry1, MyPara1);

                    // This local variable and the local RPortalid have the same names as fields
                    // and hide them, so this handler never changes the field values.
                    DataTable DtNormalUser = new DataTable();

                    // Portal types 1 to 5 set the licence label and load the matching
                    // portaltypechild row. Any other value leaves the table empty, so every page
                    // check below is skipped: the checkboxes keep their defaults and the label
                    // keeps its previous text.
                    if (RPortalid == "1")
                    {

                        lblLicsenceValue.Text = "BASIC";
                        string myStringVariable12 = "select * from {0}.portaltypechild where Portaltypeid=1;";
                        string sqlQry12 = string.Format(myStringVariable12, "Portaldb");
                        DtNormalUser = ObjMain.GetData_DT(sqlQry12);

                    }
                    else if (RPortalid == "2")
                    {
                        lblLicsenceValue.Text = "PRO";
                        string myStringVariable12 = "select * from {0}.portaltypechild where Portaltypeid=2;";
                        string sqlQry12 = string.Format(myStringVariable12, "Portaldb");
                        DtNormalUser = ObjMain.GetData_DT(sqlQry12);
                    }
                    else if (RPortalid == "3")
                    {
                        lblLicsenceValue.Text = "PRO+";
                        string myStringVariable12 = "select * from {0}.portaltypechild where Portaltypeid=3;";
                        string sqlQry12 = string.Format(myStringVariable12, "Portaldb");
                        DtNormalUser = ObjMain.GetData_DT(sqlQry12);

                    }
                    else if (RPortalid == "4")
                    {
                        lblLicsenceValue.Text = "ENTERPRISE";
                        string myStringVariable12 = "select * from {0}.portaltypechild where Portaltypeid=4;";
                        string sqlQry12 = string.Format(myStringVariable12, "Portaldb");
                        DtNormalUser = ObjMain.GetData_DT(sqlQry12);
                    }
                    else if (RPortalid == "5")
                    {
                        lblLicsenceValue.Text = "ENTERPRISE+";
                        string myStringVariable12 = "select * from {0}.portaltypechild where Portaltypeid=5;";
                        string sqlQry12 = string.Format(myStringVariable12, "Portaldb");
                        DtNormalUser = ObjMain.GetData_DT(sqlQry12);
                    }

                    // Only the first licence row is read. Each string below holds that row's Y/N
                    // flag for one page, and the flag is compared with the row's page label
                    // further down.
                    if (DtNormalUser.Rows.Count > 0)
                    {
                        string RDASHBOARD = DtNormalUser.Rows[0]["RETAILDASHBOARD"].ToString();
                        string RSUMMARY = DtNormalUser.Rows[0]["SUMMARYSALES"].ToString();
                        string RITEMSALE = DtNormalUser.Rows[0]["ITEMSALE"].ToString();
                        string RTAXANALYSIS = DtNormalUser.Rows[0]["TAXANALYSIS"].ToString();
                        string RTOPSALE = DtNormalUser.Rows[0]["TOPSALE"].ToString();
                        string RMONTHSALE = DtNormalUser.Rows[0]["MONTHLYSALE"].ToString();
                        string RHOURLYSALE = DtNormalUser.Rows[0]["HOURLYSALE"].ToString();
                        string RGROUPSALE = DtNormalUser.Rows[0]["GROUPSALE"].ToString();
                        string RUCREATION = DtNormalUser.Rows[0]["USERCREATION"].ToString();
                        string RURIGHTS = DtNormalUser.Rows[0]["USERRIGHTS"].ToString();
                        string RSTOCK = DtNormalUser.Rows[0]["STOCK"].ToString();
                        string RINVENTORY = DtNormalUser.Rows[0]["INVENTORY"].ToString();
                        string RCONDIMENTREPORT = DtNormalUser.Rows[0]["CONDIMENTREPORT"].ToString();
                        string RUPDATEBRANCH = DtNormalUser.Rows[0]["UPDATEBRANCH"].ToString();
                        string RSTOCKMOVEMENT = DtNormalUser.Rows[0]["STOCKMOVEMENT"].ToString();
                        string RJOURNALREPORT = DtNormalUser.Rows[0]["JOURNALREPORT"].ToString();
                        string RRAPORPORT = DtNormalUser.Rows[0]["RAPOREPORT"].ToString();
                        string RRETAIL = DtNormalUser.Rows[0]["RETAILPAYMENT"].ToString();
                        string RDETAILSTOCK = DtNormalUser.Rows[0]["DETAILSTOCKREPORT"].ToString();
                        string RSTOCKCOLLECTOR = DtNormalUser.Rows[0]["STOCKCOLLECTOR"].ToString();
                        string RCUSTOMERMASTER = DtNormalUser.Rows[0]["CUSTOMERMASTER"].ToString();
                        string RMEMBERHISTORY = DtNormalUser.Rows[0]["MEMBERHISTORY"].ToString();
                        string RPOINTSHISTORY = DtNormalUser.Rows[0]["POINTSHISTORY"].ToString();
                        string RINVITEMPROMO = DtNormalUser.Rows[0]["INVENTORYPROMOTIONS"].ToString();
                        string RONLINEKDS = DtNormalUser.Rows[0]["ONLINEKDS"].ToString();
                        string RCONDIMENT = DtNormalUser.Rows[0]["CONDIMENT"].ToString();
                        string RCONDGROUP = DtNormalUser.Rows[0]["CONDIMENTGROUP"].ToString();
                        string RMODIFIER = DtNormalUser.Rows[0]["MODIFIER"].ToString();
                        string RCATEGORYCUST = DtNormalUser.Rows[0]["CATEGORYCUSTOMIZE"].ToString();
                        string RLANDINGCUST = DtNormalUser.Rows[0]["LANDINGCUSTOMIZE"].ToString();

                        string ROUTLETCLOSE = DtNormalUser.Rows[0]["OUTLETCLOSURE"].ToString();
                        string RTAKEAWAYSETTING = DtNormalUser.Rows[0]["TAKEAWAYSETTING"].ToString();
                        string RSPECIALDISCOUNT = DtNormalUser.Rows[0]["SPECIALDISCOUNT"].ToString();
                        string RPRICECAPTION = DtNormalUser.Rows[0]["PRICECAPTIONSETTING"].ToString();
                        string RIORDERLATIME = DtNormalUser.Rows[0]["IORDERLAPRODUCTTIMING"].ToString();
                        string RLAYOUTSETTING = DtNormalUser.Rows[0]["LAYOUTSETTING"].ToString();

                        string RUPSELL = DtNormalUser.Rows[0]["UPSELLINGSETTING"].ToString();
                        string RCONSUMER = DtNormalUser.Rows[0]["CONSUMERBEHAVIOURANALYSIS"].ToString();
                        string RREORDER = DtNormalUser.Rows[0]["REORDERREPORT"].ToString();

                        // Each block compares the trimmed page label with one licence column name.
                        // "Y" enables all four checkboxes, "N" disables them, and any other value
                        // leaves them as rendered. For example, a label " ITEMSALE " with ITEMSALE
                        // = "N" trims to ITEMSALE and disables that row.
                        if (lblPageName.Text.ToString().Trim() == "DASHBOARD")
                        {
                            if (RDASHBOARD.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RDASHBOARD.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "SUMMARYSALES")
                        {
                            if (RSUMMARY.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RSUMMARY.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "ITEMSALE")
                        {
                            if (RITEMSALE.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RITEMSALE.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "TAXANALYSIS")
                        {
                            if (RTAXANALYSIS.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RTAXANALYSIS.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "TOPSALE")
                        {
                            if (RTOPSALE.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RTOPSALE.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "MONTHLYSALE")
                        {
                            if (RMONTHSALE.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RMONTHSALE.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "HOURLYSALE")
                        {
                            if (RHOURLYSALE.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RHOURLYSALE.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "GROUPSALE")
                        {
                            if (RGROUPSALE.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RGROUPSALE.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "USERCREATION")
                        {
                            if (RUCREATION.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RUCREATION.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        // The flag for this very page. A tier with USERRIGHTS = "N" greys out the
                        // row that would grant access to the rights editor itself.
                        if (lblPageName.Text.ToString().Trim() == "USERRIGHTS")
                        {
                            if (RURIGHTS.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RURIGHTS.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "STOCK")
                        {
                            if (RSTOCK.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RSTOCK.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "INVENTORY")
                        {
                            if (RINVENTORY.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RINVENTORY.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "CONDIMENTREPORT")
                        {
                            if (RCONDIMENTREPORT.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RCONDIMENTREPORT.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "UPDATEBRANCH")
                        {
                            if (RUPDATEBRANCH.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RUPDATEBRANCH.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "STOCKMOVEMENT")
                        {
                            if (RSTOCKMOVEMENT.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RSTOCKMOVEMENT.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "JOURNALREPORT")
                        {
                            if (RJOURNALREPORT.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RJOURNALREPORT.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }

                        }
                        if (lblPageName.Text.ToString().Trim() == "RAPOREPORT")
                        {
                            if (RRAPORPORT.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RRAPORPORT.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }

                        }
                        // The same licence column that makes Page_Load and ActiveCall send the
                        // caller to DeniedPage.aspx also gates this page's own row here.
                        if (lblPageName.Text.ToString().Trim() == "RETAILPAYMENT")
                        {
                            if (RRETAIL.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RRETAIL.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }

                        }
                        if (lblPageName.Text.ToString().Trim() == "DETAILSTOCKREPORT")
                        {
                            if (RDETAILSTOCK.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RDETAILSTOCK.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }

                        }
                        if (lblPageName.Text.ToString().Trim() == "STOCKCOLLECTOR")
                        {
                            if (RSTOCKCOLLECTOR.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RSTOCKCOLLECTOR.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "CUSTOMERMASTER")
                        {
                            if (RCUSTOMERMASTER.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RCUSTOMERMASTER.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "MEMBERHISTORY")
                        {
                            if (RMEMBERHISTORY.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RMEMBERHISTORY.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "POINTSHISTORY")
                        {
                            if (RPOINTSHISTORY.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RPOINTSHISTORY.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "INVENTORYPROMOTIONS")
                        {
                            if (RINVITEMPROMO.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RINVITEMPROMO.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "ONLINEKDS")
                        {
                            if (RONLINEKDS.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RONLINEKDS.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "CONDIMENT")
                        {
                            if (RCONDIMENT.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RCONDIMENT.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "CONDIMENTGROUP")
                        {
                            if (RCONDGROUP.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RCONDGROUP.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "MODIFIER")
                        {
                            if (RMODIFIER.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RMODIFIER.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }

                        // Page labels that match none of these column names are never changed, so
                        // their checkboxes stay enabled whatever the tier.
                        if (lblPageName.Text.ToString().Trim() == "CATEGORYCUSTOMIZE")
                        {
                            if (RCATEGORYCUST.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RCATEGORYCUST.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "LANDINGCUSTOMIZE")
                        {
                            if (RLANDINGCUST.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RLANDINGCUST.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "OUTLETCLOSURE")
                        {
                            if (ROUTLETCLOSE.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (ROUTLETCLOSE.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                        if (lblPageName.Text.ToString().Trim() == "TAKEAWAYSETTING")
                        {
                            if (RTAKEAWAYSETTING.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RTAKEAWAYSETTING.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }

                        if (lblPageName.Text.ToString().Trim() == "SPECIALDISCOUNT")
                        {
                            if (RSPECIALDISCOUNT.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RSPECIALDISCOUNT.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }

                        if (lblPageName.Text.ToString().Trim() == "PRICECAPTIONSETTING")
                        {
                            if (RPRICECAPTION.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RPRICECAPTION.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }

                        if (lblPageName.Text.ToString().Trim() == "IORDERLAPRODUCTTIMING")
                        {
                            if (RIORDERLATIME.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RIORDERLATIME.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }

                        if (lblPageName.Text.ToString().Trim() == "LAYOUTSETTING")
                        {
                            if (RLAYOUTSETTING.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RLAYOUTSETTING.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }

                        if (lblPageName.Text.ToString().Trim() == "UPSELLINGSETTING")
                        {
                            if (RUPSELL.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RUPSELL.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }

                        if (lblPageName.Text.ToString().Trim() == "CONSUMERBEHAVIOURANALYSIS")
                        {
                            if (RCONSUMER.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RCONSUMER.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }

                        // Last licence column checked. A page added to the catalogue later stays
                        // enabled until a block like this one compares its label with a licence
                        // column.
                        if (lblPageName.Text.ToString().Trim() == "REORDERREPORT")
                        {
                            if (RREORDER.Equals("Y"))
                            {
                                chkDownload.Enabled = true;
                                chkRead.Enabled = true;
                                chkWrite.Enabled = true;
                                chkPageAccess.Enabled = true;
                            }
                            else if (RREORDER.Equals("N"))
                            {
                                chkDownload.Enabled = false;
                                chkRead.Enabled = false;
                                chkWrite.Enabled = false;
                                chkPageAccess.Enabled = false;
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Loads the stored page rights and sub-branch rows of the chosen user for the chosen
        /// sub-branch. It then shows the submit button when nothing is stored and the update button
        /// when sub-branch rows exist.
        /// </summary>
        protected void CmbBranchList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CmbBranchList.SelectedIndex == 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Select Branch for Rights Permission ');", true);
            }
            else
            {
                // Proceeds when either the company list or the user list is off its first item.
                if (cmbCompanyName.SelectedIndex != 0 || cmbUser.SelectedIndex != 0)
                {
                    // LoadSubCompanyList must run before Cd_hq is read below: it sets Cd_hq and
                    // Session["Cm_Id"] and binds grdChkMultiBranch to every sub-branch except
                    // branch 1.
                    LoadPageList();
                    LoadSubCompanyList();
                    CmbBranchList.Visible = true;
                    lblMultipleRightsLABEL.Visible = true;
                    lbl1.Visible = true;
                    // Stored pagedetails rows for this user and branch. When some exist, the grid
                    // is rebound to them so that its rows line up with DT before
                    // ReadUserRightsData ticks them.
                    DT = ObjUserBL.GetUserRightsDataByBranchID(cmbUser.SelectedItem.Value, CmbBranchList.SelectedItem.Value);

                    if (DT.Rows.Count > 0)
                    {
                        grdUserRights.DataSource = DT;
                        grdUserRights.DataBind();
                        ReadUserRightsData();

                        grdChkMultiBranch.Visible = true;

                        Dt2 = ObjUserBL.GetSubCompDetailByUserIdndBranchid(Cd_hq, cmbUser.SelectedItem.Value, CmbBranchList.SelectedItem.Value);

                        ReadUserRightsData();
                    }
                    else
                    {
                        // No stored page rights: submit mode, with the full page list and every
                        // sub-branch listed.
                        btnSubmit.Visible = true;
                        btnUpdate.Visible = false;
                        LoadPageList();
                        LoadSubCompanyList();

                    }

                    // Existing subcompmaster rows decide the final mode. If there are any, the
                    // branch grid is bound to them and ReadSubBranchData ticks them by matching
                    // index. If there are none, LoadSubCompanyAlter lists only the branches not
                    // yet linked to the user.
                    Dt2 = ObjUserBL.GetSubCompDetailByUserIdndBranchid(Cd_hq, cmbUser.SelectedItem.Value, CmbBranchList.SelectedItem.Value);
                    if (Dt2.Rows.Count > 0)
                    {
                        btnSubmit.Visible = false;
                        btnUpdate.Visible = true;
                        lblMultiBranchMsg.Visible = false;
                      
                        grdChkMultiBranch.DataSource = Dt2;
                        grdChkMultiBranch.DataBind();
                        Dt2 = ObjUserBL.GetSubCompDetailByUserIdndBranchid(Cd_hq, cmbUser.SelectedItem.Value, CmbBranchList.SelectedItem.Value);
                        ReadSubBranchData();
                    }
                    else
                    {
                        btnSubmit.Visible = true;
                        LoadPageList();
                        LoadSubCompanyAlter();
                    }
                }
            }
        }

        /// <summary>
        /// Inserts pagedetails rows for the ticked rows of grdUserRights, then subcompmaster rows
        /// for the ticked rows of grdChkMultiBranch. It never checks for existing rows first, so
        /// running it twice inserts the same rights twice.
        /// </summary>
        public void AutoCreate()
        {
            string userid = string.Empty;
            string BranchID = string.Empty;
            foreach (GridViewRow row in grdUserRights.Rows)
            {
                // Only rows whose chkSelect box is ticked are written; unticked rows are skipped
                // entirely.
                CheckBox chkselect = row.FindControl("chkSelect") as CheckBox;
                if (chkselect.Checked == true)
                {
                    Label lblPid = row.FindControl("lblPid") as Label;
                    Label lblPageName = row.FindControl("lblPageName") as Label;
                    CheckBox chkPageAccess = row.FindControl("chkPageAccess") as CheckBox;
                    CheckBox chkRead = row.FindControl("chkRead") as CheckBox;
                    CheckBox chkWrite = row.FindControl("chkWrite") as CheckBox;
                    CheckBox chkDownload = row.FindControl("chkDownload") as CheckBox;

                    userid = cmbUser.SelectedItem.Value;

                    // Convert.ToInt32 throws FormatException if the page id label holds anything
                    // other than an integer.
                    ObjCustPL.Pid = Convert.ToInt32(lblPid.Text);
                    ObjCustPL.UserId = userid;

                    if (chkPageAccess.Checked == true)
                    {
                        ObjCustPL.PageAccess = "Y";
                    }
                    else if (chkPageAccess.Checked == false)
                    {
                        ObjCustPL.PageAccess = "N";
                    }

                    if (chkRead.Checked == true)
                    {
                        ObjCustPL.ReadAccess = "Y";
                    }
                    else if (chkRead.Checked == false)
                    {
                        ObjCustPL.ReadAccess = "N";
                    }
                    if (chkWrite.Checked == true)
                    {
                        ObjCustPL.WriteAccess = "Y";
                    }
                    else if (chkWrite.Checked == false)
                    {
                        ObjCustPL.WriteAccess = "N";
                    }
                    if (chkDownload.Checked == true)
                    {
                        ObjCustPL.IsDownload = "Y";
                    }
                    else if (chkDownload.Checked == false)
                    {
                        ObjCustPL.IsDownload = "N";
                    }


                    // Both branches of this if resolve the branch the same way, from the user's
                    // cd_id to companydetails.cd_branchid, and insert the same row. The selector's
                    // visibility makes no difference here.
                    if (CmbBranchList.Visible == true)
                    {
                        string Strsql = "select cd_id from {0}.Usermaster  where UserId=@UserId;";
                        string sqlQry = string.Format(Strsql, "portaldb");
                        MySqlParameter[] MyPara = { new MySqlParameter("@UserId", cmbUser.SelectedItem.Value) };
                        Rcd_id = ObjMain.NewExecuteScalar(sqlQry, MyPara);


                        string Strsql1 = "select cd_branchid from {0}.companydetails  where cd_id=@cd_id;";
                        string sqlQry1 = string.Format(Strsql1, "portaldb");
                        MySqlParameter[] MyPara1 = { new MySqlParameter("@cd_id", Rcd_id) };
                        BranchID = ObjMain.NewExecuteScalar(sqlQry1, MyPara1);

                        //Page Insert 
                        string myStringVariable2 = "Insert into  {0}.pagedetails (Pid, BranchId,Userid,Acess_Status,Read_Access,Write_Access,IDwld_Access )Values(@Pid,@BranchId ,@Userid,@Acess_Status,@Read_Access" +
                           ",@Write_Access ,@IDwld_Access )";

                        string sqlQry2 = string.Format(myStringVariable2, "portaldb");
                        MySqlParameter[] MyPara2 = { new MySqlParameter("@Pid", ObjCustPL.Pid), new MySqlParameter("@BranchId", BranchID), new MySqlParameter("@Userid", userid),
                      new MySqlParameter("@Acess_Status",ObjCustPL.PageAccess ), new MySqlParameter("@Read_Access", ObjCustPL.ReadAccess ), new MySqlParameter("@Write_Access",ObjCustPL.WriteAccess ), new MySqlParameter("@IDwld_Access", ObjCustPL.IsDownload )};
                        K = ObjMain.ExecuteQuery(sqlQry2, MyPara2);

                    }
                    else
                    {
                        string Strsql = "select cd_id from {0}.Usermaster  where UserId=@UserId;";
                        string sqlQry = string.Format(Strsql, "portaldb");
                        MySqlParameter[] MyPara = { new MySqlParameter("@UserId", cmbUser.SelectedItem.Value) };
                        Rcd_id = ObjMain.NewExecuteScalar(sqlQry, MyPara);


                        string Strsql1 = "select cd_branchid from {0}.companydetails  where cd_id=@cd_id;";
                        string sqlQry1 = string.Format(Strsql1, "portaldb");
                        MySqlParameter[] MyPara1 = { new MySqlParameter("@cd_id", Rcd_id) };
                        BranchID = ObjMain.NewExecuteScalar(sqlQry1, MyPara1);

                        //Page Insert 
                        string myStringVariable2 = "Insert into  {0}.pagedetails (Pid, BranchId,Userid,Acess_Status,Read_Access,Write_Access,IDwld_Access )Values(@Pid,@BranchId ,@Userid,@Acess_Status,@Read_Access" +
                           ",@Write_Access ,@IDwld_Access )";

                        string sqlQry2 = string.Format(myStringVariable2, "portaldb");
                        MySqlParameter[] MyPara2 = { new MySqlParameter("@Pid", ObjCustPL.Pid), new MySqlParameter("@BranchId", BranchID), new MySqlParameter("@Userid", userid),
                      new MySqlParameter("@Acess_Status",ObjCustPL.PageAccess ), new MySqlParameter("@Read_Access", ObjCustPL.ReadAccess ), new MySqlParameter("@Write_Access",ObjCustPL.WriteAccess ), new MySqlParameter("@IDwld_Access", ObjCustPL.IsDownload )};
                        K = ObjMain.ExecuteQuery(sqlQry2, MyPara2);

                    }
                }
            }
            // The sub-branch rows take their company id from Session["Cm_Id"]. LoadSubCompanyList
            // or LoadSubCompanyAlter sets that value for the chosen user.
            foreach (GridViewRow row in grdChkMultiBranch.Rows)
            {
                CheckBox chkselect = row.FindControl("chkSelect") as CheckBox;
                if (chkselect.Checked == true)
                {


                    Label lblBranchID = row.FindControl("lblBranchID") as Label;
                    Label lblBranchName = row.FindControl("lblBranchName") as Label;
                    CheckBox chkBranchPageAccess = row.FindControl("chkBranchPageAccess") as CheckBox;


                    if (chkBranchPageAccess.Checked == true)
                    {
                        ObjCustPL.IsMultiBranch = "Y";
                    }
                    else if (chkBranchPageAccess.Checked == false)
                    {
                        ObjCustPL.IsMultiBranch = "N";
                    }


                    string Strsql = " Insert into  {0}.subcompmaster(cm_id,cd_Branchid,userid, Multi_Access)values(@cm_id,@cd_Branchid,@userid,@Multi_Access ) ";
                    string sqlQry = string.Format(Strsql, "portaldb");
                    MySqlParameter[] MyPara = { new MySqlParameter("@cm_id", Session["Cm_Id"].ToString()), new MySqlParameter("@cd_Branchid", lblBranchID.Text),
                      new MySqlParameter("@userid", userid), new MySqlParameter("@Multi_Access", ObjCustPL.IsMultiBranch) };
                    L = ObjMain.ExecuteQuery(sqlQry, MyPara);

                }

                // Registration repeats the same type and key on every pass, so at most one script
                // is emitted. After the alert it moves the browser to RightsGeneration.aspx. If
                // grdChkMultiBranch has no rows, no script is emitted.
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('User Rights has been Created For All Branches ');location.href='RightsGeneration.aspx '", true);

            }

        }

        /// <summary>
        /// Like LoadSubCompanyList, but grdChkMultiBranch shows only the sub-branches not yet
        /// linked to the chosen user in subcompmaster. Submit then inserts links only for branches
        /// that have none.
        /// </summary>
        public void LoadSubCompanyAlter()
        {
            string myStringVariable = "select  cd_BranchAlias from {0}.Usermaster  where UserId=@UserId; ";
            string sqlQry = string.Format(myStringVariable, "portaldb");
            MySqlParameter[] MyPara = { new MySqlParameter("@UserId", cmbUser.SelectedItem.Value) };
            Cd_hq = ObjMain.NewExecuteScalar(sqlQry, MyPara);

            string myStringVariable1 = "select  cd_id  from {0}.Usermaster  where UserId=@UserId;";
            string sqlQry1 = string.Format(myStringVariable1, "portaldb");
            MySqlParameter[] MyPara1 = { new MySqlParameter("@UserId", cmbUser.SelectedItem.Value) };
            cd_id = ObjMain.NewExecuteScalar(sqlQry1, MyPara1);

            string myStringVariable2 = "select  cm_id  from {0}.companydetails  where cd_id=@cd_id; ";
            string sqlQry2 = string.Format(myStringVariable2, "portaldb");
            MySqlParameter[] MyPara2 = { new MySqlParameter("@cd_id", cd_id) };
            cm_id = ObjMain.NewExecuteScalar(sqlQry2, MyPara2);
            // Stored for AutoCreate, which reads the company id from Session["Cm_Id"] on a later
            // postback, when these fields are empty again.
            Session["Cm_Id"] = cm_id;

            // {0} becomes portaldb for subcompmaster and {1} becomes the user's branch schema. The
            // user id is bound as a parameter, and branch 1 is always left out. The alias
            // "branches" names the full-name column.
            string myStringVariable3 = "SELECT BranchID ,Branchfullname  branches from  {1}.branches  where     BranchID NOT IN   (select cd_branchid from {0}.subcompmaster WHERE  USERID=@USERID) and branchid!=1;";
            string sqlQry3 = string.Format(myStringVariable3, "portaldb", Cd_hq);
            MySqlParameter[] MyPara3 = { new MySqlParameter("@USERID", cmbUser.SelectedItem.Value) };
            DtSubBranch = ObjMain.NewGetData_DT(sqlQry3, MyPara3);


            grdChkMultiBranch.DataSource = DtSubBranch;
            grdChkMultiBranch.DataBind();


        }

        /// <summary>
        /// Sets Cd_hq, cd_id, cm_id and Session["Cm_Id"] for the chosen user, then binds every
        /// sub-branch except branch 1 from the user's schema to grdChkMultiBranch.
        /// </summary>
        public void LoadSubCompanyList()
        {
            string myStringVariable = "select  cd_BranchAlias from {0}.Usermaster  where UserId=@UserId;";
            string sqlQry = string.Format(myStringVariable, "portaldb");
            MySqlParameter[] MyPara = { new MySqlParameter("@UserId", cmbUser.SelectedItem.Value) };
            Cd_hq = ObjMain.NewExecuteScalar(sqlQry, MyPara);

            string myStringVariable1 = "select  cd_id  from {0}.Usermaster  where UserId=@UserId;";
            string sqlQry1 = string.Format(myStringVariable1, "portaldb");
            MySqlParameter[] MyPara1 = { new MySqlParameter("@UserId", cmbUser.SelectedItem.Value) };
            cd_id = ObjMain.NewExecuteScalar(sqlQry1, MyPara1);

            string myStringVariable2 = "select  cm_id  from {0}.companydetails  where cd_id=@cd_id; ";
            string sqlQry2 = string.Format(myStringVariable2, "portaldb");
            MySqlParameter[] MyPara2 = { new MySqlParameter("@cd_id", cd_id) };
            cm_id = ObjMain.NewExecuteScalar(sqlQry2, MyPara2);
            Session["Cm_Id"] = cm_id;

            string myStringVariable3 = "select BranchID, Branchfullname  branches from {0}.branches  where BranchId !=1;";
            string sqlQry3 = string.Format(myStringVariable3, Cd_hq);
            DtSubBranch = ObjMain.GetData_DT(sqlQry3);


            grdChkMultiBranch.DataSource = DtSubBranch;
            grdChkMultiBranch.DataBind();

        }
        /// <summary>
        /// Ticks chkBranchPageAccess on each grdChkMultiBranch row from the Multi_Access column of
        /// the matching subcompmaster row. Row J of Dt2 is applied to grid row J, which holds only
        /// because the caller bound the grid to the same query just before.
        /// </summary>
        public void ReadSubBranchData()
        {
            Dt2 = ObjUserBL.GetSubCompDetailByUserIdndBranchid(Cd_hq, cmbUser.SelectedItem.Value, CmbBranchList.SelectedItem.Value);

            for (int J = 0; J < Dt2.Rows.Count; J++)
            {
                DataRow DR = Dt2.Rows[J];
                Rsb_Id = DR["sb_Id"].ToString();
                Rcm_id = DR["cm_id"].ToString();
                Rcd_BranchId = DR["cd_Branchid"].ToString();
                RUserid = DR["userid"].ToString();
                RMultiAcess = DR["Multi_Access"].ToString();
                CheckBox chkBranchPageAccess = (CheckBox)grdChkMultiBranch.Rows[J].Cells[0].FindControl("chkBranchPageAccess");

                // Only the exact text "Y" ticks the box; any other stored value clears it.
                if (RMultiAcess.Equals("Y"))
                {
                    chkBranchPageAccess.Checked = true;
                }
                else
                {
                    chkBranchPageAccess.Checked = false;
                }
            }
        }

        /// <summary>
        /// Multi-branch version of ReadUserRightsDataForUser. It takes rows for the chosen user and
        /// sub-branch and has the same index-matching precondition on grdUserRights.
        /// </summary>
        public void ReadUserRightsData()
        {
            DT = ObjUserBL.GetUserRightsDataByBranchID(cmbUser.SelectedItem.Value, CmbBranchList.SelectedItem.Value);

            for (int I = 0; I < DT.Rows.Count; I++)
            {
                DataRow DR = DT.Rows[I];
                Pd_id = DR["Pd_id"].ToString();
                Pid = DR["Pid"].ToString();
                PageName = DR["PageName"].ToString();
                PageAcess = DR["Acess_Status"].ToString();
                Readvalue = DR["Read_Access"].ToString();
                Writevalue = DR["Write_Access"].ToString();
                DLValue = DR["IDwld_Access"].ToString();

                CheckBox chkPageAccess = (CheckBox)grdUserRights.Rows[I].Cells[0].FindControl("chkPageAccess");

                CheckBox chkRead = (CheckBox)grdUserRights.Rows[I].Cells[0].FindControl("chkRead");
                CheckBox chkWrite = (CheckBox)grdUserRights.Rows[I].Cells[0].FindControl("chkWrite");

                if (PageAcess.Equals("Y"))
                {
                    chkPageAccess.Checked = true;
                }
                else
                {
                    chkPageAccess.Checked = false;
                }
                if (Readvalue.Equals("Y"))
                {
                    chkRead.Checked = true;
                }
                else
                {
                    chkRead.Checked = false;
                }
                if (Writevalue.Equals("Y"))
                {
                    chkWrite.Checked = true;
                }
                else
                {
                    chkWrite.Checked = false;
                }

                CheckBox chkDownload = (CheckBox)grdUserRights.Rows[I].Cells[0].FindControl("chkDownload");
                if (DLValue.Equals("Y"))
                {
                    chkDownload.Checked = true;
                }
                else
                {
                    chkDownload.Checked = false;
                }
            }
        }

        /// <summary>
        /// Creates rights for the first time. It inserts one pagedetails row for each ticked page
        /// row, then one subcompmaster row for each ticked branch row, then resets the selectors.
        /// </summary>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {

            string userid = string.Empty;
            string BranchID = string.Empty;

            // Both the user and the sub-branch must be off their placeholders. A single-branch
            // user therefore cannot submit here until a branch is chosen.
            if (cmbUser.SelectedIndex == 0 || CmbBranchList.SelectedIndex == 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Select All Required Selection ')", true);
            }
            else
            {
                foreach (GridViewRow row in grdUserRights.Rows)
                {
                    CheckBox chkselect = row.FindControl("chkSelect") as CheckBox;
                    if (chkselect.Checked == true)
                    {
                        Label lblPid = row.FindControl("lblPid") as Label;
                        Label lblPageName = row.FindControl("lblPageName") as Label;
                        CheckBox chkPageAccess = row.FindControl("chkPageAccess") as CheckBox;
                        CheckBox chkRead = row.FindControl("chkRead") as CheckBox;
                        CheckBox chkWrite = row.FindControl("chkWrite") as CheckBox;
                        CheckBox chkDownload = row.FindControl("chkDownload") as CheckBox;

                        userid = cmbUser.SelectedItem.Value;

                        // Each ticked row refills the shared ObjCustPL before its insert.
                        // Convert.ToInt32 throws FormatException on a page id label that is not
                        // numeric.
                        ObjCustPL.Pid = Convert.ToInt32(lblPid.Text);
                        ObjCustPL.UserId = userid;

                        if (chkPageAccess.Checked == true)
                        {
                            ObjCustPL.PageAccess = "Y";
                        }
                        else if (chkPageAccess.Checked == false)
                        {
                            ObjCustPL.PageAccess = "N";
                        }

                        if (chkRead.Checked == true)
                        {
                            ObjCustPL.ReadAccess = "Y";
                        }
                        else if (chkRead.Checked == false)
                        {
                            ObjCustPL.ReadAccess = "N";
                        }
                        if (chkWrite.Checked == true)
                        {
                            ObjCustPL.WriteAccess = "Y";
                        }
                        else if (chkWrite.Checked == false)
                        {
                            ObjCustPL.WriteAccess = "N";
                        }
                        if (chkDownload.Checked == true)
                        {
                            ObjCustPL.IsDownload = "Y";
                        }
                        else if (chkDownload.Checked == false)
                        {
                            ObjCustPL.IsDownload = "N";
                        }


                        // When the sub-branch selector is shown, the row is written for the branch
                        // chosen in CmbBranchList.
                        if (CmbBranchList.Visible == true)
                        {
                            string myStringVariable = "select cd_id from {0}.Usermaster  where UserId=@UserId;";
                            string sqlQry = string.Format(myStringVariable, "portaldb");
                            MySqlParameter[] MyPara = { new MySqlParameter("@UserId", cmbUser.SelectedItem.Value) };
                            Rcd_id = ObjMain.NewExecuteScalar(sqlQry, MyPara);


                            string myStringVariable1 = "select cd_branchid from {0}.companydetails  where cd_id=@cd_id;";
                            string sqlQry1 = string.Format(myStringVariable1, "portaldb");
                            MySqlParameter[] MyPara1 = { new MySqlParameter("@cd_id", Rcd_id) };
                            BranchID = ObjMain.NewExecuteScalar(sqlQry1, MyPara1);


                            //Page Insert 

                            string myStringVariable2 = "Insert into  {0}.pagedetails (Pid, BranchId,Userid,Acess_Status,Read_Access,Write_Access,IDwld_Access )" +
                                "  Values(@Pid,@BranchId ,@Userid,@Acess_Status,@Read_Access, @Write_Access ,@IDwld_Access);";

                            string sqlQry2 = string.Format(myStringVariable2, "portaldb");
                            MySqlParameter[] MyPara2 = { new MySqlParameter("@Pid", ObjCustPL.Pid), new MySqlParameter("@BranchId", CmbBranchList.SelectedItem.Value), new MySqlParameter("@Userid", userid),
                      new MySqlParameter("@Acess_Status",ObjCustPL.PageAccess ), new MySqlParameter("@Read_Access", ObjCustPL.ReadAccess ), new MySqlParameter("@Write_Access",ObjCustPL.WriteAccess ), new MySqlParameter("@IDwld_Access", ObjCustPL.IsDownload )};
                            K = ObjMain.ExecuteQuery(sqlQry2, MyPara2);
                        }
                        else
                        {
                            // When the selector is hidden, the branch comes from the chosen user's
                            // own companydetails row, found through usermaster.cd_id.
                            string myStringVariable = "select cd_id from {0}.Usermaster  where UserId=@UserId;";
                            string sqlQry = string.Format(myStringVariable, "portaldb");
                            MySqlParameter[] MyPara = { new MySqlParameter("@UserId", cmbUser.SelectedItem.Value) };
                            Rcd_id = ObjMain.NewExecuteScalar(sqlQry, MyPara);


                            string myStringVariable1 = "select cd_branchid from {0}.companydetails  where cd_id=@cd_id; ";
                            string sqlQry1 = string.Format(myStringVariable1, "portaldb");
                            MySqlParameter[] MyPara1 = { new MySqlParameter("@cd_id", Rcd_id) };
                            BranchID = ObjMain.NewExecuteScalar(sqlQry1, MyPara1);


                            //Page Insert 
                            string myStringVariable2 = "Insert into  {0}.pagedetails (Pid, BranchId,Userid,Acess_Status,Read_Access,Write_Access,IDwld_Access )" +
                                "  Values(@Pid,@BranchId ,@Userid,@Acess_Status,@Read_Access, @Write_Access ,@IDwld_Access );";

                            string sqlQry2 = string.Format(myStringVariable2, "portaldb");
                            MySqlParameter[] MyPara2 = { new MySqlParameter("@Pid", ObjCustPL.Pid), new MySqlParameter("@BranchId", BranchID), new MySqlParameter("@Userid", userid),
                      new MySqlParameter("@Acess_Status",ObjCustPL.PageAccess ), new MySqlParameter("@Read_Access", ObjCustPL.ReadAccess ), new MySqlParameter("@Write_Access",ObjCustPL.WriteAccess ), new MySqlParameter("@IDwld_Access", ObjCustPL.IsDownload )};
                            K = ObjMain.ExecuteQuery(sqlQry2, MyPara2);
                        }

                    }
                }

                // Links the chosen user to each ticked sub-branch. The Multi_Access column
                // receives "Y" or "N" from chkBranchPageAccess.
                foreach (GridViewRow row in grdChkMultiBranch.Rows)
                {
                    CheckBox chkselect = row.FindControl("chkSelect") as CheckBox;
                    if (chkselect.Checked == true)
                    {

                        
                        Label lblBranchID = row.FindControl("lblBranchID") as Label;
                        Label lblBranchName = row.FindControl("lblBranchName") as Label;
                        CheckBox chkBranchPageAccess = row.FindControl("chkBranchPageAccess") as CheckBox;


                        if (chkBranchPageAccess.Checked == true)
                        {
                            ObjCustPL.IsMultiBranch = "Y";
                        }
                        else if (chkBranchPageAccess.Checked == false)
                        {
                            ObjCustPL.IsMultiBranch = "N";
                        }

                        // The cm_id column is filled with the cd_id of the company's HQ detail row
                        // (cd_hq = 1) for the company in hidCmid. The same lookup runs again for
                        // each ticked row.
                        string myStringVariable = "select cd_id from {0}.companydetails where  cm_id=@cm_id  and  cd_hq=1;";
                        string sqlQry = string.Format(myStringVariable, "portaldb");
                        MySqlParameter[] MyPara = { new MySqlParameter("@cm_id", hidCmid.Value) };
                        string Hq_cd_id = ObjMain.NewExecuteScalar(sqlQry, MyPara);


                        string myStringVariable1 = " Insert into  {0}.subcompmaster(cm_id,cd_Branchid,userid, Multi_Access)" +
                            "  values(@cm_id,@cd_Branchid,@userid,@Multi_Access);";
                        string sqlQry1 = string.Format(myStringVariable1, "portaldb");
                        MySqlParameter[] MyPara1 = { new MySqlParameter("@cm_id", Hq_cd_id), new MySqlParameter("@cd_Branchid", lblBranchID.Text),
                      new MySqlParameter("@userid",userid ), new MySqlParameter("@Multi_Access",ObjCustPL.IsMultiBranch )};
                        L = ObjMain.ExecuteQuery(sqlQry1, MyPara1);

                    }
                }
                // Index 0 puts the user list back on its placeholder. -1 clears the branch
                // selection, so a repeat submit fails the validation above until a new choice is
                // made.
                cmbUser.SelectedIndex = 0;
                CmbBranchList.SelectedIndex = -1;
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('User Rights has been Generated ');", true);
            }


        }

        /// <summary>
        /// Saves edited rights. For each ticked page row it updates the pagedetails row that
        /// matches page, user and branch, or inserts one if none exists. It then updates
        /// Multi_Access for each ticked sub-branch row.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            string userid = string.Empty;
            string BranchID = string.Empty;

            if (cmbUser.SelectedIndex == 0 || CmbBranchList.SelectedIndex == 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Select All Required Selection ')", true);
            }
            else
            {
                foreach (GridViewRow row in grdUserRights.Rows)
                {
                    CheckBox chkselect = row.FindControl("chkSelect") as CheckBox;
                    if (chkselect.Checked == true)
                    {
                        Label lblPid = row.FindControl("lblPid") as Label;
                        Label lblPageName = row.FindControl("lblPageName") as Label;
                        CheckBox chkPageAccess = row.FindControl("chkPageAccess") as CheckBox;
                        CheckBox chkRead = row.FindControl("chkRead") as CheckBox;
                        CheckBox chkWrite = row.FindControl("chkWrite") as CheckBox;
                        CheckBox chkDownload = row.FindControl("chkDownload") as CheckBox;

                        userid = cmbUser.SelectedItem.Value;

                        ObjCustPL.Pid = Convert.ToInt32(lblPid.Text);
                        ObjCustPL.UserId = userid;

                        if (chkPageAccess.Checked == true)
                        {
                            ObjCustPL.PageAccess = "Y";
                        }
                        else if (chkPageAccess.Checked == false)
                        {
                            ObjCustPL.PageAccess = "N";
                        }

                        if (chkRead.Checked == true)
                        {
                            ObjCustPL.ReadAccess = "Y";
                        }
                        else if (chkRead.Checked == false)
                        {
                            ObjCustPL.ReadAccess = "N";
                        }
                        if (chkWrite.Checked == true)
                        {
                            ObjCustPL.WriteAccess = "Y";
                        }
                        else if (chkWrite.Checked == false)
                        {
                            ObjCustPL.WriteAccess = "N";
                        }
                        if (chkDownload.Checked == true)
                        {
                            ObjCustPL.IsDownload = "Y";
                        }
                        else if (chkDownload.Checked == false)
                        {
                            ObjCustPL.IsDownload = "N";
                        }


                        // The branch is chosen the opposite way round from btnSubmit_Click. A
                        // hidden selector (single-branch update mode) means the user's own branch;
                        // a visible one means the CmbBranchList value.
                        if (CmbBranchList.Visible == false)
                        {
                            string myStringVariable = "select cd_id from {0}.Usermaster  where UserId=@UserId;";
                            string sqlQry = string.Format(myStringVariable, "portaldb");
                            MySqlParameter[] MyPara = { new MySqlParameter("@UserId", cmbUser.SelectedItem.Value) };
                            Rcd_id = ObjMain.NewExecuteScalar(sqlQry, MyPara);


                            string myStringVariable1 = "select cd_branchid from {0}.companydetails  where cd_id=@cd_id;";
                            string sqlQry1 = string.Format(myStringVariable1, "portaldb");
                            MySqlParameter[] MyPara1 = { new MySqlParameter("@cd_id", Rcd_id) };
                            BranchID = ObjMain.NewExecuteScalar(sqlQry1, MyPara1);


                            string myStringVariable3 = "select Pid from {0}.pagedetails where Pid=@Pid AND Userid=@Userid  and  BranchId=@BranchId;";
                            string sqlQry3 = string.Format(myStringVariable3, "portaldb");
                            MySqlParameter[] MyPara3 = { new MySqlParameter("@Pid", ObjCustPL.Pid), new MySqlParameter("@Userid", userid),
                                   new MySqlParameter("@BranchId",BranchID )};
                            // Existence probe on page, user and branch. A non-empty result means a
                            // row exists and gets an UPDATE; an empty result leads to an INSERT,
                            // so pages added after the rights were first saved are written too.
                            DataChk = ObjMain.NewExecuteScalar(sqlQry3, MyPara3);


                            if (DataChk != "")
                            {
                                //update branchwise page rights
                                string myStringVariable4 = "Update  {0}.pagedetails  set Acess_Status=@Acess_Status, Read_Access=@Read_Access, Write_Access=@Write_Access, IDwld_Access=@IDwld_Access " +
                                    " where Pid=@Pid AND Userid=@Userid and BranchId=@BranchId ;";
                                string sqlQry4 = string.Format(myStringVariable4, "portaldb");
                                MySqlParameter[] MyPara4 = { new MySqlParameter("@Acess_Status", ObjCustPL.PageAccess), new MySqlParameter("@Read_Access", ObjCustPL.ReadAccess), new MySqlParameter("@Write_Access", ObjCustPL.WriteAccess), new MySqlParameter("@IDwld_Access", ObjCustPL.IsDownload),
                                   new MySqlParameter("@Pid", ObjCustPL.Pid), new MySqlParameter("@Userid", userid), new MySqlParameter("@BranchId",BranchID )};
                                K = ObjMain.ExecuteQuery(sqlQry4, MyPara4);
                            }
                            else
                            {
                                //insert the latest page for branch
                                string myStringVariable4 = "Insert into  {0}.pagedetails (Pid, BranchId,Userid,Acess_Status,Read_Access,Write_Access,IDwld_Access ) Values(@Pid,@BranchId " +
                                    ",@Userid,@Acess_Status,@Read_Access ,@Write_Access ,@IDwld_Access );";

                                string sqlQry4 = string.Format(myStringVariable4, "portaldb");
                                MySqlParameter[] MyPara4 = { new MySqlParameter("@Pid", ObjCustPL.Pid), new MySqlParameter("@BranchId", BranchID), new MySqlParameter("@Userid", userid),
                      new MySqlParameter("@Acess_Status",ObjCustPL.PageAccess ), new MySqlParameter("@Read_Access", ObjCustPL.ReadAccess ), new MySqlParameter("@Write_Access",ObjCustPL.WriteAccess ), new MySqlParameter("@IDwld_Access", ObjCustPL.IsDownload )};
                                K = ObjMain.ExecuteQuery(sqlQry4, MyPara4);

                            }

                        }
                        else
                        {
                            // Same update-or-insert choice, keyed on the branch chosen in
                            // CmbBranchList.
                            string myStringVariable3 = "select Pid from {0}.pagedetails where Pid=@Pid AND Userid=@Userid  and  BranchId=@BranchId;";
                            string sqlQry3 = string.Format(myStringVariable3, "portaldb");
                            MySqlParameter[] MyPara3 = { new MySqlParameter("@Pid", ObjCustPL.Pid), new MySqlParameter("@Userid", userid),
                                   new MySqlParameter("@BranchId",CmbBranchList.SelectedItem.Value)};
                            DataChk = ObjMain.NewExecuteScalar(sqlQry3, MyPara3);


                            if (DataChk != "")
                            {
                                //update branchwise page rights
                                string myStringVariable1 = "Update  {0}.pagedetails  set Acess_Status=@Acess_Status, Read_Access=@Read_Access, Write_Access=@Write_Access, IDwld_Access=@IDwld_Access " +
                                    " where Pid=@Pid AND Userid=@Userid and BranchId=@BranchId ;";
                                string sqlQry1 = string.Format(myStringVariable1, "portaldb");
                                MySqlParameter[] MyPara1 = { new MySqlParameter("@Acess_Status", ObjCustPL.PageAccess), new MySqlParameter("@Read_Access", ObjCustPL.ReadAccess), new MySqlParameter("@Write_Access", ObjCustPL.WriteAccess), new MySqlParameter("@IDwld_Access", ObjCustPL.IsDownload),
                                   new MySqlParameter("@Pid", ObjCustPL.Pid), new MySqlParameter("@Userid", userid), new MySqlParameter("@BranchId",CmbBranchList.SelectedItem.Value)};
                                K = ObjMain.ExecuteQuery(sqlQry1, MyPara1);
                            }
                            else
                            {
                                //insert the latest page for branch
                                string myStringVariable1 = "Insert into  {0}.pagedetails (Pid, BranchId,Userid,Acess_Status,Read_Access,Write_Access,IDwld_Access ) Values(@Pid,@BranchId " +
                                    ",@Userid,@Acess_Status,@Read_Access ,@Write_Access ,@IDwld_Access );";

                                string sqlQry1 = string.Format(myStringVariable1, "portaldb");
                                MySqlParameter[] MyPara1 = { new MySqlParameter("@Pid", ObjCustPL.Pid), new MySqlParameter("@BranchId", CmbBranchList.SelectedItem.Value), new MySqlParameter("@Userid", userid),
                      new MySqlParameter("@Acess_Status",ObjCustPL.PageAccess ), new MySqlParameter("@Read_Access", ObjCustPL.ReadAccess ), new MySqlParameter("@Write_Access",ObjCustPL.WriteAccess ), new MySqlParameter("@IDwld_Access", ObjCustPL.IsDownload )};
                                K = ObjMain.ExecuteQuery(sqlQry1, MyPara1);
                            }
                        }

                    }
                }

                // Only existing subcompmaster rows change here. A ticked branch with no stored
                // link matches nothing in the UPDATE, and no row is created for it.
                foreach (GridViewRow row in grdChkMultiBranch.Rows)
                {
                    CheckBox chkselect = row.FindControl("chkSelect") as CheckBox;
                    if (chkselect.Checked == true)
                    {

                        Label lblBranchID = row.FindControl("lblBranchID") as Label;
                        Label lblBranchName = row.FindControl("lblBranchName") as Label;
                        CheckBox chkBranchPageAccess = row.FindControl("chkBranchPageAccess") as CheckBox;

                      

                        if (chkBranchPageAccess.Checked == true)
                        {
                            ObjCustPL.IsMultiBranch = "Y";
                        }
                        else if (chkBranchPageAccess.Checked == false)
                        {
                            ObjCustPL.IsMultiBranch = "N";
                        }

                        // Looks up the company's HQ cd_id again, the same value btnSubmit_Click
                        // stored in subcompmaster.cm_id, so the UPDATE's cm_id condition matches
                        // the rows that submit created.
                        string myStringVariable = "select cd_id from {0}.companydetails where  cm_id=@cm_id  and  cd_hq=1;";
                        string sqlQry = string.Format(myStringVariable, "portaldb");
                        MySqlParameter[] MyPara = { new MySqlParameter("@cm_id", hidCmid.Value) };
                        string Hq_cd_id = ObjMain.NewExecuteScalar(sqlQry, MyPara);


                        string myStringVariable1 = "update  {0}.subcompmaster set  Multi_Access=@Multi_Access" +
                            "  where cm_id=@cm_id  and  cd_Branchid=@cd_Branchid and userid=@userid;";
                        string sqlQry1 = string.Format(myStringVariable1, "portaldb");
                        MySqlParameter[] MyPara1 = { new MySqlParameter("@Multi_Access", ObjCustPL.IsMultiBranch), new MySqlParameter("@cm_id", Hq_cd_id),
                      new MySqlParameter("@cd_Branchid", lblBranchID.Text ), new MySqlParameter("@userid",userid )};
                        L = ObjMain.ExecuteQuery(sqlQry1, MyPara1);

                    }

                }

                // The confirmation alert is registered however many rows were written, including
                // when none were ticked.
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('User Rights has been Updated ');", true);
            }
        }
    }
}
