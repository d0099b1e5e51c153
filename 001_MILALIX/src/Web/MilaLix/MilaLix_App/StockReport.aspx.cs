/*
 * Code-behind for an ASP.NET page that reports stock moved between branches: transfers sent,
 * transfers received and stock returns. Page_Load reads the signed-in user's session flags to
 * decide which branch list to fill and which page rights to check, and it redirects to the login
 * or denied page when a session value or right is missing. The branch chosen in cmbBranches drives
 * the list in cmbSelectBranch through LoadTransferBranch, and a change of branch is saved as the
 * user's ActiveValue in usermaster. The report rows come from static web methods called by client
 * script. Each one resolves a branch database name from the session's Branch_HQ, formats that name
 * into a MySQL query and returns the rows as JSON.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CLS_BL;
using CLS_DL;
using CLS_PL;
using MySql.Data.MySqlClient;
using System.Text;
using CsvHelper;
using System.Web.Configuration;
using System.Web.Services;
using Newtonsoft.Json;
using log4net;
using System.Net.Mail;

using Microsoft.Security.Application;

namespace MILALIX
{
    public partial class StockReport : System.Web.UI.Page
    {
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        CLS_DL.MYSQLCLOUD ObjCloudMain = new CLS_DL.MYSQLCLOUD();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        int K = 0;
        int L = 0;
        int M = 0;
        int N = 0;
        int O = 0;
        int P = 0;
        int S = 0;
        int UpdateToInventoryCostAverageTable = 0;
        int UpdateFromInventoryCostAverageTable = 0;
        int UpdateTransferHeader = 0;
        int iGetFromBranch = 0;
        /// <summary>
        /// Both connection strings are read from configuration each time a page object is built,
        /// which happens once per request.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both timestamps are taken when the page object is built, so they hold the time of the
        /// current request. Curr_DateOnly fills the date boxes on first load.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        CLS_DL.MYSQLCLOUD ObjCloud = new CLS_DL.MYSQLCLOUD();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DTTransferStock = new DataTable();
        DataTable DTInventory = new DataTable();

        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DtSearchInv = new DataTable();
        DataTable DTGetFromBranch = new DataTable();
        DataTable DTFromICA = new DataTable();
        DataTable DTToICA = new DataTable();
        DataTable DTSTOCKTRANSFERRPT = new DataTable();
        DataTable DTRECEIVETRANSFERRPT = new DataTable();
        DataTable DTvTRANSFERRPT = new DataTable();
        DataTable DTvRECEIVERPT = new DataTable();
        DataTable DTvRETURNRPT = new DataTable();
        DataSet DS = new DataSet();
        CLS_DL.MYSQLCLOUD ObjMainCloud = new CLS_DL.MYSQLCLOUD();
        decimal totaltaxableamount = 0;
        decimal Gtotaltaxableamount = 0;
        decimal totaltaxamount = 0;
        decimal Gtotaltaxamount = 0;
        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        string PID = string.Empty;
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        string ActiveCallvalue = string.Empty;
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty;
        string L_Stock = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string BranchAlias = string.Empty;
        string ISHQ = string.Empty;
        string sTableName = string.Empty;
        string sPackQty = string.Empty;
        string TransferID = string.Empty;
        string ReadHQ = string.Empty;
        string RBranchid = string.Empty;
        string Branchid = string.Empty;
        private DateTime MonthstartDt;
        string sFromDate = string.Empty;
        string sToDate = string.Empty;
        protected System.Web.UI.UpdatePanel updatepanel1;
        protected System.Web.UI.WebControls.Label lblBranchAliasName;
        protected System.Web.UI.WebControls.DropDownList cmbReportType;
        protected System.Web.UI.WebControls.DropDownList cmbBranches;
        protected System.Web.UI.WebControls.DropDownList cmbSelectBranch;
        protected System.Web.UI.WebControls.DropDownList cmbsendstatus;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divConfirm;
        protected System.Web.UI.WebControls.DropDownList combostatus;
        protected System.Web.UI.WebControls.TextBox txtFromDt;
        protected AjaxControlToolkit.CalendarExtender calexdStockFrom;
        protected System.Web.UI.WebControls.TextBox txtToDt;
        protected AjaxControlToolkit.CalendarExtender calexdStockTo;

        protected void Page_Load(object sender, EventArgs e)
        {
            // PID is passed to the page-rights lookups below and in ActiveCall, so it must be set
            // before any of them run.
            PID = "12"; // Stock Report

            // The boxes are set to today only on the first load, so a date range the user picks
            // survives postbacks.
            if (!IsPostBack)
            {
                txtFromDt.Text = Curr_DateOnly;
                txtToDt.Text = Curr_DateOnly;
            }

            // Response.Redirect ends the response by default, so nothing below runs for a request
            // that has no UserName in session.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // The four tests run in order. The first matches a super admin who is also
            // multi-branch with an empty PortalTypeId. The second matches a super admin only, the
            // third a multi-branch user only, and the fourth a single-branch or portal user.
            // Convert.ToBoolean on a missing session value gives false.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && (Session["PortalTypeId"].ToString() == "") && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    // The order matters. LoadBranchesOnID fills cmbBranches, then ActiveCall
                    // selects the saved branch in it and checks rights, and only then does
                    // LoadTransferBranch read the selected text.
                    LoadBranchesOnID();
                    ActiveCall();
                    LoadTransferBranch(cmbBranches.SelectedItem.Text);
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && (Session["PortalTypeId"].ToString() == ""))
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                }

                // This runs on postbacks as well, so cd_BranchAlias always follows the dropdown's
                // current text.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && (Session["PortalTypeId"].ToString() == ""))
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                }
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !(Convert.ToBoolean(Session["IsSuperAdmin"]))) && !((Convert.ToBoolean(Session["IsMultiBranch"]))))
            {
                // A user with one branch gets no dropdown. The branch comes straight from the
                // session's Branch_HQ.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                lblBranchAliasName.Text = "Welcome&nbsp;&nbsp;" + Session["Branch_HQ"].ToString() + "&nbsp; !";
                cd_BranchAlias = Session["Branch_HQ"].ToString(); ;

                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                PID = "12";
                // Rights are read again on every request here and copied into session. When no row
                // comes back, the session keeps whatever values it already held, and the check
                // below reads those.
                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);
                if (DT.Rows.Count > 0)
                {
                    Page_Acess = DT.Rows[0]["Acess_status"].ToString(); ;
                    Read_Acess = DT.Rows[0]["Read_Access"].ToString(); ;
                    Write_Acess = DT.Rows[0]["Write_Access"].ToString(); ;
                    Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString(); ;
                    Session["Page_Acess"] = Page_Acess;
                    Session["Read_Acess"] = Read_Acess;
                    Session["Write_Acess"] = Write_Acess;
                    Session["Isdowld_Acess"] = Isdowld_Acess;
                }

                // A user with write access set to "N" is sent away as well, so read access alone
                // is not enough to open this page.
                if (Session["L_Stock"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else if (Session["Write_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
            }
            else
            {
                // Working through the tests above, this branch is reached only by a multi-branch
                // user whose PortalTypeId is not empty. On first load, nothing is loaded while the
                // dropdown is visible. Otherwise the transfer branches come from Branch_HQ.
                if (!IsPostBack)
                {
                    if (cmbBranches.Visible == true)
                    {
                        if (cmbBranches.Text == "Select Branch")
                        { }
                    }

                    else
                    {
                        LoadTransferBranch(Session["Branch_HQ"].ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Restores the branch the user last worked in, selects it in cmbBranches, loads page
        /// rights for that branch, reads the STOCK license flag, and redirects when access is
        /// denied. It needs cmbBranches to be filled first.
        /// </summary>
        public void ActiveCall()
        {
            string query;
            // ActiveValue holds the branch database name that UPDATEBRANCH writes when the user
            // changes branch.
            query = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";

            ActiveCallvalue = ObjMain.ExecuteScalar(query);
            // An empty result means no branch has been saved yet. In that case the first branch of
            // the user's HQ is used.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }

            cd_BranchAlias = ActiveCallvalue;

            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);
            // When the lookup returns "HQ", the item whose text is exactly "HQ" is selected.
            // Branchidval then stays empty, so the rights lookup below falls back to the session's
            // Fistbranch.
            if (ReadHQ == "HQ")
            {
                // FindByText returns null when no item matches, so the HQ item must already be in
                // the list bound by LoadBranchesOnID.
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {

                // The saved branch name is turned into the full name shown in the dropdown. That
                // full name is what gets selected, and the branch id is then resolved from
                // ActiveCallvalue.
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            }
            // Rights are looked up per branch. Without a branch id, the first branch stored in
            // session is used.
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

            // The license is found in three steps. The company row matching the selected branch id
            // and alias gives cd_id, cd_id gives the portal type in invoicedetails, and the portal
            // type gives the license row whose STOCK column becomes L_Stock.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + Microsoft.Security.Application.Encoder.HtmlEncode(cmbBranches.SelectedItem.Value) + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

            if (DtLicense.Rows.Count > 0)
            {
                L_Stock = DtLicense.Rows[0]["STOCK"].ToString();
                Session["L_Stock"] = L_Stock;
            }

            // When the license or page access is denied but "HQ" is selected, nothing happens, and
            // the write-access check in the else branch is skipped as well. For example, L_Stock
            // "N" with "HQ" selected leaves the user on the page.
            if (Session["L_Stock"] == null || (Session["L_Stock"].ToString() == "N") || Session["Page_Acess"].ToString() == "N")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                { }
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

            }

        }

        /// <summary>
        /// Binds the branches visible to a super admin, HQ included, showing full names. Nothing is
        /// bound when the lookup is empty, so earlier items stay.
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {
            DtSuperAdmin = ObjUserBL.GetBranchOnSuperAdminWithHQ(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            if (DtSuperAdmin.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtSuperAdmin;
                cmbBranches.DataTextField = "BranchFullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
            }
        }

        /// <summary>
        /// Like LoadBranchName4SuperAdmin, but it shows the short BranchName and passes the company
        /// id from session to the lookup.
        /// </summary>
        public void LoadBranchName()
        {
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            if (DtNormalUser.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtNormalUser;
                cmbBranches.DataTextField = "BranchName";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
            }
        }

        /// <summary>
        /// Turns a branch's full name into its database name and lists every branch in that
        /// database, ordered by id. The result fills the destination-branch filter.
        /// </summary>
        public void LoadTransferBranch(string BranchAlias)
        {
            string sDBName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchAlias);

            string minQuery = "Select BranchID,BranchFullname From {0}.branches  order by branchID;";
            string Squery = string.Format(minQuery, sDBName);

            DT = ObjMainCloud.GetData_DT(Squery);

            cmbSelectBranch.DataSource = DT;
            // DataBind rebuilds the items from the source, so the bind at 338 is the one that
            // applies the text and value fields. "ALL" has to be inserted after it or it would be
            // wiped. GetReportHeader reads "ALL" as no branch filter.
            cmbSelectBranch.DataBind();
            cmbSelectBranch.DataTextField = "BranchFullname";
            cmbSelectBranch.DataValueField = "BranchID";
            cmbSelectBranch.DataBind();
            cmbSelectBranch.Items.Insert(0, "ALL");
        }

        /// <summary>
        /// Saves a branch database name as the user's ActiveValue, which ActiveCall reads on the
        /// next first load. The parameter hides the field of the same name.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The "as string" cast gives null when UserId is stored in session as any type other
            // than string, and that case goes to the login page too. S receives the affected row
            // count.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();

                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue;
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Builds one SELECT over the HQ branches table that is limited to the branch ids this user
        /// may see. GetHQ_Status decides whether branch 1 is always included.
        /// </summary>
        public void LoadBranchesOnID()
        {
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());

            StringBuilder str = new StringBuilder();

            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow dr = DT.Rows[i];
                RBranchid = dr["Branchid"].ToString();
                // Only the first row writes the SELECT and the opening bracket, and every later
                // row adds ",id". For ids 3, 5 and 7 with status "1", the list becomes in (1 , 3
                // ,5 ,7 ). With status "0" it becomes in ( 3 ,5 ,7 ).
                if (str.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    str.Append("  " + RBranchid + "    ");
                }
                else
                {
                    string Strsts;
                    Strsts = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());

                    if (Strsts == "0")
                    {
                        Branchid = RBranchid;
                        str.Append(@"SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + @" ");
                    }
                    else if (Strsts == "1")
                    {
                        Branchid = RBranchid;
                        str.Append(@"SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + @" ");
                    }
                }
            }
            // With no rows, or when the status is neither "0" nor "1", no SELECT is written and
            // only this closing bracket is sent.
            str.Append(")");
            Dt2 = ObjCloudMain.GetData_DT(str.ToString());

            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // The placeholder at index 0 is the text that Page_Load compares against.
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }

        /// <summary>
        /// Handles a new branch choice. It reloads the destination list for that branch, saves the
        /// branch's database name as the user's ActiveValue, and hides divConfirm with an inline
        /// style.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            string CurrActiveVal;
            CurrActiveVal = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.SelectedItem.Text);
            LoadTransferBranch(cmbBranches.SelectedItem.Text);

            UPDATEBRANCH(CurrActiveVal);
            divConfirm.Attributes.Add("style", "display: none;");
        }

        /// <summary>
        /// Page method that returns the header rows of one report type as a JSON array of row
        /// objects. Session must be enabled because the HQ database comes from Branch_HQ. Both
        /// branch ids are looked up in the source branch's database. Any Reporttype other than the
        /// three handled gives an empty string.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static string GetReportHeader(string Reporttype, string FromBranch, string ToBranch,string ConfirmStatus, string SendStatus, string FromDate, string ToDate,string TransferNo)
        {
            BL_SELECT ObjSel = new BL_SELECT();
            CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
            DataTable DT = new DataTable();
            string strJSON = string.Empty;       
           
            string strWhere = string.Empty;
            string strConfirm = string.Empty;
            string strFromBranch = string.Empty;
            string strToBranch = string.Empty;         
            string strSend = string.Empty;
            string strTransferNo = string.Empty;
            string DBName = ObjSel.GetBranchDBNamebyFullName(HttpContext.Current.Session["Branch_HQ"].ToString(), FromBranch);
            string ToDBName = ObjSel.GetBranchDBNamebyFullName(HttpContext.Current.Session["Branch_HQ"].ToString(), ToBranch);

            string FromBranch_ID = ObjSel.GetBranchIDbyName(DBName, FromBranch);
            string ToBranch_ID = ObjSel.GetBranchIDbyName(DBName, ToBranch);

            // The STOCK TRANSFER and RECEIVE TRANSFER queries share this date filter. RETURN
            // TRANSFER replaces it further down.
            strWhere = "Where TransferDate between @D1 and @D2 ";
            
                        

            // Any status other than these two adds no confirm filter, so both confirmed and
            // unconfirmed rows are returned.
            if (ConfirmStatus == "NOT CONFIRM")
            {
                strConfirm = " and ConfirmFlag = 0  ";
            }
            else if (ConfirmStatus == "CONFIRMED")
            {
                strConfirm = " and ConfirmFlag = 1  ";
            }
            
            if (Reporttype == "STOCK TRANSFER")
            {
                //----------------Export Send To Data----------------

                if (ToBranch != "ALL")
                {
                    strToBranch = " and tobranchid = @tobranchid ";
                }
               
                // The send filter is set only for stock transfers. The receive query appends
                // strSend too, but there it is always empty.
                if (SendStatus == "NOT SEND")
                {
                    strSend = " and SendFlag = 0  ";
                }
                else if (SendStatus == "SEND")
                {
                    strSend = " and SendFlag = 1  ";
                }

                if ( TransferNo != "")
                {
                    strTransferNo = " and TransferNo = @TransferNo ";
                }
                                
                // Only the database name is formatted into the text, and the filter values go in
                // as parameters. fromBranchID is filled with the FromBranch text as given.
                // Grouping by transferID gives one row per transfer.
                string query = @"Select  TransferID,@FromBranch as fromBranchID,B.BranchFullName,TransferNo,TransferDate,ConfirmNo,SendDateTime,ConfirmDateTime from {0}.transferstock A join {0}.branches B on A.ToBranchID = B.BranchID " + strWhere + strToBranch + strConfirm + strSend + strTransferNo  + " group by A.transferID";

                string squery = string.Format(query, DBName);

                // All five parameters are passed every time, including those whose filter was not
                // added to the text.
                MySqlParameter[] cmdparameters ={
                  new MySqlParameter("@D1",FromDate),
                  new MySqlParameter("@D2", ToDate),
                  new MySqlParameter("@tobranchid", ToBranch_ID),
                  new MySqlParameter("@TransferNo", TransferNo),
                  new MySqlParameter("@FromBranch", FromBranch),
                 };

                DT = ObjMain.NewGetData_DT(squery, cmdparameters);
                strJSON = Newtonsoft.Json.JsonConvert.SerializeObject(DT);

            }
            else if (Reporttype == "RECEIVE TRANSFER")
            {
                if (TransferNo != "")
                {
                    strTransferNo = " and ConfirmNo = @TransferNo ";
                }
                if (ToBranch != "ALL")
                {
                    strToBranch = " and tobranchid =@tobranchid ";
                }
                // For receipts, the branch name joined in is the sending branch, and the
                // transfer-number filter matches ConfirmNo. @tobranchid takes the id of
                // FromBranch, not of ToBranch.
                string query = @"Select TransferID,@FromBranch as fromBranchID,B.BranchFullName,TransferNo,date(ConfirmDateTime) as TransferDate,ConfirmNo,SendDateTime,ConfirmDateTime from {0}.receivestock A  Join {0}.Branches B on A.FromBranchID = B.BranchID " + strWhere + strToBranch + strConfirm + strSend + strTransferNo;

                string squery = string.Format(query, DBName);
                MySqlParameter[] cmdparameters ={
                                 new MySqlParameter("@D1", FromDate),
                                 new MySqlParameter("@D2", ToDate),
                                 new MySqlParameter("@tobranchid", FromBranch_ID),
                                 new MySqlParameter("@TransferNo", TransferNo),
                                 new MySqlParameter("@FromBranch", FromBranch),
                };

                DT = ObjMain.NewGetData_DT(squery, cmdparameters);
                strJSON = Newtonsoft.Json.JsonConvert.SerializeObject(DT);               
            }

            else if (Reporttype == "RETURN TRANSFER")
            {
                if (TransferNo != "")
                {
                    strTransferNo = " and ReturnNo = @TransferNo ";
                }
                if (ToBranch != "ALL")
                {
                    strToBranch = " and tobranchid = @tobranchid ";
                }

                 // date() drops the time, so a return made at any hour on the ToDate day still
                 // falls inside the range. This query adds no confirm or send filter.
                 strWhere = "Where date(ReturnDate) between @D1 and @D2 ";

                // ReturnID and ReturnNo are aliased to TransferID and ConfirmNo, so the client
                // receives every report type in the same shape.
                string query = @"Select ReturnID as TransferID,@FromBranch as  fromBranchID,B.BranchFullName,TransferNo,ReturnDate as TransferDate,ReturnNo as ConfirmNo from {0}.returnstock A  Join {0}.Branches B on A.FromBranchID = B.BranchID " + strWhere + strToBranch + strTransferNo;

                string squery = string.Format(query, DBName);

                MySqlParameter[] cmdparameters ={
                                 new MySqlParameter("@D1", FromDate),
                                 new MySqlParameter("@D2", ToDate),
                                 new MySqlParameter("@tobranchid", ToBranch_ID),
                                 new MySqlParameter("@TransferNo", TransferNo),
                                 new MySqlParameter("@FromBranch", FromBranch),
                };

                DT = ObjMain.NewGetData_DT(squery, cmdparameters);
                strJSON = Newtonsoft.Json.JsonConvert.SerializeObject(DT);
            }
            return strJSON;
        }

        /// <summary>
        /// Returns the line items of one header row as JSON. TransferID is the id column of a row
        /// from GetReportHeader, which for returns is the ReturnID.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string GetReportDetails(string Reporttype, string FromBranch, string TransferID)
        {
            BL_SELECT ObjSel = new BL_SELECT();
            CLS_DL.MYSQLCLOUD ObjMainCloud = new CLS_DL.MYSQLCLOUD();
            CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
            DataTable DT = new DataTable();
            string DBName = ObjSel.GetBranchDBNamebyFullName(HttpContext.Current.Session["Branch_HQ"].ToString(), FromBranch);

            string strJSNN = string.Empty;            
            if (Reporttype == "STOCK TRANSFER")
            {
                // Lines are grouped by barcode and Amount adds up quantity times price. For
                // example, lines of 2 at 10 and 3 at 10 for one barcode give a single row with
                // Amount 50.
                string query = "Select A.BarCode,Inventoryname, Description, Unit, PackQuantity,Price,sum(PackQuantity * Price) as Amount from {0}.transferstockdetail  A join {0}.Inventory B on A.Barcode = B.Barcode where TransferID =@TransferID group by barcode;";               

                    string squery = string.Format(query, DBName);

                MySqlParameter[] cmdparameters ={                  
                  new MySqlParameter("@TransferID",TransferID),                  
                 };

                    DT = ObjMain.NewGetData_DT(squery, cmdparameters);
                strJSNN = Newtonsoft.Json.JsonConvert.SerializeObject(DT);
            }

            else if (Reporttype == "RECEIVE TRANSFER")
            {                

                    // The accepted quantity is reported under the PackQuantity name, so the client
                    // reads one column for every report type.
                    string query = "Select A.BarCode,Inventoryname, Description, Unit, AcceptQuantity as PackQuantity,Price,sum(AcceptQuantity * Price) as Amount  from {0}.receivestockdetail A join {0}.Inventory B on A.Barcode = B.Barcode where ReceiveID =@ReceiveID group by barcode;";

                    string squery = string.Format(query, DBName);

                    MySqlParameter[] cmdparameters ={
                  
                  new MySqlParameter("@ReceiveID",TransferID),
                  
                 };

                    DT = ObjMain.NewGetData_DT(squery, cmdparameters);
                strJSNN = Newtonsoft.Json.JsonConvert.SerializeObject(DT);
            }
            else if (Reporttype == "RETURN TRANSFER")
            {                

                    // Return lines are not grouped, and Amount is always the constant '0'.
                    string query = @"Select A.BarCode,Inventoryname,Description,Unit,ReturnQuantity as PackQuantity,Price,'0' Amount  from {0}.returnstockdetail A  join {0}.Inventory B on A.Barcode = B.Barcode where returnid = @ReturnID; ";

                    string squery = string.Format(query, DBName);

                MySqlParameter[] cmdparameters ={
                  
                  new MySqlParameter("@ReturnID",TransferID),
                  
                 };

                    DT = ObjMain.NewGetData_DT(squery, cmdparameters);
                strJSNN = Newtonsoft.Json.JsonConvert.SerializeObject(DT);
            }
            return strJSNN;
        }

        /// <summary>
        /// Lists every branch of the HQ database. Each row is serialized as a plain array in the
        /// order Branchid, BranchName, branchfullname, datapath, branchprefix, so the client must
        /// read values by position.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string BranchList()
        {
            DataTable DT = new DataTable();
            CLS_DL.MYSQLCLOUD ObjMainCloud = new CLS_DL.MYSQLCLOUD();

            string strJSNN = string.Empty;
            string strdbname = HttpContext.Current.Session["Branch_HQ"].ToString();
            string query = "SELECT  Branchid ,BranchName,branchfullname,datapath,branchprefix FROM {0}.branches";

            string squery = string.Format(query, strdbname);

           

            DT = ObjMainCloud.GetData_DT(squery);
            strJSNN = Newtonsoft.Json.JsonConvert.SerializeObject(DT.AsEnumerable().Select(r => r.ItemArray));
            return strJSNN;
        }


        /// <summary>
        /// Returns an empty string unless the user is signed in. It then fetches a bearer token and
        /// asks the API for the transfer list of db. Parsing the reply with DeserializeObject and
        /// calling ToString sends back the JSON text reformatted.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string GET_TransferStockList(string db)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            BL_API ObjAPI = new BL_API();
            string strtoken = string.Empty;

            strtoken = ObjAPI.GetBarerToken();
            var output = ObjAPI.GET_TransferStockList(strtoken, db);
            var jobj = JsonConvert.DeserializeObject(output);

            return jobj.ToString();
        }

        /// <summary>
        /// Follows the same steps as GET_TransferStockList, but asks the API for the receive list.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string GET_ReceiveStockList(string db)
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            BL_API ObjAPI = new BL_API();
            string strtoken = string.Empty;

            strtoken = ObjAPI.GetBarerToken();
            var output = ObjAPI.GET_ReceiveStockList(strtoken, db);
            var jobj = JsonConvert.DeserializeObject(output);

            return jobj.ToString();
        }
        /// <summary>
        /// Follows the same steps as GET_TransferStockList, but asks the API for the return detail
        /// list.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string GET_ReturnStockDetailList(string db )
        {
            if (!BL_USER.IsSignedIn()) return string.Empty;
            BL_API ObjAPI = new BL_API();
            string strtoken = string.Empty;

            strtoken = ObjAPI.GetBarerToken();
            var output = ObjAPI.GET_ReturnStockDetailList(strtoken, db);
            var jobj = JsonConvert.DeserializeObject(output);

            return jobj.ToString();
        }
    }
}
