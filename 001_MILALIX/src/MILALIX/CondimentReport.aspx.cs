/*
 * Shows a condiment sales report for one branch database over a date range. The report is a grid
 * of condiment totals with a nested per-item grid on each row, plus an Excel download of
 * transaction-level rows. Page_Load picks the branch from session flags: single-branch users get
 * their session branch directly, while multi-branch users get a dropdown. ActiveCall restores that
 * dropdown's selection from the ActiveValue column of portaldb.usermaster, and UPDATEBRANCH writes
 * it back when the branch changes. Page_Load, ActiveCall and the branch change handler refresh the
 * page-rights and license flags in Session, and an "N" in either sends the user to
 * DeniedPage.aspx. Page fields are re-created on every request, so values such as cd_BranchAlias
 * only carry meaning within the request that set them.
 */
using CLS_DL;
using MySql.Data.MySqlClient;
using System;
using System.Configuration;
using System.Data;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


using System.Text;
using System.Drawing;
using CLS_BL;


namespace MILALIX
{
    public partial class CondimentReport : System.Web.UI.Page
    {
        //Classes
        BL_SELECT ObjSel = new BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();
        CLS_DL.MYSQLCLOUD ObjMainCloud = new CLS_DL.MYSQLCLOUD();
        //Variables
        int K = 0, L = 0, S = 0;

        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        /// <summary>
        /// Read from web.config when the page object is built; Page_Load opens and closes a
        /// connection with it before anything else runs.
        /// </summary>
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both stamps are taken when the page object is created, so they reflect the start of each
        /// request; Curr_DateOnly seeds both date boxes on the first load, giving a today-to-today
        /// range.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;
        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        /// <summary>
        /// Dt1 holds the condiment totals bound to grdCondiment, Dt2 the detail rows for the nested
        /// grids and the export, DT and DTActive the page-rights row, DtLicense the license row.
        /// </summary>
        DataTable DT = new DataTable();
        DataTable Dt1 = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        DataTable DTActive = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();

        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        /// <summary>
        /// cd_BranchAlias, Cmb_BranchName and ActiveCallvalue hold branch database names, used as
        /// the schema prefix in the report queries, while Curr_BranchFullName and BranchFullName
        /// hold the display text shown in cmbBranches; GetBranchRealValue and
        /// GetBranchCurr_BranchVal convert between the two.
        /// </summary>
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        string ActiveCallvalue = string.Empty;
        string PID = string.Empty;
        /// <summary>
        /// Access flags copied from the rights row and mirrored into Session; a value of "N" denies
        /// the page or disables the Excel button.
        /// </summary>
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        string L_CondimentReport = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string Branchidval = string.Empty;
        string BraNam = "";
        string FDate = "";
        string TDate = "";
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;

        /// <summary>
        /// Runs on every request, postbacks included; the session flags IsSuperAdmin, IsMultiBranch
        /// and PortalTypeId are tested in the order below, and the first matching case decides
        /// which branch is used and whether access is checked.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page key passed to every page-rights lookup in this class.
            PID = "14";
            //To Avoid MySql freeze issue only
            using (MySqlConnection Cone = new MySqlConnection(ConStr_Rds))
            {
                // The using block opens the connection and closes it at once; no command is run on
                // it.
                Cone.Open();
            }

            //Intial Period
            if (!IsPostBack)
            {
                // Only on the first load, so dates the user typed survive postbacks.
                txtFromDt.Text = Curr_DateOnly;
                txtToDt.Text = Curr_DateOnly;
            }
            // Response.Redirect with one argument ends the request, so the code below only runs
            // when a user name is in Session.
            if (Session["UserName"] == null) { Response.Redirect("Login.aspx"); }
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);


