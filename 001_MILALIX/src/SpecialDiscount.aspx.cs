/*
 * Shows a special-discount report: member discount amounts are summed per day and customer into
 * four shift slots and shown in a paged grid with column totals. Page_Load picks one of four paths
 * from the IsSuperAdmin, IsMultiBranch and PortalTypeId session values. Multi-branch paths fill
 * cmbBranches, and ActiveCall or the dropdown handler then resolves the branch alias. The
 * single-branch path uses Session["Branch_HQ"]. Every report load goes through
 * LoadSpecialDiscountQry, which caches its result in Session["SpecialDiscount"] for the Excel
 * export. Rights and licence flags are written to the session, and the deny checks read them back
 * from there.
 */
using System;
using System.Data;
using Microsoft.Security.Application;
using System.Web.UI;
using System.Configuration;
using MySql.Data.MySqlClient;
using CLS_BL;
using CLS_PL;
using CLS_DL;
using System.IO;
using AjaxControlToolkit;
using System.Web.UI.DataVisualization.Charting;
using System.Drawing;
using System.Web.UI.WebControls;

namespace MILALIX
{
    public partial class SpecialDiscount : System.Web.UI.Page
    {

        /// <summary>
        /// Business-layer and model helpers created once per page instance; each request gets a new
        /// page object, so none of this state carries over between postbacks.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        private int K = 0;
        private int L = 0;
        /// <summary>
        /// S receives the affected-row count returned by ExecuteNonQuery in UPDATEBRANCH.
        /// </summary>
        private int S = 0;
        
        /// <summary>
        /// Both connection strings are read when the page is constructed; if either name is missing
        /// from configuration, the indexer returns null and reading ConnectionString throws before
        /// Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Formatted once at construction, so every use within a request sees the same timestamp.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;        
        DataSet ds = new DataSet();
        MYSQLDB ObjMain = new MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt1 = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        DataTable DTSession = new DataTable();
        /// <summary>
        /// Per-request copies of the page-rights and licence flags. The deny checks read the
        /// session copies, which the methods below set from these fields.
        /// </summary>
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
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;        
        string L_MaxUserCnt = string.Empty;
        string L_SpecialDiscount = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        String Vw_Chk = String.Empty;
        string BraNam = "";
        string FDate = "", TDate = "";

        /// <summary>
        /// Either empty or a condition on the derived table K, appended after the HAVING clause of
        /// the report query so that it filters grouped rows.
        /// </summary>
        String SubQryValue = String.Empty;

        /// <summary>
        /// Running sums for the grid footer. They start at zero for each request and are added to
        /// by LoadSpecialDiscountQry.
        /// </summary>
        double totalSlot1 = 0;
        double totalSlot2 = 0;
        double totalSlot3 = 0;
        double totalSlot4 = 0;
        double totalAmount = 0;


