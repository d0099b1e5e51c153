/*
 * Shows a per-item stock movement report for one branch schema over a date range, with category
 * and search-text filters and an Excel download. Page_Load chooses a path from the session flags.
 * Multi-branch users get a branch dropdown, and ActiveCall restores the alias saved in
 * usermaster.ActiveValue. Picking a branch checks page rights and the license flag again, then
 * saves the alias with UPDATEBRANCH. Each path that shows data ends in LoadDetailedStockMainQuery,
 * which builds one MySQL query with the alias as the schema prefix, binds GridView1 and caches the
 * table in Session["StockReport"] for btnExcel_Click. Rights and license flags are carried between
 * requests in the session.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using CLS_PL;
using CLS_BL;
using CLS_DL;
using MySql.Data.MySqlClient;
using System.Configuration;
using System.IO;
using System.Text;
using System.Drawing;
using AjaxControlToolkit;

namespace MILALIX
{
    public partial class DetailstockReport : System.Web.UI.Page
    {
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        int K = 0;
        int L = 0;
        int S = 0;
        /// <summary>
        /// Both connection strings are read in field initializers, so a missing ConMysql or ConRDS
        /// entry fails every request to this page before Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        /// <summary>
        /// Date-only text in yyyy-MM-dd form. It seeds both date boxes on a first load and has the
        /// same shape as the date strings the report query compares against.
        /// </summary>
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();

        /// <summary>
        /// DT is shared scratch space for several lookups: the branch id list in LoadBranchesOnID,
        /// then page-rights rows. Each method overwrites it before reading it.
        /// </summary>
        DataTable DT = new DataTable();
        DataTable Dt1 = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTSession = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();

        /// <summary>
        /// These hold per-request copies of session values and lookup results. A new page object is
        /// created for each request, so none of them survive a postback.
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
        string L_RetailPayment = string.Empty;
        string L_DetailStockReprt = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;
        string BraNam = "";
        string FDate = "";
        string TDate = "";

       
        /// <summary>
        /// Optional category and search-text WHERE fragments that are appended to the report query;
        /// each stays empty when its filter does not apply.
        /// </summary>
        string SubQryValue = string.Empty;
        string SubQryValue1 = string.Empty;
        string BranchAlias = string.Empty;
        string ReadHQ = string.Empty;
        string RBranchid = string.Empty;
 
        string Branchid = string.Empty;
        DateTime MonthstartDt;


        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id passed to every page-rights lookup on this page.
            PID = "20";

            // The dates are seeded only on the first request, so a user's edits survive postbacks.
            if (!IsPostBack)
            {
              
                txtFromDt.Text = Curr_DateOnly;
                txtToDt.Text = Curr_DateOnly;
            }
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // A redirect without the false flag ends the request here, so the session reads below
            // never run for a signed-out user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // The four paths are tested in order: super admin with several branches, super admin
            // alone, multi-branch user, then a user with a portal type or without super admin
            // rights on a single branch. The first three paths do their work only on the first
            // request. The last one reads rights on every request, postbacks included.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();

                    String Activesp = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(Activesp);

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
                    // Single-branch super admin: the session's HQ alias is both the category
                    // source and the schema the report reads.
                    cd_BranchAlias = Session["Branch_HQ"].ToString();
                    LoadCategoryList(cd_BranchAlias);
                    cmbSearchBy.Items.Clear();
                    cmbSearchBy.Items.Add("InventoryID");
                    cmbSearchBy.Items.Add("Barcode");
                    cmbSearchBy.Items.Add("Description");
                    cmbSearchBy.Items.Add("Name");

                    // On a first load these are the raw box texts, both set to today's date above.
                    LoadDetailedStockMainQuery(cd_BranchAlias, txtFromDt.Text, txtToDt.Text);
                }
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {

                if (!IsPostBack)
                {
                    // cd_BranchAlias is still empty at this point in the request, so ActiveCall
                    // must follow. When it does not redirect, it sets the alias from the stored
                    // branch and reloads the categories and search list for that branch before
                    // loading the report.
                    LoadBranchesOnID();
                    LoadCategoryList(cd_BranchAlias);
                    cmbSearchBy.Items.Clear();
                    cmbSearchBy.Items.Add("InventoryID");
                    cmbSearchBy.Items.Add("Barcode");
                    cmbSearchBy.Items.Add("Description");
                    cmbSearchBy.Items.Add("Name");
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)
            {
                // Single-branch path: the dropdown is hidden, and btnGenerate_Click and paging
                // check its Visible flag to fall back to the session's HQ alias.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;


                // Cm_id and HQ are used only to get the full branch name shown in the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                // Page rights for this user and page. When no row comes back, the session keeps
                // the values stored by an earlier request.
                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);
                if (DT.Rows.Count > 0)
                {

                    Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                    Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                    Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                    Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();
                    // The rights are copied to the session so later checks, in this request and in
                    // later ones, read the same values.
                    Session["Page_Acess"] = Page_Acess;
                    Session["Read_Acess"] = Read_Acess;
                    Session["Write_Acess"] = Write_Acess;
                    Session["Isdowld_Acess"] = Isdowld_Acess;

                }


                // Session L_DetailStockReprt is read as it stands; this path does not set it,
                // unlike ActiveCall and the branch change handler.
                if (Session["L_DetailStockReprt"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {

                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    // HtmlEncode leaves yyyy-MM-dd text unchanged, so the encoded strings work
                    // both in the label markup and as the query's date parameters.
                    string txtFromDt1 = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
                    string txtToDt2 = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());

                    lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + txtFromDt1 + "&nbsp;&nbsp;  to  &nbsp;&nbsp;" + txtToDt2 + "";

                    idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White; font-size:14px;");


                    if (!IsPostBack)
                    {

                        // With download access set to N the report is not loaded; only an alert
                        // script is written.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            {
                                btnGenerate.Visible = true;
                                // Always true on this path because the dropdown was hidden above,
                                // so the report reads the session's HQ schema.
                                if (cmbBranches.Visible == false)
                                {


                                    LoadDetailedStockMainQuery(Session["Branch_HQ"].ToString(), txtFromDt1, txtToDt2);

                                }
                            }
                        }

                    }

                }

            }
            else
            {
                //No Portal Mapping
            }
        }

        /// <summary>
        /// Looks up the company detail id for a pair of branch id and alias, using bound
        /// parameters. Returns an empty string when no row matches and takes the first row when
        /// several match.
        /// </summary>
        private string GetCompanyDetailId(string BranchIdValue, string BranchAliasValue)
        {
            MySqlParameter[] cdParams = new MySqlParameter[] {
                                                    new MySqlParameter("@BranchId", BranchIdValue),
                                                    new MySqlParameter("@BranchAlias", BranchAliasValue)
                                                    };
            DataTable DtCd = ObjMain.NewGetData_DT("select cd_id from portaldb.companydetails where cd_branchid=@BranchId and cd_branchalias=@BranchAlias;", cdParams);
            return DtCd.Rows.Count > 0 ? DtCd.Rows[0]["cd_id"].ToString() : string.Empty;
        }

        /// <summary>
        /// Restores the user's last used branch and shows its report. The stored ActiveValue alias
        /// is used first; when it is empty, GetFirstBranch7 supplies a default. The dropdown
        /// selection is set to match, page rights and the license flag are read for that branch,
        /// and then the report loads or the user is sent to DeniedPage. cmbBranches must already be
        /// bound, because this method selects by text and reads SelectedItem.Value.
        /// </summary>
        public void ActiveCall()
        {
            String Activesp = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(Activesp);

            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            }
            cd_BranchAlias = ActiveCallvalue;
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);

            // On the HQ path Branchidval is never set in this request, so the rights lookup below
            // uses the session's Fistbranch value.
            if (ReadHQ == "HQ")
            {
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                // The alias is mapped to a full name to select the dropdown item by text, and to
                // the database name shown in lblcurrentdb.
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
                lblcurrentdb.Text = Cmb_BranchName.ToString().Trim();

            }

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
            // The selected item's value is the branch id bound in LoadBranchesOnID. Together with
            // the alias it finds the company detail row, whose portal type then picks the license
            // row.
            Rcd_id = GetCompanyDetailId(cmbBranches.SelectedItem.Value, ActiveCallvalue);
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            // When no license row comes back, Session L_DetailStockReprt keeps the flag stored by
            // an earlier request. A null flag counts as not licensed in the test below.
            if (DtLicense.Rows.Count > 0)
            {
                L_DetailStockReprt = DtLicense.Rows[0]["DETAILSTOCKREPORT"].ToString();
                Session["L_DetailStockReprt"] = L_DetailStockReprt;
            }
            // Without the report license or page access, HQ is still allowed and gets the report
            // for the session's HQ schema. Any other branch is redirected to DeniedPage, which
            // ends the request.
            if (Session["L_DetailStockReprt"] == null
                || Session["L_DetailStockReprt"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {

                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    String txtFromDt1 = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
                    String txtToDt2 = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());
                  
                    BranchAlias = Session["Branch_HQ"].ToString();
                    lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + txtFromDt1 + "&nbsp;&nbsp;  to  &nbsp;&nbsp;" + txtToDt2 + "";

                    idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White; font-size:14px;");
                    FDate = txtFromDt.Text;
                    TDate = txtToDt.Text;
                    LoadCategoryList(BranchAlias);
                    cmbSearchBy.Items.Clear();
                    cmbSearchBy.Items.Add("InventoryID");
                    cmbSearchBy.Items.Add("Barcode");
                    cmbSearchBy.Items.Add("Description");
                    cmbSearchBy.Items.Add("Name");

                    LoadDetailedStockMainQuery(BranchAlias, txtFromDt1, txtToDt2);

                    System.Threading.Thread.Sleep(2000);
                }
                else
                {
                    Response.Redirect("DeniedPage.aspx");
                }


            }

            else
            {
                String txtFromDt1 = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
                String txtToDt2 = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());

                lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + txtFromDt1 + "&nbsp;&nbsp;  to  &nbsp;&nbsp;" + txtToDt2 + "";

                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White; font-size:14px;");

                // Licensed path: the categories and the report both use the restored alias as the
                // schema.
                BranchAlias = cd_BranchAlias;
                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;
                LoadCategoryList(BranchAlias);
                cmbSearchBy.Items.Clear();
                cmbSearchBy.Items.Add("InventoryID");
                cmbSearchBy.Items.Add("Barcode");
                cmbSearchBy.Items.Add("Description");
                cmbSearchBy.Items.Add("Name");
                LoadDetailedStockMainQuery(BranchAlias, txtFromDt1, txtToDt2);

                System.Threading.Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// Binds the branch dropdown from GetBranchOnLoginValues8, with the full name as text and
        /// the branch id as value, then inserts the Select Branch placeholder at index 0. When no
        /// rows come back the dropdown is left unchanged.
        /// </summary>
        public void LoadBranchName() //For Normal User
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
        public void LoadBranchName4SuperAdmin()//  For SuperAdmin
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
        /// Saves the chosen branch alias as the user's ActiveValue, which ActiveCall reads on the
        /// next first load to restore the branch. Only a non-empty string UserId in the session
        /// passes the check. A missing value, or one stored as another type, takes the login
        /// redirect, and the false flag returns control to the caller instead of ending the
        /// request.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (!String.IsNullOrEmpty(Session["UserId"] as String))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue + "";

                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {

                Response.Redirect("Login.aspx", false);


            }
        }

        /// <summary>
        /// Handles a branch pick on postback. Index 0 is the Select Branch placeholder and reloads
        /// the page. For any other item, rights are read for the picked branch id and the license
        /// flag is refreshed. The report is then loaded or access is denied, and the alias is saved
        /// with UPDATEBRANCH.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (cmbBranches.SelectedIndex == 0)
            {

                Response.Redirect("DetailstockReport.aspx", false);


            }
            else
            {
                // Rights for the picked branch id. When no row comes back, the earlier session
                // values stay.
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

                // Index 1 is the first row bound by LoadBranchesOnID. On this path DtLicense is
                // not reloaded and stays the empty table the field starts with, so the license
                // block below is skipped and the flag already in the session decides.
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
                    // Other branches: the real alias leads to the company detail id, then its
                    // portal type, then the license row, the same way as in ActiveCall.
                    Rcd_id = GetCompanyDetailId(cmbBranches.SelectedItem.Value, Cmb_BranchName);
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");


                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

                }

                // Unlike ActiveCall, this also stores the licensed user count in the session.
                if (DtLicense.Rows.Count > 0)
                {
                    L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                    L_DetailStockReprt = DtLicense.Rows[0]["DETAILSTOCKREPORT"].ToString();
                    Session["L_MaxUserCnt"] = L_MaxUserCnt;
                    Session["L_DetailStockReprt"] = L_DetailStockReprt;
                }

                if (Session["L_DetailStockReprt"] == null
                    || Session["L_DetailStockReprt"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {

                    // Same fallback as in ActiveCall: HQ still gets the report for the session's
                    // HQ schema.
                    if (cmbBranches.SelectedItem.Text == "HQ")
                    {
                        String txtFromDt1 = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
                        String txtToDt2 = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());
                        lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + txtFromDt1 + "&nbsp;&nbsp;  to  &nbsp;&nbsp;" + txtToDt2 + "";

                        idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White; font-size:14px;");
                        BranchAlias = Session["Branch_HQ"].ToString();
                        FDate = txtFromDt.Text;
                        TDate = txtToDt.Text;
                        LoadCategoryList(BranchAlias);
                        cmbSearchBy.Items.Clear();
                        cmbSearchBy.Items.Add("InventoryID");
                        cmbSearchBy.Items.Add("Barcode");
                        cmbSearchBy.Items.Add("Description");
                        cmbSearchBy.Items.Add("Name");
                        LoadDetailedStockMainQuery(BranchAlias, txtFromDt1, txtToDt2);
                    }
                    else
                    {
                        // The false flag lets the method continue, so UPDATEBRANCH and the label
                        // update below still run for the denied branch.
                        Response.Redirect("DeniedPage.aspx", false);
                    }


                }

                else
                {
                    String txtFromDt1 = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
                    String txtToDt2 = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());
                    lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + txtFromDt1 + "&nbsp;&nbsp;  to  &nbsp;&nbsp;" + txtToDt2 + "";

                    idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White; font-size:14px;");

                    BranchFullName = cmbBranches.SelectedItem.Text;
                    // The picked full name is mapped back to the real alias that names the branch
                    // schema.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                    FDate = txtFromDt.Text;
                    TDate = txtToDt.Text;
                    LoadCategoryList(BranchAlias);
                    cmbSearchBy.Items.Clear();
                    cmbSearchBy.Items.Add("InventoryID");
                    cmbSearchBy.Items.Add("Barcode");
                    cmbSearchBy.Items.Add("Description");
                    cmbSearchBy.Items.Add("Name");
                    LoadDetailedStockMainQuery(BranchAlias, txtFromDt1, txtToDt2);
                }

                // Reached on every path except the placeholder, so the picked alias becomes the
                // user's stored ActiveValue.
                UPDATEBRANCH(Cmb_BranchName);
                lblcurrentdb.Text = Cmb_BranchName.ToString().Trim();

            }
        }

        /// <summary>
        /// Builds the branch dropdown from the user's branch ids. The first id opens the SELECT
        /// against the session's HQ schema, with branch id 1 always in the IN list. Each later id
        /// is appended with a leading comma, so ids 5 and 7 give an IN list of (1 , 5 ,7 ).
        /// RBranchid and Branchid are only temporary holders for the loop.
        /// </summary>
        public void LoadBranchesOnID()
        {

            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow row = DT.Rows[i];

                RBranchid = row["Branchid"].ToString();

                if (sb.Length != 0)
                {
                    RBranchid = ("," + RBranchid);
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
                // Full name is the text and branch id the value; ActiveCall and the change handler
                // rely on both. The placeholder at index 0 is what SelectedIndex 0 means in the
                // change handler.
                cmbBranches.DataSource = Dt2; 
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");
            }

        }

        /// <summary>
        /// Runs the report again with the current dates and filters. With the dropdown hidden, the
        /// session's HQ schema is used. Otherwise the HQ item maps to that schema and any other
        /// item to its real alias.
        /// </summary>
        protected void btnGenerate_Click(object sender, EventArgs e)
        {
            string txtFromDt1 = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string txtToDt2 = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());
            if (cmbBranches.Visible == false)
            {
                btnGenerate.Visible = true;
                lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + txtFromDt1 + "&nbsp;&nbsp;  to  &nbsp;&nbsp;" + txtToDt2 + "";

                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White; font-size:14px;");
                LoadDetailedStockMainQuery(Session["Branch_HQ"].ToString(), txtFromDt1, txtToDt2);
                System.Threading.Thread.Sleep(2000);
            }
            else if (cmbBranches.Visible == true)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                // HQ has no separate alias lookup; its schema is the session's Branch_HQ.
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

                lblMsgTotalSelection.Text = " Search Result - Detailed Stock Between&nbsp;&nbsp;&nbsp;" + txtFromDt1 + "&nbsp;&nbsp;&nbsp;  And &nbsp;&nbsp;&nbsp;" + txtToDt2 + "";

                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;

                // Here the alias is HtmlEncoded before it becomes the schema prefix; the other
                // callers pass it unchanged.
                LoadDetailedStockMainQuery(Microsoft.Security.Application.Encoder.HtmlEncode(BranchAlias), txtFromDt1, txtToDt2);
            }
            // Registers a client call to loadDate that runs after the postback renders. It passes
            // the dates, the selected category and search-by texts, and the search text, each
            // JavaScript-string-encoded.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Script", " loadDate('" + HttpUtility.JavaScriptStringEncode(FDate) + "','" + HttpUtility.JavaScriptStringEncode(TDate) + "','" + HttpUtility.JavaScriptStringEncode(cmbCategoryname.SelectedItem.Text) + "','" + HttpUtility.JavaScriptStringEncode(cmbSearchBy.SelectedItem.Text) + "','" + HttpUtility.JavaScriptStringEncode(txtBarcode.Text) + "');", true);
        }

        /// <summary>
        /// Builds and runs the stock movement query for one branch schema from D1 to D2, binds
        /// GridView1 and caches the table for the Excel export. Each item row has an opening
        /// balance computed from all movements before D1, one column per movement type inside the
        /// range, and a closing balance. Adjustments are sorted by their notes: text containing
        /// STOCKCHECK goes to ST, Wastage to WT, and the rest to SI or SO by sign. Retail sales
        /// also count assembly components: selling 2 of an item whose assembly row has Quantity 3
        /// counts 6 against the component's barcode. Only item classes 0, 2 and 9 appear.
        /// </summary>
        protected void LoadDetailedStockMainQuery(String BranchAlias, String D1, String D2)
        {
            System.Threading.Thread.Sleep(1000);

            // The Select Category placeholder at index 0 means no category filter. Otherwise the
            // selected text, taken from the Description column bound by LoadCategoryList, is
            // compared with ICA.CategoryName.
            if (cmbCategoryname.SelectedItem.Text == "Select Category")
            {
                SubQryValue = "";
            }
            else
            {
                SubQryValue = " And ICA.CategoryName=@Category ";
            }
            // The search text is matched as a substring of the chosen column; for example, Barcode
            // with the text 123 adds IT.Barcode like '%123%'. Empty text, or a search-by value
            // that is not listed, adds no filter.
            switch (cmbSearchBy.SelectedItem.Text)
            {
                case "InventoryID":
                    SubQryValue1 = txtBarcode.Text == "" ? "" : " And IT.InventoryID like  CONCAT('%', @Barcode, '%') ";
                    break;
                case "Barcode":
                    SubQryValue1 = txtBarcode.Text == "" ? "" : " And IT.Barcode like CONCAT('%', @Barcode, '%') ";
                    break;
                case "Description":
                    SubQryValue1 = txtBarcode.Text == "" ? "" : " And IT.Description like CONCAT('%', @Barcode, '%') ";
                    break;
                case "Name":
                    SubQryValue1 = txtBarcode.Text == "" ? "" : " And IT.InventoryName like CONCAT('%', @Barcode, '%') ";
                    break;
                default:
                    SubQryValue1 = "";
                    break;
            }

            // Closing balance is the opening balance plus SI, minus RT, plus SO, plus PI, minus
            // PR, minus TR, then plus RS, TRR, WT and ST. SO, WT and ST already carry the sign of
            // their adjustments. Example: opening 10, SI 5, RT 3, SO -2, PI 4, PR 1, WT -1 and all
            // others 0 gives 10+5-3-2+4-1-1 = 12. RetailSales and PReturn are displayed negated.
            // OPENINGBALANCE is displayed through format with two decimals, while the closing sum
            // uses the raw value. Transfers count only rows that were sent and confirmed.
            String Query = "Select IT.InventoryID, IT.Barcode,IT.InventoryName,IT.Description,ICA.CategoryNumber,ICA.CategoryName, format(OP.OPENINGBALANCE,2) as OPENINGBALANCE,  if(RT.qty is null,0,-RT.QTY) as RetailSales,if(SI.QTY is null,0,SI.QTY) as StockIn,if(SO.QTY is null,0,SO.QTY) as StockOut,  if(PI.QTY is null,0,PI.QTY) as PInvoice,if(PR.QTY is null,0,-PR.QTY) as PReturn,  if(TR.QTY is null,0,TR.QTY) as Transfer,if(RS.QTY is null,0,RS.QTY) as Receive,if(TRR.QTY is null,0,TRR.QTY) as TransferRet,if(WT.QTY is null,0,WT.QTY) as Wastage,if(ST.QTY is null,0,ST.QTY) as StockCheck, OP.OPENINGBALANCE+(if(SI.QTY is null,0,SI.QTY) -if(RT.qty is null,0,RT.QTY)+if(SO.QTY is null,0,SO.QTY) +if(PI.QTY is null,0,PI.QTY) -if(PR.QTY is null,0,PR.QTY) -if(TR.QTY is null,0,TR.QTY) +if(RS.QTY is null,0,RS.QTY)+ if(TRR.QTY is null,0,TRR.QTY) + if(WT.QTY is null,0,WT.QTY) + if(ST.QTY is null,0,ST.QTY)) as ClosingBalance " +
                            "From {0}.Inventory IT  " +
                            "Left Join {0}.InventoryCategories ICA ON IT.CATEGORYID=ICA.CATEGORYID " +
                            "Left Join (Select BarCode,Sum(qty) as Qty From (Select b.barcode,b.qty AS qty From {0}.trans A join {0}.TransDetail B on A.transid=B.transid Where A.TransStatus in (2,3,4) and b.itemstatus<>1 and A.businessdate " +
                            " Between @D1 and @D2  Union All " +
                            "SELECT D.BarCode, B.Qty * C.Quantity  As StockOutQty From ({0}.Trans A Inner Join {0}.TransDetail B on A.TransID=B.TransID) INNER JOIN {0}.Inventory IV ON B.BarCode = IV.BarCode  INNER JOIN {0}.inventoryassembly C ON C.InventoryID = IV.InventoryID Inner Join {0}.Inventory D on D.InventoryID=C.AssemblyInventoryID " +
                            "WHERE A.TransStatus in (2,3,4) And B.ItemStatus<>1 And B.Class=3 and A.businessdate  Between @D1 and @D2  " +
                            ")T Group by T.BARCODE) RT on IT.BARCODE=RT.BARCODE " +
                            "LEFT JOIN (SELECT InventoryID,sum(Adjustquantity) AS QTY FROM {0}.Inventoryadjust Where DateAdjusted " +
                            " Between @D1 and @D2 and adjustquantity>0 And If(notes is null,'',notes) not like '%STOCKCHECK%' And If(notes is null,'',notes) not like '%Wastage%' Group by inventoryid) SI on IT.INVENTORYID=SI.INVENTORYID " +
                            "LEFT JOIN (SELECT InventoryID,sum(Adjustquantity) as qty FROM {0}.Inventoryadjust Where DateAdjusted " +
                            " Between @D1 and @D2 and adjustquantity<0  And If(notes is null,'',notes) not like '%STOCKCHECK%' And If(notes is null,'',notes) not like '%Wastage%' Group by inventoryid) SO ON IT.INVENTORYID=SO.INVENTORYID " +
                            "LEFT JOIN (SELECT D.InventoryID,sum((D.PackCapacity*D.PackQuantity)+D.LO+D.FOC) as qty  " +
                            "FROM {0}.Purchaseinvoice C JOIN {0}.Purchaseinvoicedetail D ON C.InvoiceID=D.Invoiceid  " +
                            "Where C.PinvoiceDate  Between @D1 and @D2 " +
                            " group by D.inventoryid)PI ON IT.INVENTORYID=PI.INVENTORYID  " +
                            "LEFT JOIN (SELECT Q.InventoryID,sum((Q.PackCapacity*Q.PackQuantity)+Q.LO+Q.FOC) as qty " +
                            " FROM {0}.Purchasereturn P JOIN {0}.Purchasereturndetail Q on P.ReturnID=Q.ReturnID Where PReturnDate "+
                            "  Between @D1 and @D2  group by Q.inventoryid)PR ON IT.INVENTORYID=PR.INVENTORYID  " +
                            "LEFT JOIN (SELECT H.InventoryID,sum((H.PackCapacity * H.PackQuantity)+ H.LooseQuantity+H.FreeOfCharge-H.RejectQuantity) as qty " +
                            " FROM {0}.Transferstock G JOIN {0}.Transferstockdetail H On G.TransferID=H.TransferID Where Mid(G.sendDateTime,1,10) " +
                            " Between @D1 and @D2  AND G.sendFlag=1 and G.Confirmflag = 1 and G.senddatetime is not null group by H.inventoryid) TR on IT.INVENTORYID=TR.INVENTORYID " +
                            "LEFT JOIN (SELECT J.Barcode,sum(J.AcceptQuantity) as qty FROM {0}.Receivestock I JOIN {0}.Receivestockdetail J on I.receiveid=J.ReceiveID Where Mid(I.sendDateTime,1,10) " +
                            " Between @D1 and @D2 and ConfirmFlag = 1 and J.barcode is not null Group by J.barcode) RS ON IT.BARCODE=RS.BARCODE " +
                            "LEFT JOIN (SELECT L.Barcode,sum(L.ReturnQuantity) as qty FROM {0}.ReturnStock K JOIN {0}.ReturnStockDetail L on K.ReturnID=L.ReturnID Where Mid(K.ReturnDate,1,10) " +
                            " Between @D1 and @D2  and L.barcode is not null Group by L.barcode) TRR ON IT.BARCODE=TRR.BARCODE " +
                            "LEFT JOIN (SELECT InventoryID,sum(Adjustquantity)as qty FROM {0}.inventoryadjust Where DateAdjusted " +
                            " Between @D1 and @D2 And If(notes is null,'',notes) like '%Wastage%' Group by inventoryid) WT ON IT.INVENTORYID=WT.INVENTORYID " +
                            "LEFT JOIN (SELECT InventoryID,sum(Adjustquantity)as qty FROM {0}.inventoryadjust Where DateAdjusted " +
                            " Between @D1 and @D2 And If(notes is null,'',notes) like '%STOCKCHECK%' Group by inventoryid) ST ON IT.INVENTORYID=ST.INVENTORYID " +
                            "LEFT JOIN (Select IT.INVENTORYID, IT.barcode,IT.DESCRIPTION, if(SI.QTY is null,0,SI.QTY) -if(RT.qty is null,0,RT.QTY)+if(SO.QTY is null,0,SO.QTY) +if(PI.QTY is null,0,PI.QTY) -if(PR.QTY is null,0,PR.QTY) -if(TR.QTY is null,0,TR.QTY) +if(RS.QTY is null,0,RS.QTY)+ if(TRR.QTY is null,0,TRR.QTY) + if(WT.QTY is null,0,WT.QTY) + if(ST.QTY is null,0,ST.QTY) as OpeningBalance " +
                            "From {0}.Inventory IT LEFT JOIN (Select BarCode,Sum(qty) as Qty From (Select b.barcode,b.qty AS qty From {0}.trans A join {0}.TransDetail B on A.transid=B.transid Where A.TransStatus in (2,3,4) and b.itemstatus<>1 and A.businessdate " +
                            " < @D1  Union All " +
                            "SELECT D.BarCode, B.Qty * C.Quantity  As StockOutQty " +
                            "  From ({0}.Trans A Inner Join {0}.TransDetail B on A.TransID=B.TransID) INNER JOIN {0}.Inventory IV ON B.BarCode = IV.BarCode  INNER JOIN {0}.inventoryassembly C ON C.InventoryID = IV.InventoryID Inner Join {0}.Inventory D on D.InventoryID=C.AssemblyInventoryID " +
                            "WHERE A.TransStatus in (2,3,4) And B.ItemStatus<>1 And B.Class=3 and A.businessdate  < @D1  " +
                            ")T Group by T.BARCODE) RT on IT.BARCODE=RT.BARCODE " +
                            "LEFT Join (SELECT InventoryID,sum(Adjustquantity) AS QTY FROM {0}.Inventoryadjust Where DateAdjusted " +
                            " < @D1  and adjustquantity>0 And If(notes is null,'',notes) not like '%STOCKCHECK%' And If(notes is null,'',notes) not like '%Wastage%' Group by inventoryid) SI on IT.INVENTORYID=SI.INVENTORYID " +
                            "LEFT JOIN (SELECT InventoryID,sum(Adjustquantity) as qty FROM {0}.Inventoryadjust Where DateAdjusted " +
                            " < @D1   and adjustquantity<0 And If(notes is null,'',notes) not like '%STOCKCHECK%' And If(notes is null,'',notes) not like '%Wastage%' Group by inventoryid) SO ON IT.INVENTORYID=SO.INVENTORYID " +
                            "LEFT JOIN (SELECT D.InventoryID,sum((D.PackCapacity*D.PackQuantity)+D.LO+D.FOC) as qty " +
                            "FROM {0}.Purchaseinvoice C JOIN {0}.Purchaseinvoicedetail D ON C.invoiceID=D.invoiceid " +
                            " Where C.PinvoiceDate  < @D1  group by D.inventoryid)PI ON IT.INVENTORYID=PI.INVENTORYID " +
                            " LEFT JOIN (SELECT Q.InventoryID,sum((Q.PackCapacity*Q.PackQuantity)+Q.LO+Q.FOC) as qty " +
                            "FROM {0}.Purchasereturn P JOIN {0}.Purchasereturndetail Q on P.ReturnID=Q.ReturnID " +
                            "Where PReturnDate < @D1   Group by Q.inventoryid)PR ON IT.INVENTORYID=PR.INVENTORYID  " +
                            "LEFT JOIN (SELECT H.InventoryID,sum((H.PackCapacity * H.PackQuantity)+ H.LooseQuantity+H.FreeOfCharge-H.RejectQuantity) as qty " +
                            "FROM {0}.Transferstock G JOIN {0}.Transferstockdetail H On G.TransferID=H.TransferID Where Mid(G.sendDateTime,1,10) " +
                            " < @D1  AND G.sendFlag=1 and G.Confirmflag = 1 and G.senddatetime is not null group by H.inventoryid) TR on IT.INVENTORYID=TR.INVENTORYID " +
                            "LEFT JOIN (SELECT J.Barcode,sum(J.AcceptQuantity) as qty FROM {0}.Receivestock I JOIN {0}.Receivestockdetail J on I.receiveid=J.ReceiveID " +
                            "Where Mid(I.sendDateTime,1,10)  < @D1 and ConfirmFlag = 1 And J.barcode is not null Group by J.barcode) RS ON IT.BARCODE=RS.BARCODE " +
                            "LEFT JOIN (SELECT L.Barcode,sum(L.ReturnQuantity) as qty FROM {0}.ReturnStock K JOIN {0}.ReturnStockDetail L on K.ReturnID=L.ReturnID " +
                            "Where Mid(K.ReturnDate,1,10) " +
                            " < @D1 " +
                            " and L.barcode is not null Group by L.barcode) TRR ON IT.BARCODE=TRR.BARCODE " +
                            "LEFT JOIN (SELECT InventoryID,sum(Adjustquantity)as qty FROM {0}.inventoryadjust Where DateAdjusted " +
                            " < @D1  And If(notes is null,'',notes) like '%Wastage%' Group by inventoryid) WT ON IT.INVENTORYID=WT.INVENTORYID " +
                            "LEFT JOIN (SELECT InventoryID,sum(Adjustquantity)as qty FROM {0}.inventoryadjust " +
                            "where DateAdjusted < @D1 and If(notes is null,'',notes) like '%STOCKCHECK%' Group by inventoryid) ST ON IT.INVENTORYID=ST.INVENTORYID " +
                            "Order by IT.INVENTORYID) OP ON IT.INVENTORYID=OP.INVENTORYID " +
                            "Where IT.Class In (0,2,9) " +
                            " " + SubQryValue + "" + SubQryValue1 + " " +
                            "Order by IT.CATEGORYID, IT.INVENTORYID";

            // Every {0} is replaced by the branch alias, so each table is read from that branch's
            // schema. The query has no other braces; any literal brace added later must be
            // doubled, or String.Format throws.
            String ConcatQry = String.Format(Query, BranchAlias);

            // All four parameters are bound whether or not the fragments that use @Category and
            // @Barcode are present. @D1 and @D2 are the date strings passed in.
            MySqlParameter[] paramArr = new MySqlParameter[] {
                                                    new MySqlParameter("@Barcode",txtBarcode.Text),
                                                    new MySqlParameter("@Category",cmbCategoryname.SelectedItem.Text),
                                                    new MySqlParameter("@D1",D1),
                                                    new MySqlParameter("@D2",D2)
                                                    };
            Dt1 = ObjMain.NewGetData_DT(ConcatQry, paramArr);

            // The cached table is what btnExcel_Click exports. The export therefore mirrors the
            // last report loaded in this session and contains all rows, not just the visible page.
            Session["StockReport"] = Dt1;
            GridView1.DataSource = Dt1;
            GridView1.DataBind();
        }

        /// <summary>
        /// The grid keeps no rows across postbacks, so after the page index changes the report is
        /// queried again, using the same branch choice as btnGenerate_Click. The index is set first
        /// so that DataBind shows the requested page.
        /// </summary>
        protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            string txtFromDt1 = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string txtToDt2 = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());
            if (cmbBranches.Visible == false)
            {
                GridView1.PageIndex = e.NewPageIndex;
                LoadDetailedStockMainQuery(Session["Branch_HQ"].ToString(), txtFromDt1, txtToDt2);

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
                GridView1.PageIndex = e.NewPageIndex;
                LoadDetailedStockMainQuery(BranchAlias, txtFromDt1, txtToDt2);
            }
        }

        /// <summary>
        /// Exports the last cached report as an HTML table sent with an Excel content type and an
        /// .xls file name. A separate grid with paging off renders every row. The style rule sets
        /// each cell's mso-number-format to text, so Excel keeps values such as barcodes as typed.
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
        {
            //Reference MSExcel. For Number Alignment
            DTSession = (DataTable)Session["StockReport"];
            GridView gvxls = new GridView();
            gvxls.AllowPaging = false;
            gvxls.DataSource = DTSession;
            gvxls.DataBind();

            // Clearing and buffering the response first keeps the page's own markup out of the
            // download; Response.End below stops anything from being appended after the table.
            Response.Clear();
            Response.Buffer = true;
            Response.AddHeader("content-disposition", "attachment;filename=StockExport.xls");
            Response.Charset = "";
            Response.ContentType = "application/vnd.ms-excel";

            StringWriter sw = new StringWriter();
            System.Web.UI.HtmlTextWriter objHtmlTextWriter = new System.Web.UI.HtmlTextWriter(sw);
            for (int i = 0; i < gvxls.Rows.Count; i++)
            {
                gvxls.Rows[i].Attributes.Add("class", "textmode");
            }
            gvxls.RenderControl(objHtmlTextWriter);

            string style = @"<style> td { mso-number-format:\@; } </style>";
            Response.Write(style);
            Response.Output.Write(sw.ToString());
            Response.Flush();
            Response.End();


        }

        /// <summary>
        /// Left empty so that RenderControl on the export grid, which is not inside a server form,
        /// does not throw the usual form check exception.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }

        public void cmbCategoryname_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        public void cmbSearchBy_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Binds the categories for one branch schema, with Description as text and CategoryID as
        /// value, then inserts the Select Category placeholder first, which the report query reads
        /// as no filter.
        /// </summary>
        public void LoadCategoryList(String BranchAlias)
        {
            cmbCategoryname.DataSource = ObjSel.Inv_CategoryList(BranchAlias);
            cmbCategoryname.DataTextField = "Description";
            cmbCategoryname.DataValueField = "CategoryID";
            cmbCategoryname.DataBind();
            cmbCategoryname.Items.Insert(0, "Select Category");
        }
    }
}
