/*
 * Builds a stock movement report for one branch schema of a MySQL database, then shows it or
 * exports it. Page_Load checks the session, fills the branch combo, and stores page rights and
 * licence flags in session, chosen by the user's super-admin, multi-branch and portal-type flags.
 * The branch chosen in the combo is saved to usermaster.ActiveValue, and ActiveCall restores it on
 * later visits. Generating the report first rebuilds a per-schema table, t1invmove, from whichever
 * transaction sources are ticked; the grids and the Excel export then read that table or the
 * common_stkmovement view over it. Because page fields start afresh on each request, most handlers
 * re-derive the schema name from the branch combo into BranchAlias before they query.
 */
using CLS_BL;
using CLS_DL;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using MySql.Data.MySqlClient;
using CLS_PL;
using System.Configuration;
using System.Drawing;
using System.Data.Common;

namespace MILALIX
{
    public partial class StockMovement : System.Web.UI.Page
    {
        /// <summary>
        /// Business-layer helpers created per page instance; ObjSel and ObjUserBL answer the
        /// branch, rights, licence and inventory lookups used throughout the page.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        /// <summary>
        /// Receives the exceptions caught in the grid row-binding handlers, which log them and
        /// carry on rather than rethrowing.
        /// </summary>
        BL_ErrorLog ObjLog = new BL_ErrorLog();

        /// <summary>
        /// Hold the results returned by the data calls that create the view, update ActiveValue and
        /// run the purchase-invoice insert.
        /// </summary>
        int K = 0;
        int L = 0;
        int S = 0;

        /// <summary>
        /// Reused by both nested-grid row handlers for the rows of whichever child grid is being
        /// bound at that moment.
        /// </summary>
        DataTable DtK = new DataTable();

        /// <summary>
        /// Read from configuration when the page object is created; a missing ConMysql or ConRDS
        /// entry makes the page fail during construction, because ConnectionString is read from a
        /// null entry.
        /// </summary>
        String ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Taken from the server clock when the page object is created; Curr_DateOnly is in
        /// yyyy-MM-dd form, which is the form the SQL date comparisons below receive from the date
        /// boxes.
        /// </summary>
        String Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        String Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");

        DataSet ds = new DataSet();
        /// <summary>
        /// Runs the SQL text assembled in this page, either directly or through GetScalar.
        /// </summary>
        MYSQLDB ObjMain = new MYSQLDB();

        DataTable DT = new DataTable();
        DataSet DS = new DataSet();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();

        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTResult = new DataTable();

        /// <summary>
        /// Filled in btnSaveReport_Click from TransDetailCosting for the chosen schema, then sent
        /// to the browser as JSON.
        /// </summary>
        DataTable dtTransdetailCosting = new DataTable();

        MySqlCommand Cmdv = new MySqlCommand();
        /// <summary>
        /// Set on each load to the first day of the current month.
        /// </summary>
        System.DateTime MonthstartDt;
        string STR;
        object D1;

        String ppp = String.Empty;
        String UserId = String.Empty;
        String UserName = String.Empty;
        String PortalTypeId = String.Empty;
        String cd_Id = String.Empty;
        String Datapath = String.Empty;
        /// <summary>
        /// Branch name chosen through the combo or the session; Page_Load, the branch handler and
        /// ActiveCall set it, and cmbBranches_SelectedIndexChanged saves it with UPDATEBRANCH.
        /// </summary>
        String cd_BranchAlias = String.Empty;
        String IsMultiBranch = String.Empty;
        String IsSuperAdmin = String.Empty;

        /// <summary>
        /// Schema name remembered in usermaster.ActiveValue; when it is empty, ActiveCall falls
        /// back to the first branch of the HQ schema.
        /// </summary>
        String ActiveCallvalue = String.Empty;
        /// <summary>
        /// Page id under which access rights are looked up.
        /// </summary>
        String PID = String.Empty;

        /// <summary>
        /// Rights flags read from the first row of a rights table and copied into session, so later
        /// postbacks and btnExcel_Click see them; a value of N denies the page or the download.
        /// </summary>
        String Page_Acess = String.Empty;
        String Read_Acess = String.Empty;
        String Write_Acess = String.Empty;
        String Isdowld_Acess = String.Empty;
        String Rcd_id = String.Empty;
        String RPortalid = String.Empty;
        String Useridvalue = String.Empty;
        String QueryCurr_Select = String.Empty;
        /// <summary>
        /// Licence values for the resolved portal type; an L_StkMovement of N blocks the report for
        /// branches other than HQ.
        /// </summary>
        String L_MaxUserCnt = String.Empty;
        String L_StkMovement = String.Empty;

        /// <summary>
        /// Branch id that ActiveCall finds for a branch other than HQ and uses for its rights
        /// lookup; for HQ it keeps its empty starting value.
        /// </summary>
        String Branchidval = String.Empty;
        String BranchFullName = String.Empty;
        String Curr_BranchFullName = String.Empty;
        /// <summary>
        /// Schema name resolved from the combo's full branch name; the group-list lookups in
        /// cmbBasicSelection_SelectedIndexChanged read it directly.
        /// </summary>
        String Cmb_BranchName = String.Empty;
        /// <summary>
        /// Company id and HQ value of a single-branch user, used only to get the branch full name
        /// shown in the label.
        /// </summary>
        String HQ = String.Empty;
        String Cm_id = String.Empty;

        /// <summary>
        /// SQL text and results of the table, index and view rebuild steps in GetConsilidatedRPT.
        /// </summary>
        string Ins_TempQry = String.Empty;
        int QRTemp = 0;
        string Index_Qry = String.Empty;
        int QR_Index = 0;
        string DrpIndex_Qry = String.Empty;
        int QR_DrpIndex = 0;
        /// <summary>
        /// CQuery is the shared INSERT column list prefixed to each source SELECT; CDate is the
        /// date-range filter, plus any class or active filter, appended to each source's WHERE
        /// clause.
        /// </summary>
        string CQuery = String.Empty;
        string CDate = String.Empty;
        string Qrry = String.Empty;
        /// <summary>
        /// Q2 to Q11 each hold one source's INSERT text and K2 to K11 its result: Q2 adjustments
        /// in, Q3 received stock, Q4 sales returns, Q5 sales invoices, Q6 retail sales, Q7
        /// adjustments out, Q8 transfers out, Q9 purchase returns, Q10 stock checks, Q11 returned
        /// transfers; Qrry with K covers purchase invoices.
        /// </summary>
        string Q2 = String.Empty;
        int K2 = 0;

        string Q3 = String.Empty;
        int K3 = 0;

        string Q4 = String.Empty;
        int K4 = 0;

        string Q5 = String.Empty;
        int K5 = 0;

        string Q6 = String.Empty;
        int K6 = 0;

        string Q7 = String.Empty;
        int K7 = 0;

        string Q8 = String.Empty;
        int K8 = 0;

        string Q9 = String.Empty;
        int K9 = 0;

        string Q10 = String.Empty;
        int K10 = 0;

        string Q11 = String.Empty;
        int K11 = 0;

        string Q12 = String.Empty;
        int K12 = 0;

        string GroupTxt = String.Empty;
        string SubQryValue = String.Empty;
        string SubValue = String.Empty;
        /// <summary>
        /// Inventory Class and Active/Inactive fragments that GetConsilidatedRPT appends to CDate.
        /// </summary>
        string ClassValue = String.Empty;
        string ActiveInAct = String.Empty;
        /// <summary>
        /// Result of the view-existence lookup; when it is empty, the view must be created.
        /// </summary>
        string Vw_Chk = String.Empty;

        /// <summary>
        /// Inventory id found for the typed single-inventory text; it is copied into hidInven so it
        /// survives until the report postback.
        /// </summary>
        string RInventoryId = String.Empty;
        /// <summary>
        /// Schema name substituted for {0} in the SQL built here; HQ maps to Session Branch_HQ, and
        /// any other branch maps to the name returned by GetBranchRealValue.
        /// </summary>
        string BranchAlias = String.Empty;
        string currentId = String.Empty;
        decimal totalStockIN = 0;
        decimal SubtotalStockIN = 0;
        decimal TotalStockOUT = 0;
        decimal SubTotalStockOUT = 0;
        decimal totalStockCheck = 0;
        decimal SubtotalStockCheck = 0;
        int subTotalRowIndex = 0;
        int subTotalRowIndex1 = 0;
        /// <summary>
        /// Scratch values used by LoadBranchesOnID while it builds its IN list.
        /// </summary>
        String RBranchid = String.Empty;
        String Branchid = String.Empty;
        /// <summary>
        /// Full name of the saved branch, used by ActiveCall to detect HQ.
        /// </summary>
        String ReadHQ = String.Empty;

