/*
 * Runs a stock-check page where a user picks a branch database, scans barcodes to build a list of
 * counted quantities against on-hand stock, saves that list as a stock-check master with detail
 * rows, and later confirms or voids it. Page_Load and ActiveCall use session flags, page rights
 * and the licence flag to decide which branch applies and whether the user may stay, and
 * UPDATEBRANCH stores the chosen branch alias so the next visit reopens it. Unsaved rows live in
 * Session["DtStchkDetail"] between postbacks, and rows added in memory carry StockCheckDetailId 0
 * until they are saved. Branch-level queries insert the branch alias as the database name through
 * string.Format, so each handler first resolves BranchAlias from the combo box or from
 * Session["Branch_HQ"]. Confirming recomputes differences against live stock and posts the
 * adjustments and the confirmed flag in one transaction.
 */
using CLS_BL;
using CLS_DL;
using CLS_PL;
using System;
using System.Data;
using System.Management.Instrumentation;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.Security.Application;
using MySql.Data.MySqlClient;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Encoder = Microsoft.Security.Application.Encoder;

namespace MILALIX
{
    public partial class InventoryStockCollector : System.Web.UI.Page
    {
        #region DECLARATION
        /// <summary>
        /// Helpers used throughout. ObjSel and ObjUserBL supply branch names, prefixes, rights and
        /// stock-check lookups, ObjMain runs the parameterised MySQL statements, and ObjCloudMain
        /// runs the branch list query built in LoadBranchesOnID.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();

        /// <summary>
        /// K, L and S receive the affected-row counts returned by writes; only L is tested, in
        /// InsertCheckList, where it picks the success or failure message.
        /// </summary>
        int K = 0, L = 0, S = 0;
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        /// <summary>
        /// btnConfirm_Click opens its transaction on ConStr_Rds. If the ConRDS entry is missing,
        /// the indexer returns null and this initialiser throws while the page object is built.
        /// </summary>
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;

        /// <summary>
        /// Both stamps are taken when the page object is created, so every row written in one
        /// request shares the same time. InsertCheckList stores the date-only form as TransDate and
        /// the full form as FromDate and ToDate.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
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
        
       
        /// <summary>
        /// ASP.NET builds a new page object for each request, so these fields last for one request
        /// only. Values that must survive a postback are kept in Session or in control state
        /// instead.
        /// </summary>
        string UserId = string.Empty, UserName = string.Empty, PortalTypeId = string.Empty, cd_Id = string.Empty, Datapath = string.Empty, cd_BranchAlias = string.Empty, 
            IsMultiBranch = string.Empty, IsSuperAdmin = string.Empty,ActiveCallvalue=string.Empty;
        string Curr_BranchFullName = string.Empty, ISHQ = string.Empty, InAdjId = string.Empty, JBarcode = string.Empty, JQty = string.Empty, JFlagValue = string.Empty,
               JinventoryNane = string.Empty, Jinven_Description = string.Empty;
        decimal jUnitCost, NAdjqty, PQOH, QOH;
        string ChkAdjTal = string.Empty;
        DataTable DtInventoryList = new DataTable();
        DataTable DtCategoryList = new DataTable();
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;
        string PID = string.Empty;
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty; string RPortalid = string.Empty;
        string
           Useridvalue = string.Empty, QueryCurr_Select = string.Empty,
           L_MaxUserCnt = string.Empty, L_StockCollector = string.Empty, Branchidval = string.Empty;
        string BranchFullName = string.Empty, Cmb_BranchName = string.Empty;
        string HQ = string.Empty, Cm_id = string.Empty;
        private string JSno = string.Empty;
        private string JInvenID = string.Empty;
        private string BranchAlias = string.Empty;
        private string StockChkNo = string.Empty;
        private string StockChkNoNew = string.Empty;
        private string BranchPrefix = string.Empty;
        private int IUpdateSTCDetails;
        private int IUpdateSTCVoid;
        private int IDeleteSTCItem;
        private DateTime MonthstartDt;
        /// <summary>
        /// DtStchkMaster holds the pending master record kept in Session["DtStchkMaster"],
        /// DtStchkDetail holds the unsaved detail rows kept in Session["DtStchkDetail"], and
        /// DtTempStchkDetail holds the rows StoreGVDatatoDT rebuilds from the grid.
        /// </summary>
        private DataTable DtStchkMaster = new DataTable();
        private DataTable DtStchkDetail = new DataTable();
        private DataTable DtStchkDetailExist = new DataTable();
        private string RInventoryId = string.Empty;
        private string Unitcost = string.Empty;
        private string sStockChkID = string.Empty;
        private string TBarcode = string.Empty;
        private string TStockCheckId = string.Empty;
        private string TStockCheckDetailId = string.Empty;
        private string TStockCheckNO = string.Empty;
        private string TInventoryid = string.Empty;
        private string TOldQty = string.Empty;
        private string TCheckQty = string.Empty;
        private string TUnitCost = string.Empty;
        private string TChkUnitCost = string.Empty;
        private DataTable DJ1 = new DataTable();
        private DataTable DJ2 = new DataTable();
        private DataTable DtTempStchkDetail = new DataTable();
        private string RBranchid = string.Empty;
        private string Branchid = string.Empty;
        private string ReadHQ = string.Empty;
        #endregion
        #region PAGE EVENTS
        /// <summary>
        /// Takes one of four paths from the session flags, tested in this order: super admin with
        /// several branches, super admin, several branches, then a portal-typed or non-admin user
        /// without several branches. The first three show the branch combo and leave rights and
        /// licence checks to ActiveCall on the first load. The last hides the combo, works on
        /// Session["Branch_HQ"], and reads rights and checks the licence on every request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with only a URL ends the response, so nothing below runs for a
            // visitor without UserName in session.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

           

            // Both date boxes default to today on the first load, so the check list below starts
            // with today's checks. The id and number boxes are read-only because ViewSTCDetails
            // fills them when a check is opened.
            if (!IsPostBack)
            {
                txtStartDt.Text = DateTime.Now.ToString("yyyy-MM-dd");
                txtEndDt.Text = DateTime.Now.ToString("yyyy-MM-dd");

                txtSTCNo.Enabled = false;
                txtSTCID.Enabled = false;

                txtSTCID.CssClass = "form-control";
                txtSTCNo.CssClass = "form-control";
                                
            }
            // Runs on every request before any event handler. Save, Void and Confirm are usable
            // only once a check number exists, either a new one shown in lblStockCheckNo or an
            // opened one in txtSTCNo. Handlers that run later in the request can change these
            // states again.
            if (lblStockCheckNo.Text != "" || txtSTCNo.Text != "")
            {

                btnCheckListSave.Enabled = true;
                btnVoid.Enabled = true;
                btnConfirm.Enabled = true;
            }
            else
            {
                btnCheckListSave.Enabled = false;
                btnVoid.Enabled = false;
                btnConfirm.Enabled = false;
            }

            // PID selects this page's row in the page-rights lookups GetPageRightsDetailsPid and
            // GetPageRightsDetailsPIDNew.
            PID = "22";

            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
               
                if (!IsPostBack)
                {

                    LoadBranchesOnID();

                    // Reads the branch alias the user last chose, which UPDATEBRANCH stores in
                    // usermaster.ActiveValue. ActiveCall repeats this read and falls back to HQ or
                    // the first branch when the value is empty.
                    string ToQ = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
                    MySqlParameter[] parameterUser = {
                        new MySqlParameter("@Userid", Session["UserId"].ToString())
                    };
                    ActiveCallvalue = ObjMain.NewExecuteScalar(ToQ, parameterUser);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        this.ActiveCall();

                        // Once ActiveCall has selected the stored branch in the combo, the
                        // branch's full name is mapped back to the alias that names its database,
                        // and that database's checks for the date range are listed.
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                        BranchAlias = Cmb_BranchName;
                        loadChecklist(BranchAlias, Encoder.HtmlEncode(txtStartDt.Text), Encoder.HtmlEncode(txtEndDt.Text));
                    }


                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {

                    LoadBranchesOnID();
                    this.ActiveCall();
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                    loadChecklist(BranchAlias, Encoder.HtmlEncode(txtStartDt.Text), Encoder.HtmlEncode(txtEndDt.Text));
                   
                }

            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {

                    LoadBranchesOnID();
                    this.ActiveCall();
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                    loadChecklist(BranchAlias, txtStartDt.Text, txtEndDt.Text);
                }
            }

            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {

                // Users on this path never see the combo. Handlers test cmbBranches.Visible and,
                // when it is false, take Session["Branch_HQ"] as the database.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
              
                // The company id, its HQ database and the branch's full name are resolved only to
                // build the label shown beside the page title.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
               
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());

                this.lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                this.lblBranchAliasName.Text = "&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";


                cd_BranchAlias = Session["Branch_HQ"].ToString();

                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();