        protected void Page_Load(object sender, EventArgs e)
        {
            // Page identifier passed to every page-rights lookup on this page.
            PID = "36";

            // Both dates default to today only on the first load; on postbacks the posted text box
            // values are kept.
            if (!IsPostBack)
            {
                txtFromDt.Text = Curr_DateOnly;
                txtToDt.Text = Curr_DateOnly;
            }
            // First day of the current month, e.g. any day in March gives the 1st of March at
            // midnight.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Response.Redirect with its default endResponse ends the request here, so the session
            // reads below never run without a logged-in user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // Path 1: super admin with multi-branch access and an empty portal type. It fills the
            // dropdown with super-admin branches and applies the stored active branch through
            // ActiveCall, on the first load only.
            if ((Convert.ToBoolean(Session["IsSuperAdmin"])) && (Session["PortalTypeId"].ToString() == "") && (Convert.ToBoolean(Session["IsMultiBranch"])))
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    ActiveCallvalue = GetScalar("select ActiveValue from portaldb.usermaster  where Userid=@UserId ", new MySqlParameter("@UserId", Session["UserId"].ToString()));

                    // This call to ActiveCall is reached whenever ActiveCallvalue was read by the
                    // line above.
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if ((Convert.ToBoolean(Session["IsSuperAdmin"])) && Session["PortalTypeId"].ToString() == "")
            {
                
                // Path 2: super admin without multi-branch access. The alias is taken from the
                // dropdown text on every request, including the "Select Branch" placeholder on
                // first load.
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }

                cd_BranchAlias = cmbBranches.SelectedItem.Text; 
            }
            else if ((Convert.ToBoolean(Session["IsMultiBranch"])) && (Session["PortalTypeId"].ToString() == ""))
            {
               
                // Path 3: multi-branch user with an empty portal type and no super-admin flag. The
                // user's own branch list is loaded, and ActiveCall restores the stored active
                // branch.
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
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";

                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // Rights are copied into the session only when a row exists; otherwise the session
                // keeps whatever values an earlier page stored.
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

                // Session["L_SpecialDiscount"] must already be set by an earlier page on this
                // path; a missing value makes ToString throw. An "N" in either flag sends the user
                // to the denied page.
                if ((Session["L_SpecialDiscount"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    // F1 and F2 are passed as D1 and D2. The query parameters themselves are
                    // rebuilt from the text boxes inside LoadSpecialDiscountQry.
                    string F1 = Encoder.HtmlEncode(txtFromDt.Text.Trim());
                    string F2 = Encoder.HtmlEncode(txtToDt.Text.Trim());

                    if (!IsPostBack)
                    {
                        // With download access "N" only an alert is written, and the report is not
                        // loaded.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            btnGenerate.Visible = true;
                            // The dropdown was hidden a few lines above, so on this path the
                            // report always loads for the Branch_HQ alias on first load.
                            if (cmbBranches.Visible != true)
                            {
                                LoadSpecialDiscountQry(Session["Branch_HQ"].ToString(), F1, F2);
                            }
                        }
                    }
                }

            }
            else
            {

            }

        }


        /// <summary>
        /// Runs a parameterised query and returns the first column of the first row as a string. It
        /// returns "" when the result is null or has no rows; a DBNull cell also converts to "".
        /// </summary>
        private string GetScalar(string query, params MySqlParameter[] pars)
        {
            DataTable result = ObjMain.NewGetData_DT(query, pars);
            return (result != null && result.Rows.Count > 0) ? Convert.ToString(result.Rows[0][0]) : "";
        }

        /// <summary>
        /// Wraps a name in backticks for use as a MySQL schema name, doubling any backtick inside
        /// it; e.g. a`b becomes `a``b`, and null becomes ``.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "`" + (name ?? "").Replace("`", "``") + "`";
        }

