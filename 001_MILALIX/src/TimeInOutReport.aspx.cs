/*
 * Builds a per-employee time-in/out report for one branch and lets the user download it as a
 * spreadsheet. Page_Load chooses a branch mode from the session flags IsSuperAdmin, IsMultiBranch
 * and PortalTypeId. It fills or hides the branch dropdown, copies page rights and the license flag
 * into session, and redirects to DeniedPage when either is "N". LoadJournalMainQuery rebuilds a
 * timeinoutrecord working table in the branch schema from raw punches, pairs them into spans,
 * totals work time per day and binds per-employee totals to GridView1. Each bound row then loads
 * that employee's spans into a nested grid, and btnExcel_Click streams the same working table as
 * an HTML table with an .xls name.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Text;
using System.Web;
using System.Configuration;
using System.Linq;
using System.Data;
using System.IO;
using MySql.Data.MySqlClient;
using CLS_BL;
using CLS_PL;
using CLS_DL;
using Encoder = Microsoft.Security.Application.Encoder;

namespace MILALIX
{
    public partial class TimeInOutReport : System.Web.UI.Page
    {
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        /// <summary>
        /// S receives the affected-row count returned by UPDATEBRANCH's update.
        /// </summary>
        int K = 0; int L = 0; int S = 0;
        /// <summary>
        /// Both connection strings are read when the page object is constructed, on every request;
        /// ConStr_Rds is only used by GridView1_RowDataBound.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Curr_DateOnly in yyyy-MM-dd form is the default text for both date boxes, matching the
        /// format the report query compares against Date(KeyTime).
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt; DataSet ds = new DataSet();
        MYSQLDB ObjMain = new MYSQLDB();
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();
        DataTable DT = new DataTable(); DataTable Dt1 = new DataTable(); DataTable Dt2 = new DataTable(); DataTable DtLicense = new DataTable(); DataTable DtSuperAdmin = new DataTable(); DataTable DtMultiBranch = new DataTable(); DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable(); DataTable DTWTime = new DataTable(); MySqlCommand Cmdv = new MySqlCommand(); string UserId = string.Empty; string UserName = string.Empty; string PortalTypeId = string.Empty; string cd_Id = string.Empty; string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty; string IsMultiBranch = string.Empty; string IsSuperAdmin = string.Empty; string ActiveCallvalue = string.Empty;
        string PID = string.Empty; string Page_Acess = string.Empty; string Read_Acess = string.Empty; string Write_Acess = string.Empty; string Isdowld_Acess = string.Empty; string Rcd_id = string.Empty; string RPortalid = string.Empty; string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty; string L_MaxUserCnt = string.Empty; string L_TimeInOutReport = string.Empty; string Branchidval = string.Empty; string BranchFullName = string.Empty; string Curr_BranchFullName = string.Empty; string Cmb_BranchName = string.Empty; string HQ = string.Empty; string Cm_id = string.Empty; string ISHQ = string.Empty;
        DataSet DS = new DataSet(); string Vw_Chk = string.Empty; string BraNam = ""; string FDate = ""; string TDate = ""; string ExecQry = ""; public string sCmd;
        /// <summary>
        /// InTime carries the previous punch's KeyTime from one loop iteration to the next in
        /// LoadJournalMainQuery, and UpdateTimeInOutRecord reads it to compute a span's length.
        /// </summary>
        int iTbl = 0; public DateTime InTime = DateTime.Now; public DateTime OutTime = DateTime.Now; DataTable DTSession = new DataTable(); DataTable DtExcel = new DataTable();

        protected void Page_Load(object sender, EventArgs e)
        {
            // PID is the page id passed to every rights lookup in this class.
            PID = "43";
            if (!IsPostBack)
            {
                // Only the first request gets today's date, so dates the user typed survive
                // postbacks.
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }

            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            if (Session["UserName"] == null)
            {
                // The single-argument Redirect ends the response, so nothing below runs for a
                // session without a user name.
                Response.Redirect("Login.aspx");
            }

            // The four branches are tested in order: super admin with multi-branch, super admin
            // alone, multi-branch user, then single-branch user; only the first and third call
            // ActiveCall.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    // This local declaration hides the field of the same name, so the field keeps
                    // its previous value.
                    string QueryCurr_Select = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(QueryCurr_Select);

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
                    LoadBranchName4SuperAdmin();
                }
                // This runs on every request in this mode and takes the dropdown's current text;
                // on a first load that is the "Select Branch" item inserted at index 0.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    LoadBranchName();
                    ActiveCall();
                }
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // Hiding the dropdown is what makes the report, paging, row-binding and Excel
                // handlers fall back to Session["Branch_HQ"] as the schema name.
                cmbBranches.Enabled = false; cmbBranches.Visible = false;
                // The company id is resolved from Cd_Id, then its HQ, then the full branch name
                // shown in the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                // Rights are copied into session so later checks, including the one just below,
                // read the session values rather than these fields.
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
                // In this mode the license flag is read from session as it already stands; only
                // ActiveCall and the dropdown handler refresh it.
                if (Session["L_TimeInOutReport"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            // The alert script is written into the response ahead of the page
                            // markup; btnGetReports is made visible only when download access is
                            // not "N".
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
        /// <summary>
        /// Restores the user's active branch from usermaster.ActiveValue and selects it in the
        /// dropdown, then loads rights for that branch id and the license flag. It denies access
        /// when either is "N". An empty ActiveValue falls back to the HQ's first branch. An alias
        /// naming the HQ itself is also replaced by the first branch, and that replacement is saved
        /// back through UPDATEBRANCH.
        /// </summary>
        public void ActiveCall()
        {
            string QueryCurr_Select = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(QueryCurr_Select);

            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());

            }

            // The alias is used both as the schema and as the branch name; a non-empty result
            // means that schema lists itself with branchID 1, which this code treats as the HQ.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + MySqlHelper.EscapeString(ActiveCallvalue ?? "") + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }


            cd_BranchAlias = ActiveCallvalue;

            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

            // FindByText returns null when the full name is not among the loaded items, so the
            // name must match one of them exactly.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

            // The same alias is passed as both arguments.
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);

            // With no branch id found, rights come from Session["Fistbranch"] instead.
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
            // The license is reached through a chain: selected Branchid plus alias gives cd_id,
            // cd_id gives portaltypeid in invoicedetails, and that gives the license row.
            QueryCurr_Select = "select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + MySqlHelper.EscapeString(ActiveCallvalue ?? "") + "';";
            Rcd_id = ObjMain.ExecuteScalar(QueryCurr_Select);

            QueryCurr_Select = "select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";";
            RPortalid = ObjMain.ExecuteScalar(QueryCurr_Select);

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_TimeInOutReport = DtLicense.Rows[0]["TIMEINOUTREPORT"].ToString();
                Session["L_TimeInOutReport"] = L_TimeInOutReport;

            }
            // If no license row was found, Session["L_TimeInOutReport"] keeps whatever value it
            // held before this call.
            if (Session["L_TimeInOutReport"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                string xD1 = Encoder.HtmlEncode(txtStartDt.Text.Trim());
                string xD2 = Encoder.HtmlEncode(txtEndDt.Text.Trim());
                lblMsgTotalSelection.Text = "Search Result - from&nbsp;&nbsp;" + xD1 + "&nbsp;&nbsp to &nbsp;&nbsp;" + xD2;
                cd_BranchAlias = cmbBranches.SelectedItem.Text;

                // Blocks the request thread for two seconds before the page continues.
                System.Threading.Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// Binds the branches visible to a normal user, showing branchfullname with Branchid as the
        /// value. It prepends "Select Branch", which cmbBranches_SelectedIndexChanged treats as
        /// index 0; with no rows the dropdown is left untouched.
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
        /// Same binding as LoadBranchName but from the super-admin branch list, with the same
        /// index-0 placeholder.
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
        /// Saves the alias as the user's ActiveValue so the next first load restores it through
        /// ActiveCall.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The "as string" cast yields null for a non-string session value, so such a UserId
            // sends the user to login just as a missing one does.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + MySqlHelper.EscapeString(ActiveCallvalue ?? "") + "' where Userid=" + Useridvalue;
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }
        /// <summary>
        /// Switches rights and the license flag to the chosen branch and saves it as the active
        /// branch. Picking index 0 reloads the page with Redirect(url, false), so execution
        /// continues and the UPDATEBRANCH call at the end still runs with Cmb_BranchName at its
        /// empty default. ActiveCall then falls back to the first branch on the next load.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("TimeInOutReport.aspx", false);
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
                // ActiveCallvalue is only assigned during first-load code, so on this postback it
                // still holds its initial empty string when it reaches this query.
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + MySqlHelper.EscapeString(ActiveCallvalue ?? "") + "' and branchID=1;");
                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                
                    QueryCurr_Select = "select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + MySqlHelper.EscapeString(Cmb_BranchName ?? "") + "';";
                    Rcd_id = ObjMain.ExecuteScalar(QueryCurr_Select);
                    QueryCurr_Select = "select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";";
                    RPortalid = ObjMain.ExecuteScalar(QueryCurr_Select);
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                // On the HQ path DtLicense is still the empty table created with the page, so the
                // session license flag keeps its prior value.
                if (DtLicense.Rows.Count > 0)
                {
                    L_TimeInOutReport = DtLicense.Rows[0]["TIMEINOUTREPORT"].ToString();
                    Session["L_TimeInOutReport"] = L_TimeInOutReport;

                }
                if (Session["L_TimeInOutReport"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx", false);
                }
                else
                {
                    string xD1 = Encoder.HtmlEncode(txtStartDt.Text.Trim());
                    string xD2 = Encoder.HtmlEncode(txtEndDt.Text.Trim());
                    lblMsgTotalSelection.Text = "Search Result - from&nbsp;&nbsp;" + xD1 + "&nbsp;&nbsp to &nbsp;&nbsp;" + xD2;
                    cd_BranchAlias = Cmb_BranchName;
                    // BraNam, FDate and TDate are plain fields, so these values last only for the
                    // rest of this request.
                    BraNam = cd_BranchAlias; FDate = txtStartDt.Text; TDate = txtEndDt.Text;
                }
            }
            UPDATEBRANCH(Cmb_BranchName);
        }
        protected void btnGetReports_Click(object sender, EventArgs e)
        {
            string xD1 = Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string xD2 = Encoder.HtmlEncode(txtEndDt.Text.Trim());

            // Dropdown visibility, set by Page_Load's branch mode, decides whether the schema is
            // the session HQ or the alias behind the selected full name.
            if (!cmbBranches.Visible)
            {
                btnGetReports.Visible = true;
                lblMsgTotalSelection.Text = "Search Result - from&nbsp;&nbsp;" + xD1 + "&nbsp;&nbsp to &nbsp;&nbsp;" + xD2;
                LoadJournalMainQuery(Session["Branch_HQ"].ToString(), xD1, xD2);
                System.Threading.Thread.Sleep(1000);
            }
            else if (cmbBranches.Visible)
            {
                lblMsgTotalSelection.Text = "Search Result - from&nbsp;&nbsp;" + xD1 + "&nbsp;&nbsp to &nbsp;&nbsp;" + xD2;
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                BraNam = cd_BranchAlias; FDate = txtStartDt.Text; TDate = txtEndDt.Text;
                LoadJournalMainQuery(cd_BranchAlias, xD1, xD2);
            }
        }
        /// <summary>
        /// Rebuilds the branch's timeinoutrecord table and binds per-employee totals to GridView1.
        /// It recomputes the schema from the controls, overriding the BranchAlias argument, and
        /// reads the dates from the text boxes itself. DDL and inserts go through ObjCloudMain
        /// while reads go through ObjMain, so both must reach the same schema.
        /// </summary>
        protected void LoadJournalMainQuery(string BranchAlias, string D1, string D2)
        {
            string fDt1 = Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string fDt2 = Encoder.HtmlEncode(txtEndDt.Text.Trim());

            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            }
            System.Threading.Thread.Sleep(1000);
            // The table is dropped and recreated on every run, so it always holds the result of
            // the latest run for that branch only.
            sCmd = "DROP TABLE IF EXISTS {0}.`timeinoutrecord`;";
            ExecQry = String.Format(sCmd, BranchAlias);
            iTbl = ObjCloudMain.ExecuteNonQuery(ExecQry);

            sCmd = "CREATE TABLE  {0}.`timeinoutrecord` (`ID` int(11) NOT NULL auto_increment,`EmployeeNumber` varchar(20) default NULL,`EmployeeName` varchar(30) default NULL,`InTime` datetime default NULL,`OutTime` datetime default NULL,`WorkTime` time default NULL,`DaybyWorkTime` time default NULL,`Amt` decimal(19,4) default '0.0000',  PRIMARY KEY  (`ID`) ) ENGINE=InnoDB AUTO_INCREMENT=0;";
            ExecQry = String.Format(sCmd, BranchAlias);
            iTbl = ObjCloudMain.ExecuteNonQuery(ExecQry);

            // The dates are bound as parameters, and BETWEEN on Date(KeyTime) includes both end
            // days; ordering by employee then time keeps each employee's punches consecutive for
            // the pairing loop.
            sCmd = "Select A.*,B.EmployeeNumber,B.EmployeeName  From {0}.Timeinout A Join {0}.Employees B on A.EmployeeNumber=B.EmployeeNumber  Where  Date(A.KeyTime) Between  @StartDT  and  @EndDt  Order by B.EmployeeID,A.keyTime; ";

            ExecQry = String.Format(sCmd, BranchAlias);
            MySql.Data.MySqlClient.MySqlParameter[] _arrPara = new MySql.Data.MySqlClient.MySqlParameter[2];
            
            _arrPara[0] = new MySql.Data.MySqlClient.MySqlParameter("@StartDT",fDt1);
            _arrPara[1] = new MySql.Data.MySqlClient.MySqlParameter("@EndDt",fDt2);



            DTWTime = ObjMain.NewGetData_DT(ExecQry, _arrPara);
                        
            // A TimeType of "1" starts a new record; any other type closes the record whose InTime
            // equals the previous row's KeyTime. For example, 1@08:00, 2@12:00, 1@13:00, 2@17:00
            // gives two 04:00:00 spans. Given 1@08:00, 2@12:00, 2@12:30, the third row targets
            // InTime 12:00, matches no record and changes nothing.
            foreach (DataRow dr_row in DTWTime.Rows)
            {
                if (Convert.ToString(dr_row["TimeType"]) == "1")
                {
                    sCmd = "Insert into {0}.TimeInOutRecord(EmployeeNumber,EmployeeName,InTime) Value ('" + MySqlHelper.EscapeString(dr_row["EmployeeNumber"].ToString()) + "','" + MySqlHelper.EscapeString(dr_row["EmployeeName"].ToString()) + "','" + ((DateTime)dr_row["KeyTime"]).ToString("yyyy-MM-dd HH:mm:ss") + "'); ";
                    ExecQry = String.Format(sCmd, BranchAlias);
                    iTbl = ObjCloudMain.ExecuteNonQuery(ExecQry);                  
                    InTime = (DateTime)(dr_row["KeyTime"]);
                }
                else
                {
                    // The casts require EmployeeNumber, EmployeeName and KeyTime to be non-null; a
                    // DBNull value throws here.
                    UpdateTimeInOutRecord(BranchAlias, (string)dr_row["EmployeeNumber"], (string)(dr_row["EmployeeName"]), (DateTime)(dr_row["KeyTime"]), InTime);
                }
                // InTime is reset after every row, in or out, so each update targets the record
                // opened by the immediately preceding row.
                InTime = (DateTime)dr_row["KeyTime"];
            }

            // Groups spans by calendar day of InTime and employee name, sums WorkTime and writes
            // the total only onto that day's latest-starting record. For example, 04:00 + 04:00
            // puts 08:00:00 on the 13:00 record, and other records keep DaybyWorkTime null.
            sCmd = "UPDATE {0}.timeinoutrecord a,(select SEC_TO_TIME(sum(TIME_TO_SEC(worktime))) col,max(inTime) time,employeename From {0}.timeinoutrecord  Group by DATE_FORMAT(inTime-interval 0 hour, '%Y-%m-%d'),employeename) b  Set a.daybyworktime = b.Col Where a.EmployeeName = b.EmployeeName And a.inTime = b.Time;";
            ExecQry = String.Format(sCmd, BranchAlias);

            iTbl = ObjCloudMain.ExecuteNonQuery(ExecQry);

            DTWTime.Clear();
            // Summing the daily totals per employee counts each day once; an employee with no
            // closed span gets '00:00:00'. For example, days of 08:00 and 06:00 give 14:00:00.
            sCmd = " Select EmployeeNumber as EmployeeNumber, EmployeeName as EmployeeName, IF(SEC_TO_TIME(SUM(TIME_TO_SEC(DayByWorkTime))) is null,'00:00:00',SEC_TO_TIME(SUM(TIME_TO_SEC(DayByWorkTime)))) As Duration  From {0}.TimeInOutRecord  Group by EmployeeNumber Order By EmployeeNumber;  ";

            ExecQry = String.Format(sCmd, BranchAlias);
            Dt1 = ObjMain.NewGetData_DT(ExecQry, _arrPara);
            GridView1.DataSource = Dt1;
            // DataBind raises GridView1_RowDataBound for each row, which runs one more query per
            // employee.
            GridView1.DataBind();
        }
        /// <summary>
        /// Closes a span by setting OutTime and WorkTime, where WorkTime is sOutTime minus the
        /// InTime field; the caller has just set that field equal to pCtr. TimeSpan text is
        /// hh:mm:ss under a day, so 08:00 to 12:30 writes 04:30:00.
        /// </summary>
        protected void UpdateTimeInOutRecord(string BranchAlias, string sEmployeeNo, string sEmployee, DateTime sOutTime, DateTime pCtr)
        {
            OutTime = Convert.ToDateTime(sOutTime);
            TimeSpan dtDiff = OutTime - InTime;
            sCmd = "Update {0}.TimeInOutRecord Set OutTime='" + sOutTime.ToString("yyyy-MM-dd HH:mm:ss") + "',WorkTime='" + dtDiff + "' Where InTime='" + pCtr.ToString("yyyy-MM-dd HH:mm:ss") + "' ";

            ExecQry = string.Format(sCmd, BranchAlias);
            iTbl = ObjCloudMain.ExecuteNonQuery(ExecQry);
        }
        /// <summary>
        /// Fields reset on every request, so the schema is worked out again here from the same
        /// controls that LoadJournalMainQuery used.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            string fDt1 = Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string fDt2 = Encoder.HtmlEncode(txtEndDt.Text.Trim());

            if (!cmbBranches.Visible)
            {
                BraNam = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                BraNam = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
            }

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The query below runs through ObjMain.NewGetData_DT; this connection is only
                // opened and closed around it.
                MySql.Data.MySqlClient.MySqlConnection con = new MySql.Data.MySqlClient.MySqlConnection(ConStr_Rds);
                con.Open();

                GridView GridView2 = (GridView)e.Row.FindControl("GridView2");

                Dt2.Clear();

                string sCmd = "Select ID as ID, InTime as InTime, OutTime as OutTime, WorkTime as WorkTime From {0}.TimeInOutRecord  Where EmployeeNumber=@EmployeeNumber    Order By EmployeeNUmber, InTime;";

                string ExecQry = string.Format(sCmd, BraNam);

                MySql.Data.MySqlClient.MySqlParameter[] _arrPara = new MySql.Data.MySqlClient.MySqlParameter[1];
                // DataItem is a DataRowView because GridView1 is bound to a DataTable.
                _arrPara[0] = new MySql.Data.MySqlClient.MySqlParameter("@EmployeeNumber", ((DataRowView)e.Row.DataItem)["EmployeeNumber"].ToString());
                Dt2 = ObjMain.NewGetData_DT(ExecQry, _arrPara);
                GridView2.DataSource = Dt2;
                GridView2.DataBind();
                con.Close();
            }
        }
        /// <summary>
        /// The new page index is set before LoadJournalMainQuery rebinds, and every page change
        /// rebuilds the whole working table from the punches.
        /// </summary>
        protected void GridView1_PageIndexChanging(Object sender, GridViewPageEventArgs e)
        {
            string fDt1 = Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string fDt2 = Encoder.HtmlEncode(txtEndDt.Text.Trim());

            if (!cmbBranches.Visible)
            {
                GridView1.PageIndex = e.NewPageIndex;
                LoadJournalMainQuery(Session["Branch_HQ"].ToString(), fDt1, fDt2);
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                GridView1.PageIndex = e.NewPageIndex;
                LoadJournalMainQuery(Cmb_BranchName, fDt1, fDt2);
            }
        }
        /// <summary>
        /// Exports the working table exactly as the last report run left it for the chosen branch;
        /// the date boxes play no part in its content.
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
        {
            string fDt1 = Encoder.HtmlEncode(txtStartDt.Text);
            string fDt2 = Encoder.HtmlEncode(txtEndDt.Text);
            cd_BranchAlias = !cmbBranches.Visible ? Session["Branch_HQ"].ToString() : ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cmbBranches.SelectedItem.Text.Trim());

            string sSql = "SELECT ID, EmployeeNumber, EmployeeName, InTime, OutTime, WorkTime, DaybyWorkTime FROM {0}.timeinoutrecord;";
            string ExecQry = string.Format(sSql, cd_BranchAlias);
            // The query has no parameters, so an empty parameter array is passed.
            MySql.Data.MySqlClient.MySqlParameter[] _arrPara = new MySql.Data.MySqlClient.MySqlParameter[0];
            DtExcel = ObjMain.NewGetData_DT(ExecQry, _arrPara);

            GridView _objGridView = new GridView();
            // Paging is off so every row is rendered into the file, not just one page.
            _objGridView.AllowPaging = false;
            _objGridView.DataSource = DtExcel;
            _objGridView.DataBind();


            Response.Clear();

            Response.Buffer = true;
            // The body is an HTML table sent with an Excel content type and an .xls file name,
            // which Excel opens as a sheet.
            Response.AddHeader("content-disposition",
             "attachment;filename=TimeInOut.xls");
            Response.Charset = "";
            Response.ContentType = "application/vnd.ms-excel";
            StringWriter sw = new StringWriter();
            HtmlTextWriter hw = new HtmlTextWriter(sw);

            for (int i = 0; i < _objGridView.Rows.Count; i++)
            {
                //Apply text style to each Row
                _objGridView.Rows[i].Attributes.Add("class", "textmode");
            }
            _objGridView.RenderControl(hw);

            //style to format numbers to string
            string style = @"<style> td { mso-number-format:\@; } </style>";
            Response.Write(style);
            Response.Output.Write(sw.ToString());
            Response.Flush();
            // Response.End stops the page from rendering its own markup after the file content.
            Response.End();

        }

        /// <summary>
        /// The empty override lets btnExcel_Click call RenderControl on a GridView that is not
        /// inside a server form, which the base check would otherwise reject with an exception.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {

        }
    }
}