        #region PageLoad
        protected void Page_Load(object sender, EventArgs e)
        {
            // Must be set before any rights lookup below, since each of them passes PID.
            PID = "65";
            if (!IsPostBack)
            {
                // Only the first GET seeds the dates; postbacks keep whatever the user entered.
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);            
            // Without a user name in session the request goes to Login.aspx; Response.Redirect
            // with one argument ends the response, so nothing after it runs.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }            
            // Super admin on the HQ portal (empty PortalTypeId) with multi-branch rights: on first
            // load the combo is filled and the saved branch is looked up.
            if (Convert.ToBoolean(Session["IsSuperAdmin"])==true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    // ActiveValue is read here, and ActiveCall reads it again before applying it.
                    string ichk = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(ichk);                    
                    if (ActiveCallvalue !=  " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                // Super admin without multi-branch rights: the combo is bound once, and
                // cd_BranchAlias takes its current text on each request, which is the Select
                // Branch placeholder until the user picks an entry.
                if (!IsPostBack)
                {
                    LoadBranchesOnID();                    
                }
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                // Multi-branch user on the HQ portal: bind the combo and restore the saved branch
                // on first load only.
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    ActiveCall();                   
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)   /* ++++++  IF Branch +++++++*/
            {
                // Single-branch user (portal type set, or not a super admin, and not
                // multi-branch): the combo is hidden and the branch comes from Session Branch_HQ,
                // which the report methods also use whenever the combo is hidden.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // Company id, then its HQ, then the branch's full name, which is shown in the
                // label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();                
                // Rights are read twice, first by user and page, then by user, page and combo
                // value; a row from the second read overrides the first, and session keeps
                // whichever values were written last.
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
                // Maps the full name back to the schema name that companydetails stores as
                // cd_branchalias.
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                // The chain runs cd_id, then portaltypeid, then the licence row; GetScalar returns
                // empty text when no row matches, so an unknown branch ends with an empty portal
                // id passed to GetLicenseDetails.
                Rcd_id = GetScalar("select cd_id from portaldb.companydetails where cd_branchid=@branchid and cd_branchalias=@branchalias;",
                    new MySqlParameter("@branchid", cmbBranches.SelectedItem.Value),
                    new MySqlParameter("@branchalias", Cmb_BranchName));
                RPortalid = GetScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;",
                    new MySqlParameter("@cd_id", Rcd_id));
                // When no licence row comes back, the session licence values from earlier requests
                // are left unchanged.
                DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                if (DtLicense.Rows.Count > 0)
                {
                    L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                    L_StkMovement = DtLicense.Rows[0]["STKMOVEMENT"].ToString();
                    Session["L_MaxUserCnt"] = L_MaxUserCnt;
                    Session["L_StkMovement"] = L_StkMovement;
                }

                if (Session["L_Stockmovement"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {                    
                    Response.Redirect("DeniedPage.aspx");
                }                
                else
                {
                    if (!IsPostBack)
                    {
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            // Response.Write during load places the script ahead of the rendered
                            // page markup.
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Fills the branch combo with branch 1 plus the branches the user may see, then puts
        /// Select Branch at index 0. The SQL is assembled by hand: the first id opens the statement
        /// and each later id is appended after a comma. For example, ids 7 then 9 give ...where
        /// branchid in (1 , 7   ,9    ), so branch 1 is listed even when the rights list leaves it
        /// out.
        /// </summary>
        public void LoadBranchesOnID()
        {
            // Ids of the branches the user may access in the HQ schema.
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow dr = DT.Rows[i];

                RBranchid = dr["Branchid"].ToString();

                // The builder is empty only on the first row, so that row writes the SELECT header
                // and later rows only add ids.
                if (sb.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    sb.Append("  " + RBranchid + "    ");
                }
                else
                {
                    Branchid = RBranchid;
                    sb.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                }
            }
            // Closes the IN list opened by the first row.
            sb.Append(")");

            Dt2 = ObjMain.GetData_DT(sb.ToString());
            if (Dt2.Rows.Count > 0)
            {
                // The visible text is branchfullname and the value is Branchid, which the rights
                // and companydetails lookups read through SelectedItem.Value.
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // Inserting after DataBind keeps the placeholder at index 0, which
                // cmbBranches_SelectedIndexChanged and btnExcel_Click treat as no branch chosen.
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        /// <summary>
        /// Handles a new branch choice: checks rights and licence for that branch, resolves its
        /// schema name, and saves it to usermaster.ActiveValue through UPDATEBRANCH so ActiveCall
        /// can restore it on the next visit.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing the placeholder reloads the page with a fresh GET, which ends this handler.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("StockMovement.aspx");
            }
            else
            {
                // Rights are looked up for the branch id held in the combo value; without a row,
                // session keeps the previous branch's rights, and the check below reads those.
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

                // The first real entry is resolved with GetBranchDBNamebyFullName and saved at
                // once. Its licence is not fetched here, so DtLicense is still the empty table
                // from field setup and the session licence values stay as they were.
                if (cmbBranches.SelectedIndex == 1)
                {                    
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);                       
                    UPDATEBRANCH(Cmb_BranchName);
                }
                else 
                {
                    // Other entries go through the same cd_id, portal type and licence chain as
                    // Page_Load.
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    Rcd_id = GetScalar("select cd_id from portaldb.companydetails where cd_branchid=@branchid and cd_branchalias=@branchalias;",
                        new MySqlParameter("@branchid", cmbBranches.SelectedItem.Value),
                        new MySqlParameter("@branchalias", Cmb_BranchName));
                    RPortalid = GetScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;",
                        new MySqlParameter("@cd_id", Rcd_id));
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }

                if (DtLicense.Rows.Count > 0)
                {
                    L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                    L_StkMovement = DtLicense.Rows[0]["STKMOVEMENT"].ToString();
                    Session["L_MaxUserCnt"] = L_MaxUserCnt;
                    Session["L_StkMovement"] = L_StkMovement;
                }

                // A missing or N licence, or N page rights, sends the user to DeniedPage.aspx,
                // except for the entry whose text is HQ, which is still allowed.
                if (Session["L_StkMovement"] == null || Session["L_StkMovement"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {                      
                    if (cmbBranches.SelectedItem.Text == "HQ")
                    {
                        cd_BranchAlias = Cmb_BranchName;
                    }
                    else
                    {                            
                        Response.Redirect("DeniedPage.aspx");
                    }
                }
                else
                {
                    cd_BranchAlias = Cmb_BranchName;
                }
            }
            // Runs for any branch that was not redirected; for the first real entry it repeats the
            // earlier UPDATEBRANCH call with the same name.
            UPDATEBRANCH(cd_BranchAlias);

        }

        /// <summary>
        /// Stores the given schema name as the user's ActiveValue with a parameterised update. The
        /// session UserId must be a non-empty string; the as-cast turns a value of any other type
        /// into null, so that case also redirects to Login.aspx.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (Session["UserId"] != null && !string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = (Session["UserId"].ToString());
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] parms = {new MySqlParameter("@ActiveValue", ActiveCallvalue),
                    new MySqlParameter("@Userid", Useridvalue)
                };
                S = ObjMain.ExecuteQuery(QueryCurr_Select, parms);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Runs a parameterised query and returns the first column of the first row as text, or an
        /// empty string when no row comes back. A DBNull cell also gives empty text, because
        /// DBNull's ToString returns an empty string. Callers pass the result on as the next
        /// lookup's argument.
        /// </summary>
        private string GetScalar(string qry, params MySqlParameter[] parms)
        {
            DataTable dt = ObjMain.NewGetData_DT(qry, parms);
            return dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : "";
        }

        /// <summary>
        /// Binds the combo from the normal-user branch list with branchfullname as text and
        /// Branchid as value, then inserts the Select Branch placeholder.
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
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        /// <summary>
        /// Same binding as LoadBranchName, fed from the super-admin branch list.
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {
            DtSuperAdmin = ObjUserBL.GetBranchOnSuperAdmin8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(),Session["CM_ID"].ToString());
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
        /// Same binding, but the visible text is BranchName rather than branchfullname.
        /// </summary>
        public void LoadBranchNamewithPortalTypeid()
        {
            DtMultiBranch = ObjUserBL.GetBranchOnLoginPortalid(Session["Branch_HQ"].ToString());
            if (DtMultiBranch.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtMultiBranch;
                cmbBranches.DataTextField = "BranchName";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        /// <summary>
        /// Restores the branch saved in usermaster.ActiveValue: selects it in the combo, reloads
        /// rights and licence for it, and then either lets the user continue or denies access. The
        /// combo must already be bound by LoadBranchesOnID, since items are selected by their text.
        /// </summary>
        public void ActiveCall()
        {
            string ichk = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(ichk);
            // With nothing saved, the first branch of the HQ schema is used.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }

            cd_BranchAlias = ActiveCallvalue;            
            // Maps the saved schema name to its full name; HQ is detected by that full name.
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);

            if (ReadHQ == "HQ")
            {
                // FindByText returns null when no item has that text, so an item named HQ must be
                // among the bound items.
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                // For other branches the path runs from the saved schema name to the full name
                // shown in the combo, then to the real schema name, which is shown in lblcurrentdb
                // and kept in BranchAlias.
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
                BranchAlias = Cmb_BranchName;
                lblcurrentdb.Text = Cmb_BranchName.ToString().Trim();
            }

            // Branchidval is empty for HQ, so for HQ this rights lookup runs with an empty branch
            // id.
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
            // The companydetails lookup pairs the selected combo value with the saved ActiveValue
            // name.
            Rcd_id = GetScalar("select cd_id from portaldb.companydetails where cd_branchid=@branchid and cd_branchalias=@branchalias;",
                new MySqlParameter("@branchid", cmbBranches.SelectedItem.Value),
                new MySqlParameter("@branchalias", ActiveCallvalue));
            RPortalid = GetScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;",
                new MySqlParameter("@cd_id", Rcd_id));
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                L_StkMovement = DtLicense.Rows[0]["STKMOVEMENT"].ToString();
                Session["L_MaxUserCnt"] = L_MaxUserCnt;
                Session["L_StkMovement"] = L_StkMovement;
            }
            // If the licence or page rights deny access, HQ still gets the category summary loaded
            // straight away for the session's HQ schema; any other branch is redirected.
            if (Session["L_StkMovement"] == null || Session["L_StkMovement"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {                    
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                    LoadStockMovement();
                }
                else
                {
                    Response.Redirect("DeniedPage.aspx");
                }
            }
            else
            {
                // Allowed branches only record the combo text here; the report itself waits for
                // btnSaveReport_Click.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
        }

        protected void cmbBasicSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
            if (BranchFullName == "HQ")
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }

            // Clears the list first, so options without a data source, such as All Inventory or
            // Single Inventory, end with an empty list.
            cmbSubSelection.DataSource = "";
            cmbSubSelection.DataBind();
            if (cmbBasicSelection.SelectedItem.Text == "All Inventory")
            {
                cmbSubSelection.DataSource = null;
                cmbSubSelection.DataBind();
            }
            if (cmbBasicSelection.SelectedItem.Text == "Category")
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }

                // Categories are read with BranchAlias, which covers HQ as well.
                DT = ObjSel.Inv_CategoryList(BranchAlias);
                if (DT.Rows.Count > 0)
                {
                    cmbSubSelection.DataSource = null;
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "Description";
                    cmbSubSelection.DataValueField = "CategoryID";
                    cmbSubSelection.DataBind();
                    txtSingleInventory.Text = "";
                }
            }
            else if (cmbBasicSelection.SelectedItem.Text == "Group1")
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }

                txtSingleInventory.Text = "";
                // Group1 and Group2 lists are read with Cmb_BranchName, which the non-HQ path
                // above sets during this same call.
                DT = ObjSel.Inv_Grp1List(Cmb_BranchName);
                if (DT.Rows.Count > 0)
                {
                    cmbSubSelection.DataSource = null;
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "GroupName1";
                    cmbSubSelection.DataValueField = "Groupid";
                    cmbSubSelection.DataBind();
                    txtSingleInventory.Text = "";
                }
                else
                {
                    cmbSubSelection.DataSource = null;
                    cmbSubSelection.DataBind();
                    txtSingleInventory.Text = "";
                }
            }
            else if (cmbBasicSelection.SelectedItem.Text == "Group2")
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }

