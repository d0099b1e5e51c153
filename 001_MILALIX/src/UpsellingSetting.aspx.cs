/*
 * Lets a signed-in user choose a branch database and manage which inventory items are promotional
 * upselling items and in what order they show. Page_Load reads the session's super-admin,
 * multi-branch and portal-type flags to decide how the branch dropdown is filled and which branch
 * alias, the database schema name, the queries use. ActiveCall restores the branch the user last
 * worked in from portaldb.usermaster, and UPDATEBRANCH writes it back. Page rights and the license
 * flag are copied into the session and can send the user to DeniedPage.aspx. Adding an item sets
 * Inventory.Promo to 1 and appends a WebOrderPromo row; removing an item sets Promo to 0 and
 * deletes that row.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.UI.HtmlControls;
using MySql.Data.MySqlClient;
using System.Data.Common;
using System.Configuration;
using System.Data.SqlClient;
using System.Text;
using System.Drawing;
using CLS_PL;
using System.Web.Security;
using CLS_BL;
using CLS_DL;
using System.Security.Cryptography;
using Microsoft.Security.Application;
using Encoder = Microsoft.Security.Application.Encoder;

namespace MILALIX
{
    public partial class UpsellingSetting : System.Web.UI.Page
    {
        //BL Reference
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        /// <summary>
        /// Runs the branch-list query that LoadBranchesOnID builds as raw text.
        /// </summary>
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        int K = 0;
        int L = 0;
        /// <summary>
        /// Takes the affected-row count from the ActiveValue update in UPDATEBRANCH.
        /// </summary>
        int S = 0;
        /// <summary>
        /// These four counters take the affected-row counts returned by ExecuteQuery. A value above
        /// zero is what makes the position and promo-column handlers show their success alerts.
        /// </summary>
        int iUpdatePromoPosition = 0;
        int iUpdatePromoColumn = 0;
        int iInsertWebOrderPromo = 0;
        int iDeleteWebOrderPromo = 0;


        /// <summary>
        /// Field initializers run each time ASP.NET builds a page instance, so both connection
        /// strings are read on every request. A missing entry makes the indexer return null, and
        /// reading ConnectionString from it throws.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both timestamps are taken when the page instance is created, not when a handler runs.
        /// The date-only form fills the two date boxes on first load.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();
        /// <summary>
        /// Runs the scalar reads, parameterised reads and updates against the branch and portal
        /// databases.
        /// </summary>
        private MYSQLDB ObjMain = new MYSQLDB();
        /// <summary>
        /// Reused for page-rights rows and for the branch id list, so each use overwrites the last.
        /// </summary>
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        //Methods Param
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
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty;
        string L_UpsellingSetting = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = String.Empty;
        string Curr_BranchFullName = String.Empty;
        string Cmb_BranchName = String.Empty;
        string HQ = String.Empty;
        string Cm_id = String.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string RBranchid = string.Empty;
        string Branchid = string.Empty;
        string BranchAlias = String.Empty;
        string Vw_Chk = string.Empty;
        string ReadHQ = string.Empty;
        /// <summary>
        /// First day of the current month, set on every request in Page_Load.
        /// </summary>
        DateTime MonthstartDt;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id passed to every page-rights lookup for this screen.
            PID = "40";
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;

                // No DataSource is set yet, so the promotion grid renders empty until a branch is
                // resolved and LoadPromotion binds real rows.
                grdPromotionPositioning.DataBind();
            }
            // Any day of a month gives day 1 of that same month and year.
            MonthstartDt =new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // Response.Redirect ends the response by default, so nothing below runs for a user who
            // is not signed in.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // Four session profiles are handled in order: super admin with multi-branch, super
            // admin alone, multi-branch alone, and finally single-branch or portal-typed users,
            // whose dropdown is hidden. The first matching condition wins.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    // ActiveValue holds the branch alias this user last switched to, as saved by
                    // UPDATEBRANCH.
                    string ed = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(ed);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                }
                // On first load the selected item is the "Select Branch" entry that
                // LoadBranchesOnID inserts at index 0.
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
                if (!IsPostBack)
                {
                    LoadPromotion(ActiveCallvalue);
                    LoadInventory(ActiveCallvalue); 
                }
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || (!Convert.ToBoolean(Session["IsSuperAdmin"]))) && (!Convert.ToBoolean(Session["IsMultiBranch"])))
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // Resolves the display name through the company id and its HQ schema, for the
                // label only.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                // The label text is HTML that contains &nbsp;, so only the branch name is encoded
                // before it is inserted.
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Encoder.HtmlEncode(Curr_BranchFullName) + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                //Page Rights
                PortalTypeId = (Session["PortalTypeId"].ToString());
                // Rights rows are copied into the session, so the checks below and in later
                // requests read the session values, not these fields.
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
                // A license flag of "N" for upselling, or no page access, sends the user away
                // before any grid loads.
                if (Session["L_UpsellingSetting"].ToString() == "N" || (Session["Page_Acess"].ToString() == "N"))
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // Without download access only an alert is written and neither grid is
                        // filled. Otherwise the report button is shown and the grids load from the
                        // session's own alias.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            btnGetReports.Visible = true;
                            // Visible was set to false a few lines above in this same branch, so
                            // this check passes here.
                            if (cmbBranches.Visible == false)
                            {
                                BranchAlias = Session["Branch_HQ"].ToString();
                                if (!IsPostBack)
                                {
                                    LoadPromotion(BranchAlias);
                                    LoadInventory(BranchAlias);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
            }
            // On first load the display name and database name of whatever the dropdown shows are
            // recorded for the handlers that follow.
            if (!IsPostBack)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
            }
        }
        #region "Common Functions"
        /// <summary>
        /// Picks the branch to show on first load for multi-branch users. It reads ActiveValue and,
        /// when that is empty, falls back by the company's IsHQ flag. It steers away from the HQ
        /// branch row, selects the matching dropdown entry, loads page rights and the license for
        /// that branch, and then either loads the grids or redirects. The dropdown must already be
        /// filled, because FindByText returns null when no item has that text.
        /// </summary>
        public void ActiveCall()
        {
            string ed = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(ed);
            // An empty ActiveValue means no branch was saved yet. An IsHQ of "1" starts from the
            // HQ alias and "0" from the branch alias that GETBrachAlias8 returns for this user.
            if (ActiveCallvalue == "")
            {
                string ZZ = "select IsHQ from  portaldb.companymaster where cm_id=" + Session["CM_ID"] + " ;";
                string YZZ = Convert.ToString(ObjMain.ExecuteScalar(ZZ));
                if (YZZ == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());
                }
                else if (YZZ == "0")
                {
                    ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                }
            }
            // A match on branchID 1 means the alias is the HQ branch. In that case a branch alias
            // from GETBrachAlias8 is used instead and saved as the new ActiveValue.
            MySqlParameter[] HQParamArry = { new MySqlParameter("@BranchName", ActiveCallvalue) };
            ISHQ = GetScalar("select BranchName from branches where Branchname=@BranchName and branchID=1;", HQParamArry);
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);
            // "HQ" is selected by its fixed text. Other branches are matched by the full name
            // looked up for this user, and their branch id is kept for the rights lookup.
            if (ReadHQ == "HQ")
            {
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            }
            //Page Rights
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
            // The dropdown value is the branch id bound from the Branchid column. Together with
            // the alias it finds the company-details row, whose cd_id leads to the portal type and
            // then to the license row.
            MySqlParameter[] CdParamArry = { new MySqlParameter("@BranchId", Encoder.HtmlEncode(cmbBranches.SelectedItem.Value)),
                                             new MySqlParameter("@BranchAlias", ActiveCallvalue)
            };
            Rcd_id = GetScalar("select cd_id from portaldb.companydetails where cd_branchid=@BranchId and cd_branchalias=@BranchAlias;", CdParamArry);
            MySqlParameter[] PortalParamArry = { new MySqlParameter("@CdId", Rcd_id) };
            RPortalid = GetScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@CdId;", PortalParamArry);
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_UpsellingSetting = DtLicense.Rows[0]["UPSELLINGSETTING"].ToString();
                Session["L_UpsellingSetting"] = L_UpsellingSetting;
            }
            // When the license or page access is denied, HQ users are not redirected. Only the
            // session's HQ alias is saved as active, and neither grid is loaded. Any other
            // selected branch is sent to DeniedPage.aspx.
            if (((Session["L_UpsellingSetting"] == null || Session["L_UpsellingSetting"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N")))
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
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
                    UPDATEBRANCH(BranchAlias);
                }
                else
                {
                    Response.Redirect("DeniedPage.aspx");
                }
            }
            else if (Session["Write_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // "HQ" maps to the session's HQ schema, and any other full name maps to its
                // database name through GetBranchRealValue.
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
                LoadPromotion(BranchAlias);
                LoadInventory(BranchAlias);
            }
        }
        /// <summary>
        /// Fills the dropdown from a query whose id list is built from GetBranchIDList. When
        /// GetHQ_Status is "1" the HQ branch id 1 is put first. For ids 3, 5 and 7 with status "1",
        /// the text becomes "in (1 , 3 ", then "  ,5    ", then "  ,7    ", then ")", which selects
        /// branches 1, 3, 5 and 7. With status "0" the list is 3, 5 and 7.
        /// </summary>
        public void LoadBranchesOnID()
        {
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            StringBuilder RStr = new StringBuilder();
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow DR = DT.Rows[i];
                RBranchid = DR["Branchid"].ToString();
                if (RStr.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    RStr.Append("  " + RBranchid + "    ");
                }
                else
                {
                    string _HqSatatus = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());
                    if (_HqSatatus == "0")
                    {
                        Branchid = RBranchid;
                        // The schema name comes from Session["Branch_HQ"] and is joined into the
                        // text. The ids come from GetBranchIDList.
                        RStr.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + " ");
                    }
                    else if (_HqSatatus == "1")
                    {
                        Branchid = RBranchid;
                        RStr.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                    }
                }
            }
            RStr.Append(")");
            Dt2 = ObjCloudMain.GetData_DT(RStr.ToString());
            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // Index 0 is the placeholder, so real branches start at index 1.
                // cmbBranches_SelectedIndexChanged treats 0 as a reset and 1 as the first listed
                // branch.
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }
        /// <summary>
        /// Fills the dropdown the same way as the super-admin list, from the per-user branch
        /// values.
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
        /// Used for multi-branch users who are not super admins. It binds the same text and value
        /// columns and the same placeholder as the other loaders.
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
        /// Stores the given alias as the user's ActiveValue, which ActiveCall and Page_Load read
        /// back on the next first load.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The "as string" cast gives null when UserId is missing or is not stored as a string,
            // and either case goes to the login page.
            if (!string.IsNullOrEmpty((Session["UserId"] as string)))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] MyParamArry = { new MySqlParameter("@ActiveValue", ActiveCallvalue),
                                                 new MySqlParameter("@Userid", Useridvalue)
                };
                S = ObjMain.ExecuteQuery(QueryCurr_Select, MyParamArry);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Runs a parameterised query and returns the first value of the first row
        /// </summary>
        /// <param name="sQuery"></param>
        /// <param name="MyParamArry"></param>
        private string GetScalar(string sQuery, MySqlParameter[] MyParamArry)
        {
            // Returns "" when no table or no rows come back. Convert.ToString also turns a DBNull
            // cell into "", so callers only need to test for the empty string.
            DataTable dt = ObjMain.NewGetData_DT(sQuery, MyParamArry);
            if (dt != null && dt.Rows.Count > 0)
            {
                return Convert.ToString(dt.Rows[0][0]);
            }
            return "";
        }
        #endregion
        protected void btnGetReports_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Index 0 reloads the page from scratch. Any other choice re-reads rights and the license
        /// for the chosen branch, loads or denies the grids, and then saves the branch as active.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("UpsellingSetting.aspx");
            }
            else
            {
                //Page Rights
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Encoder.HtmlEncode(cmbBranches.SelectedItem.Value));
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
                // For the first listed branch the database name comes from
                // GetBranchDBNamebyFullName and is saved right away. The license is not re-read on
                // this path, so DtLicense stays the empty table created for this request, and the
                // check below uses whatever L_UpsellingSetting the session already holds.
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
                    MySqlParameter[] CdParamArry = { new MySqlParameter("@BranchId", cmbBranches.SelectedItem.Value),
                                                     new MySqlParameter("@BranchAlias", Cmb_BranchName)
                    };
                    Rcd_id = GetScalar("select cd_id from portaldb.companydetails where cd_branchid=@BranchId and cd_branchalias=@BranchAlias;", CdParamArry);
                    MySqlParameter[] PortalParamArry = { new MySqlParameter("@CdId", Rcd_id) };
                    RPortalid = GetScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@CdId;", PortalParamArry);
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                if (DtLicense.Rows.Count > 0)
                {
                    // The user count from the license is read into L_MaxUserCnt, but only the
                    // upselling flag is copied to the session.
                    L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                    L_UpsellingSetting = DtLicense.Rows[0]["UPSELLINGSETTING"].ToString();
                    Session["L_UpsellingSetting"] = L_UpsellingSetting;
                }
                //Page Rights
                if (((Session["L_UpsellingSetting"] == null || Session["L_UpsellingSetting"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N")))
                {
                    if (cmbBranches.SelectedIndex == 1)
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
                        LoadPromotion(BranchAlias);
                        LoadInventory(BranchAlias);
                    }
                    else
                    {
                        Response.Redirect("DeniedPage.aspx");
                    }
                }
                else if (Session["Write_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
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
                    LoadPromotion(BranchAlias);
                    LoadInventory(BranchAlias);
                }
            }
            // Reached on every path that did not redirect. For index 1 the saved value is the
            // GetBranchDBNamebyFullName result; otherwise it is the GetBranchRealValue result.
            UPDATEBRANCH(Cmb_BranchName);
        }

        /// <summary>
        /// Load GirdPromotionPositioning
        /// </summary>
        /// <param name="sDB"></param>
        private void LoadPromotion(string sDB)
        {
            // The {0} slot is filled with the branch schema. Only items with Promo = 1 that also
            // have a WebOrderPromo row are listed, sorted by main then sub position, so positions
            // (2,1), (1,3) and (1,1) list as (1,1), (1,3), (2,1).
            DataTable dt=new DataTable();
            string sQuery = " Select B.InventoryID as ID,B.Barcode as Barcode,InventoryName as Name,Description,MainPosition,SubPosition from {0}.Inventory A  join {0}.WebOrderPromo B on A.InventoryID = B.InventoryID  Where A.Promo = 1 order by MainPosition,SubPosition; ";
            string sMyQuery = string.Format(sQuery,sDB);
            dt = ObjMain.GetData_DT(sMyQuery);
            grdPromotionPositioning.DataSource = dt;
            grdPromotionPositioning.DataBind();
        }

        /// <summary>
        /// Load GrdInventoryList
        /// </summary>
        /// <param name="DB"></param>
        private void LoadInventory(string DB)
        {
            // "Barcode", "Name" and "Description" each add a contains-match on one column. Any
            // other search type adds no filter, and the @SearchText parameter is then simply not
            // referenced.
            string sWhere = string.Empty;
            if (cmbSearchType.SelectedItem.Text == "Barcode")
            {
                sWhere = " and Barcode like CONCAT('%',@SearchText,'%')  ";
            }
            else if (cmbSearchType.SelectedItem.Text == "Name")
            {
                sWhere = " and InventoryName like CONCAT('%',@SearchText,'%') ";
            }
            else if (cmbSearchType.SelectedItem.Text == "Description")
            {
                sWhere = " and Description like CONCAT('%',@SearchText,'%') ";
            }
            DataTable dt = new DataTable();
            // Inactive, hidden and already-promoted items are left out, so an item added as a
            // promo drops off this list once its Promo is set to 1.
            string sQuery = "Select InventoryID,Barcode,InventoryName as Name,Description from {0}.Inventory where Active <> 0 and ShowItem <> 0 and Promo <> 1 " + sWhere;
            string sMyQuery = string.Format(sQuery,DB);
            // CONCAT wraps the trimmed input, so "abc" matches any value containing "abc". An
            // empty input matches every row.
            MySql.Data.MySqlClient.MySqlParameter[] MyParamArry = { new MySqlParameter("@SearchText", txtInput.Text.Trim()) };
            dt = ObjMain.NewGetData_DT(sMyQuery, MyParamArry);
            grdItemList.DataSource = dt;
            grdItemList.DataBind();
            // The search box is cleared after each load, so the next load searches with empty
            // input unless the user types again.
            txtInput.Text = "";
        }

        /// <summary>
        ///  Update Inventory Promo Conlumn
        /// </summary>
        /// <param name="DB"></param>
        /// <param name="InventoryID"></param>
        /// <param name="PromoValue"></param>
        private void UpdateInventoryPromoColumn(string DB, string InventoryID, string PromoValue)
        {
            // Sets the Promo flag of one item in the given branch schema: "1" when the item is
            // added as a promo and "0" when it is removed.
            string sQuery = "Update {0}.Inventory set Promo=@Promo where InventoryID=@InventoryID ";
            string sMyQuery = string.Format(sQuery,DB);
            MySql.Data.MySqlClient.MySqlParameter[] MyParamArry = { new MySqlParameter("@Promo", PromoValue),
                                                                    new MySqlParameter("@InventoryID", InventoryID)
            };
            iUpdatePromoColumn = ObjMain.ExecuteQuery(sMyQuery, MyParamArry);
            // Alerts are registered only when a row actually changed. Each alert also reloads the
            // page through location.href.
            if(iUpdatePromoColumn>0)
            {
                if (PromoValue == "1")
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('New Promo Item Successfully Added.');location.href='UpsellingSetting.aspx'", true);
                }
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Promo Item Successfully Removed.');location.href='UpsellingSetting.aspx'", true);
            }  
        }

        /// <summary>
        /// Insert Promo item To WebOrderPromo
        /// </summary>
        /// <param name="DB"></param>
        /// <param name="InventoryID"></param>
        /// <param name="Barcode"></param>
        public void InsertPromoItem(string DB,string InventoryID,string Barcode)
        {
            // The new item goes one past the last main position, with sub position 1, so a last
            // position of 4 gives 5. int.Parse requires the returned text to be numeric.
            int iMaxMainPosition = int.Parse(ObjSel.GetLastWebOrderMainPosition(DB)) + 1;

            string sQuery = "Insert Into {0}.WebOrderPromo(InventoryID,Barcode,MainPosition,SubPosition) Values(@InventoryID,@Barcode,@MainPosition,@SubPosition)";
            string sMyQuery = string.Format(sQuery,DB);
            MySql.Data.MySqlClient.MySqlParameter[] MyParamArry = {  new MySqlParameter("@InventoryID", InventoryID),
                                                                     new MySqlParameter("@Barcode", Barcode),
                                                                     new MySqlParameter("@MainPosition", iMaxMainPosition),
                                                                     new MySqlParameter("@SubPosition", 1)
            };
            // The Inventory flag is set separately by UpdateInventoryPromoColumn, so callers run
            // both steps to keep the two tables in step.
            iInsertWebOrderPromo = ObjMain.ExecuteQuery(sMyQuery, MyParamArry);
        }

        /// <summary>
        /// Remove Promo Item In WebOrderPromo
        /// </summary>
        /// <param name="DB"></param>
        /// <param name="InventoryID"></param>
        public void RemovePromoItem(string DB,string InventoryID)
        {
            // Deletes every WebOrderPromo row for the item, so duplicate rows for one InventoryID
            // all go together.
            string sQuery = "Delete from {0}.WebOrderPromo where InventoryID =@InventoryID ";
            string sMyQuery = string.Format(sQuery,DB);
            MySql.Data.MySqlClient.MySqlParameter[] MyParamArry = { new MySqlParameter("@InventoryID", InventoryID)
                                                                    };
            iDeleteWebOrderPromo = ObjMain.ExecuteQuery(sMyQuery, MyParamArry);
        }

        /// <summary>
        /// Handles the per-row buttons of the promotion grid: "UpdatePosition" saves the two typed
        /// positions and "Removeitem" un-promotes the item. Both act on the branch alias resolved
        /// from the dropdown.
        /// </summary>
        protected void grdPromotionPositioning_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Nothing happens while the "Select Branch" placeholder is selected.
            if(cmbBranches.SelectedIndex != 0)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                // A hidden dropdown means single-branch mode, so the session HQ schema is used.
                // Otherwise "HQ" maps to the session schema and any other name to its database
                // name.
                if (cmbBranches.Visible == false)
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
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
                if (e.CommandName == "UpdatePosition")
                {
                    // CommandArgument carries the row index. The row controls are rebuilt from
                    // view state, so the typed position text is read from the posted TextBoxes.
                    int rowIndex = Convert.ToInt32(e.CommandArgument);
                    GridViewRow row = grdPromotionPositioning.Rows[rowIndex];
                    string sId = (row.FindControl("lblID") as Label).Text;
                    string sBarCoude= (row.FindControl("lblBarcode") as Label).Text;
                    string sName = (row.FindControl("lblName") as Label).Text;
                    string sDesp=(row.FindControl("lblDescription") as Label).Text;
                    string sMainPosition = (row.FindControl("txtMainPosition") as TextBox).Text;
                    string sSubPosition = (row.FindControl("txtSubPosition") as TextBox).Text;
                    // Rows are matched by barcode, so every WebOrderPromo row sharing that barcode
                    // gets the same positions.
                    string sQurey = "Update {0}.WebOrderPromo set MainPosition=@MainPosition ,SubPosition=@SubPosition where barcode=@barcode  ;";
                    string sMyQurey = string.Format(sQurey,BranchAlias);
                    // Positions are sent as the raw text from the TextBoxes, so the database does
                    // the conversion to its column type.
                    MySql.Data.MySqlClient.MySqlParameter[] MyParamsArry = { new MySqlParameter("@MainPosition", sMainPosition.ToString()),
                                                                              new MySqlParameter("@SubPosition",sSubPosition.ToString()),
                                                                              new MySqlParameter("@barcode", sBarCoude.ToString())
                    };
                    iUpdatePromoPosition = ObjMain.ExecuteQuery(sMyQurey,MyParamsArry);
                    if(iUpdatePromoPosition > 0)
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Promo Product Position Updated');location.href='UpsellingSetting.aspx'", true);
                    }
                   
                }
                else if (e.CommandName == "Removeitem")
                {
                    int rowIndex = Convert.ToInt32(e.CommandArgument);
                    GridViewRow row = grdPromotionPositioning.Rows[rowIndex];
                    string sId = (row.FindControl("lblID") as Label).Text;
                    string sBarCoude = (row.FindControl("lblBarcode") as Label).Text;
                    string sName = (row.FindControl("lblName") as Label).Text;
                    string sDesp = (row.FindControl("lblDescription") as Label).Text;
                    string sMainPosition = (row.FindControl("txtMainPosition") as TextBox).Text;
                    string sSubPosition = (row.FindControl("txtSubPosition") as TextBox).Text;

                    
                    // The Promo flag is cleared first, and that step registers the alert and
                    // reload. The WebOrderPromo row is deleted afterwards, in the same request,
                    // before the page reloads.
                    UpdateInventoryPromoColumn(BranchAlias, sId.ToString(), "0");
                    RemovePromoItem(BranchAlias, sId.ToString());
                   
                }
            }
           
        }
        protected void grdPromotionPositioning_RowDataBound(object sender, GridViewRowEventArgs e)
        {
        }

        /// <summary>
        /// Promotes every checked row of the item grid in the resolved branch. Each checked item
        /// gets Promo = 1 and a new WebOrderPromo row.
        /// </summary>
        protected void btnAddPromoItem_Click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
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
            // InsertPromoItem reads the last main position again for each item. If that read
            // returns the current highest value, checked items after a last position of 4 get 5, 6
            // and 7 in grid order.
            if(grdItemList.Rows.Count > 0)
            {
                foreach(GridViewRow item in grdItemList.Rows)
                {
                    Label lblInventoryID = (Label)item.FindControl("lblInventoryID");
                    Label lblBarcode = (Label)item.FindControl("lblBarCode");
                    Label lblItemName = (Label)item.FindControl("lblName");
                    Label lblDescription = (Label)item.FindControl("lblDescription");
                    CheckBox chkSelect = (CheckBox)item.FindControl("chkSelect");
                    if(chkSelect.Checked)
                    {
                        // The id and barcode pass through HtmlEncode before they are written, so a
                        // barcode such as "A&B" is stored as "A&amp;B".
                        UpdateInventoryPromoColumn(BranchAlias, Encoder.HtmlEncode(lblInventoryID.Text), "1");
                        InsertPromoItem(BranchAlias, Encoder.HtmlEncode(lblInventoryID.Text), Encoder.HtmlEncode(lblBarcode.Text));
                    }
                }
            }
        }

        /// <summary>
        /// Works out the branch alias the same way as the other handlers, re-runs the inventory
        /// search with the chosen type and text, and then asks the browser to open the item list
        /// dialog.
        /// </summary>
        protected void btnApplySearch_Click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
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
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            LoadInventory(BranchAlias);
            // ShowModalItemList runs on the client after the postback renders, so the dialog opens
            // already holding the freshly bound results.
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "Pop", "ShowModalItemList();", true);
        }
    }
}