        /// <summary>
        /// Restores the user's stored active branch and applies its rights and licence. Steps: read
        /// ActiveValue, fall back to the first branch, and move off the headquarters branch if
        /// needed. Then select it in cmbBranches, load rights for its branch id, and check the
        /// licence. Either flag at "N" redirects to DeniedPage.
        /// </summary>
        public void ActiveCall()
        {

            ActiveCallvalue = GetScalar("select ActiveValue from portaldb.usermaster  where Userid=@UserId ", new MySqlParameter("@UserId", Session["UserId"].ToString()));
            // No stored active branch: fall back to the first branch under the headquarters alias.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }
            // Looks in the schema named after the active branch for a row with branchID 1 under
            // that name. A hit means the active value is the headquarters branch, so it is
            // replaced by the first branch and saved back to usermaster.
            ISHQ = GetScalar("select BranchName from " + QuoteIdentifier(ActiveCallvalue) + ".branches where Branchname=@BranchName and branchID=1;", new MySqlParameter("@BranchName", ActiveCallvalue));
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

            cd_BranchAlias = ActiveCallvalue;
            
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // Selects the dropdown entry whose text equals the full name resolved for the alias;
            // this SelectedItem.Value is later used as the cd_branchid in the company lookup.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);

            // Rights are fetched for the branch id when one is found, otherwise for the branch id
            // stored in Session["Fistbranch"].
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

            // Licence chain: the company row matching the selected branch id and alias gives
            // cd_id, invoicedetails gives its portal type, and the licence table gives the
            // SPECIALDISCOUNT flag.
            Rcd_id = GetScalar("select cd_id from portaldb.companydetails where cd_branchid=@BranchId and cd_branchalias=@BranchAlias;", new MySqlParameter("@BranchId", cmbBranches.SelectedItem.Value), new MySqlParameter("@BranchAlias", ActiveCallvalue));
            RPortalid = GetScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@CdId;", new MySqlParameter("@CdId", Rcd_id));
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            // With no licence row, the session flag from an earlier request stays in force for the
            // check below.
            if (DtLicense.Rows.Count > 0)
            {
                L_SpecialDiscount = DtLicense.Rows[0]["SPECIALDISCOUNT"].ToString();
                Session["L_SpecialDiscount"] = L_SpecialDiscount;
            }

            if ((Session["L_SpecialDiscount"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                System.Threading.Thread.Sleep(2000);
            }

        }



        /// <summary>
        /// Binds the normal user's branch list: display text is branchfullname and value is
        /// Branchid. "Select Branch" is inserted at index 0, which the change handler treats as a
        /// reset. If the query returns no rows, the dropdown is left unbound.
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
        /// Same binding as LoadBranchName, but with the super-admin branch list.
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
        /// Stores the given alias as the user's ActiveValue in portaldb.usermaster, which
        /// ActiveCall reads on later visits. Without a UserId in the session it redirects to the
        /// login page.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + MySqlHelper.EscapeString(ActiveCallvalue ?? "") + "' where Userid=" + Useridvalue + "";
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);

            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }
        /// <summary>
        /// Handles a branch pick. Index 0 is the placeholder and reloads the page. Any other entry
        /// loads the rights for that branch id, resolves the alias from the full name, and checks
        /// the licence. If allowed, it runs the report and then saves the alias as the active
        /// branch.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string F1 = Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string F2 = Encoder.HtmlEncode(txtToDt.Text.Trim());