                txtSingleInventory.Text = "";
                DT = ObjSel.Inv_Grp2List(Cmb_BranchName);
                if (DT.Rows.Count > 0)
                {
                    cmbSubSelection.DataSource = null;
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "GroupName2";
                    cmbSubSelection.DataValueField = "Groupid";
                    cmbSubSelection.DataBind();
                }
                else
                {
                    cmbSubSelection.DataSource = null;
                    cmbSubSelection.DataBind();
                }
            }
            else if (cmbBasicSelection.SelectedItem.Text == "Group3")
            {
                txtSingleInventory.Text = "";
                // Group3 to Group5 skip the branch lookup and reuse the Cmb_BranchName set at the
                // top of this handler.
                DT = ObjSel.Inv_Grp3List(Cmb_BranchName);
                if (DT.Rows.Count > 0)
                {
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "GroupName3";
                    cmbSubSelection.DataValueField = "Groupid";
                    cmbSubSelection.DataBind();
                }
                else
                {
                    cmbSubSelection.DataSource = null;
                    cmbSubSelection.DataBind();
                }
            }
            else if (cmbBasicSelection.SelectedItem.Text == "Group4")
            {
                txtSingleInventory.Text = "";
                DT = ObjSel.Inv_Grp4List(Cmb_BranchName);
                if (DT.Rows.Count > 0)
                {
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "GroupName4";
                    cmbSubSelection.DataValueField = "Groupid";
                    cmbSubSelection.DataBind();
                }
                else
                {
                    cmbSubSelection.DataSource = null;
                    cmbSubSelection.DataBind();
                }
            }
            else if (cmbBasicSelection.SelectedItem.Text == "Group5")
            {
                txtSingleInventory.Text = "";
                DT = ObjSel.Inv_Grp5List(Cmb_BranchName);
                if (DT.Rows.Count > 0)
                {
                    cmbSubSelection.DataSource = null;
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "GroupName5";
                    cmbSubSelection.DataValueField = "Groupid";
                    cmbSubSelection.DataBind();
                }
                else
                {
                    // Binding a null source, with the field names still set, empties the list.
                    DT = null;
                    cmbSubSelection.DataSource = DT;
                    cmbSubSelection.DataTextField = "GroupName5";
                    cmbSubSelection.DataValueField = "Groupid";
                    cmbSubSelection.DataBind();
                }
            }
        }

        protected void txtSingleInventory_TextChanged(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
            if (BranchFullName == "HQ")
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            if (cmbBasicSelection.SelectedItem.Text == "Single Inventory")
            {
                // The text is HTML-encoded before the lookup, so names containing characters such
                // as & or < are passed in encoded form.
                RInventoryId = ObjSel.GetInvenID(BranchAlias, Microsoft.Security.Application.Encoder.HtmlEncode(txtSingleInventory.Text.Trim()));
                hidInven.Value = RInventoryId;
            }
        }

        #region GetConsilidatedRPT
        /// <summary>
        /// Rebuilds {schema}.t1invmove as the movement ledger for the chosen date range and
        /// filters: one row per stock-in, stock-out or stock-check line, with each INSERT ...
        /// SELECT drawing from one transaction source whose checkbox is ticked. LoadStockMovement,
        /// the row-binding handlers and the Excel export all read this table or the view over it,
        /// so it must run before them, as btnSaveReport_Click arranges.
        /// </summary>
        public void GetConsilidatedRPT()
        {
            // Dates reach MySQL as parameters; a plain yyyy-MM-dd value passes through HtmlEncode
            // unchanged.
            String StartDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
            String EndDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());

            BranchFullName = cmbBranches.SelectedItem.Text;
            if (BranchFullName == "HQ")
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            try
            {
                #region DropTable
                // Dropping and recreating the table empties it on each run, so it holds only the
                // latest run's rows; there is one such table per schema.
                String DrpRefTable = "DROP TABLE IF EXISTS {0}.T1InvMove ; ";
                DrpRefTable = string.Format(DrpRefTable, BranchAlias);
                Int32 ins = ObjMain.ExecuteNonQuery(DrpRefTable);
                #endregion

                #region CreateTemptable

                // StockOutQty is double(19,4) while the other quantities are plain double; BatchID
                // is text, and several sources insert an empty string for it.
                Ins_TempQry = "CREATE TABLE  {0}.`t1invmove` ( `InventoryID` double default NULL," +
                "`CategoryID` double default NULL,`Batchid` varchar(30),  `Barcode` varchar(128) default NULL," +
                "  `Description` varchar(60) default NULL,`RefDate` datetime default NULL,`RefType` varchar(30) default NULL, " +
                "`RefNo` varchar(250) default NULL," +
                "`StockInQty` double default NULL," +
                "`StockOutQty` double(19,4) default NULL, " +
                "`StockCheck` double default NULL," +
                "KEY `T1IND1` (`InventoryID`) " +
                ") ENGINE=InnoDB ;";
                Ins_TempQry = String.Format(Ins_TempQry, BranchAlias);
                QRTemp = ObjMain.ExecuteNonQuery(Ins_TempQry);
                #endregion               

                #region InsertDetails

                #region View

                // Looks for an existing view named common_stkmovement in the schema; the CREATE
                // below runs only when this lookup returns empty.
                String SQL = "SHOW FULL TABLES IN {0} WHERE TABLE_TYPE LIKE 'VIEW' and Tables_in_{0}='common_stkmovement';";
                SQL = string.Format(SQL, BranchAlias);
                Vw_Chk = ObjMain.ExecuteScalar(SQL);
                if (Vw_Chk == "")
                {

                    // The view adds InventoryName and CategoryName to each ledger row through
                    // inner joins, so rows whose category or inventory is missing from those
                    // tables do not appear in it; the Excel export reads this view.
                    String vw_qry = "Create view {0}.Common_StkMovement as " +
                      "SELECT t.InventoryID,INV.InventoryName, t.CategoryID,I.CategoryName,t.BatchID,t.Barcode,t.Description,t.RefDate,t.RefType,t.RefNo,t.StockInQty, " +
                      "t.StockOutQty,t.StockCheck FROM {0}.t1invmove t " +
                      "inner join {0}.inventorycategories AS I ON t.CategoryID=I.CategoryID " +
                      "inner join {0}.Inventory as INV on  t.InventoryId = INV.Inventoryid;";

                    vw_qry = string.Format(vw_qry, BranchAlias);
                    L = ObjMain.ExecuteNonQuery(vw_qry);
                }

                #endregion

                #region Drop Index
                // The table was just created with KEY T1IND1, so the drop finds that index; the
                // next step recreates the same index on InventoryID.
                DrpIndex_Qry = "Drop INDEX T1IND1 ON  {0}.T1InvMove";
                DrpIndex_Qry = string.Format(DrpIndex_Qry, BranchAlias);
                QR_DrpIndex = ObjMain.ExecuteNonQuery(DrpIndex_Qry);
                #endregion

                #region Create Index
                Index_Qry = "CREATE INDEX T1IND1 ON  {0}.T1InvMove(InventoryID)";
                Index_Qry = string.Format(Index_Qry, BranchAlias);
                QR_Index = ObjMain.ExecuteNonQuery(Index_Qry);
                #endregion

                #region Common Insert 
                // Shared column list for each source insert below; each SELECT must yield these
                // eleven columns in this order.
                CQuery = "INSERT INTO  {0}.T1InvMove(InventoryID,CategoryID,BatchID,Barcode,Description,RefDate,RefType,RefNo,StockInQty, StockOutQty,StockCheck)";
                #endregion

                #region CDate

                // The date filter is a BETWEEN on the two parameters. Any Inventory Class choice
                // other than the first adds IV.Class equal to the index minus one, so the entry at
                // index 3 adds AND  IV.Class =2.
                Int32 ClsIndex = 0;
                if (cmbInventoryClass.SelectedIndex == 0)
                {
                    CDate = " between  @StartDT and  @EndDt  ";
                }
                else
                {
                    CDate = " between  @StartDT and  @EndDt  ";

                    ClsIndex = cmbInventoryClass.SelectedIndex - 1;
                    ClassValue = "AND  IV.Class =" + ClsIndex + " ";

                    CDate += ClassValue;
                }

                Int32 Act = 0;
                Int32 InAct = 0;

                // Active/Inactive index 0 adds nothing; index 1 adds AND  IV.Active = 1; index 2
                // computes 2−3 and 2−2 and adds AND  IV.Active IN  (-1 ,0).
                if (cmbActiveInactive.SelectedIndex == 0)
                {
                }
                else if (cmbActiveInactive.SelectedIndex == 1)
                {
                    Act = cmbActiveInactive.SelectedIndex;
                    ActiveInAct = "AND  IV.Active = " + Act + "";
                    CDate += ActiveInAct;
                }
                else if (cmbActiveInactive.SelectedIndex == 2)
                {
                    Act = cmbActiveInactive.SelectedIndex - 3;
                    InAct = cmbActiveInactive.SelectedIndex - 2;
                    ActiveInAct = "AND  IV.Active IN  (" + Act + " ," + InAct + ") ";
                    CDate += ActiveInAct;
                }
                #endregion

                #region SubQryValue
                // The Basic Selection index picks the extra filter: 1 filters by the CategoryID
                // value, 2 to 6 filter Group1 to Group5 by the sub-selection text, and 7 filters
                // one InventoryID taken from hidInven. Any other index leaves SubQryValue empty.
                if (cmbBasicSelection.SelectedIndex == 1)
                {
                    SubQryValue = " AND IV.CategoryID=@SubValue ";
                    SubValue = cmbSubSelection.SelectedItem.Value;
                }
                else if (cmbBasicSelection.SelectedIndex == 2)
                {
                    SubQryValue = " AND IV.Group1=@SubValue ";
                    SubValue = cmbSubSelection.SelectedItem.Text;
                }
                else if (cmbBasicSelection.SelectedIndex == 3)
                {
                    SubQryValue = " AND IV.Group2=@SubValue ";
                    SubValue = cmbSubSelection.SelectedItem.Text;
                }
                else if (cmbBasicSelection.SelectedIndex == 4)
                {
                    SubQryValue = " AND IV.Group3=@SubValue ";
                    SubValue = cmbSubSelection.SelectedItem.Text;
                }
                else if (cmbBasicSelection.SelectedIndex == 5)
                {
                    SubQryValue = " AND IV.Group4=@SubValue ";
                    SubValue = cmbSubSelection.SelectedItem.Text;
                }
                else if (cmbBasicSelection.SelectedIndex == 6)
                {
                    SubQryValue = " AND IV.Group5=@SubValue ";
                    SubValue = cmbSubSelection.SelectedItem.Text;
                }
                else if (cmbBasicSelection.SelectedIndex == 7)
                {
                    SubQryValue = " AND IV.InventoryID = @SubValue ";
                    SubValue = hidInven.Value;

                }
                #endregion

                #region Inventory Details
                #region GroupIndexzero

                // Each source below has two variants: index 0 runs without @SubValue, while any
                // other index appends SubQryValue and binds @SubValue. Keep both variants in step
                // when changing a query.
                if (cmbBasicSelection.SelectedIndex == 0)
                {

                    if (chkInventoryAdjust.Checked == true)
                    {
                        // Positive adjustments become stock in, with RefNo set to IN plus the
                        // trimmed note. BatchID comes from the cost-average row with the same
                        // inventory and the exact adjustment timestamp, so the inner join leaves
                        // out any adjustment without such a row.
                        Q2 = "SELECT A.InventoryID,IV.CategoryID,ic.BatchID,Barcode,IV.Description,DateAdjusted AS RefDate,'Inventory Adjustment' AS RefType,CONCAT('IN ',trim(A.Notes)) AS RefNo,  AdjustQuantity As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck   FROM  {0}.InventoryAdjust A Inner Join  {0}.Inventory IV On A.InventoryID=IV.InventoryID  INNER JOIN {0}.inventorycostaveragedetail ic    ON A.InventoryID = ic.InventoryID AND A.DateAdjusted = ic.StockDate   WHERE AdjustQuantity>0 and    (date(DateAdjusted) " + CDate + ")   Order By A.InventoryID  ";
                        Q2 = CQuery + Q2;
                        // string.Format fills {0} with the schema after CQuery is prefixed, so the
                        // INSERT target and the source tables share one schema.
                        Q2 = string.Format(Q2, BranchAlias);
                        MySqlParameter[] Q2params = {new MySqlParameter("@StartDT", StartDt),
                    new MySqlParameter("@EndDt", EndDt)                 
                    };
                        K2 = ObjMain.ExecuteQuery(Q2, Q2params);
                    }
                }
                else
                {
                    if (chkInventoryAdjust.Checked == true)
                    {
                        Q2 = "SELECT A.InventoryID,IV.CategoryID,ic.BatchID,Barcode,IV.Description,DateAdjusted AS RefDate,'Inventory Adjustment' AS RefType,CONCAT('IN ',trim(A.Notes)) AS RefNo,  AdjustQuantity As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck   FROM  {0}.InventoryAdjust A Inner Join  {0}.Inventory IV On A.InventoryID=IV.InventoryID   INNER JOIN {0}.inventorycostaveragedetail ic    ON A.InventoryID = ic.InventoryID AND A.DateAdjusted = ic.StockDate   WHERE AdjustQuantity>0  And   ( date(DateAdjusted) " + CDate + ")  " + SubQryValue + "   Order By A.InventoryID ";
                        Q2 = CQuery + Q2;
                        Q2 = string.Format(Q2, BranchAlias);
                        MySqlParameter[] Q2params = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt),
                            new MySqlParameter("@SubValue", SubValue)
                                };

                        K2 = ObjMain.ExecuteQuery(Q2, Q2params);
                    }
                }
                #endregion

                #region ReceiveStockIN Grp

                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkReceiveStock.Checked == true)
                    {

                        // Confirmed receipts (Confirmflag=1) add AcceptedQty as stock in. The
                        // filter is on TransferDate while RefDate comes from SendDateTime, and the
                        // readers of t1invmove filter again on RefDate.
                        Q3 = "  SELECT IV.InventoryID,IV.CategoryID, B.BatchID,IV.Barcode,IV.Description,date(SendDateTime) As RefDate,'Receive Stock IN' As RefType, TransferNo As RefNo, B.AcceptedQty AS StockInQty,  0.00 AS StockOutQty, 0 As StockCheck  FROM(({0}.receivestock A  INNER JOIN  {0}.receivestockdetailedcost B ON A.ReceiveID = B.ReceiveID and A.Confirmflag=1)  Inner Join {0}.Inventory IV  On B.InventoryID = IV.InventoryID)  WHERE DATE(A.TransferDate)   " + CDate + " ; ";
                        Q3 = CQuery + Q3;
                        Q3 = string.Format(Q3, BranchAlias);
                        MySqlParameter[] Q3params = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt)               
                                };
                        K3 = ObjMain.ExecuteQuery(Q3, Q3params);
                    }
                }
                else
                {
                    if (chkReceiveStock.Checked == true)
                    {
                        Q3 = "  SELECT IV.InventoryID,IV.CategoryID, B.BatchID,IV.Barcode,IV.Description,date(SendDateTime) As RefDate,'Receive Stock IN' As RefType, TransferNo As RefNo, B.AcceptedQty AS StockInQty,  0.00 AS StockOutQty, 0 As StockCheck  FROM(({0}.receivestock A INNER JOIN {0}.receivestockdetailedcost B ON A.ReceiveID = B.ReceiveID and A.Confirmflag=1)  Inner Join {0}.Inventory IV  On B.InventoryID = IV.InventoryID)  WHERE DATE(A.TransferDate)   " + CDate + " " + SubQryValue + " ; ";
                        Q3 = CQuery + Q3;
                        Q3 = string.Format(Q3, BranchAlias);
                        MySqlParameter[] Q3params = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt),
                            new MySqlParameter("@SubValue", SubValue)
                    };
                        K3 = ObjMain.ExecuteQuery(Q3, Q3params);
                    }
                }


                #endregion

                #region StockOut


                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkRetailSale.Checked == true)
                    {
                        // Completed sales (TransStatus 2, item status not 1) give stock out from
                        // transdetailcosting, labelled Retail Sales when SQty is positive and
                        // Exchange/Return otherwise. UNION ALL adds cancelled sales (TransStatus
                        // 5) as stock in from cost-average rows noted RSC. RefNo joins the two
                        // ids, so TransID 120 with TransNo A0045 gives 120(A0045).
                        Q6 = "SELECT I.InventoryID,I.CategoryID,C.Batchid as BatchID,I.BarCode,I.Description,A.TransDate As RefDate,  IF(C.SQty > 0, 'Retail Sales', 'Exchange/Return') As RefType,  Concat(A.TransID, '(', Trim(A.TransNo), ')') AS RefNo, 0.00 AS StockInQty, C.SQty As StockOutQty, 0 As StockCheck  FROM {0}.trans as A  inner join  {0}.Transdetail as B  ON A.Transid = B.Transid  INNER JOIN  {0}.transdetailcosting as C  ON C.Transid = A.Transid AND C.Itemid = B.Itemid  INNER JOIN  {0}.Inventory as I  on I.Inventoryid = C.Inventoryid  where  A.TransStatus = 2 and b.ItemStatus<>1 AND  date(A.Businessdate) " + CDate + "   UNION ALL SELECT I.InventoryID,I.CategoryID,iC.Batchid as BatchID,I.BarCode,I.Description,A.TransDate As RefDate,  IF(ic.inQty < 0, 'Cancel Transaction', 'Sales-Cancel') As RefType, Concat(A.TransID, '(', Trim(A.TransNo), ')') AS RefNo, iC.iNQty As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck  FROM {0}.trans as A  inner join  {0}.Transdetail as B  ON A.Transid = B.Transid  INNER JOIN  {0}.Inventory as I  on I.Barcode = B.Barcode  INNER JOIN  {0}.inventoryCostaveragedetail as ic on I.Inventoryid = ic.Inventoryid  where  A.TransStatus = 5 and b.ItemStatus<>1 AND ic.notes = 'RSC' AND  date(A.Businessdate) " + CDate + " ;";
                        Q6 = CQuery + Q6;
                        Q6 = string.Format(Q6, BranchAlias);
                        MySqlParameter[] Q6params = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt)                               
                    };
                        K6 = ObjMain.ExecuteQuery(Q6, Q6params);
                    }
                }

                else
                {
                    if (chkRetailSale.Checked == true)
                    {
                        Q6 = "SELECT I.InventoryID,I.CategoryID,C.Batchid as BatchID,I.BarCode,I.Description,A.TransDate As RefDate,  IF(C.SQty > 0, 'Retail Sales', 'Exchange/Return') As RefType,  Concat(A.TransID, '(', Trim(A.TransNo), ')') AS RefNo, 0.00 AS StockInQty, C.SQty As StockOutQty, 0 As StockCheck  FROM {0}.trans as A  inner join  {0}.Transdetail as B  ON A.Transid = B.Transid  INNER JOIN  {0}.transdetailcosting as C  ON C.Transid = A.Transid AND C.Itemid = B.Itemid  INNER JOIN  {0}.Inventory as I  on I.Inventoryid = C.Inventoryid  where  A.TransStatus = 2 and b.ItemStatus<>1 AND  date(A.Businessdate) " + CDate + "  " + SubQryValue + "  UNION ALL SELECT I.InventoryID,I.CategoryID,iC.Batchid as BatchID,I.BarCode,I.Description,A.TransDate As RefDate,  IF(ic.inQty < 0, 'Cancel Transaction', 'Sales-Cancel') As RefType, Concat(A.TransID, '(', Trim(A.TransNo), ')') AS RefNo, iC.iNQty As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck  FROM {0}.trans as A  inner join  {0}.Transdetail as B  ON A.Transid = B.Transid  INNER JOIN  {0}.Inventory as I  on I.Barcode = B.Barcode  INNER JOIN  {0}.inventoryCostaveragedetail as ic on I.Inventoryid = ic.Inventoryid  where  A.TransStatus = 5 and b.ItemStatus<>1 AND ic.notes = 'RSC' AND  date(A.Businessdate) " + CDate + " " + SubQryValue + " ;";
                        Q6 = CQuery + Q6;
                        Q6 = string.Format(Q6, BranchAlias);
                        MySqlParameter[] Q6params = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt),
                            new MySqlParameter("@SubValue", SubValue)
                    };
                        K6 = ObjMain.ExecuteQuery(Q6, Q6params);
                    }
                }

                #endregion

                #region ReturnStockIN

                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkReturnStock.Checked == true)
                    {
                        // Transfer returns are cost-average rows noted (TrR) Stock In; Abs makes
                        // the quantity positive, so −5 and 5 both record 5 in.
                        Q11 = "SELECT ic.InventoryID,IV.CategoryID,ic.BatchID,Barcode,IV.Description,ic.StockDate AS RefDate, 'Transfer Stock In(return)' AS RefType, CONCAT('', trim(ic.Notes)) AS RefNo, Abs(ic.inQty) AS StockInQty, 0.00 As StockOutQty, 0 As StockCheck  FROM  {0}.inventorycostaveragedetail ic  Inner Join {0}.Inventory IV On ic.InventoryID = IV.InventoryID  where ic.notes = '(TrR) Stock In'  And  date(ic.StockDate)   " + CDate + " Order By IV.InventoryID; ";
                        Q11 = CQuery + Q11;
                        Q11 = string.Format(Q11, BranchAlias);
                        MySqlParameter[] Q11params = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt)                 
                };
                        K11 = ObjMain.ExecuteQuery(Q11, Q11params);
                    }
                }
                else
                {
                    if (chkReturnStock.Checked == true)
                    {
                        Q11 = "SELECT ic.InventoryID,IV.CategoryID,ic.BatchID,Barcode,IV.Description,ic.StockDate AS RefDate, 'Transfer Stock In(return)' AS RefType, CONCAT('', trim(ic.Notes)) AS RefNo, Abs(ic.inQty) AS StockInQty, 0.00 As StockOutQty, 0 As StockCheck  FROM  {0}.inventorycostaveragedetail ic  Inner Join {0}.Inventory IV On ic.InventoryID = IV.InventoryID  where ic.notes = '(TrR) Stock In' And  date(ic.StockDate)   " + CDate + " " + SubQryValue + " Order By IV.InventoryID; ";
                        Q11 = CQuery + Q11;
                        Q11 = string.Format(Q11, BranchAlias);
                        MySqlParameter[] Q11params = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt),
                            new MySqlParameter("@SubValue", SubValue)
                                };
                        K11 = ObjMain.ExecuteQuery(Q11, Q11params);
                    }
                }

                #endregion

                #region IN Adj OUT

                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkInventoryAdjust.Checked == true)
                    {
                        // Negative adjustments, except those noted *STOCKCHECK*, become stock out,
                        // with Abs turning −4 into 4. The same chkInventoryAdjust box drives this
                        // query and the IN query above.
                        Q7 = " SELECT A.InventoryID,IV.CategoryID,ic.BatchID,Barcode,IV.Description,DateAdjusted AS RefDate, 'Inventory Adjustment' AS RefType,CONCAT('OUT ',trim(A.Notes)) AS RefNo, 0.00 AS StockInQty, Abs(AdjustQuantity) As StockOutQty, 0 As StockCheck   FROM {0}.InventoryAdjust A Inner Join {0}.Inventory IV On A.InventoryID=IV.InventoryID   INNER JOIN {0}.inventorycostaveragedetail ic  ON A.InventoryID = ic.InventoryID AND A.DateAdjusted = ic.StockDate  WHERE AdjustQuantity<0 And A.Notes<>'*STOCKCHECK*' And   (date(DateAdjusted) " + CDate + ")   Order By A.InventoryID ";
                        Q7 = CQuery + Q7;
                        Q7 = string.Format(Q7, BranchAlias);
                        MySqlParameter[] Q7params = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt)                 
                                 };
                        K7 = ObjMain.ExecuteQuery(Q7, Q7params);
                    }
                }
                else
                {
                    if (chkInventoryAdjust.Checked == true)
                    {
                        Q7 = " SELECT A.InventoryID,IV.CategoryID,ic.BatchID,Barcode,IV.Description,DateAdjusted AS RefDate, 'Inventory Adjustment' AS RefType,CONCAT('OUT ',trim(A.Notes)) AS RefNo, 0.00 AS StockInQty, Abs(AdjustQuantity) As StockOutQty, 0 As StockCheck   FROM {0}.InventoryAdjust A Inner Join {0}.Inventory IV On A.InventoryID=IV.InventoryID   INNER JOIN {0}.inventorycostaveragedetail ic  ON A.InventoryID = ic.InventoryID AND A.DateAdjusted = ic.StockDate  WHERE AdjustQuantity<0 And A.Notes<>'*STOCKCHECK*' And   (date(DateAdjusted) " + CDate + ")  " + SubQryValue + "  Order By A.InventoryID ";

                        Q7 = CQuery + Q7;
                        Q7 = string.Format(Q7, BranchAlias);
                        MySqlParameter[] Q7params = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt),
                            new MySqlParameter("@SubValue", SubValue)
                                 };
                        K7 = ObjMain.ExecuteQuery(Q7, Q7params);
                    }
                }
                #endregion

                #region Transfer OUT

                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkTransferStock.Checked == true)
                    {
                        // Sent, confirmed transfers give stock out of Qty minus rejectedqty, so 10
                        // sent with 2 rejected records 8.
                        Q8 = " SELECT IV.InventoryID,IV.CategoryID, B.BatchID,IV.Barcode,IV.Description,date(SendDateTime) As RefDate,'(Tr) Stock Out' As RefType,TransferNo As RefNo, 0.00 AS StockInQty,  (Qty - rejectedqty) As StockOutQty, 0 As StockCheck  FROM(({0}.TransferStock A INNER JOIN {0}.transferstockdetailedcost B ON A.TransferID = B.TransferID and A.confirmflag=1)  Inner Join {0}.Inventory IV  On B.InventoryID = IV.InventoryID)  Where A.SendFlag = 1 And   (DATE(A.TransferDate) " + CDate + ")   Order By B.InventoryID ";
                        Q8 = CQuery + Q8;
                        Q8 = string.Format(Q8, BranchAlias);
                        MySqlParameter[] Q8params = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt)                                        
                    };
                        K8 = ObjMain.ExecuteQuery(Q8, Q8params);
                    }
                }
                else
                {
                    if (chkTransferStock.Checked == true)
                    {
                        Q8 = " SELECT IV.InventoryID,IV.CategoryID, B.BatchID,IV.Barcode,IV.Description,date(SendDateTime) As RefDate,'(Tr) Stock Out' As RefType,TransferNo As RefNo, 0.00 AS StockInQty,  (Qty - rejectedqty) As StockOutQty, 0 As StockCheck  FROM(({0}.TransferStock A INNER JOIN {0}.transferstockdetailedcost B ON A.TransferID = B.TransferID and A.confirmflag=1)  Inner Join {0}.Inventory IV  On B.InventoryID = IV.InventoryID)  Where A.SendFlag = 1 And   ( DATE(A.TransferDate) " + CDate + ") " + SubQryValue + "   Order By B.InventoryID ";
                        Q8 = CQuery + Q8;
                        Q8 = string.Format(Q8, BranchAlias);
                        MySqlParameter[] Q8params = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt),
                            new MySqlParameter("@SubValue", SubValue)
                                    };
                        K8 = ObjMain.ExecuteQuery(Q8, Q8params);
                    }
                }
                #endregion

                #region PurchaseInvoice


                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkPurchaseInvoice.Checked == true)
                    {
                        // Purchase lines add packs times pack size plus LO and FOC, so 3 packs of
                        // 12 with 2 LO and 1 FOC record 39 in. BatchID is empty text, and
                        // PInvoiceDate is compared directly, without date().
                        Qrry = "SELECT B.InventoryID,IV.CategoryID,'' as BatchID,Barcode,IV.Description,A.PInvoiceDate As RefDate,'Purchase Invoice' AS RefType,A.PInvoiceNumber AS RefNo,(PackCapacity*PackQuantity)+LO+FOC As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck FROM (( {0}.PurchaseInvoice A INNER JOIN   {0}.PurchaseInvoiceDetail B ON A.InvoiceID = B.InvoiceID) Inner Join  {0}.Inventory IV ON B.InventoryID = IV.InventoryID) WHERE ( A.PInvoiceDate  " + CDate + ")  Order By B.InventoryID   ";

                        Qrry = CQuery + Qrry;
                        Qrry = string.Format(Qrry, BranchAlias);
                        MySqlParameter[] Qrryparams = {new MySqlParameter("@StartDT", StartDt),
                              new MySqlParameter("@EndDt", EndDt)        
                      };
                        K = ObjMain.ExecuteQuery(Qrry, Qrryparams);
                    }
                }
                else
                {
                    if (chkPurchaseInvoice.Checked == true)
                    {
                        Qrry = "SELECT B.InventoryID,IV.CategoryID,'' as BatchID,Barcode,IV.Description,A.PInvoiceDate As RefDate,'Purchase Invoice' AS RefType,A.PInvoiceNumber AS RefNo,(PackCapacity*PackQuantity)+LO+FOC As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck FROM (( {0}.PurchaseInvoice A INNER JOIN   {0}.PurchaseInvoiceDetail B ON A.InvoiceID = B.InvoiceID) Inner Join  {0}.Inventory IV ON B.InventoryID = IV.InventoryID) WHERE ( A.PInvoiceDate  " + CDate + ") " + SubQryValue + "  Order By B.InventoryID   ";

                        Qrry = CQuery + Qrry;
                        Qrry = string.Format(Qrry, BranchAlias);
                        MySqlParameter[] Qrryparams = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt),
                            new MySqlParameter("@SubValue", SubValue)
                        };
                        K = ObjMain.ExecuteQuery(Qrry, Qrryparams);
                    }
                }
                #endregion

                #region SalesInvoiceReturn

                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkSalesInvoiceReturn.Checked == true)
                    {
                        // Sales returns use the same quantity formula as purchases and are
                        // recorded as stock in.
                        Q4 = " SELECT B.InventoryID,IV.CategoryID,'' as BatchID,Barcode,IV.Description,A.SReturnDate As RefDate,'Sales Return' AS RefType,A.SReturnNumber AS RefNo,   (PackCapacity*PackQuantity)+LO+FOC As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck   FROM (({0}.SalesReturn A INNER JOIN {0}.SalesReturnDetail B   ON A.ReturnID = B.ReturnID) Inner Join {0}.Inventory IV   ON B.InventoryID = IV.InventoryID)   WHERE ( A.SReturnDate " + CDate + ")   Order By B.InventoryID ";
                        Q4 = CQuery + Q4;
                        Q4 = string.Format(Q4, BranchAlias);
                        MySqlParameter[] Q4params = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt)        
                                 };
                        K4 = ObjMain.ExecuteQuery(Q4, Q4params);
                    }
                }
                else
                {
                    if (chkSalesInvoiceReturn.Checked == true)
                    {
                        Q4 = " SELECT B.InventoryID,IV.CategoryID,'' as BatchID,Barcode,IV.Description,A.SReturnDate As RefDate,'Sales Return' AS RefType,A.SReturnNumber AS RefNo,   (PackCapacity*PackQuantity)+LO+FOC As StockInQty, 0.00 AS StockOutQty, 0 As StockCheck   FROM (({0}.SalesReturn A INNER JOIN {0}.SalesReturnDetail B   ON A.ReturnID = B.ReturnID) Inner Join {0}.Inventory IV   ON B.InventoryID = IV.InventoryID)   WHERE ( A.SReturnDate " + CDate + ") " + SubQryValue + "   Order By B.InventoryID ";
                        Q4 = CQuery + Q4;
                        Q4 = string.Format(Q4, BranchAlias);
                        MySqlParameter[] Q4params = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt),
                            new MySqlParameter("@SubValue", SubValue)
                                 };
                        K4 = ObjMain.ExecuteQuery(Q4, Q4params);
                    }
                }

                #endregion

                #region SalesInvoice

                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkSalesInvoice.Checked == true)
                    {
                        // Sales invoice lines record packs times pack size plus LooseQuantity and
                        // FreeOfCharge as stock out, so 2 packs of 6 with 1 loose and 0 free give
                        // 13.
                        Q5 = " SELECT B.InventoryId,IV.CategoryID,'' as BatchID,Barcode,IV.Description,sInvDt AS RefDate,'Sales Invoice' AS RefType,SInvoiceNo AS REfNo, 0.00 AS StockInQty,   (PackCapacity * PackQuantity) + LooseQuantity+FreeOfCharge As StockOutQty, 0 As StockCheck   FROM (({0}.SalesInvoice A INNER JOIN {0}.SalesInvoiceDetail B ON   A.InvoiceId = B.InvoiceId) Inner Join {0}.Inventory IV   ON B.InventoryID = IV.InventoryID)   Where (A.sInvDt " + CDate + ")   Order By B.InventoryId  ";
                        Q5 = CQuery + Q5;
                        Q5 = string.Format(Q5, BranchAlias);
                        MySqlParameter[] Q5params = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt)    
                            };
                        K5 = ObjMain.ExecuteQuery(Q5, Q5params);
                    }
                }
                else
                {
                    if (chkSalesInvoice.Checked == true)
                    {
                        Q5 = " SELECT B.InventoryId,IV.CategoryID,'' as BatchID,Barcode,IV.Description,sInvDt AS RefDate,'Sales Invoice' AS RefType,SInvoiceNo AS REfNo, 0.00 AS StockInQty,   (PackCapacity * PackQuantity) + LooseQuantity+FreeOfCharge As StockOutQty, 0 As StockCheck   FROM (({0}.SalesInvoice A INNER JOIN {0}.SalesInvoiceDetail B ON   A.InvoiceId = B.InvoiceId) Inner Join {0}.Inventory IV   ON B.InventoryID = IV.InventoryID)   Where (A.sInvDt " + CDate + ")  " + SubQryValue + "  Order By B.InventoryId  ";
                        Q5 = CQuery + Q5;
                        Q5 = string.Format(Q5, BranchAlias);
                        MySqlParameter[] Q5params = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt),
                            new MySqlParameter("@SubValue", SubValue)
                            };
                        K5 = ObjMain.ExecuteQuery(Q5, Q5params);
                    }
                }
                #endregion

                #region PurchaseInvoiceReturn


                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkPurchaseInvoiceReturn.Checked == true)
                    {
                        // Purchase returns use the purchase formula and are recorded as stock out.
                        Q9 = " SELECT B.InventoryID,IV.CategoryID,'' as BatchID,Barcode,IV.Description,A.PReturnDate As RefDate,'Purchase Return' AS RefType,A.PReturnNumber AS RefNo,   0.00 As StockInQty, (PackCapacity*PackQuantity)+LO+FOC AS StockOutQty, 0 As StockCheck   FROM (({0}.PurchaseReturn A INNER JOIN {0}.PurchaseReturnDetail B   ON A.ReturnID = B.ReturnID) Inner Join  {0}.Inventory IV   ON B.InventoryID = IV.InventoryID)   WHERE ( A.PReturnDate " + CDate + ")    Order By B.InventoryID  ";
                        Q9 = CQuery + Q9;
                        Q9 = string.Format(Q9, BranchAlias);
                        MySqlParameter[] Q9params = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt)               
                                 };
                        K9 = ObjMain.ExecuteQuery(Q9, Q9params);
                    }
                }
                else
                {
                    if (chkPurchaseInvoiceReturn.Checked == true)
                    {
                        Q9 = " SELECT B.InventoryID,IV.CategoryID,'' as BatchID,Barcode,IV.Description,A.PReturnDate As RefDate,'Purchase Return' AS RefType,A.PReturnNumber AS RefNo,   0.00 As StockInQty, (PackCapacity*PackQuantity)+LO+FOC AS StockOutQty, 0 As StockCheck   FROM (({0}.PurchaseReturn A INNER JOIN {0}.PurchaseReturnDetail B   ON A.ReturnID = B.ReturnID) Inner Join  {0}.Inventory IV   ON B.InventoryID = IV.InventoryID)   WHERE ( A.PReturnDate " + CDate + ") " + SubQryValue + "  Order By B.InventoryID  ";
                        Q9 = CQuery + Q9;
                        Q9 = string.Format(Q9, BranchAlias);
                        MySqlParameter[] Q9params = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt),
                            new MySqlParameter("@SubValue", SubValue)
                                 };
                        K9 = ObjMain.ExecuteQuery(Q9, Q9params);
                    }
                }
                #endregion

                #region StockCheck
                if (cmbBasicSelection.SelectedIndex == 0)
                {
                    if (chkStockCheck.Checked == true)
                    {
                        // Confirmed stock checks put CheckedQty in the StockCheck column with both
                        // movement columns at zero, so these rows change only the StockCheck sums.
                        Q10 = " SELECT B.InventoryID,IV.CategoryID,'' as BatchID,Barcode,IV.Description,A.TransDate As RefDate,'Stock Check' AS RefType,A.StockCheckNo AS RefNo,  0.00 As StockInQty, 0.00 AS StockOutQty,CheckedQty AS Stockcheck   FROM (({0}.StockCheckMaster A INNER JOIN {0}.StockCheckDetail B   ON A.StockCheckId = B.StockCheckId) Inner Join {0}.Inventory IV   ON B.InventoryID = IV.InventoryID)   WHERE ( Confirmed=True And A.TransDate " + CDate + ")  Order By B.InventoryID ";
                        Q10 = CQuery + Q10;
                        Q10 = string.Format(Q10, BranchAlias);
                        MySqlParameter[] Q10params = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt)  
                            };
                        K10 = ObjMain.ExecuteQuery(Q10, Q10params);
                    }
                }
                else
                {
                    if (chkStockCheck.Checked == true)
                    {
                        Q10 = " SELECT B.InventoryID,IV.CategoryID,'' as BatchID,Barcode,IV.Description,A.TransDate As RefDate,'Stock Check' AS RefType,A.StockCheckNo AS RefNo,  0.00 As StockInQty, 0.00 AS StockOutQty,CheckedQty AS Stockcheck   FROM (({0}.StockCheckMaster A INNER JOIN {0}.StockCheckDetail B   ON A.StockCheckId = B.StockCheckId) Inner Join {0}.Inventory IV   ON B.InventoryID = IV.InventoryID)   WHERE ( Confirmed=True And A.TransDate " + CDate + ") " + SubQryValue + "   Order By B.InventoryID ";
                        Q10 = CQuery + Q10;
                        Q10 = string.Format(Q10, BranchAlias);
                        MySqlParameter[] Q10params = {new MySqlParameter("@StartDT", StartDt),
                            new MySqlParameter("@EndDt", EndDt),
                            new MySqlParameter("@SubValue", SubValue)
                            };
                        K10 = ObjMain.ExecuteQuery(Q10, Q10params);
                    }
                }
                #endregion

                #endregion

                #endregion
            }
            catch (Exception ex)
            {
                // Any failing step ends the run here and the exception goes to the caller; rows
                // already inserted by earlier calls are not removed.
                throw ex;
            }
        }

        #endregion      

        #region btnSaveReportClick
        /// <summary>
        /// Runs the report in the order it needs: rebuild the ledger, bind the category summary
        /// from it, then fetch transaction costing for the same schema. BranchAlias, set by the
        /// first two calls, is what the costing call uses.
        /// </summary>
        protected void btnSaveReport_Click(object sender, EventArgs e)
        {
            GetConsilidatedRPT();
            LoadStockMovement();
            // The costing table goes into session as JSON and is also passed, with both dates, to
            // the client loadData function; JavaScriptStringEncode escapes quotes so the JSON fits
            // inside the single-quoted script argument.
            Session["tdc"] = Newtonsoft.Json.JsonConvert.SerializeObject(dtTransdetailCosting = ObjSel.TransDetailCosting(BranchAlias));
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Script", " loadData('" + HttpUtility.JavaScriptStringEncode(txtStartDt.Text) + "','" + HttpUtility.JavaScriptStringEncode(txtEndDt.Text) + "','" + HttpUtility.JavaScriptStringEncode(Session["tdc"].ToString().Trim()) + "');", true);
        }
        #endregion

        #region LoadCheckBox
        /// <summary>
        /// Ticks all eleven source checkboxes.
        /// </summary>
        public void LoadCheckBox()
        {
            chkPurchaseInvoice.Checked = true;
            chkSalesInvoice.Checked = true;
            chkInventoryAdjust.Checked = true;
            chkRetailSale.Checked = true;
            chkReceiveStock.Checked = true;
            chk2InventoryadjustOut.Checked = true;
            chkSalesInvoiceReturn.Checked = true;
            chkTransferStock.Checked = true;
            chkStockCheck.Checked = true;
            chkPurchaseInvoiceReturn.Checked = true;
            chkReturnStock.Checked = true;
        }

        #endregion

        #region ResetCheckBox
        /// <summary>
        /// Clears the same eleven checkboxes.
        /// </summary>
        public void ResetCheckBox()
        {
            chkPurchaseInvoice.Checked = false;
            chkSalesInvoice.Checked = false;
            chkInventoryAdjust.Checked = false;
            chkRetailSale.Checked = false;
            chkReceiveStock.Checked = false;
            chk2InventoryadjustOut.Checked = false;
            chkSalesInvoiceReturn.Checked = false;

            chkTransferStock.Checked = false;
            chkStockCheck.Checked = false;
            chkPurchaseInvoiceReturn.Checked = false;
            chkReturnStock.Checked = false;
        }
        #endregion

        /// <summary>
        /// Clears all source boxes, then ticks all of them only when the texts of the selected
        /// items, joined together, equal exactly All. Selecting All together with another item
        /// gives a longer string, so every box stays cleared.
        /// </summary>
        protected void CheckBoxList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ResetCheckBox();
            for (int i = 0; i < CheckBoxList1.Items.Count; i++)
            {
                if (CheckBoxList1.Items[i].Selected)
                {
                    // STR starts as null; appending to null in C# yields just the appended text.
                    STR += CheckBoxList1.Items[i].Text;
                }
            }

            if (STR == "All")
            {
                LoadCheckBox();
            }
        }

        /// <summary>
        /// Binds the top grid with one row per category from t1invmove within the date range,
        /// holding the sums of in, out and check quantities. Binding raises
        /// grdStockMoment_RowDataBound for each row, which fills that row's nested detail grid.
        /// </summary>
        public void LoadStockMovement()
        {
            String StartDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
            String EndDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());
            // A hidden combo means a single-branch user, so the session schema is used; otherwise
            // HQ maps to the session schema and other branches to their real schema name.
            if (cmbBranches.Visible != true)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else if (cmbBranches.Visible == true)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
            }



            // Rows count only when date(refdate) falls inside the range, so a ledger row whose
            // RefDate lies outside it is not summed even if its source matched on another date
            // column.
            String Qry = "SElect  C.CategoryName ,T.Barcode,  C.categoryid , sum(T.StockInQty) as StockInQty , Sum(T.StockOutQty) as StockOutQty,sum(T.StockCheck) as StockCheck  from {0}.t1invmove as T   inner join {0}.inventory  as i    On T.inventoryid=i.inventoryid inner join {0}.inventorycategories as C on T.Categoryid=C.Categoryid     where date(refdate) Between @StartDT  and @EndDt     group by C.categoryid ;";
            Qry = string.Format(Qry, BranchAlias);
            MySqlParameter[] parms = {new MySqlParameter("@StartDT", StartDt),
            new MySqlParameter("@EndDt", EndDt)    
            }; ;
            DTResult = ObjMain.NewGetData_DT(Qry, parms);
            grdStockMoment.DataSource = DTResult;
            grdStockMoment.DataBind();

        }

        /// <summary>
        /// Binds the top grid with every row of the view for the given schema, ordered by category
        /// and then date, with no further date filter.
        /// </summary>
        public void LoadStockMovement4Excel(string BranchName)
        {

            string Qry = "SELECT * FROM  {0}.common_stkmovement   order by categoryid,RefDate ;";
            Qry = string.Format(Qry, BranchName);
            DTResult = ObjMain.GetData_DT(Qry);
            grdStockMoment.DataSource = DTResult;
            grdStockMoment.DataBind();
        }

        /// <summary>
        /// An empty body skips the base check that throws when a control renders outside a server
        /// form, which the RenderControl calls in btnExcel_Click rely on.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
            // required for export of gridview to excel
        }

        /// <summary>
        /// Exports the last generated ledger as an HTML table served as an .xls file. Users without
        /// download rights get an alert instead, and nothing is exported while the placeholder
        /// branch is selected.
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
        {
            if (Session["Isdowld_Acess"].ToString() == "N")
            {
                Page page = HttpContext.Current.Handler as Page;
                string err_msg = "No Access To download";
                ScriptManager.RegisterStartupScript(page, page.GetType(), "err_msg", "alert('" + err_msg + "');", true);
            }
            else
            {
                // Index 0 is the Select Branch placeholder; this test applies whether or not the
                // combo is visible.
                if (cmbBranches.SelectedIndex != 0)
                {
                    MySqlConnection rds = new MySqlConnection(ConStr_Rds);
                    rds.Open();
                    rds.Close();

                    // With the combo visible, the export is built from the view with per-item
                    // subtotal rows; with it hidden, the page grid is exported instead.
                    if (cmbBranches.Visible == true)
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        if (BranchFullName == "HQ")
                        {
                            BranchAlias = Session["Branch_HQ"].ToString();
                        }
                        else
                        {
                            BranchFullName = cmbBranches.SelectedItem.Text;
                            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                            BranchAlias = Cmb_BranchName;
                        }


                        string currentCountQry;
                        currentCountQry = System.Configuration.ConfigurationManager.AppSettings["UserRecord"];
                        string pageEnd;
                        pageEnd = System.Configuration.ConfigurationManager.AppSettings["PageNumber"];
                        // Convert.ToInt32 parses the UserRecord setting here, so a non-numeric
                        // value throws before any export.
                        int UpperLimit = Convert.ToInt32(currentCountQry);
                        int pageStart = 0;

                        string path = Server.MapPath("StockMovement");

                        DataTable dt = new DataTable();

                        StringWriter sw = new StringWriter();
                        HtmlTextWriter hw = new HtmlTextWriter(sw);

                        DataTable dtFiltered = new DataTable();

                        // Detail rows come from the view ordered by category, inventory name and
                        // date, so the rows of one inventory item sit together for the subtotal
                        // pass.
                        string qry = "SELECT Barcode,InventoryName,Description,RefDate as TransactionDate,RefType as Type , RefNo as ReceiptNo , StockInQty, StockOutQty, StockCheck   FROM  {0}.common_stkmovement   order by categoryid,InventoryName,Refdate ;";
                        qry = string.Format(qry, BranchAlias);
                        dtFiltered = ObjMain.GetData_DT(qry);

                        decimal subSIN, subOUT, subCheck;
                        subSIN = 0;
                        subOUT = 0;
                        subCheck = 0;



                        // Inserts a blank subtotal row in front of the first row of each new
                        // inventory name (compared case-insensitively), carrying the sums of the
                        // rows above it. Rows.Count is re-read on each pass, so inserted rows
                        // extend the loop. For example, A(in 5), A(in 3), B(in 2) becomes A, A,
                        // subtotal 8, B, and the closing row added after the loop carries subtotal
                        // 2.
                        for (int i = 0; i <= dtFiltered.Rows.Count - 1; i++)
                        {
                            if (i > 0)
                            {
                                if (dtFiltered.Rows[i]["InventoryName"].ToString().ToLower() != dtFiltered.Rows[i - 1]["InventoryName"].ToString().ToLower())
                                {
                                    dtFiltered.Rows.InsertAt(dtFiltered.NewRow(), i);

                                    dtFiltered.Rows[i]["StockInQty"] = subSIN;
                                    subSIN = 0;
                                    dtFiltered.Rows[i]["StockOutQty"] = subOUT;
                                    subOUT = 0;
                                    dtFiltered.Rows[i]["StockCheck"] = subCheck;
                                    subCheck = 0;

                                    // Steps past the inserted row, so the sums below add the data
                                    // row that moved down by one, which starts the new item's
                                    // totals.
                                    i++;
                                }
                            }

                            // Accumulates the current item's totals; they reset only when a
                            // subtotal row is written.
                            subSIN = subSIN + Convert.ToDecimal(dtFiltered.Rows[i]["StockInQty"]);
                            subOUT = subOUT + Convert.ToDecimal(dtFiltered.Rows[i]["StockOutQty"]);
                            subCheck = subCheck + Convert.ToDecimal(dtFiltered.Rows[i]["StockCheck"]);

                        }
                        // The last item's totals go into a row appended at the end; with no data
                        // rows this still adds one row of zeros.
                        dtFiltered.Rows.Add(dtFiltered.NewRow());
                        dtFiltered.Rows[dtFiltered.Rows.Count - 1]["StockInQty"] = subSIN;
                        dtFiltered.Rows[dtFiltered.Rows.Count - 1]["StockOutQty"] = subOUT;
                        dtFiltered.Rows[dtFiltered.Rows.Count - 1]["StockCheck"] = subCheck;

                        GridView gv = new GridView();

                        // Paging is off so the whole table renders in one piece.
                        gv.ShowFooter = true;
                        gv.AllowPaging = false;
                        gv.DataSource = dtFiltered;
                        gv.DataBind();



                        // Replaces any buffered page output with the file download, named
                        // StockMovement.xls and sent with the Excel MIME type, so the browser
                        // offers the HTML as a spreadsheet.
                        Response.Clear();
                        Response.Buffer = true;
                        Response.AddHeader("content-disposition","attachment;filename=StockMovement.xls");
                        Response.Charset = "";
                        Response.ContentType = "application/vnd.ms-excel";
                        
                        StringWriter stw = new StringWriter();
                        HtmlTextWriter htextw = new HtmlTextWriter(stw);

                        for (int rowIndex = 0; rowIndex < gv.Rows.Count; rowIndex++)
                        {
                            // Each row gets the textmode class, and the style written below sets
                            // mso-number-format to text for every TD, so Excel keeps values such
                            // as barcodes with leading zeros exactly as written.
                            gv.Rows[rowIndex].Attributes.Add("class", "textmode");                            
                        }



                        gv.RenderControl(htextw);
                        string style = @"<style> TD { mso-number-format:\@;  } </style>";
                        Response.Write(style);
                        Response.Output.Write(stw.ToString());
                        Response.Flush();
                        // Response.End stops the request once the file is written, so no page
                        // markup follows it.
                        Response.End();
                    }
                    else
                    {
                        // Hidden-combo case: exports the on-page grid, re-bound from the view of
                        // the session's HQ schema, under the name StockMovementReport.xls.
                        Response.Clear();
                        Response.Buffer = true;
                        Response.AddHeader("content-disposition","attachment;filename=StockMovementReport.xls");
                        Response.Charset = "";
                        Response.ContentType = "application/vnd.ms-excel";

                        using (StringWriter sw = new StringWriter())
                        {
                            HtmlTextWriter hw = new HtmlTextWriter(sw);

                            //Change the Header Row back to white color


                            grdStockMoment.AllowPaging = false;
                            LoadStockMovement4Excel(Session["Branch_HQ"].ToString());                           

                            // The exported cells keep the grid's colours. Even row indexes take
                            // the alternating style's colour and odd ones the normal row colour,
                            // and each cell gets the textmode class used by the style below.
                            grdStockMoment.HeaderRow.BackColor = Color.White;

                            foreach (TableCell cell in grdStockMoment.HeaderRow.Cells)
                            {
                                cell.BackColor = grdStockMoment.HeaderStyle.BackColor;
                            }
                            foreach (GridViewRow row in grdStockMoment.Rows)
                            {
                                row.BackColor = Color.White;
                                foreach (TableCell cell in row.Cells)
                                {
                                    if (row.RowIndex % 2 == 0)
                                    {
                                        cell.BackColor = grdStockMoment.AlternatingRowStyle.BackColor;
                                    }
                                    else
                                    {
                                        cell.BackColor = grdStockMoment.RowStyle.BackColor;
                                    }
                                    cell.CssClass = "textmode";
                                }
                            }




                            // The nested grids were filled during LoadStockMovement4Excel's
                            // DataBind, so their markup is part of this output.
                            grdStockMoment.RenderControl(hw);

                            //style to format numbers to string
                            string style = @"<style> .textmode { mso-number-format:\@; } </style>";
                            Response.Write(style);
                            Response.Output.Write(sw.ToString());
                            Response.Flush();
                            Response.End();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// For each category row of the top grid, queries t1invmove for that category within the
        /// date range, summed per barcode, and binds the nested grdDetails grid in that row. Header
        /// and footer rows skip the query.
        /// </summary>
        protected void grdStockMoment_RowDataBound(object sender, GridViewRowEventArgs e)
        {

            try
            {
                // Resolves the schema for the query below; on the hidden-combo path it sets
                // cd_BranchAlias, so BranchAlias keeps the value set before binding by
                // LoadStockMovement or its caller.
                if (cmbBranches.Visible == true)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    if (BranchFullName == "HQ")
                    {
                        BranchAlias = Session["Branch_HQ"].ToString();
                    }
                    else
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                        BranchAlias = Cmb_BranchName;
                    }
                }
                else
                {
                    cd_BranchAlias = Session["Branch_HQ"].ToString();
                }

                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    String StartDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
                    String EndDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());
                    GridView grdDetails = (GridView)e.Row.FindControl("grdDetails");

                    // CategoryID is read from the bound DataRowView, so the grid must be bound to
                    // a table with that column, as both LoadStockMovement and
                    // LoadStockMovement4Excel do.
                    String catID = ((DataRowView)e.Row.DataItem)["CategoryID"].ToString().Trim();

                    // Groups by barcode, so each nested row sums one item's movements; RefDate,
                    // RefType and RefNo come from one of that group's rows.
                    string Qry = "Select    T.InventoryID, i.InventoryName ,C.CategoryName, T.Categoryid,T.Barcode,T.RefDate, T.RefType, T.RefNo,    sum(T.StockInQty) as StockInQty,  sum(T.StockOutQty) as StockOutQty,sum(T.StockCheck) as StockCheck  from {0}.t1invmove as T   inner join {0}.inventory  as i  On T.inventoryid=i.inventoryid inner join {0}.inventorycategories as C on T.Categoryid=C.Categoryid  where  date(refdate) Between  @D1 and @D2   and  T.categoryid=@categoryid   group by i.Barcode ";
                    Qry = string.Format(Qry, BranchAlias);
                    MySqlParameter[] parms = {new MySqlParameter("@D1", StartDt),
            new MySqlParameter("@D2", EndDt),   
            new MySqlParameter("@categoryid", catID) 
            };
                    DtK = ObjMain.NewGetData_DT(Qry, parms);
                    grdDetails.DataSource = DtK;
                    grdDetails.DataBind();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and binding continues, leaving that row's nested grid unbound.
                ObjLog.Write(ex);
            }
        }

        /// <summary>
        /// Third level: for each barcode row of a nested grid, loads the raw ledger rows for that
        /// barcode within the date range into the grdTransDetails grid inside it.
        /// </summary>
        protected void grdDetails_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            String StartDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtStartDt.Text.Trim());
            String EndDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtEndDt.Text.Trim());
            try
            {
                if (cmbBranches.Visible == true)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    if (BranchFullName == "HQ")
                    {
                        BranchAlias = Session["Branch_HQ"].ToString();
                    }
                    else
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                        BranchAlias = Cmb_BranchName;
                    }
                }
                else
                {
                    // A hidden combo means a single-branch user, whose schema is Session
                    // Branch_HQ.
                    BranchAlias = Session["Branch_HQ"].ToString();
                }

                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    GridView grdTransDetails = (GridView)e.Row.FindControl("grdTransDetails");
                    string Barcode = ((DataRowView)e.Row.DataItem)["Barcode"].ToString().Trim();

                    string Qry = "Select * from {0}.t1invmove where date(refdate) between  @D1 and @D2 and  Barcode=@Barcode ;";
                    Qry = string.Format(Qry, BranchAlias);
                    MySqlParameter[] parms = {new MySqlParameter("@D1", StartDt),
            new MySqlParameter("@D2", EndDt),   
            new MySqlParameter("@Barcode", Barcode) 
            };
                    DtK = ObjMain.NewGetData_DT(Qry, parms);
                    grdTransDetails.DataSource = DtK;
                    grdTransDetails.DataBind();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and binding continues, leaving that row's transaction grid
                // unbound.
                ObjLog.Write(ex);
            }
        }


        protected void OnRowDataBoundChild(object sender, GridViewRowEventArgs e)
        {

        }

    }
}