                // Rights are read per user and page. The four flags are copied into session
                // because the checks below and the later handlers read them from there.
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
                // A licence without the stock collector flag, or page access N, sends the user to
                // DeniedPage. Session["L_StockCollector"] and Session["Page_Acess"] must already
                // exist, because ToString on a missing entry throws.
                if (Session["L_StockCollector"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {

                    if (!IsPostBack)
                    {

                        // Response.Write emits the alert ahead of the page markup. No control is
                        // disabled because of the download flag.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {


                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");

                        }

                        // Write access N disables every button that changes a check. In both
                        // branches the session's branch database becomes the one used below.
                        if (Session["Write_Acess"].ToString() == "N")
                        {
                            btnAddToCheckList.Enabled = false;
                            btnCheckListSave.Enabled = false;
                            btnClearSess.Enabled = false;
                            btnConfirm.Enabled = false;
                            btnVoid.Enabled = false;
                            BranchAlias = Session["Branch_HQ"].ToString();

                        }
                        else
                        {

                            btnAddToCheckList.Enabled = true;
                            btnCheckListSave.Enabled = true;
                            btnClearSess.Enabled = true;
                            btnConfirm.Enabled = true;
                            btnVoid.Enabled = true;
                            BranchAlias = Session["Branch_HQ"].ToString();
                        }

                        // The combo was hidden above, so this test holds on this path. The
                        // branch's checks are listed and, when a working list exists in session,
                        // it is shown again in the detail grid.
                        if (!cmbBranches.Visible)
                        {
                            BranchAlias = Session["Branch_HQ"].ToString();
                            loadChecklist(BranchAlias, txtStartDt.Text, txtEndDt.Text);
                            if (lblStockCheckNo.Text != "" || txtSTCNo.Text != "")
                            {

                                btnCheckListSave.Enabled = true;
                                btnVoid.Enabled = true;
                                btnConfirm.Enabled = true;
                            }
                            else
                            {
                                btnCheckListSave.Enabled = false;
                                btnVoid.Enabled = false;
                                btnConfirm.Enabled = false;
                            }

                            if (Session["DtStchkDetail"] != null)
                            {
                                loadChecklist(BranchAlias, Encoder.HtmlEncode(txtStartDt.Text), Encoder.HtmlEncode(txtEndDt.Text));
                                DT = (DataTable)Session["DtStchkDetail"];
                                grdStockCheck.DataSource = DT;
                                grdStockCheck.DataBind();
                            }

                        }

                    }
                }


            }


        }

        /// <summary>
        /// Handles a branch change. It reloads the rights for the branch, refreshes the licence
        /// flag from the branch's portal type, and then accepts the new branch, keeps HQ, or
        /// redirects to DeniedPage. The accepted alias is written back with UPDATEBRANCH so the
        /// next ActiveCall selects it again.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the "Select Branch" placeholder inserted by LoadBranchesOnID. Choosing it
            // reloads the page, and the first load selects the branch stored in usermaster again.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("InventoryStockCollector.aspx");
            }

            else
            {
                // When this request has no branch id, the rights are read for the branch in
                // Session["Fistbranch"].
                if (Branchidval != "")
                {
                    DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);

                }
                else
                {

                    DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Session["Fistbranch"].ToString());
                }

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
                // Index 1 is the first branch row the branch query returned. It is resolved
                // through GetBranchDBNamebyFullName and stored at once. The licence table is not
                // reloaded on this path, so the check below uses the licence flag already in
                // session.
                if (cmbBranches.SelectedIndex == 1)
                {


                    BranchFullName = cmbBranches.SelectedItem.Text;
                  
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

                    UPDATEBRANCH(Cmb_BranchName);
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;

                   
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    // The branch licence takes two lookups: companydetails gives the cd_id for
                    // this branch id and alias, and invoicedetails gives the portal type whose
                    // licence row holds the STOCKCOLLECTOR flag.
                    MySqlParameter[] parameterCd = {
                        new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value),
                        new MySqlParameter("@cd_branchalias", Cmb_BranchName)
                    };
                    Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", parameterCd);
                    MySqlParameter[] parameterInv = {
                        new MySqlParameter("@cd_id", Rcd_id)
                    };
                    RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", parameterInv);
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

                }

                if (DtLicense.Rows.Count > 0)
                {
                    L_StockCollector = DtLicense.Rows[0]["STOCKCOLLECTOR"].ToString();

                    Session["L_StockCollector"] = L_StockCollector;
                }
                // Without the licence flag or page access, only the first branch entry or the
                // entry named HQ is kept, and any other branch goes to DeniedPage. With both but
                // write access N, a branch change also goes to DeniedPage.
                if (Session["L_StockCollector"] == null || Session["L_StockCollector"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                   
                    UPDATEBRANCH(BranchAlias);

                    if (cmbBranches.SelectedIndex == 1)
                    {
                        BranchAlias = Cmb_BranchName;

                    }
                    else
                    {
                        if (cmbBranches.SelectedItem.Text == "HQ")
                        {
                            BranchAlias = Cmb_BranchName;
                        }
                        else
                        {
                            Response.Redirect("DeniedPage.aspx");
                        }


                    }
                }
                else if (Session["Write_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {

                    BranchAlias = Cmb_BranchName;
               
                }

            }
            // Stores the alias settled above. The Response.Redirect calls end the request before
            // this line, so a redirected branch change never reaches it.
            UPDATEBRANCH(BranchAlias);

        }

        #endregion
        #region USER DEFINED FUNCTIONS
        /// <summary>
        /// Fills the branch combo from the user's branch ids. The first id opens a SELECT on the HQ
        /// database's branches table, later ids are appended with commas, and the closing bracket
        /// is added after the loop. For ids 3 and 5 with IsHQ "0" the text ends "in ( 3   ,5    )";
        /// with IsHQ "1" branch 1 is put first, giving "in (1 , 3   ,5    )".
        /// </summary>
        public void LoadBranchesOnID()
        {

            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());

            StringBuilder SB = new StringBuilder();


            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow row = DT.Rows[i];

                RBranchid = row["Branchid"].ToString();
                if (SB.Length > 0)
                {
                    RBranchid = "," + RBranchid;
                    SB.Append("  " + RBranchid + "    ");
                }

                else
                {
                    // GetHQ_Status is read only for the first row, because every later row takes
                    // the comma branch above.
                    string chkHQ = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());
                    if (chkHQ == "0")
                    {

                        Branchid = RBranchid;
                        SB.Append("SELECT  Branchid ," +
                                       "BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + " ");


                    }
                    else if (chkHQ == "1")
                    {
                        Branchid = RBranchid;
                        SB.Append("SELECT  Branchid ," +
                                       "BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");

                    }

                }


            }




            SB.Append(")");

            // Runs the assembled text on the cloud connection. Branchid becomes each item's value
            // and branchfullname its shown text, and the placeholder inserted at index 0 has
            // "Select Branch" as both text and value.
            Dt2 = ObjCloudMain.GetData_DT(SB.ToString());
            if (Dt2.Rows.Count > 0)
            {

                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, ("Select Branch"));




            }
        }

        public void LoadBranchName4SuperAdmin()
        {
            DtNormalUser = ObjUserBL.GetBranchOnSuperAdminWithHQ8(Session["Branch_HQ"].ToString(), Session["CM_ID"].ToString());
            if (DtNormalUser.Rows.Count > 0)
            {

                cmbBranches.DataSource = DtNormalUser;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, ("Select Branch"));
            }

        }


        /// <summary>
        /// Restores the user's last branch on a first load. It reads ActiveValue, falls back to HQ
        /// or the first branch according to companymaster.IsHQ, selects that branch in the combo,
        /// and then loads the page rights and the branch licence. The outcome sets BranchAlias and,
        /// when a working list is in session, reloads the check list and the detail grid.
        /// LoadBranchesOnID must fill the combo first, because FindByText returns null for a
        /// missing item and setting Selected on it then throws.
        /// </summary>
        public void ActiveCall()
        {
            string ToQ = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
            MySqlParameter[] parameterUser = {
                new MySqlParameter("@Userid", Session["UserId"].ToString())
            };
            ActiveCallvalue = ObjMain.NewExecuteScalar(ToQ, parameterUser);
            // An empty ActiveValue means no branch has been stored yet. IsHQ "1" starts at the HQ
            // database and "0" at the first branch; any other IsHQ value leaves the alias empty.
            if (ActiveCallvalue == "")
            {

                string Q = "select IsHQ from  portaldb.companymaster where cm_id=@cm_id ;";
                MySqlParameter[] parameterCm = {
                    new MySqlParameter("@cm_id", Convert.ToString(Session["CM_ID"]))
                };
                string chkHQ = Convert.ToString(ObjMain.NewExecuteScalar(Q, parameterCm));

                if (chkHQ == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());


                }
                else if (chkHQ == "0")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                }

            }

            cd_BranchAlias = ActiveCallvalue;
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);
            // The HQ entry is matched by its literal text "HQ", and other branches through their
            // full name. Only the non-HQ path sets Branchidval, so for HQ the rights lookup below
            // receives an empty branch id.
            if (ReadHQ == "HQ")
            {

                this.cmbBranches.Items.FindByText(ReadHQ).Selected = true;

            }
            else
            {
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                this.cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            }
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


            // The licence lookup uses the selected item's value, so it follows the combo selection
            // made just above.
            MySqlParameter[] parameterCd = {
                new MySqlParameter("@cd_branchid", cmbBranches.SelectedItem.Value),
                new MySqlParameter("@cd_branchalias", ActiveCallvalue)
            };
            Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cd_branchalias=@cd_branchalias;", parameterCd);
            MySqlParameter[] parameterInv = {
                new MySqlParameter("@cd_id", Rcd_id)
            };
            RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", parameterInv);
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_StockCollector = DtLicense.Rows[0]["STOCKCOLLECTOR"].ToString();



                Session["L_StockCollector"] = L_StockCollector;

            }
            // Without the licence flag or page access, only HQ may stay, and its stored working
            // list is reloaded when one exists. Any other branch is redirected.
            if (Session["L_StockCollector"] == null || Session["L_StockCollector"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {


                    if (Session["DtStchkDetail"] != null)
                    {
                        
                            btnSave.Enabled = true;
                            BranchAlias = cd_BranchAlias;
                            loadChecklist(BranchAlias, txtStartDt.Text, txtEndDt.Text);
                            DT = (DataTable)Session["DtStchkDetail"];
                            grdStockCheck.DataSource = DT;
                            grdStockCheck.DataBind();
                        

                    }
                }
                else
                {

                    Response.Redirect("DeniedPage.aspx");

                }

            }
            else
            {
                // With write access N, only BranchAlias is set and btnSave is disabled. With write
                // access, a stored working list is shown again.
                if (Session["Write_Acess"].ToString() == "N")
                {
                    btnSave.Enabled = false;
                    BranchAlias = Cmb_BranchName;
                }
                else
                {
                    if (Session["DtStchkDetail"] != null)
                    {
                        btnSave.Enabled = true;
                        BranchAlias = Cmb_BranchName;
                        loadChecklist(BranchAlias, txtStartDt.Text, txtEndDt.Text);
                        DT = (DataTable)Session["DtStchkDetail"];
                        grdStockCheck.DataSource = DT;
                        grdStockCheck.DataBind();
                    }

                }

            }

        }

        public void LoadBranchName()
        {
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());



            if (DtNormalUser.Rows.Count > 0)
            {

                cmbBranches.DataSource = DtNormalUser;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, ("Select Branch"));
            }
        }

        /// <summary>
        /// Stores the branch alias in usermaster.ActiveValue for the signed-in user, and ActiveCall
        /// reads it back on the next first load. A null alias is saved as an empty string, which
        /// ActiveCall treats as no stored branch. The parameter hides the field of the same name,
        /// so that field is not changed. UserId must be held in session as a string: "as string"
        /// yields null for any other type, and the user is then sent to Login.aspx.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] parameter = {
                    new MySqlParameter("@ActiveValue", ActiveCallvalue ?? string.Empty),
                    new MySqlParameter("@Userid", Useridvalue)
                };
                S = ObjMain.ExecuteQuery(QueryCurr_Select, parameter);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            txtDesc.Text = "Dunhill Blue Lights 20 Hp";
            txtOnHand.Text = "10.6";

        }

        /// <summary>
        /// Adds the scanned item to the working list for the resolved database and records a
        /// pending master row in session. In the combo path Confirm stays disabled after an add,
        /// and Save and Void follow whether lblStockCheckNo or txtSTCNo holds a number.
        /// </summary>
        protected void btnAddToCheckList_Click(object sender, EventArgs e)
        {
            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
                Temp_CheckListItems();
                Temp_StkMasterRecord();

            }

            else if (cmbBranches.Visible)
            {
                // Branch resolution shared by the handlers below: a hidden combo or the HQ entry
                // uses Session["Branch_HQ"], and any other entry maps its full name to a database
                // alias through GetBranchRealValue.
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
                Temp_CheckListItems();
                Temp_StkMasterRecord();
                btnConfirm.Enabled = false;
            }
            if (lblStockCheckNo.Text != "" || txtSTCNo.Text != "")
            {

                btnCheckListSave.Enabled = true;
                btnVoid.Enabled = true;
            }
            else
            {
                btnCheckListSave.Enabled = false;
                btnVoid.Enabled = false;
                btnConfirm.Enabled = false;
            }
        }

        public void Temp_CheckListItems_Exists()
        {
            BranchFullName = cmbBranches.SelectedItem.Text;

            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            BranchAlias = Cmb_BranchName;

            TStockCheckId = Encoder.HtmlEncode(txtSTCID.Text.Trim());
            TStockCheckNO = Encoder.HtmlEncode(txtSTCNo.Text.Trim());

            DataTable DtExistSession = new DataTable();

            DtExistSession = (DataTable)Session["DtStchkDetailExist"];

            string ttQ = "Select B.InventoryID,A.StockCheckDetailId,B.Barcode,B.InventoryName,oldqty as oldqty,CheckedQTY as CheckedQty ," +
                         "sum(oldqty-CheckedQTY) as Diffs " +
                         " from {0}.stockcheckDetail A " +
                           " join {0}.Inventory B on A.InventoryID = B.InventoryID " +
                           " join {0}.InventoryCostAverage C on C.InventoryID = B.InventoryID " +
                           " where stockcheckid = @stockcheckid " +
                           " group by C.InventoryID;";
            string Q = string.Format(ttQ, BranchAlias);
            MySqlParameter[] parameter4 = {

                new MySqlParameter("@stockcheckid",TStockCheckId)
             };

            DJ1 = ObjMain.NewGetData_DT(Q, parameter4);
           

            if (DtExistSession != null)
            {
                

                DtStchkDetailExist = (DataTable)Session["DtStchkDetailExist"];

                if (DtStchkDetailExist.Rows.Count > 0)
                {


                    DataRow dr = DtStchkDetailExist.NewRow();

                    string TQ = "SELECT Inventoryid from {0}.Inventory where Barcode=@Barcode ";
                    string Q1 = string.Format(TQ, BranchAlias);
                    MySqlParameter[] parameter1 = {

                new MySqlParameter("@Barcode",Encoder.HtmlEncode(txtBarcodesearch.Text.Trim()))
             };
                    TInventoryid = ObjMain.NewExecuteScalar(Q1, parameter1);




                    dr["InventoryId"] = TInventoryid;
           
                    dr["StockCheckDetailId"] = 0;
                    dr["Barcode"] = Encoder.HtmlEncode(txtBarcodesearch.Text);
                    dr["InventoryName"] = Encoder.HtmlEncode(txtDesc.Text);
                    dr["OldQty"] = Encoder.HtmlEncode(txtOnHand.Text);
                    dr["CheckedQty"] = Encoder.HtmlEncode(txtCheckqty.Text);

                    dr["Diffs"] = (Convert.ToInt32(Encoder.HtmlEncode(txtOnHand.Text)) - Convert.ToInt32(Encoder.HtmlEncode(txtCheckqty.Text)));                                      
                    DtStchkDetailExist.Rows.Add(dr);
                    Session["DtStchkDetailExist"] = DtStchkDetailExist;
                    DtStchkDetailExist.Merge(DJ1, true, MissingSchemaAction.Ignore);
                    DtStchkDetailExist.AcceptChanges();
                    
                    grdStockCheck.DataSource = DtStchkDetailExist;
                    grdStockCheck.DataBind();
                    ClearFunc();
                }
                else
                {
                    string KQ = "SELECT Inventoryid from {0}.Inventory where Barcode=@Barcode ";
                    string QK = string.Format(KQ, BranchAlias);
                    MySqlParameter[] parameter = {

                new MySqlParameter("@Barcode",Encoder.HtmlEncode(txtBarcodesearch.Text.Trim()))
             };
                    TInventoryid = ObjMain.NewExecuteScalar(QK, parameter);

                    DtStchkDetailExist.Columns.Add("InventoryId", typeof(int));
                    DtStchkDetailExist.Columns.Add("StockCheckDetailId", typeof(int));
                    DtStchkDetailExist.Columns.Add("Barcode", typeof(string));
                    DtStchkDetailExist.Columns.Add("InventoryName", typeof(string));

                    DtStchkDetailExist.Columns.Add("OldQty", typeof(decimal));
                    DtStchkDetailExist.Columns.Add("CheckedQty", typeof(decimal));

                    DtStchkDetailExist.Columns.Add("Diffs", typeof(int));

                    DataRow dr = DtStchkDetailExist.NewRow();


                    dr["InventoryId"] = TInventoryid;
                    
                    dr["StockCheckDetailId"] = 0;
                    dr["Barcode"] = Encoder.HtmlEncode(txtBarcodesearch.Text);
                    dr["InventoryName"] = Encoder.HtmlEncode(txtDesc.Text);

                    dr["OldQty"] = Encoder.HtmlEncode(txtOnHand.Text);
                    dr["CheckedQty"] = Encoder.HtmlEncode(txtCheckqty.Text);
                    dr["Diffs"] = (Convert.ToDecimal(Encoder.HtmlEncode(txtOnHand.Text)) - Convert.ToDecimal(Encoder.HtmlEncode(txtCheckqty.Text)));

                    DtStchkDetailExist.Rows.Add(dr);
                    Session["DtStchkDetailExist"] = DtStchkDetailExist;
                    DtStchkDetailExist.Merge(DJ1, true, MissingSchemaAction.Ignore);
                    DtStchkDetailExist.AcceptChanges();
                    
                    grdStockCheck.DataSource = DtStchkDetailExist;
                    grdStockCheck.DataBind();
                    ClearFunc();
                }
            }
            else
            {
                string QC = "SELECT Inventoryid from {0}.Inventory where Barcode=@Barcode ";
                string TC = string.Format(QC, BranchAlias);
                MySqlParameter[] parameter7 = {

                new MySqlParameter("@Barcode",Encoder.HtmlEncode(txtBarcodesearch.Text.Trim()))
             };
                RInventoryId = ObjMain.NewExecuteScalar(TC, parameter7);

                DtStchkDetailExist.Columns.Add("InventoryId", typeof(int));
                DtStchkDetailExist.Columns.Add("StockCheckDetailId", typeof(int));
                DtStchkDetailExist.Columns.Add("Barcode", typeof(string));
                DtStchkDetailExist.Columns.Add("InventoryName", typeof(string));

                DtStchkDetailExist.Columns.Add("OldQty", typeof(decimal));
                DtStchkDetailExist.Columns.Add("CheckedQty", typeof(decimal));

                DtStchkDetailExist.Columns.Add("Diffs", typeof(int));

                DataRow dr = DtStchkDetailExist.NewRow();


                dr["InventoryId"] = RInventoryId;
               
                dr["StockCheckDetailId"] = 0;
                dr["Barcode"] = Encoder.HtmlEncode(txtBarcodesearch.Text);
                dr["InventoryName"] = Encoder.HtmlEncode(txtDesc.Text);
                dr["OldQty"] = Encoder.HtmlEncode(txtOnHand.Text);
                dr["CheckedQty"] = Encoder.HtmlEncode(txtCheckqty.Text);

                dr["Diffs"] = (Convert.ToInt32(Encoder.HtmlEncode(txtOnHand.Text)) - Convert.ToInt32(Encoder.HtmlEncode(txtCheckqty.Text)));

                DtStchkDetailExist.Rows.Add(dr);
                Session["DtStchkDetailExist"] = DtStchkDetailExist;
                DtStchkDetailExist.Merge(DJ1, true, MissingSchemaAction.Ignore);
                DtStchkDetailExist.AcceptChanges();

                grdStockCheck.DataSource = DtStchkDetailExist;
                grdStockCheck.DataBind();
                ClearFunc();
            }

        }





        /// <summary>
        /// Appends one row built from the barcode, description, on-hand and checked boxes. An empty
        /// grid starts a new list through LoadNewStockList. Otherwise StoreGVDatatoDT first copies
        /// the grid back into session, so checked quantities typed into the grid rows are kept, and
        /// the new row is added to that table.
        /// </summary>
        public void Temp_CheckListItems()
        {
            if (grdStockCheck.Rows.Count == 0)
            {
                // Clearing the session list here means LoadNewStockList builds a fresh table on
                // this path.
                Session["DtStchkDetail"] = null;
                LoadNewStockList();
            }

            else if (grdStockCheck.Rows.Count > 0)
            {

                StoreGVDatatoDT();
                DtStchkDetail.Columns.Add("StockCheckDetailId", typeof(int));
                DtStchkDetail.Columns.Add("Barcode", typeof(string));
                DtStchkDetail.Columns.Add("InventoryName", typeof(string));

                string QV = "SELECT Inventoryid from {0}.Inventory where Barcode=@Barcode ";
                string RT = string.Format(QV, BranchAlias);
                MySqlParameter[] parameter6 = {

                new MySqlParameter("@Barcode",Encoder.HtmlEncode(txtBarcodesearch.Text))
             };
                RInventoryId = ObjMain.NewExecuteScalar(RT, parameter6);

                DtStchkDetail.Columns.Add("InventoryId", typeof(int));
                DtStchkDetail.Columns.Add("OldQty", typeof(decimal));
                DtStchkDetail.Columns.Add("CheckedQty", typeof(decimal));

                DtStchkDetail.Columns.Add("Diffs", typeof(decimal));

                DataTable DtSessionDetail = new DataTable();

                DtSessionDetail = (DataTable)Session["DtStchkDetail"];

                // The new row takes the session table's schema, which is the seven columns
                // StoreGVDatatoDT created.
                DataRow dr = DtSessionDetail.NewRow();
                dr["StockCheckDetailId"] = 0;
                dr["Barcode"] = txtBarcodesearch.Text;
                dr["InventoryName"] = txtDesc.Text;

                string QJ = "SELECT Inventoryid from {0}.Inventory where Barcode=@Barcode ";
                string Q3 = string.Format(QJ, BranchAlias);
                MySqlParameter[] parameter1 = {

                new MySqlParameter("@Barcode",Encoder.HtmlEncode(txtBarcodesearch.Text))
             };
                RInventoryId = ObjMain.NewExecuteScalar(Q3, parameter1);
                dr["InventoryId"] = RInventoryId;
                dr["OldQty"] = txtOnHand.Text;
                dr["CheckedQty"] = txtCheckqty.Text;
               
                // Diffs is on-hand minus counted when on-hand is positive, and on-hand plus
                // counted otherwise: on-hand 10 and counted 7 give 3, on-hand -2 and counted 5
                // give 3, and on-hand 0 and counted 4 give 4. An empty on-hand box makes
                // Convert.ToDecimal throw FormatException before the row is added.
                if (Convert.ToDecimal(txtOnHand.Text) > 0)
                {
                    dr["Diffs"] = Convert.ToDecimal(Encoder.HtmlEncode(txtOnHand.Text)) - Convert.ToDecimal(Encoder.HtmlEncode(txtCheckqty.Text));
                }
                else
                {
                    dr["Diffs"] = Convert.ToDecimal(Encoder.HtmlEncode(txtOnHand.Text)) + Convert.ToDecimal(Encoder.HtmlEncode(txtCheckqty.Text));
                }
                DtSessionDetail.Rows.Add(dr);
                Session["DtStchkDetail"] = DtSessionDetail;
                ClearFunc();
                grdStockCheck.DataSource = DtSessionDetail;
                grdStockCheck.DataBind();

                btnConfirm.Enabled = false;
            }

            // Save, Void and Confirm depend on an opened check id or number, so for a new list
            // they stay disabled here. The new number sits in lblStockCheckNo, and
            // btnAddToCheckList_Click enables Save and Void again from that label.
            if (txtSTCID.Text != "" || txtSTCNo.Text != "")

            {

                btnCheckListSave.Enabled = true;
                btnVoid.Enabled = true;
                btnConfirm.Enabled = true;
            }
            else
            {
                btnCheckListSave.Enabled = false;
                btnVoid.Enabled = false;
                btnConfirm.Enabled = false;
            }
        }

        /// <summary>
        /// Starts a new check. It builds the check number from the branch prefix, a literal C and
        /// the value GetMaxSTCID returns padded to five digits, shows the number in
        /// lblStockCheckNo, and adds the first row. With prefix "BR" and a returned "42" the label
        /// reads "BRC00042"; a value longer than five digits keeps all its digits.
        /// </summary>
        public void LoadNewStockList()
        {
            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();

            }


            else if (cmbBranches.Visible)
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

            // GetMaxSTCID and GetBranchPrefix read from the resolved branch database, so the combo
            // must be bound whenever it is visible.
            StockChkNo = ObjSel.GetMaxSTCID(BranchAlias);
            // int.Parse throws FormatException unless GetMaxSTCID returns integer text, and an
            // empty string counts as non-integer.
            StockChkNoNew = string.Format("{0:D5}", int.Parse(StockChkNo));

            BranchPrefix = ObjSel.GetBranchPrefix(BranchAlias);
            string NextTal = string.Empty;

            NextTal = BranchPrefix + "C" + StockChkNoNew;
            lblStockCheckNo.Text = NextTal;


            DataTable DtSessionDetail = new DataTable();

            DtSessionDetail = (DataTable)Session["DtStchkDetail"];
            // A non-null session list with rows gets the new row appended. A null list takes the
            // final branch, which creates the schema first.
            if (DtSessionDetail != null)
            {

                DtStchkDetail = (DataTable)Session["DtStchkDetail"];

                if (DtStchkDetail.Rows.Count > 0)
                {


                    DataRow dr = DtStchkDetail.NewRow();

                    dr["StockCheckDetailId"] = 0;
                    dr["Barcode"] = Encoder.HtmlEncode(txtBarcodesearch.Text);
                    dr["InventoryName"] = Encoder.HtmlEncode(txtDesc.Text);

                    string QV = "SELECT Inventoryid from {0}.Inventory where Barcode=@Barcode ";
                    string RT = string.Format(QV, BranchAlias);
                    MySqlParameter[] parameter6 = {

                new MySqlParameter("@Barcode",Encoder.HtmlEncode(txtBarcodesearch.Text))
             };
                    RInventoryId = ObjMain.NewExecuteScalar(RT, parameter6);
                    dr["InventoryId"] = RInventoryId;
                    dr["OldQty"] = Encoder.HtmlEncode(txtOnHand.Text);
                    dr["CheckedQty"] = Encoder.HtmlEncode(txtCheckqty.Text);

                   
                    if (Convert.ToDecimal(txtOnHand.Text) > 0)
                    {
                        dr["Diffs"] = Convert.ToDecimal(Encoder.HtmlEncode(txtOnHand.Text)) - Convert.ToDecimal(Encoder.HtmlEncode(txtCheckqty.Text));
                    }
                    else
                    {
                        dr["Diffs"] = Convert.ToDecimal(Encoder.HtmlEncode(txtOnHand.Text)) + Convert.ToDecimal(Encoder.HtmlEncode(txtCheckqty.Text));
                    }
                    DtStchkDetail.Rows.Add(dr);
                    Session["DtStchkDetail"] = DtStchkDetail;
                    grdStockCheck.DataSource = DtStchkDetail;
                    grdStockCheck.DataBind();
                    ClearFunc();
                    btnConfirm.Enabled = false;
                    btnVoid.Enabled = false;


                }
                else
                {
                    DtStchkDetail.Columns.Add("StockCheckDetailId", typeof(int));
                    DtStchkDetail.Columns.Add("Barcode", typeof(string));
                    DtStchkDetail.Columns.Add("InventoryName", typeof(string));
                    string QG = "SELECT Inventoryid from {0}.Inventory where Barcode=@Barcode ";
                    string RA = string.Format(QG, BranchAlias);
                    MySqlParameter[] parameter4 = {

                new MySqlParameter("@Barcode",Encoder.HtmlEncode(txtBarcodesearch.Text))
             };
                    RInventoryId = ObjMain.NewExecuteScalar(RA, parameter4);
                    DtStchkDetail.Columns.Add("InventoryId", typeof(int));
                    DtStchkDetail.Columns.Add("OldQty", typeof(decimal));
                    DtStchkDetail.Columns.Add("CheckedQty", typeof(decimal));
                    DtStchkDetail.Columns.Add("Diffs", typeof(decimal));
                    DataRow dr = DtStchkDetail.NewRow();
                    dr["StockCheckDetailId"] = 0;
                    dr["Barcode"] = Encoder.HtmlEncode(txtBarcodesearch.Text);
                    dr["InventoryName"] = Encoder.HtmlEncode(txtDesc.Text);


                    dr["InventoryId"] = RInventoryId;
                   
                    dr["OldQty"] = Encoder.HtmlEncode(txtOnHand.Text);
                    dr["CheckedQty"] = Encoder.HtmlEncode(txtCheckqty.Text);

                    
                    if (Convert.ToDecimal(Encoder.HtmlEncode(txtOnHand.Text)) > 0)
                    {
                        dr["Diffs"] = Convert.ToDecimal(Encoder.HtmlEncode(txtOnHand.Text)) - Convert.ToDecimal(Encoder.HtmlEncode(txtCheckqty.Text));
                    }
                    else
                    {
                        dr["Diffs"] = Convert.ToDecimal(Encoder.HtmlEncode(txtOnHand.Text)) + Convert.ToDecimal(Encoder.HtmlEncode(txtCheckqty.Text));
                    }
                    DtStchkDetail.Rows.Add(dr);
                    Session["DtStchkDetail"] = DtStchkDetail;
                    grdStockCheck.DataSource = DtStchkDetail;
                    grdStockCheck.DataBind();
                    ClearFunc();
                    btnConfirm.Enabled = false;
                    btnVoid.Enabled = false;

                }

            }
            else
            {
                DtStchkDetail.Columns.Add("StockCheckDetailId", typeof(int));
                DtStchkDetail.Columns.Add("Barcode", typeof(string));
                DtStchkDetail.Columns.Add("InventoryName", typeof(string));
                string QB = "SELECT Inventoryid from {0}.Inventory where Barcode=@Barcode ";
                string R1 = string.Format(QB, BranchAlias);
                MySqlParameter[] parameter5 = {

                new MySqlParameter("@Barcode",Encoder.HtmlEncode(txtBarcodesearch.Text))
             };
                RInventoryId = ObjMain.NewExecuteScalar(R1, parameter5);

                DtStchkDetail.Columns.Add("InventoryId", typeof(int));
                DtStchkDetail.Columns.Add("OldQty", typeof(decimal));
                DtStchkDetail.Columns.Add("CheckedQty", typeof(decimal));
                DtStchkDetail.Columns.Add("Diffs", typeof(decimal));
                DataRow dr = DtStchkDetail.NewRow();
                dr["StockCheckDetailId"] = 0;
                dr["Barcode"] = txtBarcodesearch.Text;
                dr["InventoryName"] = txtDesc.Text;

                
                dr["InventoryId"] = RInventoryId;
                dr["OldQty"] = txtOnHand.Text;
                dr["CheckedQty"] = txtCheckqty.Text;

                
                if (Convert.ToDecimal(Encoder.HtmlEncode(txtOnHand.Text)) > 0)
                {
                    dr["Diffs"] = Convert.ToDecimal(Encoder.HtmlEncode(txtOnHand.Text)) - Convert.ToDecimal(Encoder.HtmlEncode(txtCheckqty.Text));
                }
                else
                {
                    dr["Diffs"] = Convert.ToDecimal(Encoder.HtmlEncode(txtOnHand.Text)) + Convert.ToDecimal(Encoder.HtmlEncode(txtCheckqty.Text));
                }
                DtStchkDetail.Rows.Add(dr);
                Session["DtStchkDetail"] = DtStchkDetail;
                grdStockCheck.DataSource = DtStchkDetail;
                grdStockCheck.DataBind();
                ClearFunc();
                btnConfirm.Enabled = false;
                btnVoid.Enabled = false;
            }
        }

        /// <summary>
        /// Lists the checks whose StockCheckNo equals the search text in the resolved database,
        /// then clears the box. The SQL uses an equality match rather than a pattern, so a partial
        /// number finds nothing.
        /// </summary>
        protected void btnStockCheckSearch_Click(object sender, EventArgs e)
        {
            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
                LoadCheckListbySTCHKNO(BranchAlias, Encoder.HtmlEncode(txtStkchkSearch.Text));
            }


            else if (cmbBranches.Visible)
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

                LoadCheckListbySTCHKNO(BranchAlias, Encoder.HtmlEncode(txtStkchkSearch.Text));

            }

            txtStkchkSearch.Text = "";

        }

        #endregion


        #region CONTROL EVENTS

        /// <summary>
        /// Drops the working list and reloads the page, which then starts again from the first-load
        /// state.
        /// </summary>
        protected void btnClearSess_Click(object sender, EventArgs e)
        {
            Session["DtStchkDetail"] = null;
            Response.Redirect("InventoryStockCollector.aspx");
        }

        /// <summary>
        /// Posts a saved check to stock inside one transaction. It refreshes each detail row's
        /// OldQty from live stock, adds each item's difference to InventoryCostAverage, writes an
        /// InventoryAdjust row for each item that changed, and marks the master Confirmed=1. Any
        /// exception rolls back all of these statements together.
        /// </summary>
        protected void btnConfirm_Click(object sender, EventArgs e)
        {
            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }


            else if (cmbBranches.Visible)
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

            string Q;
            double DQtyDiff;

            // Each statement below is created on this connection together with SQLtrans, which is
            // what lets a rollback undo all of them at once.
            MySqlConnection Conn = new MySqlConnection(ConStr_Rds);
            MySqlTransaction SQLtrans = null;

            // The check id comes from txtSTCID, which ViewSTCDetails fills when a check is opened.
            // An empty or non-numeric value throws at Convert.ToInt32 while the first statement is
            // being built, after the transaction has begun, and control goes to the catch.
            sStockChkID = Encoder.HtmlEncode(txtSTCID.Text);


            try
            {
                Conn.Open();
                SQLtrans = Conn.BeginTransaction();

                // OldQty is reset to current on-hand, which is PQuantity less CutQuantity less
                // RetailQty. The difference below is therefore measured against stock at confirm
                // time, not against stock when the items were added.
                Q = "Update {0}.StockCheckDetail SD Left Outer Join {0}.InventoryCostAverage ICA On SD.InventoryID=ICA.InventoryID " +
                 "Set SD.OldQty=ICA.PQuantity-ICA.CutQuantity-ICA.RetailQty Where SD.StockCheckID=" + Convert.ToInt32(sStockChkID) + " ";
                string TTQ = string.Format(Q, BranchAlias);
                K = new MySqlCommand(TTQ, Conn, SQLtrans).ExecuteNonQuery();

                // Groups the check's rows by item: counted quantities are summed, and OldQty and
                // UnitCost are averaged, so repeated scans of one item add their counts together.
                // Only a master with Confirmed=0 returns rows, so a confirmed or voided check
                // moves no stock here.
                Q = "Select SM.TransDate As TransDate, SD.InventoryId, Sum(SD.CheckedQty) As SCheckedQty, Avg(SD.OldQty) As SOldQty, Avg(SD.UnitCost) As UCost  " +
                    " From {0}.StockCheckMaster SM Left Outer Join {0}.StockCheckDetail SD On SM.StockCheckID=SD.StockCheckID Where SM.StockCheckId=@StockCheckId And SM.Confirmed=0 " +
                    "Group By SD.InventoryId";
                string QR = string.Format(Q, BranchAlias);
                MySqlParameter[] parameter8 = {

                new MySqlParameter("@StockCheckId",sStockChkID)
             };
                MySqlCommand SelCmd = new MySqlCommand(QR, Conn, SQLtrans);
                SelCmd.Parameters.AddRange(parameter8);
                DT = new DataTable();
                new MySqlDataAdapter(SelCmd).Fill(DT);

                foreach (DataRow dr in DT.Rows)
                {
                    // The difference is counted minus recorded. Two scans of 4 and 3 against an
                    // OldQty of 10 give 7 - 10 = -3, so PQuantity drops by 3 and an adjustment of
                    // -3 is logged with the check's date. Items whose count matches are skipped.
                    DQtyDiff = Convert.ToDouble(dr["SCheckedQty"]) - Convert.ToDouble(dr["SOldQty"]);
                    if (DQtyDiff != 0)
                    {
                        string TransDt = Convert.ToDateTime(dr["TransDate"]).ToString("yyyy-MM-dd");

                        // PAmount moves by the difference times the averaged unit cost, so -3 at a
                        // cost of 2.50 lowers it by 7.5.
                        Q = "Update {0}.InventoryCostAverage Set PQuantity=PQuantity+" + DQtyDiff.ToString() + ", " +
                            "PAmount=PAmount+(" + (DQtyDiff * Convert.ToDouble(dr["UCost"])).ToString() + ") " +
                            " Where InventoryID= " + dr["InventoryId"].ToString() + " ";
                        string QS = string.Format(Q, BranchAlias);
                        K = new MySqlCommand(QS, Conn, SQLtrans).ExecuteNonQuery();

                        Q = "INSERT INTO {0}.InventoryAdjust " +
                            "(InventoryID,AdjustQuantity,UnitCost,Notes,DateAdjusted) " +
                            "VALUES (" + dr["InventoryId"].ToString() + "," + DQtyDiff.ToString() + "," + dr["UCost"].ToString() + ", '*STOCKCHECK*' ,'" + TransDt + "')";
                        string QE = string.Format(Q, BranchAlias);
                        K = new MySqlCommand(QE, Conn, SQLtrans).ExecuteNonQuery();

                    }
                }

                // The master is marked confirmed even when no item changed, so a check that
                // matched stock still leaves the Pending state.
                Q = "Update {0}.StockCheckMaster Set Confirmed=1 Where StockCheckId=" + Convert.ToInt32(sStockChkID) + " ";
                string QT = string.Format(Q, BranchAlias);
                K = new MySqlCommand(QT, Conn, SQLtrans).ExecuteNonQuery();



                // Because the session list is cleared only after the commit, the working rows
                // survive if the commit throws.
                SQLtrans.Commit();
                Conn.Close();
                Session["DtStchkDetail"] = null;

            }
            catch (Exception)
            {
                // SQLtrans is null only if opening the connection or starting the transaction
                // failed, and in that case nothing was written.
                if (SQLtrans != null)
                {
                    SQLtrans.Rollback();
                }
                Conn.Close();

                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' StockCheck Error Occurred ');location.href='InventoryStockCollector.aspx' ", true);
            }
            finally
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' StockCheck Process Completed Successfully ');location.href='InventoryStockCollector.aspx' ", true);
            }
        }

        /// <summary>
        /// Keeps a pending master record for a new check in Session["DtStchkMaster"], holding the
        /// request time, the number in lblStockCheckNo and the status Pending. An opened check, one
        /// with txtSTCID set, leaves the session untouched.
        /// </summary>
        public void Temp_StkMasterRecord()
        {
            if (txtSTCID.Text == "")
            {
                if (DtStchkMaster.Rows.Count > 0)
                {
                    DataRow dr = DtStchkMaster.NewRow();
                    dr["TransDate"] = Encoder.HtmlEncode(Curr_Date);
                    dr["StockcheckNo"] = Encoder.HtmlEncode(lblStockCheckNo.Text);
                    dr["Status"] = "Pending";
                    DtStchkMaster.Rows.Add(dr);

                    Session["DtStchkMaster"] = DtStchkMaster;
                }
                else
                {
                    DtStchkMaster.Columns.Add("TransDate", typeof(DateTime));
                    DtStchkMaster.Columns.Add("StockcheckNo", typeof(string));
                    DtStchkMaster.Columns.Add("Status", typeof(string));

                    DataRow dr = DtStchkMaster.NewRow();

                    dr["TransDate"] = Encoder.HtmlEncode(Curr_Date);
                    dr["StockcheckNo"] = Encoder.HtmlEncode(lblStockCheckNo.Text);
                    dr["Status"] = "Pending";


                    DtStchkMaster.Rows.Add(dr);

                    Session["DtStchkMaster"] = DtStchkMaster;
                }
            }
        }



        /// <summary>
        /// Empties the entry boxes so the next scan starts clean. The add paths call it only after
        /// building the row, because the row reads these boxes.
        /// </summary>
        public void ClearFunc()
        {
            txtBarcodesearch.Text = "";
            txtDesc.Text = "";
            txtOnHand.Text = "";
            txtCheckqty.Text = "";

        }

        private void loadStockCheckgrid()
        {
            DataTable Dt = new DataTable();
            string TTQ = "Select I.Inventoryid,I.Inventoryname,I.BARCODE,I.STOCKCODE,I.DESCRIPTION,I.CLASS,I.UNIT,I.PRICE," +
                         "(IC.PQuantity - (IC.CutQuantity + IC.RetailQty)) as OnHand ," +
                "SC.StcQty, ((IC.PQuantity - (IC.CutQuantity + IC.RetailQty))-SC.StcQty) as Diff," +
                "CASE WHEN M.STCflag=1 THEN 'Confirmed' WHEN M.STCflag = 2 THEN 'Void' ELSE 'Pending' END as status " +
                " from {0}.inventory AS I inner join testbr.inventorycostaverage " +
                " AS IC ON I.InventoryID=IC.InventoryID inner join {0}.STCDetail as SC On " +
                "I.InventoryId=SC.InventoryID inner join {0}.StcMaster as M " +
                "On I.Inventoryid=M.stcid;";




            string Q = string.Format(TTQ, BranchAlias);
            Dt = ObjMain.GetData_DT(Q);

            grdStockCheck.DataSource = Dt;
            grdStockCheck.DataBind();
        }
       
        /// <summary>
        /// Saves the grid. A new check, one without txtSTCID, is inserted by InsertCheckList. For
        /// an opened check, each grid row is updated when its item is already in the check and
        /// inserted otherwise. The working list in session is cleared afterwards in every case.
        /// </summary>
        protected void btnCheckListSave_Click(object sender, EventArgs e)
        {
            string Conmsg = "Do you want to submit?";
            // RegisterOnSubmitStatement attaches the confirm prompt to the form's client submit
            // handler in the page sent back. It therefore asks before later submits, not before
            // this one.
            ClientScript.RegisterOnSubmitStatement(this.GetType(), "confirm", "return confirm('" + Conmsg + "');");
            string DB = string.Empty;
            if (!cmbBranches.Visible)
            {
                Cmb_BranchName = Session["Branch_HQ"].ToString();
            }


            else if (cmbBranches.Visible)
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

            // With the combo visible, BranchAlias is the database, including the HQ case; with it
            // hidden, Cmb_BranchName holds Session["Branch_HQ"].
            DB = cmbBranches.Visible ? BranchAlias : Cmb_BranchName;

            if (txtSTCID.Text.Trim() == "")
            {


                // An empty grid only shows an alert and reloads the page.
                if (grdStockCheck.Rows.Count == 0)
                {
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert('You Must Add Items For Stock Check');location.href='InventoryStockCollector.aspx'", true);
                }
                else
                {
                    InsertCheckList();
                }

            }
            else
            {
                for (int x = 0; x < grdStockCheck.Rows.Count; x++)
                {

                    // Controls are found by ID in each row's template. The label lblItemID carries
                    // the row's StockCheckDetailId, which is 0 for rows added in memory.
                    Label LInventoryid = (Label)grdStockCheck.Rows[x].Cells[0].FindControl("lblInventoryid");
                    TextBox LQty = (TextBox)grdStockCheck.Rows[x].Cells[0].FindControl("txtChkQty");
                    Label LOnHand = (Label)grdStockCheck.Rows[x].Cells[0].FindControl("lblonhand");
                    Label LItemId = (Label)grdStockCheck.Rows[x].Cells[0].FindControl("lblItemID");
                    TStockCheckId = txtSTCID.Text.Trim();


                    // The unit cost is read from the item's cost-average row in the branch
                    // database and stored on any new detail row.
                    string QL = "select   unitcost from {0}.inventorycostaverage where inventoryid=@inventoryid;";
                    string QK = string.Format(QL, DB);
                    MySqlParameter[] parameter = {

                new MySqlParameter("@inventoryid",Encoder.HtmlEncode(LInventoryid.Text.Trim()))
             };
                    TUnitCost = ObjMain.NewExecuteScalar(QK, parameter);


                    // STCCheckInventoryIDExistBySTCID returns the string "True" when the item is
                    // already in this check. In that case only its counted quantity is updated,
                    // matched by check id, item id and detail id.
                    if (ObjSel.STCCheckInventoryIDExistBySTCID(DB,int.Parse(Encoder.HtmlEncode(txtSTCID.Text.Trim())), int.Parse( LInventoryid.Text))== "True")
                    {

                        UpdateSTCCHECKLIST(DB,int.Parse(Encoder.HtmlEncode(txtSTCID.Text)), int.Parse(Encoder.HtmlEncode(LInventoryid.Text.Trim())), double.Parse(Encoder.HtmlEncode(LQty.Text.Trim())), double.Parse(Encoder.HtmlEncode(LOnHand.Text.Trim())),int.Parse(Encoder.HtmlEncode(LItemId.Text)));
                    }
                    else
                    {
                        // An item added to an opened check gets a new detail row with the grid's
                        // on-hand as OldQty. An empty unit cost string makes Convert.ToDecimal
                        // throw FormatException.
                        string TQ = " Insert Into  {0}.stockcheckdetail(StockCheckId,InventoryId, OldQty, CheckedQty,UnitCost)" +
                        "values  (@StockCheckId,@InventoryId,@OldQty, @CheckedQty,@UnitCost ) ";

                        string Q1 = string.Format(TQ, DB);
                        MySqlParameter[] parameter2 = {

                new MySqlParameter("@StockCheckId",Convert.ToInt32(TStockCheckId)),
                new MySqlParameter("@InventoryId",Convert.ToInt32(Encoder.HtmlEncode(LInventoryid.Text))),
                new MySqlParameter("@OldQty",Convert.ToDecimal(Encoder.HtmlEncode(LOnHand.Text))),
                new MySqlParameter("@CheckedQty",Convert.ToDecimal(Encoder.HtmlEncode(LQty.Text))),
                new MySqlParameter("@UnitCost",Convert.ToDecimal(TUnitCost))
         

             };
                       K = ObjMain.ExecuteQuery(Q1, parameter2);
                    }

                }

            }
            Session["DtStchkDetail"] = null;
        }

        /// <summary>
        /// Writes a new check. It takes a number from GetMaxSTCID, inserts one stockcheckdetail row
        /// per grid row with that number as StockCheckId, and then inserts the stockcheckmaster row
        /// with the formatted check number. The master insert does not set StockCheckId, so details
        /// and master are linked only through the value GetMaxSTCID returned.
        /// </summary>
        private void InsertCheckList()
        {



            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }


            else if (cmbBranches.Visible)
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

            StockChkNo = ObjSel.GetMaxSTCID(BranchAlias);

            // The stored check number is the prefix, a literal C and the same value padded to five
            // digits: with prefix "BR" and 7 it is "BRC00007".
            StockChkNoNew = string.Format("{0:D5}", int.Parse(StockChkNo));

            BranchPrefix = ObjSel.GetBranchPrefix(BranchAlias);
            string NextTal = string.Empty;

            NextTal = BranchPrefix + "C" + StockChkNoNew;
            lblStockCheckNo.Text = NextTal;


            foreach (GridViewRow row in grdStockCheck.Rows)
            {
                Label LInventoryid = (Label)row.FindControl("lblInventoryid");
                Label LInventoryName = (Label)row.FindControl("lblInvName");
                Label LBarCode = (Label)row.FindControl("lblBarCode");
                Label LOnHand = (Label)row.FindControl("lblonhand");
                // The counted quantity comes from the grid's text box, so edits typed into the
                // grid are saved. Diffs is not written to the database.
                TextBox LChkQty = (TextBox)row.FindControl("txtChkQty");
                Label LDiffs = (Label)row.FindControl("lblDiffs");

                string QL = "select   unitcost from {0}.inventorycostaverage where inventoryid=@inventoryid;";
                string QK = string.Format(QL, BranchAlias);
                MySqlParameter[] parameter = {

                new MySqlParameter("@inventoryid",Encoder.HtmlEncode(LInventoryid.Text))
             };
                Unitcost = ObjMain.NewExecuteScalar(QK, parameter);
                string TQ = " Insert Into  {0}.stockcheckdetail(StockCheckId,InventoryId, OldQty, CheckedQty,UnitCost)" +
                            "values(@StockCheckId,@InventoryId,@OldQty, @CheckedQty,@UnitCost ) ";

                string Q1 = string.Format(TQ, BranchAlias);
                MySqlParameter[] parameter2 = {

                new MySqlParameter("@StockCheckId",Convert.ToInt32(Encoder.HtmlEncode(StockChkNo))),
                new MySqlParameter("@InventoryId",Convert.ToInt32(Encoder.HtmlEncode(LInventoryid.Text))),
                new MySqlParameter("@OldQty",Convert.ToDecimal(Encoder.HtmlEncode(LOnHand.Text))),
                new MySqlParameter("@CheckedQty",Convert.ToDecimal(Encoder.HtmlEncode(LChkQty.Text))),
                new MySqlParameter("@UnitCost",Convert.ToDecimal(Unitcost))


             };

                K = ObjMain.ExecuteQuery(Q1, parameter2);
            }

            // TransDate gets the date only, while FromDate and ToDate get the full timestamp.
            // loadChecklist filters on TransDate, so a check saved today appears in a range that
            // ends today. Confirmed starts at 0, which is the Pending state.
            string Query1 = " Insert Into  {0}.stockcheckmaster(StockCheckNo,TransDate,FromDate,ToDate , " +
                            "StockCheckType, DeptId,DeptType,GroupId,ClassType,ActiveType,Updated,Confirmed)" +
                            "values(@StockCheckNo,@TransDate,@FromDate,@ToDate,@StockCheckType, @DeptId,@DeptType,@GroupId,@ClassType,@ActiveType ,@ActiveType ,@Confirmed ) ";

            string Q4 = string.Format(Query1, BranchAlias);
            MySqlParameter[] parameter5 = {

                new MySqlParameter("@StockCheckNo",lblStockCheckNo.Text),
                new MySqlParameter("@TransDate",Curr_DateOnly),
                new MySqlParameter("@FromDate",Curr_Date),
                new MySqlParameter("@ToDate",Curr_Date),
                new MySqlParameter("@StockCheckType","M"),
                new MySqlParameter("@DeptId",MySqlDbType.Decimal),
                new MySqlParameter("@DeptType","0"),
                new MySqlParameter("@GroupId","0"),
                new MySqlParameter("@ClassType","0"),
                new MySqlParameter("@ActiveType","0"),
                new MySqlParameter("@Updated","0"),
                new MySqlParameter("@Confirmed","0")

             };
            L = ObjMain.ExecuteQuery(Q4, parameter5);

            Session["DtStchkDetail"] = null;
            Session["DtStchkMaster"] = null;

            // Only the master insert's row count picks the message, and either alert reloads the
            // page.
            if (L > 0)
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert('StockCheck Items Saved Successfully');location.href='InventoryStockCollector.aspx'", true);

            }
            else
            {

                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert('StockCheck Items Not  Saved');location.href='InventoryStockCollector.aspx'", true);
            }

        }
        /// <summary>
        /// Updates the counted quantity of one existing detail row, matched by check id, item id
        /// and detail id, in the database resolved from the combo or from session. Each call
        /// registers a reload alert.
        /// </summary>
        private void UpdateSTCCHECKLIST(string sDB, int iSTCID, int iInventoryID, double dQTY, double dQOH, int iLblItemID)
        {

            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }


            else if (cmbBranches.Visible)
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
            string QU = "Update {0}.stockcheckDetail set checkedQTY = @checkedQTY where StockCheckID = @StockCheckID and inventoryid =@inventoryid and StockCheckDetailId = @StockCheckDetailId;";

            string QD = string.Format(QU, BranchAlias);
            MySqlParameter[] parameter3 = {

                new MySqlParameter("@checkedQTY",dQTY),
                new MySqlParameter("@StockCheckID",iSTCID),
                new MySqlParameter("@inventoryid",iInventoryID),
                new MySqlParameter("@StockCheckDetailId",iLblItemID)

             };
            IUpdateSTCDetails = ObjMain.ExecuteQuery(QD, parameter3);


            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert('StockCheck Items Update Successfully');location.href='InventoryStockCollector.aspx'", true);
        }
        /// <summary>
        /// Rebuilds the working list from the rendered grid so that counted quantities typed into
        /// its text boxes survive, then stores the list in session and rebinds the grid. The
        /// columns are added only while the table has no rows, which is before the first row,
        /// because the table is new for each request.
        /// </summary>
        private void StoreGVDatatoDT()
        {
            DataTable Dt = new DataTable();

            // The session list is cleared first, so an empty grid leaves no list in session.
            Session["DtStchkDetail"] = null;
            if (grdStockCheck.Rows.Count > 0)
            {
                foreach (GridViewRow row in grdStockCheck.Rows)
                {
                    if (DtTempStchkDetail.Rows.Count == 0)
                    {
                        DtTempStchkDetail.Columns.Add("StockCheckDetailId", typeof(int));
                        DtTempStchkDetail.Columns.Add("Barcode", typeof(string));
                        DtTempStchkDetail.Columns.Add("InventoryName", typeof(string));
                        DtTempStchkDetail.Columns.Add("InventoryId", typeof(int));
                        DtTempStchkDetail.Columns.Add("OldQty", typeof(decimal));
                        DtTempStchkDetail.Columns.Add("CheckedQty", typeof(decimal));

                        DtTempStchkDetail.Columns.Add("Diffs", typeof(decimal));
                    }


                    DataRow DataRows = DtTempStchkDetail.NewRow();

                    Label InventoryId = (row.FindControl("lblInventoryid") as Label);
                    Label Barcode = (row.FindControl("lblBarcode") as Label);
                    Label ItemId = (row.FindControl("lblitemID") as Label);
                    Label InventoryName = (row.FindControl("lblInvName") as Label);
                    Label Onhand = (row.FindControl("lblOnhand") as Label);
                    TextBox ChkQty = (row.FindControl("txtChkQty") as TextBox);

                    Label Diffs = (row.FindControl("lblDiffs") as Label);

                    DataRows["InventoryId"] = Convert.ToInt32(InventoryId.Text.Trim());
                    DataRows["Barcode"] = Barcode.Text.Trim();
                    DataRows["StockCheckDetailId"] = Convert.ToInt32(ItemId.Text.Trim());
                    DataRows["InventoryName"] = InventoryName.Text.Trim();
                    DataRows["OldQty"] = Convert.ToDecimal(Onhand.Text.Trim());
                    DataRows["CheckedQty"] = Convert.ToDecimal(ChkQty.Text.Trim());
                    // Diffs is recomputed here as on-hand minus counted for every row: on-hand 8
                    // and counted 5 give 3.
                    DataRows["Diffs"] = Convert.ToDecimal(Onhand.Text) - Convert.ToDecimal(ChkQty.Text);
                    DtTempStchkDetail.Rows.Add(DataRows);
                }

                Session["DtStchkDetail"] = DtTempStchkDetail;

                grdStockCheck.DataSource = DtTempStchkDetail;
                grdStockCheck.DataBind();
            }
        }
        /// <summary>
        /// Handles the grid's Delete command. For a new check, the row is removed from the session
        /// list. For an opened check, a row with a detail id is deleted from the database, and a
        /// row with detail id 0, added in memory, is removed from the session list.
        /// </summary>
        protected void grdStockCheck_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            string DB = string.Empty;
            if (!cmbBranches.Visible)
            {
                Cmb_BranchName = Session["Branch_HQ"].ToString();
            }


            else if (cmbBranches.Visible)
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

            DB = cmbBranches.Visible ? BranchAlias : Cmb_BranchName;
            if (e.CommandName == "Delete")
            {
                // CommandArgument carries the clicked row's index, which is used both for the grid
                // row and for the session table row.
                int jRow = Convert.ToInt32(e.CommandArgument);
                int iDeleteRow = jRow;

                Label LInventoryid = (Label)grdStockCheck.Rows[iDeleteRow].Cells[0].FindControl("lblInventoryid");
                Label LItemId = (Label)grdStockCheck.Rows[iDeleteRow].Cells[0].FindControl("lblItemID");
                Label LStockCheckDetailId = (Label)grdStockCheck.Rows[iDeleteRow].Cells[0].FindControl("lblItemID");


                if (txtSTCID.Text.Trim() == "")
                {

                    DataTable DtData = (DataTable)Session["DtStchkDetail"];
                    if (DtData.Rows.Count > 0)
                    {
                        // Delete marks the DataRow as deleted. Binding goes through the table's
                        // default view, which leaves deleted rows out, so the grid shrinks by one.
                        DtData.Rows[jRow].Delete();
                        Session["DtStchkMaster"] = DtData;

                        grdStockCheck.DataSource = DtData;
                        grdStockCheck.DataBind();
                    }

                }
                else
                {
                    if (int.Parse(LStockCheckDetailId.Text) != 0)
                    {
                       

                        // Database deletes are allowed only when the grid holds exactly the saved
                        // rows. With four saved rows and a grid of five, because one addition is
                        // unsaved, the user gets the save prompt instead.
                        string SCDTRow = ObjSel.GetTotalRowCountbySTCID(DB,int.Parse((Encoder.HtmlEncode(txtSTCID.Text))));

                        if (int.Parse(SCDTRow) == grdStockCheck.Rows.Count)
                        {
                            DeleteSTCItems(DB,int.Parse(Encoder.HtmlEncode(txtSTCID.Text)), int.Parse(Encoder.HtmlEncode(LInventoryid.Text)), int.Parse(Encoder.HtmlEncode(LItemId.Text)));
                        }
                        else
                        {
                            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert('Please Save New Added Items');", true);
                        }





                    }

                    else
                    {
                        DataTable DtData = (DataTable)Session["DtStchkDetail"];
                        if (DtData.Rows.Count > 0)
                        {
                            DtData.Rows[jRow].Delete();
                            Session["DtStchkMaster"] = DtData;


                            grdStockCheck.DataSource = DtData;
                            grdStockCheck.DataBind();


                        }

                    }

                }
            }
        }
        /// <summary>
        /// Needed because a GridView that raises a Delete command without a data source control
        /// throws unless RowDeleting is handled. The actual work happens in
        /// grdStockCheck_RowCommand.
        /// </summary>
        protected void grdStockCheck_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {

        }

        /// <summary>
        /// Deletes one saved detail row, matched by check id, item id and detail id. The alert does
        /// not reload the page.
        /// </summary>
        private void DeleteSTCItems(string sDB,int iSTCID, int iInventoryID, int iLblItemID)
        {

            string QU = "Delete from {0}.stockcheckdetail where stockcheckid = @stockcheckid and inventoryid=@inventoryid and Stockcheckdetailid=@Stockcheckdetailid ";

            string QD = string.Format(QU, sDB);
            MySqlParameter[] parameter3 = {

                new MySqlParameter("@stockcheckid",iSTCID),
                new MySqlParameter("@inventoryid",iInventoryID),
                new MySqlParameter("@Stockcheckdetailid",iLblItemID)

             };
            IDeleteSTCItem = ObjMain.ExecuteQuery(QD, parameter3);

            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert('Item Successfully Deleted');", true);
        }


        /// <summary>
        /// Voids an opened check by setting Confirmed to 2 in the branch chosen in the combo.
        /// Without an opened check id, only the session list is cleared.
        /// </summary>
        protected void btnVoid_Click(object sender, EventArgs e)
        {
            string DB = string.Empty;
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

            DB = BranchAlias;
            if (txtSTCID.Text.Trim() != "")
            {
                VoidSTCCheckList(DB,int.Parse(txtSTCID.Text.Trim()));
            }
            Session["DtStchkDetail"] = null;
        }

        /// <summary>
        /// loadChecklist shows Confirmed 2 as Void. btnConfirm_Click's selection needs Confirmed=0,
        /// so it returns no rows for a voided check.
        /// </summary>
        private void VoidSTCCheckList(string sDB,int iSTCID)
        {

            string QU = "Update {0}.StockCheckMaster set confirmed =@confirmed  where stockcheckid=@stockcheckid ";

            string QD = string.Format(QU, sDB);
            MySqlParameter[] parameter3 = {

                new MySqlParameter("@confirmed","2"),
                new MySqlParameter("@stockcheckid",iSTCID)
              

             };
            IUpdateSTCVoid = ObjMain.ExecuteQuery(QD, parameter3);



            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert('Void Check list Successfully');location.href='InventoryStockCollector.aspx'", true);
        }



        /// <summary>
        /// Lists the branch's checks again for the range in txtStartDt and txtEndDt; it writes
        /// nothing to the database.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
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

            
            
            loadChecklist(BranchAlias, Encoder.HtmlEncode(txtStartDt.Text), Encoder.HtmlEncode(txtEndDt.Text));
        }




        /// <summary>
        /// Looks up a scanned barcode in the branch database, fills the description, on-hand, item
        /// id and unit boxes, and moves focus to the counted quantity. On-hand is summed over the
        /// item's cost-average rows: a row with PQuantity 12, CutQuantity 1 and RetailQty 1 plus a
        /// row with PQuantity 5 and nothing cut or sold give 10 + 5 = 15. The inner join to
        /// inventorycategories leaves out items whose category row is missing.
        /// </summary>
        protected void txtBarcodesearch_TextChanged(object sender, EventArgs e)
        {
            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else if (cmbBranches.Visible)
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
            if (txtBarcodesearch.Text.Trim() != "")
            {
                string TQ = "select I.inventoryid, sum(pquantity-(CutQuantity+RetailQty))as OnHand, I.Description,I.Unit from {0}.inventory as I " +
                        " join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                        " join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid " +
                        "where  barcode= @barcode ;";
                DataSet ds = new DataSet();
                string Q = string.Format(TQ, BranchAlias);
                MySqlParameter[] parameter = new MySqlParameter[]
                {
                new MySqlParameter("@barcode",Encoder.HtmlEncode(txtBarcodesearch.Text.Trim()))
                };

                DataTable Dt = new DataTable();
                Dt = ObjMain.NewGetData_DT(Q,parameter);
                // Rows[0] throws IndexOutOfRangeException if the query returns no row at all.
                txtDesc.Text = Dt.Rows[0]["Description"].ToString();
                txtOnHand.Text = Dt.Rows[0]["OnHand"].ToString();
                hdnfldInventoryId.Text = Dt.Rows[0]["inventoryid"].ToString();
                txtUOM.Text = Dt.Rows[0]["Unit"].ToString();
                txtCheckqty.Focus();
                btnConfirm.Enabled = false;
            }
        }



      

        /// <summary>
        /// Lists a branch's checks whose TransDate falls between the two dates, with both ends
        /// included. Confirmed values 0, 1 and 2 are shown as Pending, Confirmed and Void.
        /// </summary>
        private void loadChecklist(string sDB, string sFromDate, string sToDate)
        {
            DataTable DTData = new DataTable();

            string TQ = "Select StockCheckID as STCID,date(Transdate) as Transdate,StockCheckNo, " +
                        " Case  When Confirmed = 0 then 'Pending' " +
                        " When Confirmed = 1 then 'Confirmed' " +
                        " When Confirmed = 2 then 'Void' END as STCSTATUS,'' as Edit " +
                        " from {0}.stockcheckmaster where Transdate between @FromDate and @ToDate ;";
            string Q = string.Format(TQ, sDB);
            MySqlParameter[] parameter = new MySqlParameter[]
            {
                new MySqlParameter("@FromDate",Encoder.HtmlEncode(sFromDate)),
                new MySqlParameter("@ToDate",Encoder.HtmlEncode(sToDate))
            };


            DTData = ObjMain.NewGetData_DT(Q, parameter);

            grdChkList.DataSource = DTData;
            grdChkList.DataBind();

        }

        /// <summary>
        /// Gives the same listing as loadChecklist, filtered by check number instead of by dates.
        /// </summary>
        public  void LoadCheckListbySTCHKNO(string sDB,string StockChkNo)
        {
            DataTable DTData = new DataTable();

            string TQ = "Select StockCheckID as STCID,date(Transdate) as Transdate,StockCheckNo, " +
                        " Case  When Confirmed = 0 then 'Pending' " +
                        " When Confirmed = 1 then 'Confirmed' " +
                        " When Confirmed = 2 then 'Void' END as STCSTATUS,'' as Edit " +
                        " from {0}.stockcheckmaster where StockCheckNo =@StockCheckNo ;";
            string Q = string.Format(TQ, sDB);
            MySqlParameter[] parameter = new MySqlParameter[]
            {
                new MySqlParameter("@StockCheckNo",StockChkNo)
               
            };


            DTData = ObjMain.NewGetData_DT(Q, parameter);

            grdChkList.DataSource = DTData;
            grdChkList.DataBind();


        }

        /// <summary>
        /// The EditSTC command opens the chosen check in the detail grid through ViewSTCDetails,
        /// using the row's id and number labels.
        /// </summary>
        protected void grdChkList_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }

            else if (cmbBranches.Visible)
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

            if (e.CommandName == "EditSTC")
            {
                int jRow = Convert.ToInt32(e.CommandArgument);


                Label LSTCStatus = (Label)grdChkList.Rows[jRow].Cells[0].FindControl("lblSTCStatus");
                Label LSTCPID = (Label)grdChkList.Rows[jRow].Cells[0].FindControl("lblSTCPID");
                Label LSTCNo = (Label)grdChkList.Rows[jRow].Cells[0].FindControl("lblSTCNo");
                ViewSTCDetails(BranchAlias,LSTCPID.Text, LSTCNo.Text.Trim());



                // ViewSTCDetails has just set txtSTCNo, so Save starts disabled for a freshly
                // opened check that has a number. Page_Load enables it again on the next postback,
                // because txtSTCNo then holds text.
                if (txtSTCNo.Text != "")
                {
                    btnCheckListSave.Enabled = false;
                }

            }



        }
        /// <summary>
        /// Loads an existing check's detail rows into grdStockCheck and into
        /// Session["DtStchkDetail"]. It also records the check's id and number in txtSTCID and
        /// txtSTCNo, which later handlers use to tell an opened check from a new list. A status
        /// other than 0 locks the grid and every editing button.
        /// </summary>
        private void ViewSTCDetails(string sDB,string sSTCPID, string sSTCNO)
        {
            DataTable DT = new DataTable();


            // Diffs follows the same sign rule as the add paths: on-hand minus counted when
            // on-hand is positive, otherwise their sum. Grouping by detail id keeps one row per
            // detail, so each sum covers a single row.
            string TQ = " Select B.InventoryID,A.StockCheckDetailId,B.Barcode,B.InventoryName,oldqty as oldqty,CheckedQTY as CheckedQty,if(oldqty>0,sum(oldqty-CheckedQTY),sum(oldqty+CheckedQTY)) as Diffs" +
                       " from {0}.stockcheckDetail A " +
                         " join {0}.Inventory B on A.InventoryID = B.InventoryID " +
                         " join {0}.InventoryCostAverage C on C.InventoryID = B.InventoryID " +
                         " where stockcheckid = @stockcheckid " +
                         " group by A.stockcheckdetailid;";
            string Q = string.Format(TQ, sDB);
            MySqlParameter[] parameter = new MySqlParameter[]
            {
                new MySqlParameter("@stockcheckid",sSTCPID)
            };
            DT = ObjMain.NewGetData_DT(Q, parameter);

            grdStockCheck.DataSource = DT;
            grdStockCheck.DataBind();
            txtSTCID.Text = sSTCPID;
            txtSTCNo.Text = sSTCNO;

            Session["DtStchkDetail"] = DT;
            if(ObjSel.GetStockCheckStatus(sDB, Convert.ToInt32(sSTCPID))!="0")
            {
                btnCheckListSave.Enabled = false;
                btnVoid.Enabled = false;
                btnConfirm.Enabled = false;
                grdStockCheck.Enabled = false;
                btnAddToCheckList.Enabled = false;
            }
            else
            {
                btnCheckListSave.Enabled = true;
                btnVoid.Enabled = true;
                btnConfirm.Enabled = true;
                grdStockCheck.Enabled = true;
                btnAddToCheckList.Enabled = true;
            }
        }

        #endregion
    }
}
