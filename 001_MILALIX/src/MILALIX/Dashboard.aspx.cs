using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using CLS_BL;
using System.Text;
using MySql.Data.MySqlClient;
using CLS_PL;
using CLS_DL;

namespace MILALIX
{
    public partial class Dashboard : System.Web.UI.Page
    {
        MySqlConnection conn = new MySqlConnection("Data Source=db.example;port=3306;Initial Catalog=masterdata;User Id=<user>;password=<password>;");
        /// <summary>
        /// ConnectionStrings returns null for an unknown name, so a missing ConMysql or ConRDS
        /// entry throws while the page is being constructed.
        /// </summary>
        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;

        /// <summary>
        /// Computed once per page instance, so every method in a request sees the same moment. The
        /// yyyy-MM-dd form is date text that MySQL accepts.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// Plain numbers without zero padding, e.g. "7" for July, spliced directly into SQL text.
        /// </summary>
        string YearAlone = System.DateTime.Now.Year.ToString();
        string Monthid = System.DateTime.Now.Month.ToString();
        System.DateTime MonthstartDt;
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();
        int K = 0, L = 0, P = 0, Q = 0;
        #region Decimal
        /// <summary>
        /// The *Amt fields hold one source's monthly amounts and the *GTot fields hold sums over
        /// branches. All start at 0 on each request.
        /// </summary>
        decimal GotSaleAmt = 0, JanAmt = 0, JanGTot = 0, FebAmt = 0, FebGTot = 0, MarAmt = 0, MarGTot = 0, AprAmt = 0, AprGTot = 0, MayAmt = 0, MayGTot = 0, JuneAmt = 0, JunGTot = 0, JulAmt = 0, JulGTot = 0, AugAmt = 0, AugGTot = 0, SepAmt = 0, SepGTot = 0, OctAmt = 0, OctGTot = 0, NovAmt = 0, NovGTot = 0, DecAmt = 0, DecGTot = 0;
        #endregion
        #region String
        string BranchFullName = string.Empty, Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty, ChkValue = string.Empty;
        string BranchAlias = string.Empty, UserId = string.Empty; string UserName = string.Empty;
        string PortalTypeId = string.Empty, cd_Id = string.Empty; string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty; string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty, Cd_BranchName = string.Empty;
        string Rcd_id = string.Empty, RPortalid = string.Empty;
        string PID = string.Empty, Page_Acess = string.Empty, Read_Acess = string.Empty;
        string Write_Acess = string.Empty, Isdowld_Acess = string.Empty;
        string UTValue = string.Empty;
        string CurMonth = string.Empty, DashCnt = string.Empty;
        string MonthName = string.Empty;
        #endregion
        #region DataTable
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        /// <summary>
        /// DT is overwritten by each loader, so a method reading it sees the list from the latest
        /// call.
        /// </summary>
        DataTable DT = new DataTable(); DataTable DtCSun = new DataTable(); DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable(); DataTable Dtt = new DataTable(); DataTable DtLinechart = new DataTable();
        DataTable ReadResult = new DataTable(); DataTable TempResult = new DataTable(); DataTable DtRead = new DataTable();
        DataTable DtPriceFlag = new DataTable(); DataTable DtinventoryCnt = new DataTable();
        StringBuilder str = new StringBuilder();
        string RBranchid = string.Empty, RBranchNam = string.Empty, RData_Constring = string.Empty, RUserid = string.Empty, RMonth = string.Empty, RTotalsalesAmt = string.Empty;
        string DBranchId = string.Empty, DBranchName = string.Empty, DMonthly = string.Empty, DDaily = string.Empty, DUDATEDTIME = string.Empty,ChkDashBoard=string.Empty;
        string L_RetailDashboard = string.Empty;
        /// <summary>
        /// Created without columns; the first method that writes a row adds them.
        /// </summary>
        DataTable DTFinalSalesData = new DataTable();
        DataTable DTFinalSalesAmt = new DataTable();
        DataTable DTTemp = new DataTable(); decimal TotMonthlyAmt = 0;
        decimal TotaCurrAmt = 0;
        DataTable DtResult = new DataTable();
        DataTable Dtadd = new DataTable();
        DataTable dt = new DataTable("Chart");
        string X, Y;
        #endregion
        string GraphWidth = "900", GraphHeight = "440";
        /// <summary>
        /// One entry per month.
        /// </summary>
        string[] color = new string[12];
        string LastUpdatedTM = string.Empty;
        string Ck = string.Empty;
        string ActiveCallvalue = string.Empty;
        /// <summary>
        /// Sends the user to Login, DeniedPage or SummaryReport as needed. On first load it then
        /// chooses between cached dashboard data and live per-branch queries for the grid and
        /// chart.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with one argument ends the response by aborting the thread, so
            // nothing below runs when the session has no user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            #region PageRights
            PID = "1";
            // Rights for page "1" are first looked up with "2" as the third argument. Only if that
            // returns no row is the user's ActiveValue mapped to a branch id and the lookup
            // repeated.
            DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, "2");
            if (DT.Rows.Count == 0)
            {
                string sql = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";
                MySqlParameter[] pmUser = { new MySqlParameter("@Userid", Session["UserId"].ToString()) };
                ActiveCallvalue = ObjMain.NewExecuteScalar(sql, pmUser);
                string Brid = ObjSel.Get_BranchId_By_BranchName(ActiveCallvalue, Session["Branch_HQ"].ToString());
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Brid);
            }

            // If neither lookup returns a row, the session keeps whatever access values earlier
            // pages stored.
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
            #endregion
            #region PlanCheck
            MySqlParameter[] pmCm = { new MySqlParameter("@CM_ID", Session["CM_ID"].ToString()) };
            // The companydetails row with cd_branchid 2 for this CM_ID supplies the cd_id. Its
            // invoice gives the portal type, which selects the license row.
            Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=2 and cm_id=@CM_ID;", pmCm);
            MySqlParameter[] pmCd = { new MySqlParameter("@cd_id", Rcd_id) };
            RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;", pmCd);
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            // Without a license row, the session keeps its earlier L_RetailDashboard value.
            if (DtLicense.Rows.Count > 0)
            {
                L_RetailDashboard = DtLicense.Rows[0]["RETAILDASHBOARD"].ToString();
                Session["L_RetailDashboard"] = L_RetailDashboard;
            }
            // Both session entries must exist by this point, because ToString on a missing one
            // throws NullReferenceException. "N" in either sends the user to DeniedPage and ends
            // the response.
            if ((Session["L_RetailDashboard"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
            {
                Response.Redirect("DeniedPage.aspx");
            }
            #endregion



            cmbBranches.Visible = false;
            // Dates are defaulted only on first load, so a postback keeps what the user typed.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }
            // Day 1 of the current month on the web server's clock.
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx", false);
            }
            // The checks run from most to least specific: super admin with multi-branch, super
            // admin, multi-branch, then single user. Reordering them changes which path a user
            // takes. Convert.ToBoolean turns a missing session value into false, but
            // Session["PortalTypeId"] must be present.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))//Super  ADmin
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    MySqlParameter[] pmSchema = { new MySqlParameter("@Schema", Session["Branch_HQ"].ToString()) };
                    // An empty result means the HQ schema has no DashboardCount table, and the
                    // live per-branch path below is used instead.
                    ChkDashBoard = ObjMain.NewExecuteScalar("SELECT * FROM information_schema.tables WHERE table_schema = @Schema AND table_name = 'DashboardCount' LIMIT 1;", pmSchema);
                    if (ChkDashBoard != "")
                    {
                        // Order matters here. The grid is filled from the dashboard rows,
                        // LoadBranchTotalAG stores the month table in the session, and BindChart
                        // then reads it.
                        LoadCurr_MonSaleTotalNew(Session["Branch_HQ"].ToString());
                        IsDashBoard();//to update the table
                        LoadBranchTotalAG();
                        BindChart();
                    }
                    else
                    {
                        // LoadBranchTotalForChart stores the month table that BindChart reads, so
                        // it must come before BindChart.
                        LoadBranchTotalValues();
                        LoadBranchTotalForChart();
                        BindChart();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")//Super  ADmin
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    // Unlike the schema check above, this reads the dashboardcount table itself,
                    // so an empty table also takes the live path.
                    ChkDashBoard = ObjMain.ExecuteScalar("select * from " + Session["Branch_HQ"].ToString() + ".dashboardcount;");
                    if (ChkDashBoard != "")
                    {
                        LoadCurr_MonSaleTotalNew(Session["Branch_HQ"].ToString());
                        IsDashBoard();//to update the table
                        LoadBranchTotalAG();
                        BindChart();
                    }
                    else
                    {
                        LoadBranchTotalValues();
                        LoadBranchTotalForChart();
                        BindChart();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                 // Holds the request thread for two seconds before the branch list loads.
                 System.Threading.Thread.Sleep(2000);
                LoadBranchName4SuperAdmin();
                ChkDashBoard = ObjMain.ExecuteScalar("select * from " + Session["Branch_HQ"].ToString() + ".dashboardcount;");
                if (ChkDashBoard != "")
                {
                    LoadCurr_MonSaleTotalNew(Session["Branch_HQ"].ToString());
                    IsDashBoard();//to update the table
                    LoadBranchTotalAG();
                    BindChart();
                }
                else
                {
                    LoadBranchTotalValues();
                    LoadBranchTotalForChart();
                    BindChart();
                }
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"])) //if it is a single user
            {
                // With false the redirect does not end the request. The lines below still run on
                // the server while the browser is sent to SummaryReport.aspx.
                Response.Redirect("SummaryReport.aspx", false);
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                lblBranchAliasName.Text = "Welcome&nbsp;&nbsp;" + Session["Branch_HQ"].ToString() + "&nbsp; !";

                #region PageRights
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                // This uses GetPageRightsDetailsPid, which takes no branch argument, unlike the
                // lookup at the top of the method.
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
                    System.Threading.Thread.Sleep(2000);
                }
                if ((Session["L_RetailDashboard"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
                {
                    // Again false: the request continues after the redirect is issued.
                    Response.Redirect("DeniedPage.aspx", false);
                }
                else
                {

                }
                #endregion
            }
            else
            {
            }
        }

        /// <summary>
        /// Fills all twelve month slots with the same colour. Every entry except index 4 ends in a
        /// tab character, and the tab is part of the stored string.
        /// </summary>
        private void ConfigureColors()
        {
            color[0] = "#104E8B\t"; color[1] = "#104E8B\t";
            color[2] = "#104E8B\t"; color[3] = "#104E8B\t";
            color[4] = "#104E8B"; color[5] = "#104E8B\t";
            color[6] = "#104E8B\t"; color[7] = "#104E8B\t";
            color[8] = "#104E8B\t"; color[9] = "#104E8B\t";
            color[10] = "#104E8B\t"; color[11] = "#104E8B\t";

        }

        public void LoadBranchName()
        {
            DT = ObjUserBL.GetBranchOnLoginValues(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            cmbBranches.DataSource = DT;
            cmbBranches.DataTextField = "BranchName";
            cmbBranches.DataValueField = "Branchid";
            cmbBranches.DataBind();
            // The placeholder is inserted after DataBind, which replaces the items, so it stays at
            // index 0 and branches start at index 1.
            cmbBranches.Items.Insert(0, "Select Branch");
        }
        /// <summary>
        /// Same as LoadBranchName, but it uses the super-admin branch list and shows Branchfullname
        /// as the text.
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {
            DT = ObjUserBL.GetBranchOnSuperAdmin8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            cmbBranches.DataSource = DT;
            cmbBranches.DataTextField = "Branchfullname";
            cmbBranches.DataValueField = "Branchid";
            cmbBranches.DataBind();
            cmbBranches.Items.Insert(0, "Select Branch");
        }
        public void LoadBranchNamewithPortalTypeid()
        {
            DT = ObjUserBL.GetBranchOnLoginPortalid(Session["Branch_HQ"].ToString());
            cmbBranches.DataSource = DT;
            cmbBranches.DataTextField = "BranchName";
            cmbBranches.DataValueField = "Branchid";
            cmbBranches.DataBind();
            cmbBranches.Items.Insert(0, "Select Branch");
        }

        /// <summary>
        /// Rebuilds the grid and chart for the dates in the textboxes. This runs on a postback,
        /// when Page_Load has not run its first-load loaders, so the tables start empty in this
        /// request.
        /// </summary>
        protected void btnGetReports_Click(object sender, EventArgs e)
        {
            DTFinalSalesData.Clear();
            lblMsgTotalSelection.Text = "Search Result - Total Sale Selection Between&nbsp;&nbsp;&nbsp;" + txtStartDt.Text + "&nbsp;&nbsp;&nbsp;  And &nbsp;&nbsp;&nbsp;" + txtEndDt.Text;
            LoadBranchTotalValues();
            LoadBranchTotalForChart();
            BindChart();
        }
        protected void cmbsel_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        public void UPT_CurrMonthTOT()
        {

            // Sums MonthlySale over the branches this user may access; rows with Multi_Access 'N'
            // are left out. The schema name comes from the session.
            string sql = "select  sum(b.MonthlySale)  from " + Session["Branch_HQ"].ToString() + ".dashboardcount  as b inner join portaldb.subcompmaster as S  on b.Branchid=S.cd_Branchid  where S.userid=@Userid   and Multi_Access<>'N' ";
            MySqlParameter[] pmSel = { new MySqlParameter("@Userid", Session["UserId"].ToString()) };
            UTValue = ObjMain.NewExecuteScalar(sql, pmSel);
            // Three-letter month from the database server's date, e.g. September gives Sep,
            // matching the Month keys in dashcount. It follows the database clock, not the web
            // server's.
            CurMonth = ObjMain.ExecuteScalar("SELECT substring(MONTHNAME(CURDATE()),1,3) as CurMonth;");
            MySqlParameter[] pmUpd = {
                                        new MySqlParameter("@TotalsalesAmt", UTValue),
                                        new MySqlParameter("@Month", CurMonth),
                                        new MySqlParameter("@Userid", Session["UserId"].ToString())
                                     };
            K = ObjMain.ExecuteQuery("Update  portaldb.dashcount  set TotalsalesAmt=@TotalsalesAmt where Month=@Month AND Userid=@Userid ", pmUpd);
        }
        /// <summary>
        /// Sets IsDashBoard to 'Y' only when the stored value reads as empty. A value that is
        /// already set is left unchanged, and if the user has no row the update changes nothing.
        /// </summary>
        public void IsDashBoard()
        {
            string sql1 = "Select IsDashBoard from Portaldb.Usermaster WHERE Userid=@Userid ";
            MySqlParameter[] pm1 = { new MySqlParameter("@Userid", Session["UserId"].ToString()) };
            Ck = ObjMain.NewExecuteScalar(sql1, pm1);    
               if (Ck=="")
                {
                    string sql = "Update Portaldb.Usermaster set  IsDashBoard='Y' WHERE Userid=@Userid ";
                    MySqlParameter[] pm = { new MySqlParameter("@Userid", Session["UserId"].ToString()) };
                    L = ObjMain.ExecuteQuery(sql, pm);
                }
        }


        /// <summary>
        /// Fills the grid with one row per branch from live queries: the chosen date range plus the
        /// current month's total.
        /// </summary>
        public void LoadBranchTotalValues()
        {
            // Holds the request thread for one second before querying.
            System.Threading.Thread.Sleep(1000);
            MySqlConnection conn = new MySqlConnection(ConStr_Rds);
            conn.Open();
            DT = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());//For Super adminssss
            if (DT.Rows.Count > 0)
            {
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    DataRow r = DT.Rows[i];
                    RBranchid = r["Branchid"].ToString();
                    RBranchNam = r["BranchName"].ToString();
                    // RBranchNam has to be set before this call, because LoadCurr_MonSaleTotal
                    // labels its grid row from that field.
                    LoadCurr_MonSaleTotal(RBranchNam, txtStartDt.Text, txtEndDt.Text);
                    RData_Constring = r["Datapath"].ToString();
                }
            }
            // The grid is bound even when no branch is returned; the table then has no columns.
            dtDashboardList.DataSource = DTFinalSalesData;
            dtDashboardList.DataBind();
            conn.Close();
        }

        /// <summary>
        /// Fills the grid from the rows returned by GetDashboard8 rather than from live queries.
        /// </summary>
        public void LoadCurr_MonSaleTotalNew(string Branch_Name)
        {
            dt = ObjSel.GetDashboard8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());//For Super adminssss
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow r = dt.Rows[i];
                    DBranchId = r["Branchid"].ToString();
                    DBranchName = r["BranchNames"].ToString();
                    // These text values go into decimal columns, so they must parse as decimals;
                    // DataRow rejects text that does not convert.
                    DDaily = r["DailySales"].ToString();
                    DMonthly = r["MonthlySale"].ToString();
                    DUDATEDTIME = r["UPDATEDTIME"].ToString();
                    if (DTFinalSalesData.Rows.Count > 0)
                    {
                        DataRow dr1 = DTFinalSalesData.NewRow();
                        dr1["Branch"] = DBranchName;
                        dr1["TotalCurrentSale"] = DDaily;
                        dr1["TotalMonthlySale"] = DMonthly;
                        MySqlParameter[] pmAlias = { new MySqlParameter("@Alias", DBranchName) };
                        // The display name is found by matching the alias against the dashboard
                        // branch name. An empty result stores an empty name.
                        Cd_BranchName = ObjMain.NewExecuteScalar("SELECT cd_branchname from portaldb.companydetails where cd_branchalias=@Alias", pmAlias);
                        dr1["cd_BranchName"] = Cd_BranchName;
                        dr1["LastUpdatedTM"] = DUDATEDTIME;
                        DTFinalSalesData.Rows.Add(dr1);

                    }
                    else
                    {
                        DTFinalSalesData.Columns.Add("Branch", typeof(string));
                        DTFinalSalesData.Columns.Add("TotalCurrentSale", typeof(decimal));
                        DTFinalSalesData.Columns.Add("TotalMonthlySale", typeof(decimal));
                        DTFinalSalesData.Columns.Add("cd_BranchName", typeof(string));
                        DTFinalSalesData.Columns.Add("LastUpdatedTM",typeof(string));
                        DataRow dr11 = DTFinalSalesData.NewRow();
                        dr11["Branch"] = DBranchName;
                        dr11["TotalCurrentSale"] = DDaily;
                        dr11["TotalMonthlySale"] = DMonthly;
                        MySqlParameter[] pmAlias = { new MySqlParameter("@Alias", DBranchName) };
                        Cd_BranchName = ObjMain.NewExecuteScalar("SELECT cd_branchname from portaldb.companydetails where cd_branchalias=@Alias", pmAlias);
                        dr11["cd_BranchName"] = Cd_BranchName;
                        dr11["LastUpdatedTM"] = DUDATEDTIME;
                        DTFinalSalesData.Rows.Add(dr11);
                    }
                }
                dtDashboardList.DataSource = DTFinalSalesData;
                dtDashboardList.DataBind();
            }
        }

        public void LoadCurr_MonSaleTotal(string Branch_Name, string Stdt, string EndDt)
        {
            MySqlConnection conn = new MySqlConnection(ConStr_Rds);
            conn.Open();
            // Year and month are the numeric strings taken when the page was built, so this covers
            // the current calendar month on the web server's clock. The amount comes back as text
            // with two decimals and the ta_in locale's separators, e.g. 1234.5 becomes 1,234.50.
            // Convert.ToDecimal below reads it with the server's current culture, which must treat
            // ',' as a group separator and '.' as the decimal point.
            string Monthlysales= "select format(ifnull(sum(tp.PaymentAmount),0),2,'ta_in')  as Totalsales,Monthname(tp.BusinessDate) as Month from "+ Branch_Name + ".transpayment tp left join "+ Branch_Name + ".trans t on tp.TransID=t.TransID where t.TransStatus in (2,3,4) and year(tp.BusinessDate)="+ YearAlone + " and  MONTH(tp.BusinessDate)="+ Monthid + " group by monthname(tp.BusinessDate) order by month(tp.BusinessDate);";
            MySqlCommand cmd3 = new MySqlCommand(Monthlysales, conn);
            // GROUP BY returns no row when the branch has no qualifying payment this month.
            // ExecuteScalar then gives null, and Convert.ToDecimal turns that into 0.
            TotMonthlyAmt = Convert.ToDecimal(cmd3.ExecuteScalar());

            // This query has no GROUP BY, so it always returns one row, and ifnull makes an empty
            // range read as 0.00. BETWEEN includes both ends. With the defaults, both textboxes
            // hold today's date as yyyy-MM-dd, so the range is a single day. The filter on
            // t.TransStatus drops payments that have no matching trans row, so only matched rows
            // remain.
            string currsales = "select format(ifnull(sum(tp.PaymentAmount),0),2,'ta_in') as total from "+Branch_Name+".transpayment tp "+
                                            " left join "+ Branch_Name + ".trans t on tp.TransID=t.TransID where tp.BusinessDate between @Stdt and @EndDt  and t.TransStatus in (2,3,4);";
            MySqlCommand cmd = new MySqlCommand(currsales, conn);
            cmd.Parameters.AddWithValue("@Stdt", Stdt);
            cmd.Parameters.AddWithValue("@EndDt", EndDt);
            TotaCurrAmt = Convert.ToDecimal(cmd.ExecuteScalar());

            string LstUpdatedTime = "SELECT DATE_FORMAT(TransTime, '%d-%M-%Y %H:%i:%s') as TransTime FROM " + Branch_Name + ".trans ORDER BY TransID DESC LIMIT 1";
            MySqlCommand cmd1 = new MySqlCommand(LstUpdatedTime, conn);
            LastUpdatedTM = Convert.ToString(cmd1.ExecuteScalar());
            conn.Close();
            // Columns are added only while the table has no rows. The first branch creates the
            // schema and later branches only append rows. If the rows were emptied while the
            // columns stayed, the next call would add the same columns again and throw
            // DuplicateNameException.
            if (DTFinalSalesData.Rows.Count > 0)
            {
                DataRow dr1 = DTFinalSalesData.NewRow();
                // The row is labelled from the RBranchNam field, not the Branch_Name argument used
                // in the queries. Callers must set RBranchNam to the same branch before calling.
                dr1["Branch"] = RBranchNam;
                dr1["TotalCurrentSale"] = TotaCurrAmt;
                dr1["TotalMonthlySale"] = TotMonthlyAmt;
                MySqlParameter[] pmAlias = { new MySqlParameter("@Alias", RBranchNam) };
                Cd_BranchName = ObjMain.NewExecuteScalar("SELECT cd_branchname from portaldb.companydetails where cd_branchalias=@Alias", pmAlias);
                dr1["cd_BranchName"] = Cd_BranchName;
                dr1["LastUpdatedTM"] = LastUpdatedTM;
                DTFinalSalesData.Rows.Add(dr1);
            }
            else
            {
                DTFinalSalesData.Columns.Add("Branch", typeof(string));
                DTFinalSalesData.Columns.Add("TotalCurrentSale", typeof(decimal));
                DTFinalSalesData.Columns.Add("TotalMonthlySale", typeof(decimal));
                DTFinalSalesData.Columns.Add("cd_BranchName", typeof(string));
                DTFinalSalesData.Columns.Add("LastUpdatedTM", typeof(string));
                DataRow dr1 = DTFinalSalesData.NewRow();
                dr1["Branch"] = RBranchNam;
                dr1["TotalCurrentSale"] = TotaCurrAmt;
                dr1["TotalMonthlySale"] = TotMonthlyAmt;
                MySqlParameter[] pmAlias = { new MySqlParameter("@Alias", RBranchNam) };
                Cd_BranchName = ObjMain.NewExecuteScalar("SELECT cd_branchname from portaldb.companydetails where cd_branchalias=@Alias", pmAlias);
                dr1["cd_BranchName"] = Cd_BranchName;
                dr1["LastUpdatedTM"] = LastUpdatedTM;
                DTFinalSalesData.Rows.Add(dr1);
            }
        }
        /// <summary>
        /// Seeds the three per-branch tables, but only for branches whose companydetails row has
        /// IsWebOrderApp set to 'Y'.
        /// </summary>
        public void InsertNewTables()
        {
            DataTable Dttemp = new DataTable();
            Dttemp= ObjUserBL.GetBranchOnLoginValues(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            if (DT.Rows.Count > 0)
            {
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    DataRow r = DT.Rows[i];
                    RBranchid = r["Branchid"].ToString();
                    RBranchNam = r["BranchName"].ToString();
                    MySqlParameter[] pmAlias = { new MySqlParameter("@Alias", RBranchNam) };
                    string Chkphome = ObjMain.NewExecuteScalar("select IsWebOrderApp from portaldb.companydetails where  cd_branchAlias=@Alias;", pmAlias);
                    // Any other value, including an empty result, skips the branch.
                    if (Chkphome == "Y")
                    {
                        INS_PriceFlage(RBranchNam);
                        INS_ScheduleFlag(RBranchNam);
                        INS_WebStock(RBranchNam);
                    }
                    else
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Seeds PriceFlag in schema sdb with one row per inventory item, all four flags "0". An
        /// empty PriceFlag gets a row for every item; a shorter one gets only the ids it lacks; an
        /// equal or larger one is left alone.
        /// </summary>
        public void INS_PriceFlage(string sdb)
        {
            DtinventoryCnt = null; DtPriceFlag = null;
            string Inventoryid = string.Empty;
            string Barcode = string.Empty;
            string str = "select * from {0}.PriceFlag;";
            string sql = string.Format(str, sdb);
            DtPriceFlag = ObjMain.GetData_DT(sql);


            string str1 = "select * from {0}.Inventory; ";
            string sql1 = string.Format(str1, sdb);
            // This table is used only for its row count.
            DtinventoryCnt = ObjMain.GetData_DT(sql1);

            if (DtPriceFlag.Rows.Count == 0)
            {
                string str2 = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                string sql2 = string.Format(str2, sdb);
                DtRead = ObjMain.GetData_DT(sql2);
                for (int i = 0; i < DtRead.Rows.Count; i++)
                {
                    DataRow dre = DtRead.Rows[i];
                    Inventoryid = dre["Inventoryid"].ToString();
                    Barcode = dre["BarCode"].ToString();
                    string str3 = " insert into {0}.PriceFlag (Inventoryid,Barcode,Price_Flag,Price2_Flag,Price3_Flag,Price4_Flag) values " +
                                            " (@Inventoryid,@Barcode,@Price_Flag,@Price2_Flag,@Price3_Flag,@Price4_Flag);";
                    string sql3 = string.Format(str3, sdb);
                    MySqlParameter[] pm2 = { 
                                                new MySqlParameter ("@Inventoryid" ,Inventoryid),
                                                new MySqlParameter ("@Barcode" ,Barcode),
                                                new MySqlParameter ("@Price_Flag" ,"0"),
                                                new MySqlParameter ("@Price2_Flag" ,"0"),
                                                new MySqlParameter ("@Price3_Flag" ,"0"),
                                                new MySqlParameter ("@Price4_Flag" ,"0"),
                                   };
                    Q = ObjMain.ExecuteQuery(sql3, pm2);
                }
            }
            else if (DtPriceFlag.Rows.Count < DtinventoryCnt.Rows.Count)//ChkFeatures
            {
                string Inventoryid_1 = string.Empty;
                string str2 = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                string sql2 = string.Format(str2, sdb);
                DtRead = ObjMain.GetData_DT(sql2);
                for (int i = 0; i < DtRead.Rows.Count; i++)
                {
                    DataRow dre = DtRead.Rows[i];
                    Inventoryid = dre["Inventoryid"].ToString();
                    Barcode = dre["BarCode"].ToString();

                    string str4 = "select Inventoryid from {0}.PriceFlag where  Inventoryid=@Inventoryid ; ";
                    string sql4 = string.Format(str4, sdb);
                    MySqlParameter[] pm4 = { 
                                                new MySqlParameter ("@Inventoryid" ,Inventoryid),
                                                  };
                    // An empty string means no PriceFlag row has this id. Each item costs one
                    // lookup plus at most one insert.
                    Inventoryid_1 = ObjMain.NewExecuteScalar(sql4, pm4);
                    if (Inventoryid_1 != "")
                    {

                    }
                    else
                    {
                        string str3 = " insert into {0}.PriceFlag (Inventoryid,Barcode,Price_Flag,Price2_Flag,Price3_Flag,Price4_Flag) values " +
                                               " (@Inventoryid,@Barcode,@Price_Flag,@Price2_Flag,@Price3_Flag,@Price4_Flag);";
                        string sql3 = string.Format(str3, sdb);
                        MySqlParameter[] pm2 = { 
                                                new MySqlParameter ("@Inventoryid" ,Inventoryid),
                                                new MySqlParameter ("@Barcode" ,Barcode),
                                                new MySqlParameter ("@Price_Flag" ,"0"),
                                                new MySqlParameter ("@Price2_Flag" ,"0"),
                                                new MySqlParameter ("@Price3_Flag" ,"0"),
                                                new MySqlParameter ("@Price4_Flag" ,"0"),
                                   };
                        Q = ObjMain.ExecuteQuery(sql3, pm2);
                    }

                }
            }
            else
            {
            }
        }
        /// <summary>
        /// Applies the same seeding rule as INS_PriceFlage to timescheduleFlag, with IsCommonUpdate
        /// set to "0".
        /// </summary>
        public void INS_ScheduleFlag(string sdb)
        {
            string Inventoryid = string.Empty;
            string Barcode = string.Empty;
            // This local table shadows the field, so the PriceFlag data held by the page is not
            // touched.
            DataTable DtPriceFlag = new DataTable();
            DtinventoryCnt = null;
            DtPriceFlag = null;
            string str = "select * from {0}.timescheduleFlag;";
            string sql = string.Format(str, sdb);
            DtPriceFlag = ObjMain.GetData_DT(sql);


            string str1 = "select * from {0}.Inventory; ";
            string sql1 = string.Format(str1, sdb);
            DtinventoryCnt = ObjMain.GetData_DT(sql1);

            if (DtPriceFlag.Rows.Count == 0)
            {
                string str2 = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                string sql2 = string.Format(str2, sdb);
                DtRead = ObjMain.GetData_DT(sql2);
                for (int i = 0; i < DtRead.Rows.Count; i++)
                {
                    DataRow dre = DtRead.Rows[i];
                    Inventoryid = dre["Inventoryid"].ToString();
                    Barcode = dre["BarCode"].ToString();
                    string str3 = " insert into {0}.timescheduleFlag (Inventoryid,Barcode,IsCommonUpdate) values " +
                                            " (@Inventoryid,@Barcode,@IsCommonUpdate);";
                    string sql3 = string.Format(str3, sdb);
                    MySqlParameter[] pm2 = { 
                                                new MySqlParameter ("@Inventoryid" ,Inventoryid),
                                                new MySqlParameter ("@Barcode" ,Barcode),
                                                new MySqlParameter ("@IsCommonUpdate" ,"0")
                                   };
                    Q = ObjMain.ExecuteQuery(sql3, pm2);
                }
            }
            else if (DtPriceFlag.Rows.Count < DtinventoryCnt.Rows.Count)//ChkFeatures
            {
                string Inventoryid_1 = string.Empty;
                string str2 = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                string sql2 = string.Format(str2, sdb);
                DtRead = ObjMain.GetData_DT(sql2);
                for (int i = 0; i < DtRead.Rows.Count; i++)
                {
                    DataRow dre = DtRead.Rows[i];
                    Inventoryid = dre["Inventoryid"].ToString();
                    Barcode = dre["BarCode"].ToString();

                    string str4 = "select Inventoryid from {0}.timescheduleFlag where  Inventoryid=@Inventoryid ; ";
                    string sql4 = string.Format(str4, sdb);
                    MySqlParameter[] pm4 = { 
                                                new MySqlParameter ("@Inventoryid" ,Inventoryid),
                                                  };
                    Inventoryid_1 = ObjMain.NewExecuteScalar(sql4, pm4);
                    if (Inventoryid_1 != "")
                    {

                    }
                    else
                    {
                        string str3 = " insert into {0}.timescheduleFlag (Inventoryid,Barcode,IsCommonUpdate) values " +
                                               " (@Inventoryid,@Barcode,@IsCommonUpdate);";
                        string sql3 = string.Format(str3, sdb);
                        MySqlParameter[] pm2 = { 
                                                new MySqlParameter ("@Inventoryid" ,Inventoryid),
                                                new MySqlParameter ("@Barcode" ,Barcode),
                                                new MySqlParameter ("@IsCommonUpdate" ,"0")
                                   };
                        Q = ObjMain.ExecuteQuery(sql3, pm2);
                    }

                }
            }
            else
            {
            }
        }
        /// <summary>
        /// Applies the same seeding rule to WebstockPreset. PresetTime is tomorrow at midnight and
        /// TriggerDate is today at midnight, both taken from DateTime.Today.
        /// </summary>
        public void INS_WebStock(string sdb)
        {
            string Inventoryid = string.Empty;
            string Barcode = string.Empty;
          
            DataTable DtPriceFlag = new DataTable();
            string str = " select * from {0}.`WebstockPreset`";
            string sql = string.Format(str, sdb);
            DtPriceFlag = ObjMain.GetData_DT(sql);


            string str1 = "select * from {0}.Inventory; ";
            string sql1 = string.Format(str1, sdb);
            DtinventoryCnt = ObjMain.GetData_DT(sql1);

            if (DtPriceFlag.Rows.Count == 0)
            {
                string str2 = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                string sql2 = string.Format(str2, sdb);
                DtRead = ObjMain.GetData_DT(sql2);
                for (int i = 0; i < DtRead.Rows.Count; i++)
                {
                    DataRow dre = DtRead.Rows[i];
                    Inventoryid = dre["Inventoryid"].ToString();
                    Barcode = dre["BarCode"].ToString();
                    string str3 = " insert into {0}.WebstockPreset (Inventoryid,Barcode,PreSetValue,PresetTime,TriggerDate) values " +
                                            " (@Inventoryid,@Barcode,@PreSetValue,@PresetTime,@TriggerDate);";
                    string sql3 = string.Format(str3, sdb);
                    MySqlParameter[] pm2 = { 
                                                new MySqlParameter ("@Inventoryid" ,Inventoryid),
                                                new MySqlParameter ("@Barcode" ,Barcode),
                                                new MySqlParameter ("@PreSetValue" ,"0"),
                                                new MySqlParameter ("@PresetTime" ,System.DateTime.Today.AddDays(1)),
                                                new MySqlParameter ("@TriggerDate" ,System.DateTime.Today),
                                   };
                    Q = ObjMain.ExecuteQuery(sql3, pm2);
                }
            }
            else if (DtPriceFlag.Rows.Count < DtinventoryCnt.Rows.Count)//ChkFeatures
            {
                string Inventoryid_1 = string.Empty;
                string str2 = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                string sql2 = string.Format(str2, sdb);
                DtRead = ObjMain.GetData_DT(sql2);
                for (int i = 0; i < DtRead.Rows.Count; i++)
                {
                    DataRow dre = DtRead.Rows[i];
                    Inventoryid = dre["Inventoryid"].ToString();
                    Barcode = dre["BarCode"].ToString();

                    string str4 = "select Inventoryid from {0}.WebstockPreset where  Inventoryid=@Inventoryid ; ";
                    string sql4 = string.Format(str4, sdb);
                    MySqlParameter[] pm4 = { 
                                                new MySqlParameter ("@Inventoryid" ,Inventoryid),
                                                  };
                    Inventoryid_1 = ObjMain.NewExecuteScalar(sql4, pm4);
                    if (Inventoryid_1 != "")
                    {

                    }
                    else
                    {
                        string str3 = " insert into {0}.WebstockPreset (Inventoryid,Barcode,PreSetValue,PresetTime,TriggerDate) values " +
                                               " (@Inventoryid,@Barcode,@PreSetValue,@PresetTime,@TriggerDate);";
                        string sql3 = string.Format(str3, sdb);
                        MySqlParameter[] pm2 = { 
                                                new MySqlParameter ("@Inventoryid" ,Inventoryid),
                                                new MySqlParameter ("@Barcode" ,Barcode),
                                                new MySqlParameter ("@PreSetValue" ,100),
                                                new MySqlParameter ("@PresetTime" ,System.DateTime.Today.AddDays(1)),
                                                new MySqlParameter ("@TriggerDate" ,System.DateTime.Today),
                                   };
                        Q = ObjMain.ExecuteQuery(sql3, pm2);
                    }

                }
            }
            else
            {
            }
        }
        /// <summary>
        /// Sums each month of the current year over all branches. It stores twelve rows, January to
        /// December, in Session["DtResult"] for BindChart, with 0 for months without sales.
        /// </summary>
        public void LoadBranchTotalForChart()
        {
            MySqlConnection conn = new MySqlConnection(ConStr_Rds);
            conn.Open();
            DT = ObjUserBL.GetBranchOnLoginValues(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            if (DT.Rows.Count > 0)
            {
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    DataRow r = DT.Rows[i];
                    RBranchid = r["Branchid"].ToString();
                    RBranchNam = r["BranchName"].ToString();
                    RData_Constring = r["Datapath"].ToString();
                    LoadTotalSaleForChart(RBranchNam, txtStartDt.Text, txtEndDt.Text);

                }
            }

            DtResult.Columns.Add("Month", typeof(string));
            DtResult.Columns.Add("TotalsalesAmt", typeof(decimal));
            DataRow DtRow = DtResult.NewRow();
            DataRow DtRow2 = DtResult.NewRow();
            DataRow DtRow3 = DtResult.NewRow();
            DataRow DtRow4 = DtResult.NewRow();
            DataRow DtRow5 = DtResult.NewRow();
            DataRow DtRow6 = DtResult.NewRow();
            DataRow DtRow7 = DtResult.NewRow();
            DataRow DtRow8 = DtResult.NewRow();
            DataRow DtRow9 = DtResult.NewRow();
            DataRow DtRow10 = DtResult.NewRow();
            DataRow DtRow11 = DtResult.NewRow();
            DataRow DtRow12 = DtResult.NewRow();
            string MonR = "Jan";
            // "Feb " and "Oct " carry a trailing space, which appears in the chart labels.
            string MonR2 = "Feb ";
            string MonR3 = "Mar";
            string MonR4 = "Apr";
            string MonR5 = "May";
            string MonR6 = "Jun";
            string MonR7 = "Jul";
            string MonR8 = "Aug";
            string MonR9 = "Sep";
            string MonR10 = "Oct ";
            string MonR11 = "Nov";
            string MonR12 = "Dec";
            DtRow["Month"] = MonR;
            if (JanGTot != 0)
            {
                DtRow["TotalsalesAmt"] = JanGTot;
                DtResult.Rows.Add(DtRow);
            }
            else
            {
                DtRow["TotalsalesAmt"] = JanGTot;
                DtResult.Rows.Add(DtRow);
            }
            DtRow2["Month"] = MonR2;
            DtRow2["TotalsalesAmt"] = FebGTot;
            DtResult.Rows.Add(DtRow2);
            DtRow3["Month"] = MonR3;
            DtRow3["TotalsalesAmt"] = MarGTot;
            DtResult.Rows.Add(DtRow3);


            DtRow4["Month"] = MonR4;
            DtRow4["TotalsalesAmt"] = AprGTot;
            DtResult.Rows.Add(DtRow4);
            DtRow5["Month"] = MonR5;
            DtRow5["TotalsalesAmt"] = MayGTot;
            DtResult.Rows.Add(DtRow5);
            DtRow6["Month"] = MonR6;
            DtRow6["TotalsalesAmt"] = JunGTot;
            DtResult.Rows.Add(DtRow6);


            DtRow7["Month"] = MonR7;
            DtRow7["TotalsalesAmt"] = JulGTot;
            DtResult.Rows.Add(DtRow7);
            DtRow8["Month"] = MonR8;
            DtRow8["TotalsalesAmt"] = AugGTot;
            DtResult.Rows.Add(DtRow8);
            DtRow9["Month"] = MonR9;
            DtRow9["TotalsalesAmt"] = SepGTot;
            DtResult.Rows.Add(DtRow9);


            DtRow10["Month"] = MonR10;
            DtRow10["TotalsalesAmt"] = OctGTot;
            DtResult.Rows.Add(DtRow10);
            DtRow11["Month"] = MonR11;
            DtRow11["TotalsalesAmt"] = NovGTot;
            DtResult.Rows.Add(DtRow11);
            DtRow12["Month"] = MonR12;
            DtRow12["TotalsalesAmt"] = DecGTot;
            DtResult.Rows.Add(DtRow12);
            DtResult.AcceptChanges();
            Session["DtResult"] = DtResult;
            conn.Close();
        }




        public void LoadBranchTotalAG()
        {
            MySqlParameter[] pmDash = { new MySqlParameter("@Userid", Session["UserId"].ToString()) };
            DashCnt = ObjMain.NewExecuteScalar("select TotalsalesAmt  from Portaldb.dashcount where userid=@Userid", pmDash);
            // Portaldb.dashcount works as a per-user cache. When a row with an amount exists, the
            // chart is read from it. Otherwise the sums are computed across all branches and
            // twelve rows are written. An empty string from NewExecuteScalar selects the compute
            // path.
            if (DashCnt != "")
            {
                // Rows are keyed only by user id and month name; no year is stored.
                dt = ObjMain.GetData_DT("select * from Portaldb.dashcount where userid='" + Session["UserId"].ToString() + "' ");

                #region New FormatAmount
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow dre = dt.Rows[i];
                        TotMonthlyAmt = Convert.ToDecimal(dre["TotalsalesAmt"]);
                        MonthName = dre["Month"].ToString();
                        if (MonthName == "Jan")
                        {
                            JanAmt = Convert.ToDecimal(dre["TotalsalesAmt"]);
                        }
                        else if (MonthName.ToString().Trim() == "Feb")
                        {
                            FebAmt = Convert.ToDecimal(dre["TotalsalesAmt"]);
                        }
                        else if (MonthName.ToString().Trim() == "Mar")
                        {
                            MarAmt = Convert.ToDecimal(dre["TotalsalesAmt"]);
                        }
                        else if (MonthName.ToString().Trim() == "Apr")
                        {
                            AprAmt = Convert.ToDecimal(dre["TotalsalesAmt"]);
                        }
                        else if (MonthName.ToString().Trim() == "May")
                        {
                            MayAmt = Convert.ToDecimal(dre["TotalsalesAmt"]);
                        }
                        else if (MonthName.ToString().Trim() == "Jun")
                        {
                            JuneAmt = Convert.ToDecimal(dre["TotalsalesAmt"]);
                        }
                        else if (MonthName.ToString().Trim() == "Jul")
                        {
                            JulAmt = Convert.ToDecimal(dre["TotalsalesAmt"]);
                        }
                        else if (MonthName.ToString().Trim() == "Aug")
                        {
                            AugAmt = Convert.ToDecimal(dre["TotalsalesAmt"]);
                        }
                        else if (MonthName.ToString().Trim() == "Sep")
                        {
                            SepAmt = Convert.ToDecimal(dre["TotalsalesAmt"]);
                        }
                        else if (MonthName.ToString().Trim() == "Oct")
                        {
                            OctAmt = Convert.ToDecimal(dre["TotalsalesAmt"]);
                        }
                        else if (MonthName.ToString().Trim() == "Nov")
                        {
                            NovAmt = Convert.ToDecimal(dre["TotalsalesAmt"]);
                        }
                        else if (MonthName.ToString().Trim() == "Dec")
                        {
                            DecAmt = Convert.ToDecimal(dre["TotalsalesAmt"]);
                        }
                    }
                    // DtResult is a new instance on each request. Adding these columns a second
                    // time in the same request throws DuplicateNameException, so this method and
                    // LoadBranchTotalForChart run at most once per request between them.
                    DtResult.Columns.Add("Month", typeof(string));
                    DtResult.Columns.Add("TotalsalesAmt", typeof(decimal));
                    DataRow DtRow = DtResult.NewRow();
                    DataRow DtRow2 = DtResult.NewRow();
                    DataRow DtRow3 = DtResult.NewRow();
                    DataRow DtRow4 = DtResult.NewRow();
                    DataRow DtRow5 = DtResult.NewRow();
                    DataRow DtRow6 = DtResult.NewRow();
                    DataRow DtRow7 = DtResult.NewRow();
                    DataRow DtRow8 = DtResult.NewRow();
                    DataRow DtRow9 = DtResult.NewRow();
                    DataRow DtRow10 = DtResult.NewRow();
                    DataRow DtRow11 = DtResult.NewRow();
                    DataRow DtRow12 = DtResult.NewRow();
                    string MonR = "Jan";
                    string MonR2 = "Feb";
                    string MonR3 = "Mar";
                    string MonR4 = "Apr";
                    string MonR5 = "May";
                    string MonR6 = "Jun";
                    string MonR7 = "Jul";
                    string MonR8 = "Aug";
                    string MonR9 = "Sep";
                    string MonR10 = "Oct ";
                    string MonR11 = "Nov";
                    string MonR12 = "Dec";
                    DtRow["Month"] = MonR;
                    if (JanGTot != 0)
                    {
                        DtRow["TotalsalesAmt"] = JanAmt;
                        DtResult.Rows.Add(DtRow);
                    }
                    else
                    {
                        DtRow["TotalsalesAmt"] = JanAmt;
                        DtResult.Rows.Add(DtRow);
                    }
                    DtRow2["Month"] = MonR2;
                    DtRow2["TotalsalesAmt"] = FebAmt;
                    DtResult.Rows.Add(DtRow2);
                    DtRow3["Month"] = MonR3;
                    DtRow3["TotalsalesAmt"] = MarAmt;
                    DtResult.Rows.Add(DtRow3);


                    DtRow4["Month"] = MonR4;
                    DtRow4["TotalsalesAmt"] = AprAmt;
                    DtResult.Rows.Add(DtRow4);
                    DtRow5["Month"] = MonR5;
                    DtRow5["TotalsalesAmt"] = MayAmt;
                    DtResult.Rows.Add(DtRow5);
                    DtRow6["Month"] = MonR6;
                    DtRow6["TotalsalesAmt"] = JuneAmt;
                    DtResult.Rows.Add(DtRow6);


                    DtRow7["Month"] = MonR7;
                    DtRow7["TotalsalesAmt"] = JulAmt;
                    DtResult.Rows.Add(DtRow7);
                    DtRow8["Month"] = MonR8;
                    DtRow8["TotalsalesAmt"] = AugAmt;
                    DtResult.Rows.Add(DtRow8);
                    DtRow9["Month"] = MonR9;
                    DtRow9["TotalsalesAmt"] = SepAmt;
                    DtResult.Rows.Add(DtRow9);


                    DtRow10["Month"] = MonR10;
                    DtRow10["TotalsalesAmt"] = OctAmt;
                    DtResult.Rows.Add(DtRow10);
                    DtRow11["Month"] = MonR11;
                    DtRow11["TotalsalesAmt"] = NovAmt;
                    DtResult.Rows.Add(DtRow11);
                    DtRow12["Month"] = MonR12;
                    DtRow12["TotalsalesAmt"] = DecAmt;
                    DtResult.Rows.Add(DtRow12);
                    DtResult.AcceptChanges();
                    Session["DtResult"] = DtResult;
                    #endregion
                }

            }
            else
            {
                MySqlConnection conn = new MySqlConnection(ConStr_Rds);
                conn.Open();
                DT = ObjUserBL.GetBranchOnLoginValues(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                if (DT.Rows.Count > 0)
                {
                    StringBuilder sb_2 = new StringBuilder();
                    for (int i = 0; i < DT.Rows.Count; i++)
                    {
                        DataRow r = DT.Rows[i];
                        RBranchid = r["Branchid"].ToString();
                        RBranchNam = r["BranchName"].ToString();
                        RData_Constring = r["Datapath"].ToString();
                        if (sb_2.Length != 0)
                        {
                            sb_2.Append(" Union All ");
                            sb_2.Append(" (select  Monthname(tp.BusinessDate) as Month,sum(tp.PaymentAmount)  as Totalsales from " + RBranchNam + ".transpayment tp left join " + RBranchNam + ".trans t on tp.TransID=t.TransID where t.TransStatus in (2,3,4) and year(tp.BusinessDate)=" + YearAlone + "   group by monthname(tp.BusinessDate) )  ");
                        }
                        else
                        {
                            // The first branch opens the outer query and its derived table. Each
                            // later branch is joined with UNION ALL, and the closing part is
                            // appended after the loop. With branches A and B the text reads:
                            // select sum(H.Totalsales), H.Month from ( (A's monthly sums) Union
                            // All (B's monthly sums) ) as H Group by H.Month.
                            sb_2.Append(" select   sum(H.Totalsales)  as Totalsales , H.Month   from (  (select  Monthname(tp.BusinessDate) as Month,sum(tp.PaymentAmount)  as Totalsales from " + RBranchNam + ".transpayment tp left join " + RBranchNam + ".trans t on tp.TransID=t.TransID where t.TransStatus in (2,3,4) and year(tp.BusinessDate)=" + YearAlone + "   group by monthname(tp.BusinessDate) )  ");
                        }
                    }
                    // This line is reached only when there is at least one branch, so the opening
                    // text is always in place before this closing text.
                    sb_2.Append(") as H Group by H.Month ;");
                    DTFinalSalesAmt = ObjMain.GetData_DT(sb_2.ToString());
                    if (DTFinalSalesAmt.Rows.Count > 0)
                    {
                        for (int j = 0; j < DTFinalSalesAmt.Rows.Count; j++)
                        {
                            DataRow dre = DTFinalSalesAmt.Rows[j];
                            TotMonthlyAmt = Convert.ToDecimal(dre["totalsales"]);
                            MonthName = dre["Month"].ToString();
                            // Names here are full English names from MONTHNAME. The cache branch
                            // above uses three-letter keys instead.
                            if (MonthName == "January")
                            {
                                JanAmt = Convert.ToDecimal(dre["totalsales"]);
                            }
                            else if (MonthName == "February")
                            {
                                FebAmt = Convert.ToDecimal(dre["totalsales"]);
                            }
                            else if (MonthName == "March")
                            {
                                MarAmt = Convert.ToDecimal(dre["totalsales"]);
                            }
                            else if (MonthName == "April")
                            {
                                AprAmt = Convert.ToDecimal(dre["totalsales"]);
                            }
                            else if (MonthName == "May")
                            {
                                MayAmt = Convert.ToDecimal(dre["totalsales"]);
                            }
                            else if (MonthName == "June")
                            {
                                JuneAmt = Convert.ToDecimal(dre["totalsales"]);
                            }
                            else if (MonthName == "July")
                            {
                                JulAmt = Convert.ToDecimal(dre["totalsales"]);
                            }
                            else if (MonthName == "August")
                            {
                                AugAmt = Convert.ToDecimal(dre["totalsales"]);
                            }
                            else if (MonthName == "September")
                            {
                                SepAmt = Convert.ToDecimal(dre["totalsales"]);
                            }
                            else if (MonthName == "October")
                            {
                                OctAmt = Convert.ToDecimal(dre["totalsales"]);
                            }
                            else if (MonthName == "November")
                            {
                                NovAmt = Convert.ToDecimal(dre["totalsales"]);
                            }
                            else if (MonthName == "December")
                            {
                                DecAmt = Convert.ToDecimal(dre["totalsales"]);
                            }
                        }

                    }
                }
                DtResult.Columns.Add("Month", typeof(string));
                DtResult.Columns.Add("TotalsalesAmt", typeof(decimal));
                DataRow DtRow = DtResult.NewRow();
                DataRow DtRow2 = DtResult.NewRow();
                DataRow DtRow3 = DtResult.NewRow();
                DataRow DtRow4 = DtResult.NewRow();
                DataRow DtRow5 = DtResult.NewRow();
                DataRow DtRow6 = DtResult.NewRow();
                DataRow DtRow7 = DtResult.NewRow();
                DataRow DtRow8 = DtResult.NewRow();
                DataRow DtRow9 = DtResult.NewRow();
                DataRow DtRow10 = DtResult.NewRow();
                DataRow DtRow11 = DtResult.NewRow();
                DataRow DtRow12 = DtResult.NewRow();
                string MonR = "Jan";
                string MonR2 = "Feb";
                string MonR3 = "Mar";
                string MonR4 = "Apr";
                string MonR5 = "May";
                string MonR6 = "Jun";
                string MonR7 = "Jul";
                string MonR8 = "Aug";
                string MonR9 = "Sep";
                // The trailing space stays in both the stored Month key and the chart label.
                string MonR10 = "Oct ";
                string MonR11 = "Nov";
                string MonR12 = "Dec";
                DtRow["Month"] = MonR;
                if (JanGTot != 0)
                {
                    DtRow["TotalsalesAmt"] = JanAmt;
                    DtResult.Rows.Add(DtRow);
                }
                else
                {
                    DtRow["TotalsalesAmt"] = JanAmt;
                    DtResult.Rows.Add(DtRow);
                }
                DtRow2["Month"] = MonR2;
                DtRow2["TotalsalesAmt"] = FebAmt;
                DtResult.Rows.Add(DtRow2);
                DtRow3["Month"] = MonR3;
                DtRow3["TotalsalesAmt"] = MarAmt;
                DtResult.Rows.Add(DtRow3);


                DtRow4["Month"] = MonR4;
                DtRow4["TotalsalesAmt"] = AprAmt;
                DtResult.Rows.Add(DtRow4);
                DtRow5["Month"] = MonR5;
                DtRow5["TotalsalesAmt"] = MayAmt;
                DtResult.Rows.Add(DtRow5);
                DtRow6["Month"] = MonR6;
                DtRow6["TotalsalesAmt"] = JuneAmt;
                DtResult.Rows.Add(DtRow6);


                DtRow7["Month"] = MonR7;
                DtRow7["TotalsalesAmt"] = JulAmt;
                DtResult.Rows.Add(DtRow7);
                DtRow8["Month"] = MonR8;
                DtRow8["TotalsalesAmt"] = AugAmt;
                DtResult.Rows.Add(DtRow8);
                DtRow9["Month"] = MonR9;
                DtRow9["TotalsalesAmt"] = SepAmt;
                DtResult.Rows.Add(DtRow9);


                DtRow10["Month"] = MonR10;
                DtRow10["TotalsalesAmt"] = OctAmt;
                DtResult.Rows.Add(DtRow10);
                DtRow11["Month"] = MonR11;
                DtRow11["TotalsalesAmt"] = NovAmt;
                DtResult.Rows.Add(DtRow11);
                DtRow12["Month"] = MonR12;
                DtRow12["TotalsalesAmt"] = DecAmt;
                DtResult.Rows.Add(DtRow12);
                DtResult.AcceptChanges();
                // One row is written per calendar month, including months at 0, so the next load
                // finds a cached amount and takes the cache branch. The rows are inserted here
                // once; this method never updates them.
                for (int i = 0; i < DtResult.Rows.Count; i++)
                {
                    DataRow drding = DtResult.Rows[i];
                    RMonth = drding["Month"].ToString();
                    RTotalsalesAmt = drding["TotalsalesAmt"].ToString();
                    MySqlParameter[] pmIns = {
                                                new MySqlParameter("@Userid", Session["UserId"].ToString()),
                                                new MySqlParameter("@Month", RMonth),
                                                new MySqlParameter("@TotalsalesAmt", RTotalsalesAmt)
                                             };
                    // Amounts are stored as decimal text. Month holds the chart labels, so October
                    // goes in as "Oct ".
                    K = ObjMain.ExecuteQuery(" Insert into portaldb.dashcount(Userid,Month,TotalsalesAmt) Values(@Userid,@Month,@TotalsalesAmt) ", pmIns);
                }
                Session["DtResult"] = DtResult;
                conn.Close();
            }
        }

        /// <summary>
        /// Adds one branch's monthly sums for the current year into the *GTot totals.
        /// </summary>
        public void LoadTotalSaleForChart(string Branch_Name, string YearId, string MonthId)
        {
            MySqlConnection conn = new MySqlConnection(ConStr_Rds);
            conn.Open();
            // This queries the schema named by the RBranchNam field, not the Branch_Name argument,
            // so the caller sets that field first. MONTHNAME returns names in the connection's
            // lc_time_names language, and the matches below expect English full names.
            string str3 = "select sum(tp.PaymentAmount)  as Totalsales,Monthname(tp.BusinessDate) as Month from " + RBranchNam + ".transpayment tp left join "+ RBranchNam + ".trans t on tp.TransID=t.TransID where t.TransStatus in (2,3,4) and year(tp.BusinessDate)=" + YearAlone + "  group by monthname(tp.BusinessDate) order by month(tp.BusinessDate);";
            MySqlDataAdapter da3 = new MySqlDataAdapter(str3, conn);
            // Clear removes the previous branch's rows but keeps the columns. Fill reuses those
            // columns, and only this branch's months are read below.
            DTFinalSalesAmt.Clear();
            da3.Fill(DTFinalSalesAmt);
            conn.Close();
            // The amounts are reset for each branch, so a month missing from this branch's result
            // adds 0 instead of repeating the previous branch's amount.
            JanAmt = FebAmt = MarAmt = AprAmt = MayAmt = JuneAmt = JulAmt = AugAmt = SepAmt = OctAmt = NovAmt = DecAmt = 0;
            if (DTFinalSalesAmt.Rows.Count > 0)
            {
                for (int i = 0; i < DTFinalSalesAmt.Rows.Count; i++)
                {
                    DataRow dre = DTFinalSalesAmt.Rows[i];
                    // A month whose payment amounts are all NULL sums to DBNull, which
                    // Convert.ToDecimal cannot convert.
                    TotMonthlyAmt = Convert.ToDecimal(dre["totalsales"]);
                    MonthName = dre["Month"].ToString();
                    if (MonthName.ToString().Trim() == "January")
                    {
                        JanAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "February")
                    {
                        FebAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "March")
                    {
                        MarAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "April")
                    {
                        AprAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "May")
                    {
                        MayAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "June")
                    {
                        JuneAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "July")
                    {
                        JulAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "August")
                    {
                        AugAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "September")
                    {
                        SepAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "October")
                    {
                        OctAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "November")
                    {
                        NovAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "December")
                    {
                        DecAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                }
                // These are running totals across branches. For example, January at 100 in the
                // first branch and 250 in the second leaves JanGTot at 350. The fields start at 0
                // on each page instance, so totals never carry over between requests.
                JanGTot = JanGTot + JanAmt;
                FebGTot = FebGTot + FebAmt;
                MarGTot = MarGTot + MarAmt;
                AprGTot = AprGTot + AprAmt;
                MayGTot = MayGTot + MayAmt;
                JunGTot = JunGTot + JuneAmt;
                JulGTot = JulGTot + JulAmt;
                AugGTot = AugGTot + AugAmt;
                SepGTot = SepGTot + SepAmt;
                OctGTot = OctGTot + OctAmt;
                NovGTot = NovGTot + NovAmt;
                DecGTot = DecGTot + DecAmt;
            }
        }

        public void LoadTotalSaleAG(string Branch_Name, string YearId, string MonthId)
        {
            MySqlConnection conn = new MySqlConnection(ConStr_Rds);
            conn.Open();
            // Same per-branch monthly sums as LoadTotalSaleForChart, but it excludes the current
            // month by comparing with MonthName of today's date.
            string str3 = "select sum(tp.PaymentAmount)  as Totalsales,Monthname(tp.BusinessDate) as Month from " + RBranchNam + ".transpayment tp left join " + RBranchNam + ".trans t on tp.TransID=t.TransID where t.TransStatus in (2,3,4) and year(tp.BusinessDate)=" + YearAlone + " and  monthname(tp.BusinessDate)!=MonthName('" + Curr_DateOnly + "')  group by monthname(tp.BusinessDate) order by month(tp.BusinessDate);";
            MySqlDataAdapter da3 = new MySqlDataAdapter(str3, conn);
            // Rows are appended to whatever DTFinalSalesAmt already holds, and the per-month
            // amounts are not reset in this method.
            da3.Fill(DTFinalSalesAmt);
            if (DTFinalSalesAmt.Rows.Count > 0)
            {
                for (int i = 0; i < DTFinalSalesAmt.Rows.Count; i++)
                {
                    DataRow dre = DTFinalSalesAmt.Rows[i];
                    TotMonthlyAmt = Convert.ToDecimal(dre["totalsales"]);
                    MonthName = dre["Month"].ToString();
                    if (MonthName.ToString().Trim() == "January")
                    {
                        JanAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "February")
                    {
                        FebAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "March")
                    {
                        MarAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "April")
                    {
                        AprAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "May")
                    {
                        MayAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "June")
                    {
                        JuneAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "July")
                    {
                        JulAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "August")
                    {
                        AugAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "September")
                    {
                        SepAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "October")
                    {
                        OctAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "November")
                    {
                        NovAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                    else if (MonthName.ToString().Trim() == "December")
                    {
                        DecAmt = Convert.ToDecimal(dre["totalsales"]);
                    }
                }
                JanGTot = JanGTot + JanAmt;
                FebGTot = FebGTot + FebAmt;
                MarGTot = MarGTot + MarAmt;
                AprGTot = AprGTot + AprAmt;
                MayGTot = MayGTot + MayAmt;
                JunGTot = JunGTot + JuneAmt;
                JulGTot = JulGTot + JulAmt;
                AugGTot = AugGTot + AugAmt;
                SepGTot = SepGTot + SepAmt;
                OctGTot = OctGTot + OctAmt;
                NovGTot = NovGTot + NovAmt;
                DecGTot = DecGTot + DecAmt;
            }
        }
        /// <summary>
        /// Updates this user's dashcount row for the current month with that month's sum across all
        /// branches.
        /// </summary>
        public void LoadTotalSale_CurrentMths()
        {
            MySqlConnection conn = new MySqlConnection(ConStr_Rds);
            conn.Open();
            DT = ObjUserBL.GetBranchOnLoginValues(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            if (DT.Rows.Count > 0)
            {
                StringBuilder sb_2 = new StringBuilder();
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    DataRow r = DT.Rows[i];
                    RBranchid = r["Branchid"].ToString();
                    RBranchNam = r["BranchName"].ToString();
                    RData_Constring = r["Datapath"].ToString();
                    if (sb_2.Length != 0)
                    {
                        sb_2.Append(" Union All ");
                        sb_2.Append(" (select  Monthname(tp.BusinessDate) as Month,sum(tp.PaymentAmount)  as Totalsales from " + RBranchNam + ".transpayment tp left join " + RBranchNam + ".trans t on tp.TransID=t.TransID where t.TransStatus in (2,3,4) and year(tp.BusinessDate)=" + YearAlone + "  and  monthname(tp.BusinessDate)=MonthName('" + Curr_DateOnly + "'))  ");
                    }
                    else
                    {
                        sb_2.Append(" select   sum(H.Totalsales)  as Totalsales , H.Month   from ( (select  Monthname(tp.BusinessDate) as Month,sum(tp.PaymentAmount)  as Totalsales from " + RBranchNam + ".transpayment tp left join " + RBranchNam + ".trans t on tp.TransID=t.TransID where t.TransStatus in (2,3,4) and year(tp.BusinessDate)=" + YearAlone + "  and  monthname(tp.BusinessDate)=MonthName('" + Curr_DateOnly + "'))  ");
                    }
                }
                sb_2.Append(") as H Group by H.Month ;");
                DTTemp = ObjMain.GetData_DT(sb_2.ToString());
                if (DTTemp.Rows.Count > 0)
                {
                    // Only the first row is used, since the current-month filter leaves a single
                    // month.
                    string M = DTTemp.Rows[0]["Month"].ToString();
                    string TOT = DTTemp.Rows[0]["Totalsales"].ToString();
                    // Cuts the full month name to the three-letter key used in dashcount, e.g.
                    // September becomes Sep.
                    string GK = M.Substring(0, 3);
                    MySqlParameter[] pmUpd = {
                                                new MySqlParameter("@TotalsalesAmt", TOT),
                                                new MySqlParameter("@Month", GK),
                                                new MySqlParameter("@Userid", Session["UserId"].ToString())
                                             };
                    K = ObjMain.ExecuteQuery("Update  portaldb.dashcount  set TotalsalesAmt=@TotalsalesAmt where Month=@Month AND Userid=@Userid ", pmUpd);
                }
            }
        }

        /// <summary>
        /// Builds a Google Charts column chart of the twelve month totals and places the script in
        /// lt. Any exception is swallowed, which leaves no chart.
        /// </summary>
        private void BindChart()
        {
            DataTable Dtt = new DataTable(); 
            try
            {
                // This reads the table that LoadBranchTotalForChart or LoadBranchTotalAG stored in
                // the session, so one of them must run first. A missing entry throws inside the
                // try, and the literal is left unchanged.
                Dtt = (DataTable)Session["DtResult"];
                // The page must load the Google loader and jQuery, and it must contain an element
                // with id chart_div.
                str.Append("<script type=text/javascript> google.load( " + "\"" + "visualization" + "\"" + ", " + "\"" + "1\"" + ", " + "{packages:[" + "\"" + "corechart" + "\"" + "]});\r\n" +
                          "                       google.setOnLoadCallback(drawChart);\r\n" +
                          "                       function drawChart() \r\n" +
                          "                       {\r\n" +
                          "                       var data = new google.visualization.DataTable();\r\n" +
                          "                      data.addColumn('string', 'Month');\r\n" +
                          "                      data.addColumn('number', 'Total Sale');      \r\n" +
                          "                      data.addRows(" + Dtt.Rows.Count.ToString() + ");");

                for (int i = 0; i <= Dtt.Rows.Count - 1; i++)
                {
                    // Labels are wrapped in single quotes, so a label containing a quote would end
                    // the string early. The month labels passed here are fixed text.
                    str.Append("data.setValue( " + i.ToString() + "," + 0.ToString() + ",'" + Dtt.Rows[i]["Month"].ToString() + "');");
                    // The amount is written using decimal.ToString in the server culture. That
                    // culture must use '.' as the decimal point; otherwise a value such as 1234,50
                    // splits into two script arguments.
                    str.Append("data.setValue(" + i.ToString() + "," + 1.ToString() + "," + Dtt.Rows[i]["TotalsalesAmt"].ToString() + ") ;");
                }

                str.Append(" var chart = new google.visualization.ColumnChart(document.getElementById('chart_div'));");
                str.Append(" chart.draw(data, {  title: 'MONTHLY SALES REPORT',");
                str.Append("}); }");
                // jQuery calls drawChart on every window resize, so the chart is redrawn at the
                // new size.
                str.Append("$(window).resize(function(){ drawChart();});");
                str.Append("</script>");

                // Replace turns any asterisk in the generated script into a double quote.
                lt.Text = str.ToString().TrimEnd(new char[] { ',' }).Replace('*', '"');
            }
            catch
            {
            }
        }
    }
}
