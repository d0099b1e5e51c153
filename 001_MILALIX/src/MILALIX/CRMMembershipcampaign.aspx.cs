/*
 * Runs an admin page where a user adds, searches, selects and edits three kinds of records:
 * cash-back memberships, loyalty-point schemes and point-expiry month values. Each kind is kept in
 * a table inside the database named by Session["Branch_HQ"]. Page_Load checks the login, then
 * takes one of four paths based on the IsSuperAdmin, IsMultiBranch and PortalTypeId session
 * values. The branch paths fill the branch combo with LoadBranchesOnID and then let ActiveCall
 * resolve the active branch, page rights and license flag; the single-branch path reads rights
 * directly. Selecting a grid row loads the record into the form and puts its key in a hidden
 * field, which the matching update button reads on the next postback.
 */
using CLS_BL;
using CLS_DL;
using CLS_PL;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MILALIX
{
    public partial class CRMMembershipcampaign : System.Web.UI.Page
    {
        /// <summary>
        /// A new page object serves every request, so these helpers and all fields below start
        /// fresh each time; anything that must survive a postback is kept in Session, view state or
        /// a hidden field.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        /// <summary>
        /// K and S receive the value returned by ObjMain.ExecuteQuery after an insert or update,
        /// and K above zero is what triggers each success alert.
        /// </summary>
        Int32 K = 0; Int32 L = 0; Int32 S = 0;
        /// <summary>
        /// Both connection strings are read from the config file when the page object is built; if
        /// either named entry is missing, the indexer returns null and reading ConnectionString
        /// throws before any handler runs.
        /// </summary>
        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;

        /// <summary>
        /// Set once per request. Inserts use it as RegistrationDate or GenerateDate, so every row
        /// saved in one postback gets the same timestamp in "yyyy-MM-dd HH:mm:ss" form.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new MYSQLDB();
        /// <summary>
        /// DT is a shared scratch table: rights checks, combo loads, grid loads and row lookups all
        /// assign it in turn, so its contents only hold until the next method that loads data.
        /// </summary>
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();

        DateTime MonthstartDt;
        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        /// <summary>
        /// Holds the branch alias stored in the user's ActiveValue column, or the first branch when
        /// that column is empty; ActiveCall uses it to pick the combo item and to look up the
        /// company row.
        /// </summary>
        string ActiveCallvalue = string.Empty;
        string PID = string.Empty;
        /// <summary>
        /// These four access flags come from the first row of the page-rights table and are
        /// mirrored into Session, where the access and download checks actually read them.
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
        /// <summary>
        /// License flag for this page taken from the CRMMEMBERSHIPCAMPAIGN column; "N" denies
        /// access.
        /// </summary>
        string L_CRMMembershipcampaign = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string RBranchid = string.Empty;
        string Branchid = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;
        string ReadHQ = string.Empty;
        string BranchAlias = string.Empty;

        string MobValue;
        string Ins_CustQuery = string.Empty;
        string RCustomerID = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id passed to the page-rights lookups, so the rights rows returned are the ones
            // for this page.
            PID = "46";
            // Dates are defaulted only on the first GET, so values the user types survive later
            // postbacks.
            if (!IsPostBack)
            {
                this.txtStartDt.Text = Curr_DateOnly;
                this.txtEndDt.Text = Curr_DateOnly;
            }
            // First day of the current month at midnight, built from today's year and month.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // Response.Redirect with one argument ends the response, so no branch below runs for a
            // request without a logged-in user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // The branches are tested in order, so a super admin who is also multi-branch with an
            // empty PortalTypeId always lands here and never in the second or third branch. A
            // non-empty PortalTypeId together with IsMultiBranch true matches none of the four
            // branches, so no lists or grids are loaded.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                if (!IsPostBack)
                {
                    // LoadBranchesOnID must run before ActiveCall, because ActiveCall selects a
                    // combo item by its text and FindByText returns null when the combo lacks that
                    // item.
                    LoadBranchesOnID();
                    string ActiveCallQuery = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(ActiveCallQuery);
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
                    LoadBranchesOnID();

                }
                // Runs on every request in this path and reads the combo's current text; on first
                // load this is the "Select Branch" placeholder that LoadBranchesOnID inserted at
                // index 0.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // Resolves the display name in steps: company id from the session's Cd_Id, then
                // the HQ value for that company, then the branch's full name.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                // Label.Text is rendered without HTML encoding, so the &nbsp; entities show as
                // spaces around the dash.
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName + "&nbsp;" + " ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // When the rights query returns no rows, nothing is written here and the check
                // below reads whatever Session["Page_Acess"] already holds.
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
                // Unlike ActiveCall, this path does not compute the license flag and reads it from
                // Session as already set. "N" in either the license flag or the page flag
                // redirects to DeniedPage.aspx and ends the response.
                if (Session["L_CRMMembershipcampaign"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // The two combos and three grids are filled only on the first GET; on
                        // postbacks their items and rows come back from view state.
                        LoadPointExpiryMonths();
                        LoadLoaltyPoints();
                        LoadCashbackGrid();
                        LoadLoyaltyPointsGrid();
                        LoadPExpiryMonths();
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            // Response.Write sends the alert script ahead of the page markup, and
                            // in this case btnGetReports keeps its markup visibility.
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

        public void ActiveCall()
        {
            // Reads the stored active branch alias again, so the value does not depend on the copy
            // Page_Load may have read.
            string RActiveCall = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(RActiveCall);

            // An empty ActiveValue falls back to the first branch of the HQ database, so the rest
            // of the method always works with some alias.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }


            cd_BranchAlias = ActiveCallvalue;
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);

            // An alias that resolves to "HQ" selects the HQ combo item directly; Branchidval then
            // stays empty, so rights are read for Session["Fistbranch"] below.
            if (ReadHQ == "HQ")
            {
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                // For other branches, the alias is turned into the full name shown in the combo,
                // and that name is turned back into the real branch name. The full name must match
                // a combo item's text, or FindByText returns null.
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

                // The branch id is looked up with the alias as both arguments; an empty result
                // sends the rights lookup to the session's first branch.
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            }

            if (Branchidval != "")// selection based on branch id
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
            }
            else
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Session["Fistbranch"].ToString());
            }

            // Rights are copied into Session only when a row comes back; otherwise the earlier
            // session values stay in force.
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


            // Finds the company row from the selected combo value and the alias, then its portal
            // type from the invoice row. The license row for that portal type supplies this page's
            // flag.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_CRMMembershipcampaign = DtLicense.Rows[0]["CRMMEMBERSHIPCAMPAIGN"].ToString();

                Session["L_CRMMembershipcampaign"] = L_CRMMembershipcampaign;
            }

            // True when the license flag is missing or "N", or when page access is "N". In that
            // case only the HQ selection may stay on the page, in read mode; any other branch is
            // sent to DeniedPage.aspx.
            if (!((Session["L_CRMMembershipcampaign"] != null) && Session["L_CRMMembershipcampaign"].ToString() != "N") || Session["Page_Acess"].ToString() == "N")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    if (BranchFullName == "HQ")
                    {
                        // Under HQ the alias is the HQ database name itself.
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
                    Response.Redirect("DeniedPage.aspx");
                }
                // Both outcomes hide the three update buttons and reload the same combos and
                // grids. The update buttons only become visible again when a grid row is selected.
                btnCBUpdate.Visible = false;
                btnLPUpdate.Visible = false;
                btnUpdatePointExpiry.Visible = false;
                LoadPointExpiryMonths();
                LoadLoaltyPoints();
                LoadCashbackGrid();
                LoadLoyaltyPointsGrid();
                LoadPExpiryMonths();

            }
            else
            {
                btnCBUpdate.Visible = false;
                btnLPUpdate.Visible = false;
                btnUpdatePointExpiry.Visible = false;
                LoadPointExpiryMonths();
                LoadLoaltyPoints();
                LoadCashbackGrid();
                LoadLoyaltyPointsGrid();
                LoadPExpiryMonths();
            }
        }

        /// <summary>
        /// Builds a single SELECT against the branches table of the HQ database whose IN list holds
        /// every branch id the user may see, then binds the result to the branch combo.
        /// </summary>
        public void LoadBranchesOnID()
        {
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            StringBuilder Builder = new StringBuilder();
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow dr = DT.Rows[i];
                RBranchid = dr["Branchid"].ToString();

                // Only the first row opens the query. Later rows add "  ," plus the id, so ids 3
                // and 5 with HQ_Status "1" give "in (1 , 3   ,5" before the closing bracket.
                if (Builder.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    Builder.Append("  " + RBranchid);
                }
                else
                {
                    // HQ_Status is fetched only while the builder is still empty. "0" lists just
                    // the user's ids, and "1" also puts branch id 1 at the front. Any other value
                    // leaves the builder empty, so the next row checks the status again.
                    string HQ_Status = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());
                    if (HQ_Status == "0")
                    {
                        Branchid = RBranchid;
                        Builder.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + " ");
                    }
                    else if (HQ_Status == "1")
                    {
                        Branchid = RBranchid;
                        Builder.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                    }
                }
            }
            // The closing bracket is appended once after the loop, whatever the number of rows.
            Builder.Append(")");
            Dt2 = ObjCloudMain.GetData_DT(Builder.ToString());
            // Items are bound, and the "Select Branch" placeholder inserted, only when the query
            // returns rows; otherwise the combo keeps whatever items it had.
            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        /// <summary>
        /// Binds the branch combo from GetBranchOnLoginValues8 in the same way as LoadBranchesOnID,
        /// with the "Select Branch" placeholder at index 0 only when rows come back.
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
        /// Same binding as LoadBranchName, but the rows come from GetBranchOnSuperAdmin8.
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
        /// Stores the given alias as the user's ActiveValue, the column ActiveCall and Page_Load
        /// read as the active branch. The parameter hides the field of the same name.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The "as string" cast yields null for a UserId stored as any non-string type, which
            // sends the user to the login page even though a value exists.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";

                MySqlParameter[] RParams =
                    {
                        new MySqlParameter("@ActiveValue", ActiveCallvalue),
                        new MySqlParameter("@Userid", Useridvalue)
                    };
                S = ObjMain.ExecuteQuery(QueryCurr_Select, RParams);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Item 0 is inserted as "None" with no separate value, so its value is also "None"; a
        /// cash-back record saved with no linked scheme therefore stores "None" as LpID, and
        /// FindByValue("None") finds it again when the record is selected.
        /// </summary>
        public void LoadLoaltyPoints()
        {
            DT = ObjSel.ReadLoyaltypoints(Session["Branch_HQ"].ToString());
            cmbLPLink.DataSource = DT;
            cmbLPLink.DataTextField = "LPName";
            cmbLPLink.DataValueField = "lpid";
            cmbLPLink.DataBind();
            cmbLPLink.Items.Insert(0, "None");
        }

        /// <summary>
        /// Fills the point-expiry combo with PeMonths as text and PeID as value; the placeholder at
        /// index 0 has the same text and value.
        /// </summary>
        public void LoadPointExpiryMonths()
        {
            DT = ObjSel.ReadPointExpiryMonths(Session["Branch_HQ"].ToString());
            cmbPointInMonths.DataSource = DT;
            cmbPointInMonths.DataTextField = "PeMonths";
            cmbPointInMonths.DataValueField = "PeID";
            cmbPointInMonths.DataBind();
            cmbPointInMonths.Items.Insert(0, "Select Pemonths");
        }

        /// <summary>
        /// The {0} slot is filled with Session["Branch_HQ"], so every table on this page is read
        /// from and written to the database named by that session value.
        /// </summary>
        public void LoadCashbackGrid()
        {
            string RQry = "SELECT * FROM {0}.imembership;";
            string ExQry = string.Format(RQry, Session["Branch_HQ"].ToString());
            DT = ObjMain.GetData_DT(ExQry);
            grdCashBack.DataSource = DT;
            grdCashBack.DataBind();
        }

        public void LoadLoyaltyPointsGrid()
        {
            string RQry = "SELECT * FROM {0}.iloyaltypoints;";
            string ExQry = string.Format(RQry, Session["Branch_HQ"].ToString());
            DT = ObjMain.GetData_DT(ExQry);
            grdLP.DataSource = DT;
            grdLP.DataBind();
        }

        public void LoadPExpiryMonths()
        {
            string RQry = "SELECT * FROM {0}.iPointExpiryMonths;";
            string ExQry = string.Format(RQry, Session["Branch_HQ"].ToString());
            DT = ObjMain.GetData_DT(ExQry);
            grdPointExpiryMonths.DataSource = DT;
            grdPointExpiryMonths.DataBind();
        }

        protected void btnGetReports_Click(object sender, EventArgs e)
        {

        }
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The grid is rebound here, but after a successful insert the startup script also reloads
        /// the whole page.
        /// </summary>
        protected void btnCBSave_Click(object sender, EventArgs e)
        {
            CashBack_Compaign();
            LoadCashbackGrid();

        }
        protected void btnCBUpdate_Click(object sender, EventArgs e)
        {
            // hidmid is only filled when a cash-back grid row is selected, so this update depends
            // on that selection happening on an earlier postback.
            UPT_CashBack_Compaign(hidmid.Value);
            LoadCashbackGrid();
        }

        protected void btnLPSave_Click(object sender, EventArgs e)
        {
            // No grid rebind here; a successful insert is followed by the page reload in the
            // success script.
            INS_LoyaltyPoints();
        }
        protected void btnLPUpdate_Click(object sender, EventArgs e)
        {
            // Uses the key that grdLP_SelectedIndexChanged stored in hidLPid.
            UPT_LoyaltyPoints(hidLPid.Value);
            LoadLoyaltyPointsGrid();
        }

        public void CashBack_Compaign()
        {
            // BranchAlias is worked out here, but the insert below targets the Branch_HQ database
            // only.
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

            string strQry = "Insert into {0}.imembership (MID,MembershipName,CashBackRate,LpID,PeID,RegistrationDate,Notes) Values  (@MID,@MembershipName,@CashBackRate,@LpID,@PeID,@RegistrationDate,@Notes); ";

            string RQry = string.Format(strQry, Session["Branch_HQ"].ToString());

            // A new GUID becomes the MID primary key, so two saves with the same membership name
            // produce two separate rows.
            Guid guid = Guid.NewGuid();

            // Index 0 is the "None" item from LoadLoaltyPoints, so the literal "None" is written
            // as LpID. The other branch writes the selected scheme's lpid.
            if (cmbLPLink.SelectedIndex == 0)
            {
                MySqlParameter[] RParams =
                    {
                            new MySqlParameter("@MID", guid),
                            new MySqlParameter("@MembershipName", txtMembershipName.Text.ToString().Trim()),
                             new MySqlParameter("@CashBackRate", txtCashbackRate.Text.ToString().Trim()),
                            new MySqlParameter("@LpID", "None"),
                             new MySqlParameter("@PeID", cmbPointInMonths.SelectedValue),
                              new MySqlParameter("@RegistrationDate",Curr_Date),
                           new MySqlParameter("@Notes", txtNotes.Text),
                    };

                K = ObjMain.ExecuteQuery(RQry, RParams);

                // When K is not above zero no message is shown and the form keeps its values.
                if (K > 0)
                {
                    // The alert is followed by location.href, which reloads the page as a fresh
                    // GET, clears the form and puts the Save button back.
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Membership Compaign added  Successfully ');location.href='CRMMembershipcampaign.aspx' ", true);
                }
            }
            else
            {
                MySqlParameter[] RParams =
                    {
                            new MySqlParameter("@MID", guid),
                            new MySqlParameter("@MembershipName", txtMembershipName.Text.ToString().Trim()),
                             new MySqlParameter("@CashBackRate", txtCashbackRate.Text.ToString().Trim()),
                            new MySqlParameter("@LpID", cmbLPLink.SelectedValue),
                             new MySqlParameter("@PeID", cmbPointInMonths.SelectedValue),
                              new MySqlParameter("@RegistrationDate",Curr_Date),
                           new MySqlParameter("@Notes", txtNotes.Text),
                    };

                K = ObjMain.ExecuteQuery(RQry, RParams);
                if (K > 0)
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Membership Compaign added  Successfully  ');location.href='CRMMembershipcampaign.aspx' ", true);
                }
            }
        }

        public void UPT_CashBack_Compaign(string _mid)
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


            // MID is not in the SET list, so a record keeps its key and RegistrationDate through
            // updates.
            string strQry = "Update  {0}.imembership set MembershipName=@MembershipName,LpID=@LpID,PeID=@PeID,CashBackRate=@CashBackRate,Notes=@Notes  where MID=@MID;";

            string RQry = string.Format(strQry, Session["Branch_HQ"].ToString());

            MySqlParameter[] RParams =
                                {
                            new MySqlParameter("@MID", _mid),
                            new MySqlParameter("@LpID", cmbLPLink.SelectedValue),
                             new MySqlParameter("@PeID", cmbPointInMonths.SelectedItem.Value),
                            new MySqlParameter("@MembershipName", txtMembershipName.Text.ToString().Trim()),
                              new MySqlParameter("@CashBackRate", txtCashbackRate.Text.ToString().Trim()),
                            new MySqlParameter("@Notes", txtNotes.Text),
                    };

            K = ObjMain.ExecuteQuery(RQry, RParams);
            if (K > 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Membership Compaign Updated Successfully ');location.href='CRMMembershipcampaign.aspx' ", true);
            }
        }

        public void INS_LoyaltyPoints()
        {
            string strQry = "Insert into  {0}.iloyaltypoints (LpID,LpName,LPRate,RDRate,GenerateDate,Notes,CheckPoints) values(@LpID,@LpName,@LPRate,@RDRate,@GenerateDate,@Notes,@CheckPoints) ";
            // A new GUID becomes the scheme's LpID. This is the value the cash-back form stores
            // when it links a membership to this scheme.
            Guid guid = Guid.NewGuid();
            string RQry = string.Format(strQry, Session["Branch_HQ"].ToString());
            {
                MySqlParameter[] RParams =
                    {
                            new MySqlParameter("@LpID", guid),
                            new MySqlParameter("@LpName", txtLPName.Text.ToString().Trim()),
                             new MySqlParameter("@LPRate", txtLpRate.Text.ToString().Trim()),
                            new MySqlParameter("@RDRate", txtRDRate.Text.ToString().Trim()),
                              new MySqlParameter("@GenerateDate",Curr_Date),
                           new MySqlParameter("@Notes", txtLPNotes.Text),
                            new MySqlParameter("@CheckPoints", txtCheckPoints.Text)
                    };

                K = ObjMain.ExecuteQuery(RQry, RParams);
                if (K > 0)
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' LoyaltyPoints Compaign added  Successfully  ');location.href='CRMMembershipcampaign.aspx'  ", true);
                }
            }
        }

        public void UPT_LoyaltyPoints(string Lpid)
        {
            // Here RQry is the template and strQry the formatted query, the reverse of the naming
            // in the other methods.
            string RQry = "Update  {0}.iloyaltypoints set LpName=@LpName,LPRate=@LPRate,RDRate=@RDRate,Notes=@Notes,CheckPoints=@CheckPoints where LpID=@LpID  ; ";
            string strQry = string.Format(RQry, Session["Branch_HQ"].ToString());

            {
                // LpID is used only in the WHERE clause, so the key and GenerateDate stay the same
                // after an update.
                MySqlParameter[] RParams =
                    {
                            new MySqlParameter("@LpID", Lpid),
                            new MySqlParameter("@LpName", txtLPName.Text.ToString().Trim()),
                            new MySqlParameter("@LPRate", txtLpRate.Text.ToString().Trim()),
                            new MySqlParameter("@RDRate", txtRDRate.Text.ToString().Trim()),
                           new MySqlParameter("@Notes", txtLPNotes.Text),
                            new MySqlParameter("@CheckPoints", txtCheckPoints.Text)
                    };
                K = ObjMain.ExecuteQuery(strQry, RParams);
                if (K > 0)
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' LoyaltyPoints Compaign added  Successfully');location.href='CRMMembershipcampaign.aspx' ", true);
                }
            }
        }
        protected void btnCashBackSearch_Click(object sender, EventArgs e)
        {
            // Reopens the cash-back list modal on the client after the postback. Startup scripts
            // are keyed by type and key, so the repeated registration at the end adds no second
            // copy.
            ScriptManager.RegisterStartupScript((Page)this, this.GetType(), "Pop", "Show_Model_CashBack();", true);
            // The search text is wrapped in % on both sides, so "Gold" matches "Gold Plus" and an
            // empty box returns every row.
            string RQry = "SELECT * FROM {0}.imembership where MembershipName like CONCAT('%', @SearchVal, '%')  ";
            string strQry = string.Format(RQry, Session["Branch_HQ"].ToString());
            MySqlParameter[] RParams =
                {
                    new MySqlParameter("@SearchVal", txtsMembershipName.Text)
                };
            DT = ObjMain.NewGetData_DT(strQry, RParams);
            grdCashBack.DataSource = DT;
            grdCashBack.DataBind();

            ScriptManager.RegisterStartupScript((Page)this, this.GetType(), "Pop", "Show_Model_CashBack();", true);
        }

        /// <summary>
        /// Switches the cash-back form into edit mode and loads the chosen record from the
        /// database, not from the grid cells.
        /// </summary>
        protected void grdCashBack_SelectedIndexChanged(object sender, EventArgs e)
        {

            btnCBSave.Visible = false;
            btnCBSave.Enabled = false;
            btnCBUpdate.CssClass = "btn btn-primary";
            btnCBUpdate.Visible = true;
            btnCBUpdate.Enabled = true;
            btnCBUpdate.CssClass = "btn btn-primary";

            // The key is read from the lblMID label in the selected row's template; a template
            // without that label makes the cast yield null.
            string MID = (grdCashBack.SelectedRow.FindControl("lblMID") as Label).Text;

            // The key goes into a hidden field so it comes back with the form when Update is
            // clicked.
            hidmid.Value = Convert.ToString(MID);

            string RQry = "SELECT * FROM {0}.imembership where mid=@mid;";
            string strQry = string.Format(RQry, Session["Branch_HQ"].ToString());

            MySqlParameter[] RParams =
                {
                    new MySqlParameter("@mid", MID)
                };

            DT = ObjMain.NewGetData_DT(strQry, RParams);

            // Rows[0] assumes the record still exists; a record deleted since the grid was bound
            // would throw here.
            txtMembershipName.Text = DT.Rows[0]["MembershipName"].ToString();
            txtCashbackRate.Text = DT.Rows[0]["CashBackRate"].ToString();
            txtNotes.Text = DT.Rows[0]["Notes"].ToString();

            string LpId = DT.Rows[0]["Lpid"].ToString();
            string PEId = DT.Rows[0]["PeID"].ToString();

            // FindByValue returns null for an unknown id, IndexOf(null) gives -1, and setting
            // SelectedIndex to -1 clears the selection instead of throwing.
            cmbLPLink.SelectedIndex = cmbLPLink.Items.IndexOf(cmbLPLink.Items.FindByValue(LpId));
            cmbPointInMonths.SelectedIndex = cmbPointInMonths.Items.IndexOf(cmbPointInMonths.Items.FindByValue(PEId));

        }
        protected void btnLPSearch_Click(object sender, EventArgs e)
        {
            // Only the modal script is registered, and the grid is rebound with the filtered rows.
            ScriptManager.RegisterStartupScript((Page)this, this.GetType(), "Pop", "ShowModalLoyaltyPointsList();", true);
            // The same wrapping rule as the cash-back search applies, so an empty name lists every
            // scheme.
            string RQry = " SELECT * FROM {0}.iloyaltypoints where  LPName like CONCAT('%', @SearchVal, '%') ;";
            string strQry = string.Format(RQry, Session["Branch_HQ"].ToString());
            MySqlParameter[] RParams =
                {
                    new MySqlParameter("@SearchVal", txtRLPName.Text)
                };
            DT = ObjMain.NewGetData_DT(strQry, RParams);
            grdLP.DataSource = DT;
            grdLP.DataBind();
        }
        /// <summary>
        /// Same edit-mode switch as the cash-back grid: the key from lblSLpID goes to hidLPid, and
        /// the form fields are reloaded from the database row.
        /// </summary>
        protected void grdLP_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnLPSave.Visible = false;
            btnLPSave.Enabled = false;
            btnLPUpdate.CssClass = "btn btn-primary";
            btnLPUpdate.Visible = true;
            btnLPUpdate.Enabled = true;
            btnLPUpdate.CssClass = "btn btn-primary";

            string LPId = (grdLP.SelectedRow.FindControl("lblSLpID") as Label).Text;

            hidLPid.Value = Convert.ToString(LPId);

            string RQry = " SELECT * FROM {0}.iloyaltypoints where LPId=@LPId;";
            string strQry = string.Format(RQry, Session["Branch_HQ"].ToString());

            MySqlParameter[] RParams =
                 {
                    new MySqlParameter("@LPId", LPId)
                };

            DT = ObjMain.NewGetData_DT(strQry, RParams);
            txtLPName.Text = DT.Rows[0]["LpName"].ToString();
            txtLpRate.Text = DT.Rows[0]["LPRate"].ToString();
            txtRDRate.Text = DT.Rows[0]["RDRate"].ToString();
            txtLPNotes.Text = DT.Rows[0]["Notes"].ToString();
            txtCheckPoints.Text = DT.Rows[0]["Checkpoints"].ToString();

        }
        protected void btnaddNew2_Click(object sender, EventArgs e)
        {
            // Redirecting to the current URL makes the next request a plain GET, so IsPostBack is
            // false, the form is empty again and the Save buttons return.
            Response.Redirect(HttpContext.Current.Request.Url.ToString(), true);
        }

        protected void btnAddNew_Click(object sender, EventArgs e)
        {
            Response.Redirect(HttpContext.Current.Request.Url.ToString(), true);
        }

        /// <summary>
        /// The modal script and the alert use different keys, so both are emitted; the modal is
        /// shown even after a failed insert.
        /// </summary>
        protected void btnSavePointExpiry_Click(object sender, EventArgs e)
        {
            ScriptManager.RegisterStartupScript((Page)this, this.GetType(), "Pop", "ShowModalPointExpiry();", true);

            // PeMonths is passed as the raw text box string, so any conversion is left to the
            // database.
            string RQry = " INSERT INTO  {0}.iPointExpiryMonths (PeMonths)VALUES(@PeMonths); ";
            string strQry = string.Format(RQry, Session["Branch_HQ"].ToString());

            MySqlParameter[] Rparams =
                   {
                         new MySqlParameter("@PeMonths", txtRPointExpiryMonth.Text)

                   };
            K = ObjMain.ExecuteQuery(strQry, Rparams);
            if (K > 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Point-Expiry Months added  Successfully');location.href='CRMMembershipcampaign.aspx' ", true);

            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Something Went Wrong.'); ", true);
            }
        }

        /// <summary>
        /// Puts the point-expiry form into edit mode, stores the PEID from lblPEID in hidpeid and
        /// shows the stored month count in the text box.
        /// </summary>
        protected void grdPointExpiryMonths_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSavePointExpiry.Visible = false;
            btnSavePointExpiry.Enabled = false;
            btnUpdatePointExpiry.CssClass = "btn btn-primary";
            btnUpdatePointExpiry.Visible = true;
            btnUpdatePointExpiry.Enabled = true;
            btnUpdatePointExpiry.CssClass = "btn btn-primary";

            string PEIID = (grdPointExpiryMonths.SelectedRow.FindControl("lblPEID") as Label).Text;

            hidpeid.Value = Convert.ToString(PEIID);

            string RQry = "SELECT * FROM {0}.iPointExpiryMonths where peid=@peid;";
            string strQry = string.Format(RQry, Session["Branch_HQ"].ToString());

            MySqlParameter[] RParams =
                      {
                          new MySqlParameter("@peid", PEIID)
                      };
            DT = ObjMain.NewGetData_DT(strQry, RParams);
            txtRPointExpiryMonth.Text = DT.Rows[0]["PeMonths"].ToString();

            // The modal is registered after the fields are filled, so it opens already showing the
            // selected value.
            ScriptManager.RegisterStartupScript((Page)this, this.GetType(), "Pop", "ShowModalPointExpiry();", true);
        }
        protected void btnUpdatePointExpiry_Click(object sender, EventArgs e)
        {
            // Depends on hidpeid having been set by a row selection on an earlier postback.
            UPT_PointsExpiryMonths(hidpeid.Value);
        }

        public void UPT_PointsExpiryMonths(string peid)
        {
            string query = "Update  {0}.iPointExpiryMonths set PeMonths=@PeMonths where PEID=@PEID  ; ";
            string strQry = string.Format(query, Session["Branch_HQ"].ToString());

            MySqlParameter[] RParams =
                    {
                         new MySqlParameter("@PEID", peid),
                        new MySqlParameter("@PeMonths", int.Parse(txtRPointExpiryMonth.Text))

                   };
            K = ObjMain.ExecuteQuery(strQry, RParams);
            ScriptManager.RegisterStartupScript((Page)this, this.GetType(), "Pop", "ShowModalPointExpiry();", true);
            // The combo is reloaded after the update so the new month value appears even when no
            // success reload follows.
            LoadPointExpiryMonths();
            if (K > 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Points Expiry Months Updated  Successfully');location.href='CRMMembershipcampaign.aspx' ", true);
            }
        }
    }
}