            if (cmbBranches.SelectedIndex == 0)
            {
                // Redirect with false lets the request keep running, so the UPDATEBRANCH call at
                // the end of this method still executes.
                Response.Redirect("SpecialDiscount.aspx",false);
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

                // Unlike ActiveCall, this lookup uses the unqualified branches table, so it runs
                // against the connection's default schema and the ActiveCallvalue field as set in
                // this request.
                ISHQ = GetScalar("select BranchName from branches where Branchname=@BranchName and branchID=1;", new MySqlParameter("@BranchName", ActiveCallvalue));
                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    Rcd_id = GetScalar("select cd_id from portaldb.companydetails where cd_branchid=@BranchId and cd_branchalias=@BranchAlias;", new MySqlParameter("@BranchId", cmbBranches.SelectedItem.Value), new MySqlParameter("@BranchAlias", Cmb_BranchName));
                    RPortalid = GetScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@CdId;", new MySqlParameter("@CdId", Rcd_id));
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                // When the headquarters branch matched above, DtLicense is still the empty table
                // from its field initializer, so the session licence values are left unchanged.
                if (DtLicense.Rows.Count > 0)
                {
                    L_MaxUserCnt = DtLicense.Rows[0]["UserCnt"].ToString();
                    L_SpecialDiscount = DtLicense.Rows[0]["SPECIALDISCOUNT"].ToString();
                    Session["L_MaxUserCnt"] = L_MaxUserCnt;
                    Session["L_SpecialDiscount"] = L_SpecialDiscount;
                }

                if ((Session["L_SpecialDiscount"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
                {
                    Response.Redirect("DeniedPage.aspx",false);
                }
                else
                {
                    lblMsgTotalSelection.Text = "Search Result - Special Discount Between&nbsp;&nbsp;&nbsp;" + F1 + "&nbsp;&nbsp;&nbsp;  And &nbsp;&nbsp;&nbsp;" + F2 + "";
                    LoadSpecialDiscountQry(Cmb_BranchName, F1, F2);
                }
            }

            // Runs after every outcome above. Cmb_BranchName is empty unless the alias branch at
            // 355 ran, so in the other cases an empty ActiveValue is saved.
            UPDATEBRANCH(Cmb_BranchName);
        }

        /// <summary>
        /// Runs the report for the current dates. A hidden dropdown means the single-branch path,
        /// which uses Session["Branch_HQ"]. Otherwise the alias is resolved from the selected full
        /// name.
        /// </summary>
        protected void btnGenerate_Click(object sender, EventArgs e)
        {
            string F1 = Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string F2 = Encoder.HtmlEncode(txtToDt.Text.Trim());

            if (cmbBranches.Visible != true)
            {
                btnGenerate.Visible = true;
                lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + F1 + "&nbsp;&nbsp;  to  &nbsp;&nbsp;" + F2 + "";
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White; font-size:14px;");

                LoadSpecialDiscountQry(Session["Branch_HQ"].ToString(), F1, F2);
                System.Threading.Thread.Sleep(2000);
            }

            else if (cmbBranches.Visible)
            {
                lblMsgTotalSelection.Text = " Search Result - Special Discount Between&nbsp;&nbsp;&nbsp;" + F1 + "&nbsp;&nbsp;&nbsp;  And &nbsp;&nbsp;&nbsp;" + F2 + "";
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

                BraNam = cd_BranchAlias;
                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;
                LoadSpecialDiscountQry(cd_BranchAlias, F1, F2);
            }
        }
        /// <summary>
        /// Builds and runs the report for the given schema alias, caches the rows in the session,
        /// sums the footer totals and binds GridView1. The date parameters are read from txtFromDt
        /// and txtToDt here, with D1 and D2 not consulted.
        /// </summary>
        protected void LoadSpecialDiscountQry(String BranchAlias, String D1, String D2)
        {
            string F1 = Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string F2 = Encoder.HtmlEncode(txtToDt.Text.Trim());

            System.Threading.Thread.Sleep(1000);

            // An empty customer box reports all customers; otherwise only the typed customer
            // number is kept.
            if (txtCustNo.Text == "")
            {
                SubQryValue = "";
            }
            else
            {
                SubQryValue = " And K.CustomerNumber=@CustNo";
            }

            // Each inner SELECT sums MemberDiscAmount per business date and customer for
            // transactions with status 2 and a non-empty customer number. The transaction time
            // must fall inside one Officehoursetting shift. Slot 4 crosses midnight, so it comes
            // from two ranges, Shift4 to 23:59:59 and 00:00:00 to Shift4E. The outer query adds
            // the slots per date and customer and drops rows whose total is not above zero. It
            // sorts by date, then customer.
            string QryValue = "Select DATE_FORMAT(TransDate, '%Y-%m-%d') as TransDate, "
                            + "CustomerNumber, "
                            + "CustomerName, "
                            + "Round(Sum(Slot1),2) as Slot1, "
                            + "Round(Sum(Slot2),2) as Slot2, "
                            + "Round(Sum(Slot3),2) as Slot3, "
                            + "Round(Sum(Slot4),2) as Slot4, "
                            + "Round(Sum(Slot1+Slot2+Slot3+Slot4),2) as Total "
                            + "From (  Select Date(T.BusinessDate) as TransDate,T.CustomerNumber as CustomerNumber,C.CustomerName as CustomerName, "
                            + "Sum(T.MemberDiscAmount) as Slot1,0.00 as Slot2, 0.00 as Slot3, 0.00 as Slot4 "
                            + "From {0}.Trans T Left Outer Join {0}.Customers C On T.CustomerNumber=C.CustomerNumber , {0}.Officehoursetting O Where T.BusinessDate Between @StartDT and  @EndDt "
                            + "And T.TransStatus in (2) "
                            + "And T.CustomerNumber<>'' "
                            + "And Time(TransTime)  Between O.Shift1 And O.Shift1E  "
                            + "Group by Date(T.BusinessDate),T.CustomerNumber "
                            + "Union All Select Date(T.BusinessDate) as TransDate,T.CustomerNumber as CustomerNumber,C.CustomerName as CustomerName,  "
                            + "0.00 as Slot1,Sum(T.MemberDiscAmount) as Slot2, 0.00 as Slot3, 0.00 as Slot4 "
                            + "From {0}.Trans T Left Outer Join {0}.Customers C On T.CustomerNumber=C.CustomerNumber , "
                            + "{0}.Officehoursetting O Where T.BusinessDate Between @StartDT and  @EndDt And T.TransStatus in (2) "
                            + "And T.CustomerNumber<>'' "
                            + "And Time(TransTime)  Between O.Shift2 And O.Shift2E  "
                            + "Group by Date(T.BusinessDate),T.CustomerNumber "
                            + "Union All Select Date(T.BusinessDate) as TransDate,T.CustomerNumber as CustomerNumber,C.CustomerName as CustomerName,  "
                            + "0.00 as Slot1,0.00 as Slot2,Sum(T.MemberDiscAmount) as Slot3, 0.00 as Slot4 "
                            + "From {0}.Trans T Left Outer Join {0}.Customers C On T.CustomerNumber=C.CustomerNumber , "
                            + "{0}.Officehoursetting O Where T.BusinessDate Between @StartDT and  @EndDt And T.TransStatus in (2) "
                            + "And T.CustomerNumber<>'' "
                            + "And Time(TransTime)  Between O.Shift3 And O.Shift3E  "
                            + "Group by Date(T.BusinessDate),T.CustomerNumber "
                            + "Union All Select Date(T.BusinessDate) as TransDate,T.CustomerNumber as CustomerNumber,C.CustomerName as CustomerName,  "
                            + "0.00 as Slot1,0.00 as Slot2,0.00 as Slot3, Sum(T.MemberDiscAmount) as Slot4  "
                            + "From {0}.Trans T Left Outer Join {0}.Customers C On T.CustomerNumber=C.CustomerNumber , "
                            + "{0}.Officehoursetting O Where T.BusinessDate Between @StartDT and  @EndDt And T.TransStatus in (2) "
                            + "And T.CustomerNumber<>'' "
                            + "And Time(TransTime)  Between O.Shift4 And '23:59:59'  "
                            + "Group by Date(T.BusinessDate),T.CustomerNumber "
                            + "Union All Select Date(T.BusinessDate) as TransDate,T.CustomerNumber as CustomerNumber,C.CustomerName as CustomerName,  "
                            + "0.00 as Slot1,0.00 as Slot2,0.00 as Slot3, Sum(T.MemberDiscAmount) as Slot4  "
                            + "From {0}.Trans T Left Outer Join {0}.Customers C On T.CustomerNumber=C.CustomerNumber , "
                            + "{0}.Officehoursetting O Where T.BusinessDate Between @StartDT and  @EndDt And T.TransStatus in (2) "
                            + "And T.CustomerNumber<>'' "
                            + "And Time(TransTime)  Between '00:00:00' And O.Shift4E  "
                            + "Group by Date(T.BusinessDate),T.CustomerNumber "
                            + ") as K Group By TransDate,CustomerNumber Having Total>0" + SubQryValue + " Order by 1,2";

            // {0} in the query becomes the backtick-quoted branch alias, so every table is read
            // from that branch's schema.
            string FullQryValue = string.Format(QryValue, QuoteIdentifier(BranchAlias));

            // @CustNo is always supplied; it only matters when SubQryValue adds the customer
            // condition.
            MySqlParameter[] SqlPars = {
                                      new MySqlParameter("@StartDT",F1),
                                      new MySqlParameter("@EndDt",F2),
                                      new MySqlParameter("@CustNo",Encoder.HtmlEncode(txtCustNo.Text))                                  
                                  };

            Dt1 = ObjMain.NewGetData_DT(FullQryValue, SqlPars);

            // Cached for btnExcel_Click, which exports the rows of the most recent load.
            Session["SpecialDiscount"] = Dt1;

            GridView1.DataSource = Dt1;

            // Each row adds its rounded slot and total values; e.g. Slot1 values 1.5 and 2.25 give
            // a footer of 3.75.
            foreach (DataRow dr in Dt1.Rows)
            {
                totalSlot1 += Convert.ToDouble(dr["Slot1"]);               
                totalSlot2 += Convert.ToDouble(dr["Slot2"]);
                totalSlot3 += Convert.ToDouble(dr["Slot3"]);
                totalSlot4 += Convert.ToDouble(dr["Slot4"]);

                totalAmount += Convert.ToDouble(dr["Total"]);
               
            }

            // Footer text is set by column position; GridView1 must have at least eight columns,
            // with index 2 holding the label and indexes 3 to 7 holding the four slots and the
            // grand total.
            GridView1.Columns[2].FooterText = "G.Total:";

            // The "#,##0.00" format groups thousands and keeps two decimals, e.g. 1234.5 is shown
            // as 1,234.50.
            GridView1.Columns[3].FooterText = totalSlot1.ToString("#,##0.00");
            GridView1.Columns[4].FooterText = totalSlot2.ToString("#,##0.00");            
            GridView1.Columns[5].FooterText = totalSlot3.ToString("#,##0.00");
            GridView1.Columns[6].FooterText = totalSlot4.ToString("#,##0.00");

            GridView1.Columns[7].FooterText = totalAmount.ToString("#,##0.00");

            GridView1.DataBind();
        }

        /// <summary>
        /// A GridView whose DataSource is set in code does not keep its data across postbacks, so
        /// the page index is set first and the report is queried again for the same branch and
        /// dates.
        /// </summary>
        protected void GridView1_PageIndexChanging(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
        {
            string F1 = Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string F2 = Encoder.HtmlEncode(txtToDt.Text.Trim());

            if (cmbBranches.Visible != true)
            {
                GridView1.PageIndex = e.NewPageIndex;
                LoadSpecialDiscountQry(Session["Branch_HQ"].ToString(), F1, F2);
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                GridView1.PageIndex = e.NewPageIndex;
                LoadSpecialDiscountQry(Cmb_BranchName, F1, F2);
            }
        }
        /// <summary>
        /// Exports the rows cached by the last report load as an Excel attachment. It renders an
        /// unpaged GridView to HTML and writes that HTML as the response body. Response.End then
        /// stops any further page output.
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
        {
            DTSession = ((DataTable)Session["SpecialDiscount"]);

            GridView grid = new GridView();
            grid.AllowPaging = false;
            grid.DataSource = DTSession;
            grid.DataBind();

            Response.Clear();
            Response.Buffer = true;
            Response.AddHeader("content-disposition", "attachment;filename=SpecialDiscount.xls");
            Response.Charset = "";
            Response.ContentType = "application/vnd.ms-excel";
            StringWriter sw = new StringWriter();
            HtmlTextWriter htw = new HtmlTextWriter(sw);
            for (int i = 0; i < grid.Rows.Count; i++)
            {
                //Apply text style to each Row
                grid.Rows[i].Attributes.Add("class", "textmode");
            }
            grid.RenderControl(htw);

            // The mso-number-format rule makes Excel read every cell as text, which keeps values
            // such as customer numbers from being reformatted as numbers.
            string style = @"<style> td { mso-number-format:\@; } </style>";
            Response.Write(style);

            Response.Output.Write(sw.ToString());
            Response.Flush();
            Response.End();
        }
        /// <summary>
        /// Left empty so that RenderControl on the standalone export grid does not throw for being
        /// outside a server form.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
    }
}