            if (Session["UserName"] == null) { Response.Redirect("Login.aspx"); }
            //Supper admin
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                // Super admin with several branches: fill the dropdown, then let ActiveCall
                // restore the last-used branch and load its report; on postbacks the selection is
                // left to the dropdown's own event.
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    String Query11 = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(Query11);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                // Super admin on a single portal: the dropdown is filled once and its current text
                // is copied into cd_BranchAlias on every request; on the first load that text is
                // the inserted "Select Branch" placeholder, because a filled DropDownList reports
                // index 0 as selected.
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                BraNam = cd_BranchAlias;
                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                // Multi-branch user who is not a super admin: same restore path through
                // ActiveCall, but with the normal-user branch list.
                if (!IsPostBack)
                {
                    LoadBranchName();
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)
            {
                // Single-branch users: the dropdown is hidden, and LoadCondimentReport,
                // gv_RowDataBound and both buttons read that as the signal to use Session
                // Branch_HQ instead of a selection.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // Each call takes the previous result: the session Cd_Id gives Cm_id, that gives
                // HQ, and HQ with Branch_HQ gives the full name for the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                PID = "14";
                // Rights for this page without a branch filter; if no row comes back, the Session
                // flags keep whatever value they already held.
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

                // L_Condiment is not set on this path, so it has to be in Session already;
                // Redirect with false lets the request go on, and return stops the report from
                // loading.
                if ((Session["L_Condiment"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
                {
                    Response.Redirect("DeniedPage.aspx", false);
                    return;
                }
                if (!IsPostBack)
                {
                    // Without download rights, the Excel button is disabled and no report is
                    // loaded on the first request; the Generate button is only made visible in the
                    // other case.
                    if (Session["Isdowld_Acess"].ToString() == "N")
                    {
                        btnExcel.Enabled = false;
                    }
                    else
                    {
                        btnGenerate.Visible = true;
                        if (cmbBranches.Visible == false)
                        {
                            LoadCondimentReport(Session["Branch_HQ"].ToString());
                        }
                    }
                }
            }
            else
            {

            }
        }
        /// <summary>
        /// Fills cmbBranches with the branches returned for the super admin, showing branchfullname
        /// and storing Branchid as the value; an empty result leaves the list untouched and without
        /// the placeholder.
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
                // Index 0 is the no-branch choice, which cmbBranches_SelectedIndexChanged answers
                // by reloading the page.
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        /// <summary>
        /// Same as LoadBranchName4SuperAdmin, but with the branch list for normal users.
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
        /// Restores the user's last branch and loads its report: reads ActiveValue, checks rights
        /// and license for that branch, selects it in cmbBranches and calls LoadCondimentReport.
        /// The dropdown must already be filled, since an item is selected by its text.
        /// </summary>
        public void ActiveCall()
        {
            String Query11 = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(Query11);
            // No stored branch yet, so the first branch GetFirstBranch7 returns for this user is
            // used.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            }
            // ActiveCallvalue is used as a database name here. If that database's branches table
            // has a row with the same BranchName and branchID 1, the user is switched to the first
            // branch and the switch is saved with UPDATEBRANCH. Example: a stored value X with a
            // row (X, 1) in X.branches is replaced by GetFirstBranch7's result.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }
            cd_BranchAlias = ActiveCallvalue;
            // Maps the database name to the dropdown's display text, then back to the name
            // GetBranchRealValue gives for that text; Cmb_BranchName is the name the report is run
            // on.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // ClearSelection comes first because a DropDownList throws when more than one item is
            // marked selected; FindByText returns null when no item has that text, and setting
            // Selected on null then throws.
            cmbBranches.ClearSelection();
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            // Rights are read for the branch id when GetBranchIDbyName finds one, otherwise for
            // the id stored in Session Fistbranch.
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            if (Branchidval != "")
            {
                DTActive = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
            }
            else
            {
                DTActive = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Session["Fistbranch"].ToString());
            }

            if (DTActive.Rows.Count > 0)
            {
                Page_Acess = DTActive.Rows[0]["Acess_status"].ToString();
                Read_Acess = DTActive.Rows[0]["Read_Access"].ToString();
                Write_Acess = DTActive.Rows[0]["Write_Access"].ToString();
                Isdowld_Acess = DTActive.Rows[0]["IDwld_Access"].ToString();
                Session["Page_Acess"] = Page_Acess;
                Session["Read_Acess"] = Read_Acess;
                Session["Write_Acess"] = Write_Acess;
                Session["Isdowld_Acess"] = Isdowld_Acess;
            }

            // Uses the Branchid of the item selected just above, so the selection step must come
            // first; the company row leads to its portal type, and that to the license row whose
            // CONDIMENTREPORT column becomes the license flag.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_CondimentReport = DtLicense.Rows[0]["CONDIMENTREPORT"].ToString();
                Session["L_Condiment"] = L_CondimentReport;
            }

            // Redirect with false does not end the request; return skips the report load below.
            if ((Session["L_Condiment"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
            {
                Response.Redirect("DeniedPage.aspx", false);
                return;
            }
            // The dates are HTML-encoded because Label.Text is written out as raw HTML, which is
            // also why the &nbsp; entities render as spaces; a yyyy-MM-dd value passes through
            // unchanged.
            string SafeFrmDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string SafeToDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());
            lblMsgTotalSelection.Text = "Search Result - from&nbsp;&nbsp;" + SafeFrmDt + "&nbsp;&nbsp; to &nbsp;&nbsp;" + SafeToDt;
            idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px");
            // The report runs on Cmb_BranchName, not ActiveCallvalue.
            cd_BranchAlias = Cmb_BranchName;
            BraNam = cd_BranchAlias;
            FDate = txtFromDt.Text;
            TDate = txtToDt.Text;
            LoadCondimentReport(cd_BranchAlias);
            BraNam = cd_BranchAlias;
            FDate = txtFromDt.Text;
            TDate = txtToDt.Text;
        }

        /// <summary>
        /// Binds grdCondiment to one row per condiment with its total quantity for the date range;
        /// binding raises the grid's row events once per data row.
        /// </summary>
        public void LoadCondimentReport(String BranchAlias)
        {
            string SafeFrmDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string SafeToDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());
            // Holds the request thread for one second on every call, before any query runs.
            System.Threading.Thread.Sleep(1000);
            BraNam = BranchAlias;

            if (cmbBranches.Visible == true)
            {
                // Counts only transactions with TransStatus 2 and items whose ItemStatus is not 1,
                // with BusinessDate between the two parameters inclusive. T totals per condiment,
                // T1 per condiment and barcode, and grouping the join by condiment adds T1's
                // quantities back up. Example: a condiment on barcode A with quantity 2 and
                // barcode B with quantity 1 gives T1 rows of 2 and 1, and one output row with QTY
                // 3. BusinessDate is compared as stored, while the export query wraps it in
                // date().
                string FQuery = "Select T1.CondimentName,sum(T1.Qty) as QTY From (SELECT A.CondimentName,sum(B.Qty) as Qty FROM {0}.Transdetailcondiment A Left Join {0}.TransDetail B on A.TransID=B.TransID and A.ItemID=B.ItemID  Left Join {0}.Trans C on C.TransID=A.TransID Where C.TransStatus = 2 And B.ItemStatus <>1 And C.BusinessDate   Between  @StartDT  and  @EndDt   Group by A.CondimentName Order by Qty desc) T Left Join ( SELECT A.CondimentName,B.BarCode, B.Name,B.InventoryDesc,sum(B.Qty) as Qty   FROM {0}.Transdetailcondiment A Left Join {0}.TransDetail B on A.TransID=B.TransID and A.ItemID=B.ItemID Left Join {0}.Trans C on C.TransID=A.TransID  Where C.TransStatus = 2 And B.ItemStatus <>1 And C.BusinessDate  Between  @StartDT and @EndDt  Group by A.CondimentName,B.BarCode Order by A.CondimentName) T1 on T.CondimentName=T1.CondimentName group by T1.Condimentname;";
                // A query parameter cannot stand in for a database name, so the branch name goes
                // into every {0} by string.Format while the dates go in as parameters.
                String SSQLFinal = string.Format(FQuery, BranchAlias);
                MySqlParameter[] _ParmCommon1 = {
                    new MySqlParameter("@StartDT", SafeFrmDt),
                    new MySqlParameter("@EndDt", SafeToDt),
                };
                Dt1 = ObjMain.NewGetData_DT(SSQLFinal, _ParmCommon1);
                grdCondiment.DataSource = Dt1;
                grdCondiment.DataBind();
            }
            else
            {
                String SSQL = "Select T1.CondimentName,sum(T1.Qty) as QTY From (SELECT A.CondimentName,sum(B.Qty) as Qty FROM {0}.Transdetailcondiment A Left Join {0}.TransDetail B on A.TransID=B.TransID and A.ItemID=B.ItemID  Left Join {0}.Trans C on C.TransID=A.TransID Where C.TransStatus = 2 And B.ItemStatus <>1 And C.BusinessDate   Between  @StartDT  and  @EndDt   Group by A.CondimentName Order by Qty desc) T Left Join ( SELECT A.CondimentName,B.BarCode, B.Name,B.InventoryDesc,sum(B.Qty) as Qty   FROM {0}.Transdetailcondiment A Left Join {0}.TransDetail B on A.TransID=B.TransID and A.ItemID=B.ItemID Left Join {0}.Trans C on C.TransID=A.TransID  Where C.TransStatus = 2 And B.ItemStatus <>1 And C.BusinessDate  Between @StartDT  and  @EndDt  Group by A.CondimentName,B.BarCode Order by A.CondimentName) T1 on T.CondimentName=T1.CondimentName group by T1.Condimentname;";
                // With the dropdown hidden, the BranchAlias argument is not used; the branch comes
                // from Session Branch_HQ, HTML-encoded before it is put into the query text.
                String SSQLFinal = string.Format(SSQL, Microsoft.Security.Application.Encoder.HtmlEncode(Session["Branch_HQ"].ToString()));
                MySqlParameter[] _ParmCommon1 = {
                    new MySqlParameter("@StartDT", SafeFrmDt),
                    new MySqlParameter("@EndDt", SafeToDt),
                };
                Dt1 = ObjMain.NewGetData_DT(SSQLFinal, _ParmCommon1);
                grdCondiment.DataSource = Dt1;
                grdCondiment.DataBind();
            }
        }

        /// <summary>
        /// For each data row, runs one more query listing the items, by barcode, that carried that
        /// row's condiment, and binds them to the row's nested GrdDetails grid; header, footer and
        /// other row types are skipped. With N condiments, this adds N queries per report.
        /// </summary>
        protected void gv_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            string SafeFrmDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string SafeToDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                GridView GrdDetails = (GridView)e.Row.FindControl("GrdDetails");
                Dt2.Clear();
                String SBranch;
                if (cmbBranches.Visible == true)
                {
                    // cd_BranchAlias was set earlier in the same request, before the binding that
                    // raised this event; the two lookups turn it into a full name and back into
                    // the database name used below.
                    Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                    String Currspo = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                    // Same filters and T/T1 join as the summary query, but limited to one
                    // condiment and without the outer grouping, so it returns one row per barcode.
                    // ItemName joins barcode and InventoryDesc with no separator, and MySQL CONCAT
                    // yields NULL if either value is NULL.
                    SBranch = "Select CONCAT(T1.barcode,T1.InventoryDesc) as ItemName,T1.QTY From (SELECT A.CondimentName,sum(B.Qty) as Qty FROM {0}.Transdetailcondiment  A Left Join {0}.TransDetail B on A.TransID=B.TransID and A.ItemID=B.ItemID  Left Join {0}.Trans C on C.TransID=A.TransID Where C.TransStatus = 2 And B.ItemStatus <>1 And C.BusinessDate   Between @StartDT and @EndDt   Group by A.CondimentName Order by Qty desc) T Left Join ( SELECT A.CondimentName,B.BarCode, B.Name,B.InventoryDesc,sum(B.Qty) as Qty     FROM {0}.Transdetailcondiment A Left Join {0}.TransDetail B on A.TransID=B.TransID and A.ItemID=B.ItemID Left Join {0}.Trans C on C.TransID=A.TransID   Where C.TransStatus = 2 And B.ItemStatus <>1 And C.BusinessDate   Between  @StartDT  and  @EndDt   Group by A.CondimentName,B.BarCode Order by A.CondimentName) T1 on T.CondimentName=T1.CondimentName  where T1.Condimentname = @CondimentName;";
                    string Cur_SBranch = string.Format(SBranch, Currspo);
                    MySqlParameter[] _ParmCommon2 = {
                    new MySqlParameter("@StartDT", SafeFrmDt),
                    new MySqlParameter("@EndDt", SafeToDt),
                    new MySqlParameter("@CondimentName", ((DataRowView)e.Row.DataItem)["Condimentname"].ToString()),
                };
                    Dt2 = ObjMain.NewGetData_DT(Cur_SBranch, _ParmCommon2);
                }
                else
                {
                    SBranch = "Select CONCAT(T1.barcode,T1.InventoryDesc) as ItemName,T1.QTY From (SELECT A.CondimentName,sum(B.Qty) as Qty FROM {0}.Transdetailcondiment  A Left Join {0}.TransDetail B on A.TransID=B.TransID and A.ItemID=B.ItemID  Left Join {0}.Trans C on C.TransID=A.TransID Where C.TransStatus = 2 And B.ItemStatus <>1 And C.BusinessDate   Between  @StartDT  and  @EndDt   Group by A.CondimentName Order by Qty desc) T Left Join ( SELECT A.CondimentName,B.BarCode, B.Name,B.InventoryDesc,sum(B.Qty) as Qty     FROM {0}.Transdetailcondiment A Left Join {0}.TransDetail B on A.TransID=B.TransID and A.ItemID=B.ItemID Left Join {0}.Trans C on C.TransID=A.TransID   Where C.TransStatus = 2 And B.ItemStatus <>1 And C.BusinessDate   Between  @StartDT  and  @EndDt   Group by A.CondimentName,B.BarCode Order by A.CondimentName) T1 on T.CondimentName=T1.CondimentName  where T1.Condimentname = @CondimentName;";
                    // Same fallback to Session Branch_HQ as LoadCondimentReport uses when the
                    // dropdown is hidden.
                    string CurSBranch = string.Format(SBranch, Microsoft.Security.Application.Encoder.HtmlEncode(Session["Branch_HQ"].ToString()));
                    MySqlParameter[] _ParmCommon2 = {
                    new MySqlParameter("@StartDT", SafeFrmDt),
                    new MySqlParameter("@EndDt", SafeToDt),
                    new MySqlParameter("@CondimentName", ((DataRowView)e.Row.DataItem)["Condimentname"].ToString()),
                };
                    Dt2 = ObjMain.NewGetData_DT(CurSBranch, _ParmCommon2);
                }
                GrdDetails.DataSource = Dt2;
                GrdDetails.DataBind();
            }
        }

        /// <summary>
        /// Reruns the summary for the current date boxes. The selected dropdown text is mapped back
        /// to a database name with GetBranchRealValue, or Session Branch_HQ is used when the
        /// dropdown is hidden; no rights or license check is made here.
        /// </summary>
        protected void btnGenerate_Click(object sender, EventArgs e)
        {
            string SafeFrmDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string SafeToDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());
            if (cmbBranches.Visible == true)
            {
                lblMsgTotalSelection.Text = "Search Result - from&nbsp;&nbsp;" + SafeFrmDt + "&nbsp;&nbsp; to &nbsp;&nbsp;" + SafeToDt;
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                LoadCondimentReport(cd_BranchAlias);
            }
            else
            {
                lblMsgTotalSelection.Text = "Search Result - from&nbsp;&nbsp;" + SafeFrmDt + "&nbsp;&nbsp; to &nbsp;&nbsp;" + SafeToDt;
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");
                LoadCondimentReport(Session["Branch_HQ"].ToString());
            }
        }

        /// <summary>
        /// Handles a new branch choice: index 0 reloads the page; any other choice refreshes rights
        /// and license for that branch and loads its report.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            string SafeFrmDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string SafeToDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("CondimentReport.aspx", false);
            }
            else
            {
                // Rights are keyed on the selected item's value, the Branchid bound when the list
                // was filled.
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
                // ActiveCallvalue is a page field, so on this postback it holds only what was
                // assigned during the current request. When this lookup returns a name, the user
                // is moved to the first branch instead, and DtLicense stays the empty table
                // created with the page, so the license check below uses the value already in
                // Session.
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");
                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    // Same company, portal type and license chain as in ActiveCall, but keyed on
                    // the new selection.
                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + Cmb_BranchName + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }




                if (DtLicense.Rows.Count > 0)
                {
                    L_CondimentReport = DtLicense.Rows[0]["CONDIMENTREPORT"].ToString();
                    Session["L_Condiment"] = L_CondimentReport;
                }
                // Redirect with false keeps the request running; return skips the report load and
                // the ActiveValue update below.
                if ((Session["L_Condiment"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
                {
                    Response.Redirect("DeniedPage.aspx", false);
                    return;
                }
                lblMsgTotalSelection.Text = "Search Result - from&nbsp;&nbsp;" + SafeFrmDt + "&nbsp;&nbsp; to &nbsp;&nbsp;" + SafeToDt;
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");

                cd_BranchAlias = Cmb_BranchName;
                BraNam = cd_BranchAlias;
                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;
                LoadCondimentReport(cd_BranchAlias);
            }
            // Saves Cmb_BranchName to usermaster.ActiveValue, which ActiveCall reads on the next
            // first load.
            UPDATEBRANCH(Cmb_BranchName);
        }

        /// <summary>
        /// Writes the given branch name into the ActiveValue column of the current user's
        /// usermaster row. The as-cast only lets a string UserId through; any other stored type, or
        /// none, redirects to Login.aspx without ending the request.
        /// </summary>
        public void UPDATEBRANCH(String ActiveCallvalue)
        {
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue;
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx", false);
            }
        }

        /// <summary>
        /// Sends an Excel download of the transaction-level condiment rows for the current branch
        /// and dates, rendered as an HTML table through a GridView built in code, which Excel opens
        /// as a spreadsheet.
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
        {
            string SafeFrmDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text.Trim());
            string SafeToDt = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text.Trim());
            if (cmbBranches.Visible == true)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                BraNam = cd_BranchAlias;
            }
            else
            {
                BraNam = Session["Branch_HQ"].ToString();
            }

            Dt2.Clear();

            // Same filters as the summary, but with BusinessDate cut to its date part by date().
            // T1 yields one row per condiment and barcode, with transaction id, number and date,
            // item id, barcode, name and description, and the join to T gives one output row per
            // T1 row.
            string SSQL = "Select t1.transID,t1.TransNo,t1.Transdate,t1.itemID,T1.Barcode,T1.Name,T1.InventoryDesc,T1.Condimentname,T1.QTY From (  SELECT C.TransID,C.TransNo,C.TransDate,B.itemID,B.BarCode, B.Name,B.InventoryDesc,A.CondimentName,sum(B.Qty) as Qty  FROM {0}.Transdetailcondiment  A  Left Join {0}.TransDetail B on A.TransID=B.TransID and A.ItemID=B.ItemID  Left Join {0}.Trans C on C.TransID=A.TransID   Where C.TransStatus = 2 And B.ItemStatus <>1 And date(C.BusinessDate)    Between  @StartDT  and  @EndDt   Group by A.CondimentName Order by A.CondimentName )  T Left Join(   SELECT C.TransID,C.TransNo,C.TransDate,B.itemID,B.BarCode, B.Name,B.InventoryDesc,A.CondimentName,sum(B.Qty) as Qty     FROM {0}.Transdetailcondiment A   Left Join {0}.TransDetail B on A.TransID=B.TransID and A.ItemID=B.ItemID Left Join   {0}.Trans C on C.TransID=A.TransID   Where C.TransStatus = 2 And B.ItemStatus <>1 And date(C.BusinessDate)     Between  @StartDT and @EndDt   Group by A.CondimentName,B.BarCode Order by A.CondimentName)   T1 on T.CondimentName=T1.CondimentName;";
            String Final_Query = string.Format(SSQL, BraNam);
            MySqlParameter[] _ParmCommon1 = {
                    new MySqlParameter("@StartDT", SafeFrmDt),
                    new MySqlParameter("@EndDt", SafeToDt),
                };
            Dt2 = ObjMain.NewGetData_DT(Final_Query, _ParmCommon1);
            // Paging is off so every row is rendered, not only the first page.
            GridView gv1 = new GridView();
            gv1.AllowPaging = false;
            gv1.DataSource = Dt1;
            gv1.DataBind();
            Response.Clear();
            Response.Buffer = true;
            // The attachment disposition makes the browser save the response as Condiment.xls,
            // even though the body is HTML.
            Response.AddHeader("content-disposition", "attachment;filename=Condiment.xls");
            Response.Charset = "";
            Response.ContentType = "application/vnd.ms-excel";
            StringWriter sw = new StringWriter();
            HtmlTextWriter htw = new HtmlTextWriter(sw);
            gv1.DataSource = Dt2;
            gv1.DataBind();
            // Each row gets the textmode class defined in the style block written below.
            for (int i = 0; i < gv1.Rows.Count; i++)
            {
                //Apply text style to each Row
                gv1.Rows[i].Attributes.Add("class", "textmode");
            }
            // Rendering a GridView outside a server form would normally throw; the empty
            // VerifyRenderingInServerForm override below lets this call succeed.
            gv1.RenderControl(htw);
            //style to format numbers to string
            string style = @"<style> .textmode { mso-number-format:\@; } </style>";
            // mso-number-format:\@ tells Excel to treat the cells as text, so a barcode such as
            // 00123 keeps its leading zeros instead of becoming 123.
            Response.Write(style);
            Response.Output.Write(sw.ToString());
            Response.Flush();
            // Response.End stops the request here, so none of the page's own markup follows the
            // table.
            Response.End();
        }

        /// <summary>
        /// Left empty so that RenderControl on the export grid skips the check that a control sits
        /// inside a runat=server form.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {

        }



    }
}
