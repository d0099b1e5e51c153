/*
 * Lists online orders for one branch in four grids: pending orders paid in the chosen date range,
 * prepared orders, cancelled orders, and advance bookings whose payment date is earlier than their
 * delivery date. Each grid is read from a MySQL schema named after the branch. Single-branch users
 * get their schema from session. Multi-branch and super-admin users pick it from cmbBranches or
 * from the ActiveValue stored for them in portaldb.usermaster, which UPDATEBRANCH writes and
 * ActiveCall and ShowHideDive read back. Page-rights and license lookups copy their flags into
 * session, and a flag of "N" sends the user to DeniedPage.aspx. A row button opens
 * OnlineKDSDetails.aspx with the transaction id DES-encrypted into the query string.
 */
using CLS_DL;
using System;
using System.Data;
using System.Drawing;
using System.Media;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using MySql.Data.MySqlClient;
using System.Web.UI.HtmlControls;
using System.Security.Cryptography;

namespace MILALIX
{
    public partial class OnlineKDS : System.Web.UI.Page
    {

        #region DECLARATION

        /// <summary>
        /// ObjSel and ObjUserBL answer the branch, page-rights and license lookups below, and
        /// ObjError logs exceptions caught in ActiveCall.
        /// </summary>
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_ErrorLog ObjError = new CLS_BL.BL_ErrorLog();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();

        int K = 0, L = 0, S = 0;


        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        /// <summary>
        /// The four grid loaders open their own MySqlConnection with this string, while scalar
        /// lookups and updates go through ObjMain.
        /// </summary>
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// These are formatted when the page object is constructed, and ASP.NET builds a new page
        /// object for every request, so they hold that request's time.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;

        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        /// <summary>
        /// DT receives the page-rights row from whichever rights lookup ran last in this request.
        /// </summary>
        DataTable DT = new DataTable();
        /// <summary>
        /// Dt1 to Dt4 back GridView1 to GridView4 in that order; each loader clears its table
        /// before filling it.
        /// </summary>
        DataTable Dt1 = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable Dt3 = new DataTable();
        DataTable Dt4 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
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

        /// <summary>
        /// Filled from the first page-rights row and mirrored into session; a Page_Acess value of
        /// "N" leads to DeniedPage.aspx.
        /// </summary>
        string Page_Acess = string.Empty;//PAGE ACCESS
        string Read_Acess = string.Empty;//READ ACCESS
        string Write_Acess = string.Empty;//WRITE ACCESS
        string Isdowld_Acess = string.Empty;//DOWNLOAD ACCESS

        /// <summary>
        /// Rcd_id and RPortalid are the intermediate keys of the license lookup: branch id and
        /// alias give cd_id, cd_id gives portaltypeid, and portaltypeid gives the license row.
        /// </summary>
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty;
        string L_RetailPayment = string.Empty;

        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;

        string BraNam = "";
        string FDate = "";
        string TDate = "";

        /// <summary>
        /// Cm_id and HQ are used only on the single-branch path to resolve the full branch name;
        /// ISHQ holds the result of the head-office branch check and OrderCnt the unread
        /// notification count.
        /// </summary>
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        string L_OnlineKDS = string.Empty;
        string OrderCnt = string.Empty;

        #endregion

        #region Page_Load
        /// <summary>
        /// Picks one of four paths from the session flags IsSuperAdmin, IsMultiBranch and
        /// PortalTypeId, tested in order, so the first match wins. Each path either defers to
        /// ActiveCall or loads the grids itself. Loading the grids on postbacks is left to the
        /// event handlers, except on the super-admin path without multi-branch, which reloads on
        /// every request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // PID is the page key passed to every page-rights lookup in this class.
            PID = "28";

            // Both date boxes default to today only on the first request, so one day is shown; on
            // postbacks the dates the user typed are kept.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }

            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Response.Redirect ends the request here, so the session reads below are not reached
            // without a logged-in user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            //========================SUPERADMIN WITH OSO

            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && (Session["PortalTypeId"].ToString() == "") && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                // The branch list must be bound before ActiveCall runs, because ActiveCall selects
                // the stored branch in cmbBranches by its display text.
                if (!IsPostBack)
                {
                    string Queryactive = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(Queryactive);

                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        LoadBranchName4SuperAdmin();
                        ActiveCall();
                    }
                }
            }

            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && (Session["PortalTypeId"].ToString() == ""))
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }

                // This path reloads all four grids on every request, postbacks included, and uses
                // the selected item's display text directly as the schema name.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                LoadOrderList(cd_BranchAlias, txtStartDt.Text, txtEndDt.Text); 
                LoadCompletedList(cd_BranchAlias, txtStartDt.Text, txtEndDt.Text);
                LoadCancelledList(cd_BranchAlias, txtStartDt.Text, txtEndDt.Text);
                LoadAdvanceBooking(cd_BranchAlias, txtStartDt.Text, txtEndDt.Text);
            }

            //========================MULTIBRANCH


            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && (Session["PortalTypeId"].ToString() == ""))
            {
                // For multi-branch users the list and stored branch are applied only on the first
                // request; later loads come from the button, paging and dropdown handlers.
                if (!IsPostBack)
                {
                    LoadBranchName();
                    ActiveCall();
                }
            }

            //========================NORMALUSER

            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)
			{
                // Single-branch users have no branch choice, so the dropdown is hidden; the
                // handlers below test its Visible flag to choose the session schema Branch_HQ.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // The full branch name shown in the label is resolved in three steps: Cd_Id gives
                // the company id, that gives HQ, and HQ together with Branch_HQ gives the display
                // name.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // Rights are fetched by user and PID without a branch, because this user has only
                // one branch.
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

                // Either a license flag of "N" for online KDS or a page-access flag of "N" denies
                // the page.
                if (Session["L_OnlineKDS"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }

                else
                {
                    if (!IsPostBack)
                    {
                        // When download access is "N", only an alert is written and none of the
                        // grids are loaded.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            btnGetReports.Visible = true;

                            // cmbBranches.Visible was set to false a few lines up, so on this path
                            // the grids always load from the Branch_HQ schema.
                            if (cmbBranches.Visible == false)
                            {
                                LoadOrderList(Session["Branch_HQ"].ToString(), txtStartDt.Text, txtEndDt.Text);
                                LoadCompletedList(Session["Branch_HQ"].ToString(), txtStartDt.Text, txtEndDt.Text);
                                LoadCancelledList(Session["Branch_HQ"].ToString(), txtStartDt.Text, txtEndDt.Text);
                                LoadAdvanceBooking(Session["Branch_HQ"].ToString(), txtStartDt.Text, txtEndDt.Text);
                            }
                        }
                    }
                }
            }

        }
        #endregion

        #region ActiveCall
        /// <summary>
        /// Resolves the branch to show from the user's stored ActiveValue and selects it in
        /// cmbBranches. It then loads that branch's page rights and license, and either redirects
        /// to DeniedPage.aspx or fills all four grids. Any exception is logged through ObjError and
        /// the grids are left as they were.
        /// </summary>
        public void ActiveCall()
        {
            try
            {
                string Queryactive = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                ActiveCallvalue = ObjMain.ExecuteScalar(Queryactive);

                // An empty stored value falls back to the first branch under Branch_HQ.
                if (ActiveCallvalue == "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                }
                // The query looks for a row in the candidate schema's own branches table with
                // branchID 1 whose name equals the schema. A match replaces the candidate with the
                // first branch and writes it back as the user's ActiveValue.
                ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");

                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }

                cd_BranchAlias = ActiveCallvalue;
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                // FindByText returns null when no item carries that text; the resulting exception
                // goes to the catch below, so no grids are loaded.
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

                // Rights are looked up by branch id; when the id lookup gives an empty string, the
                // Fistbranch id from session is used instead.
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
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

                // Uses the id of the item just selected in cmbBranches, so it depends on the
                // FindByText selection above succeeding.
                Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");

                RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

                if (DtLicense.Rows.Count > 0)
                {
                    L_OnlineKDS = DtLicense.Rows[0]["ONLINEKDS"].ToString();
                    Session["L_OnlineKDS"] = L_OnlineKDS;
                }

                // When no license row was found, the L_OnlineKDS value already in session from an
                // earlier request decides.
                if (Session["L_OnlineKDS"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }

			else
			{
                // The display text is turned back into the schema name through GetBranchRealValue
                // before the grids are queried.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                LoadOrderList(Cmb_BranchName, txtStartDt.Text, txtEndDt.Text);
                LoadCompletedList(Cmb_BranchName, txtStartDt.Text, txtEndDt.Text);
                LoadCancelledList(Cmb_BranchName, txtStartDt.Text, txtEndDt.Text);
                LoadAdvanceBooking(Cmb_BranchName, txtStartDt.Text, txtEndDt.Text);
			}


            }
			catch (Exception ex)
            {
                // Logs the exception instead of rethrowing it, so the page still renders with
                // whatever was bound before the failure.
                ObjError.Write(ex);
            }
        }
        #endregion

        #region LoadBranchName
        /// <summary>
        /// Binds the branches available to a multi-branch user, showing branchfullname and keeping
        /// Branchid as the value. The placeholder is inserted after DataBind so that binding does
        /// not remove it. An empty result leaves the dropdown with no items at all, not even the
        /// placeholder.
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
                // Index 0 is what cmbBranches_SelectedIndexChanged treats as "no branch" and
                // answers with a reload of this page.
                cmbBranches.Items.Insert(0, "Select Branch");

            }
        }
        #endregion

        #region LoadBranchName4SuperAdmin
        public void LoadBranchName4SuperAdmin()
        {
            // Same binding as LoadBranchName but from the super-admin branch source, so both lists
            // share the index-0 placeholder rule.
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
        #endregion

        #region UPDATEBRANCH
        /// <summary>
        /// Stores a branch schema name as the user's ActiveValue, so later requests through
        /// ActiveCall and ShowHideDive read the same branch. The parameter hides the field of the
        /// same name, so the value passed in is what gets written.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The as-cast yields null when the session value is missing or not a string, and
            // either case leads to the login page instead of an update.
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
        #endregion

        #region btnGetReports_Click
        /// <summary>
        /// Reloads all four grids for the typed dates, using the Branch_HQ schema when the dropdown
        /// is hidden, or otherwise the schema resolved from the selected branch's display text.
        /// </summary>
        protected void btnGetReports_Click(object sender, EventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                btnGetReports.Visible = true;
                lblGreeting.Text = "Search Result - from&nbsp;&nbsp;" + txtStartDt.Text + "&nbsp;&nbsp to &nbsp;&nbsp;" + txtEndDt.Text;
                LoadOrderList(Session["Branch_HQ"].ToString(), txtStartDt.Text, txtEndDt.Text);
                LoadCompletedList(Session["Branch_HQ"].ToString(), txtStartDt.Text, txtEndDt.Text);
                LoadCancelledList(Session["Branch_HQ"].ToString(), txtStartDt.Text, txtEndDt.Text);
                LoadAdvanceBooking(Session["Branch_HQ"].ToString(), txtStartDt.Text, txtEndDt.Text);
                // This path holds the request two more seconds after the loaders' own one-second
                // pauses, for at least six seconds in total.
                System.Threading.Thread.Sleep(2000);
            }

            else if (cmbBranches.Visible == true)
            {
                lblGreeting.Text = "Search Result - from&nbsp;&nbsp;" + txtStartDt.Text + "&nbsp;&nbsp to &nbsp;&nbsp;" + txtEndDt.Text;
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                // The dropdown shows full names, so the schema name is recovered from the selected
                // text before querying.
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                BraNam = cd_BranchAlias;
                FDate = txtStartDt.Text;
                TDate = txtEndDt.Text;
                LoadOrderList(cd_BranchAlias, txtStartDt.Text, txtEndDt.Text);
                LoadCompletedList(cd_BranchAlias, txtStartDt.Text, txtEndDt.Text);
                LoadCancelledList(cd_BranchAlias, txtStartDt.Text, txtEndDt.Text);
                LoadAdvanceBooking(cd_BranchAlias, txtStartDt.Text, txtEndDt.Text);
            }

        }
        #endregion

        #region LOADORDERLIST
        /// <summary>
        /// Fills GridView1 with pending orders: transactions with Transstatus 2 and no olStatus
        /// that were paid within the date range and are due for delivery on or before the end date.
        /// Each call opens, uses and closes its own connection.
        /// </summary>
        protected void LoadOrderList(string BranchAlias, string D1, string D2)
        {
            // Each loader pauses one second, so a refresh of all four grids waits at least four
            // seconds.
            System.Threading.Thread.Sleep(1000);

            MySqlConnection Con_Rds = new MySqlConnection(ConStr_Rds);
            Con_Rds.Open();


            // The branch alias becomes the schema prefix of all three tables. Rows come one per
            // payment, so a transaction with two TransPayment rows appears twice. The inner join
            // drops transactions whose Userid has no OLUsermaster row. With both dates set to
            // today, an order paid today for delivery tomorrow is left out here but shows in the
            // advance-booking grid.
            string SqlQry1 = "Select T.Transid As TransID,T.Transno As TransNo, TP.PayDate As PayDate,T.DeliveryDate As DeliveryDate, Round(TP.PaymentAmount,2) as PayAmt, Tp.PaymentType As PaymentType,  T.Userid as UserID,IFNULL(T.olStatus,'Pending')  as Olstatus  From  " + BranchAlias + ".Trans as T   Join   " + BranchAlias + ".TransPayment as TP On T.Transid=TP.Transid  Inner Join  " + BranchAlias + ".OLUsermaster as U on T.Userid=U.Userid  Where Date(TP.PayDate) Between @FromDate and @ToDate And DATE_FORMAT(T.DeliveryDate, '%Y-%m-%d') <= @ToDate And  T.Transstatus=2  And T.olStatus Is Null";
            
		    MySqlCommand Cmd = new MySqlCommand(SqlQry1, Con_Rds);
            // The bounds are read from txtStartDt and txtEndDt, not from the D1 and D2 arguments.
            // BETWEEN includes both end dates.
            Cmd.Parameters.AddWithValue("@FromDate", txtStartDt.Text);
            Cmd.Parameters.AddWithValue("@ToDate", txtEndDt.Text);
            MySqlDataAdapter Da = new MySqlDataAdapter(Cmd);
            ds = new DataSet();
            // Fill appends to a table that has no primary key, so without this Clear a second load
            // in the same request would list every row twice.
            Dt1.Clear();
            Da.Fill(Dt1);
            Con_Rds.Close();
            // Binding after a PageIndex change renders the requested page of the freshly filled
            // table.
            GridView1.DataSource = Dt1;
            GridView1.DataBind();
        }
        #endregion

        #region GridView1_RowCommand
        /// <summary>
        /// Handles the EditDetails button of a pending-order row by opening the details page for
        /// that transaction. The other three grids use the same handler logic.
        /// </summary>
        protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "EditDetails")
            {
                // The button's NamingContainer is its GridViewRow, so the lookup finds that row's
                // own lblTransid label.
                GridViewRow row = (GridViewRow)((Button)e.CommandSource).NamingContainer;
                Label Transid = (Label)row.Cells[0].FindControl("lblTransid");

                // The trimmed id is encrypted with Encrypt_QueryString, and the redirect ends the
                // request, so nothing after it runs.
                string KeyTransid = Transid.Text.Trim();

                ///Redirect Page 
                Response.Redirect("~/OnlineKDSDetails.aspx?Transid=" + Encrypt_QueryString(KeyTransid.ToString().Trim()), true);
            }
        }
        #endregion

        #region LOADcompletedORDERLIST
        /// <summary>
        /// Fills GridView2 with transactions whose olStatus is "Prepared" and whose payment falls
        /// in the date range; delivery date is not filtered.
        /// </summary>
        protected void LoadCompletedList(string BranchAlias, string D1, string D2)
        {
            System.Threading.Thread.Sleep(1000);
            MySqlConnection Con_Rds = new MySqlConnection(ConStr_Rds);
            Con_Rds.Open();


			// Because olStatus is never null here, the IFNULL column always shows the stored
			// status.
			string SqlQry1 = "Select T.Transid As TransID,T.Transno As TransNo, TP.PayDate As PayDate,T.DeliveryDate As DeliveryDate, Round(TP.PaymentAmount,2) as PayAmt, Tp.PaymentType As PaymentType,  T.Userid as UserID,IFNULL(T.olStatus,'Pending')  as Olstatus  From  " + BranchAlias + ".Trans as T   Join   " + BranchAlias + ".TransPayment as TP On T.Transid=TP.Transid  Inner Join  " + BranchAlias + ".OLUsermaster as U on T.Userid=U.Userid  Where Date(TP.PayDate) Between @FromDate and @ToDate And  T.Transstatus=2  And T.olStatus ='Prepared' ";
			
			
            MySqlCommand Cmd = new MySqlCommand(SqlQry1, Con_Rds);
            Cmd.Parameters.AddWithValue("@FromDate", txtStartDt.Text);
            Cmd.Parameters.AddWithValue("@ToDate", txtEndDt.Text);
            MySqlDataAdapter Da = new MySqlDataAdapter(Cmd);
            ds = new DataSet();
            Dt2.Clear();
            Da.Fill(Dt2);
            Con_Rds.Close();
            GridView2.DataSource = Dt2;
            GridView2.DataBind();
        }
        #endregion

        #region GridView2_RowCommand
        /// <summary>
        /// Opens the details page for the clicked prepared-order row, in the same way as
        /// GridView1_RowCommand.
        /// </summary>
        protected void GridView2_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "EditDetails")
            {
                GridViewRow row = (GridViewRow)((Button)e.CommandSource).NamingContainer;
                Label Transid = (Label)row.Cells[0].FindControl("lblTransid");

                string KeyTransid = Transid.Text.Trim();

                ///Redirect Page 
                Response.Redirect("~/OnlineKDSDetails.aspx?Transid=" + Encrypt_QueryString(KeyTransid.ToString().Trim()), true);
            }
        }
        #endregion

        #region LOADCancelledORDERLIST
        /// <summary>
        /// Fills GridView3 with transactions whose olStatus is "Cancel" and whose payment falls in
        /// the date range, following the same connect, clear, fill and bind steps as the other
        /// loaders.
        /// </summary>
        protected void LoadCancelledList(string BranchAlias, string D1, string D2)
        {
            System.Threading.Thread.Sleep(1000);
            MySqlConnection Con_Rds = new MySqlConnection(ConStr_Rds);
            Con_Rds.Open();

            string SqlQry1 = "Select T.Transid As TransID,T.Transno As TransNo, TP.PayDate As PayDate,T.DeliveryDate As DeliveryDate, Round(TP.PaymentAmount,2) as PayAmt, Tp.PaymentType As PaymentType,  T.Userid as UserID,IFNULL(T.olStatus,'Pending')  as Olstatus  From  " + BranchAlias + ".Trans as T   Join   " + BranchAlias + ".TransPayment as TP On T.Transid=TP.Transid  Inner Join  " + BranchAlias + ".OLUsermaster as U on T.Userid=U.Userid  Where Date(TP.PayDate) Between @FromDate and @ToDate And  T.Transstatus=2  And T.olStatus ='Cancel' ";

            MySqlCommand Cmd = new MySqlCommand(SqlQry1, Con_Rds);
            Cmd.Parameters.AddWithValue("@FromDate", txtStartDt.Text);
            Cmd.Parameters.AddWithValue("@ToDate", txtEndDt.Text);
            MySqlDataAdapter Da = new MySqlDataAdapter(Cmd);
            ds = new DataSet();
            Dt3.Clear();
            Da.Fill(Dt3);
            Con_Rds.Close();
            GridView3.DataSource = Dt3;
            GridView3.DataBind();
        }
        #endregion

        #region GridView3_RowCommand
        /// <summary>
        /// Opens the details page for the clicked cancelled-order row, in the same way as
        /// GridView1_RowCommand.
        /// </summary>
        protected void GridView3_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "EditDetails")
            {
                GridViewRow row = (GridViewRow)((Button)e.CommandSource).NamingContainer;
                Label Transid = (Label)row.Cells[0].FindControl("lblTransid");

                string KeyTransid = Transid.Text.Trim();

                ///Redirect Page 
                Response.Redirect("~/OnlineKDSDetails.aspx?Transid=" + Encrypt_QueryString(KeyTransid.ToString().Trim()), true);
            }
        }
        #endregion

        #region LoadAdvanceBooking
        /// <summary>
        /// Fills GridView4 with unprocessed orders paid on a day before their delivery day, sorted
        /// by delivery date and then TransID.
        /// </summary>
        protected void LoadAdvanceBooking(string BranchAlias, string D1, string D2)
        {
            System.Threading.Thread.Sleep(1000);

            MySqlConnection Con_Rds = new MySqlConnection(ConStr_Rds);
            Con_Rds.Open();

            // There is no date-range filter, so this grid lists every such pending order whatever
            // dates are typed; an order paid and delivered on the same day never appears here.
            string SqlQry1 = "Select T.Transid As TransID,T.Transno As TransNo, TP.PayDate As PayDate,T.DeliveryDate As DeliveryDate, Round(TP.PaymentAmount,2) as PayAmt, Tp.PaymentType As PaymentType,  T.Userid as UserID,IFNULL(T.olStatus,'Pending')  as Olstatus  From  " + BranchAlias + ".Trans as T   Join   " + BranchAlias + ".TransPayment as TP On T.Transid=TP.Transid  Inner Join  " + BranchAlias + ".OLUsermaster as U on T.Userid=U.Userid  Where Date(TP.PayDate) < Date(T.DeliveryDate) And  T.Transstatus=2  And T.olStatus Is Null Order by DeliveryDate, TransID";

            // The query has no parameters, so the adapter is built straight from the SQL text.
            MySqlDataAdapter Da = new MySqlDataAdapter(SqlQry1, Con_Rds);
            ds = new DataSet();
            Dt4.Clear();
            Da.Fill(Dt4);
            Con_Rds.Close();
            GridView4.DataSource = Dt4;
            GridView4.DataBind();

        }
        #endregion

        #region GridView4_RowCommand
        /// <summary>
        /// Opens the details page for the clicked advance-booking row, in the same way as
        /// GridView1_RowCommand.
        /// </summary>
        protected void GridView4_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "EditDetails")
            {
                GridViewRow row = (GridViewRow)((Button)e.CommandSource).NamingContainer;
                Label Transid = (Label)row.Cells[0].FindControl("lblTransid");

                string KeyTransid = Transid.Text.Trim();

                ///Redirect Page 
                Response.Redirect("~/OnlineKDSDetails.aspx?Transid=" + Encrypt_QueryString(KeyTransid.ToString().Trim()), true);
            }
        }
        #endregion

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {

        }

        #region GridView1_PageIndexChanging
        /// <summary>
        /// Data is not kept between requests, so a page change sets PageIndex and then queries
        /// again. The schema comes from Branch_HQ when the dropdown is hidden, otherwise from the
        /// selected branch name. The other three paging handlers follow the same pattern for their
        /// own grid.
        /// </summary>
        protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                // PageIndex has to be set before the reload, because the DataBind inside
                // LoadOrderList renders the page that is current at that moment.
                GridView1.PageIndex = e.NewPageIndex;
                LoadOrderList(Session["Branch_HQ"].ToString(), txtStartDt.Text, txtEndDt.Text);
            }

            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                GridView1.PageIndex = e.NewPageIndex;
                LoadOrderList(Cmb_BranchName, txtStartDt.Text, txtEndDt.Text);
            }
        }
        #endregion

        #region GridView2_PageIndexChanging
        protected void GridView2_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                GridView2.PageIndex = e.NewPageIndex;
                LoadCompletedList(Session["Branch_HQ"].ToString(), txtStartDt.Text, txtEndDt.Text);
            }

            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                GridView2.PageIndex = e.NewPageIndex;
                LoadCompletedList(Cmb_BranchName, txtStartDt.Text, txtEndDt.Text);
            }
        }
        #endregion

        #region GridView3_PageIndexChanging
        protected void GridView3_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                GridView3.PageIndex = e.NewPageIndex;
                LoadCancelledList(Session["Branch_HQ"].ToString(), txtStartDt.Text, txtEndDt.Text);
            }

            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                GridView3.PageIndex = e.NewPageIndex;
                LoadCancelledList(Cmb_BranchName, txtStartDt.Text, txtEndDt.Text);
            }
        }
        #endregion

        #region GridView4_PageIndexChanging
        protected void GridView4_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            if (cmbBranches.Visible == false)
            {
                GridView4.PageIndex = e.NewPageIndex;
                LoadAdvanceBooking(Session["Branch_HQ"].ToString(), txtStartDt.Text, txtEndDt.Text);
            }

            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                GridView4.PageIndex = e.NewPageIndex;
                LoadAdvanceBooking(Cmb_BranchName, txtStartDt.Text, txtEndDt.Text);
            }
        }
        #endregion

        #region cmbBranches_SelectedIndexChanged
        /// <summary>
        /// Switches the page to a newly chosen branch. It reloads rights and license for that
        /// branch, then either denies access or reloads the pending, prepared and cancelled grids.
        /// It stores the choice as the user's ActiveValue and refreshes the order indicator.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            System.Threading.Thread.Sleep(1000);
            // Choosing the placeholder reloads the page from scratch; that first request runs the
            // list loading and ActiveCall again.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("OnlineKDS.aspx");
            }

            else
            {
                // Rights are fetched for the chosen branch's id, which is the item value bound
                // from Branchid.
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
                    Session["Isdowld_Acess_7"] = Isdowld_Acess;
                }

                // A non-empty result resets the active branch to the first branch. In that case
                // DtLicense is not refilled, so the L_OnlineKDS value already in session decides
                // access below.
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

                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + Cmb_BranchName + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }

                // Copies the license flag into session only when a license row came back.
                if (DtLicense.Rows.Count > 0)
                {
                    L_OnlineKDS = DtLicense.Rows[0]["ONLINEKDS"].ToString();
                    Session["L_OnlineKDS"] = L_OnlineKDS;
                }

                if (Session["L_OnlineKDS"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }

                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    // Only the pending, prepared and cancelled grids are reloaded on a branch
                    // change.
                    LoadOrderList(Cmb_BranchName, txtStartDt.Text, txtEndDt.Text);
                    LoadCompletedList(Cmb_BranchName, txtStartDt.Text, txtEndDt.Text);
                    LoadCancelledList(Cmb_BranchName, txtStartDt.Text, txtEndDt.Text);

                    // The ActiveValue has to be written before ShowHideDive, which reads the
                    // branch back from portaldb.usermaster to count its notifications.
                    UPDATEBRANCH(Cmb_BranchName);
                    ShowHideDive();
                }
            }

            // Reached only when no redirect ended the request above; it writes Cmb_BranchName as
            // the ActiveValue again.
            UPDATEBRANCH(Cmb_BranchName);

        }
        #endregion

        #region ShowHideDive
        /// <summary>
        /// Reads the user's stored branch, counts its olkdsnotification rows with Status 0, and
        /// shows or hides the master page's dvOrderCnt indicator. For example, three such rows show
        /// "3" in lblOrderCnt and play the sound once when the page loads. An empty string or zero
        /// hides the indicator.
        /// </summary>
        public void ShowHideDive()
        {
            string Queryactive = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(Queryactive);

            // The count is taken in the schema named by ActiveValue, so it follows whatever
            // UPDATEBRANCH last stored.
            OrderCnt = ObjMain.ExecuteScalar("select count(*) as Cnt from   " + ActiveCallvalue + ".olkdsnotification where Status=0");

            // An empty result is handled before Convert.ToInt32, which cannot parse an empty
            // string.
            if (OrderCnt == "")
            {
                HtmlGenericControl dvOrderCnt = (HtmlGenericControl)Master.FindControl("dvOrderCnt");
                dvOrderCnt.Visible = false;
            }

            else
            {
                if (Convert.ToInt32(OrderCnt) != 0)
                {
                    HtmlGenericControl dvOrderCnt = (HtmlGenericControl)Master.FindControl("dvOrderCnt");
                    Label lblOrderCnt = Master.FindControl("lblOrderCnt") as System.Web.UI.WebControls.Label;
                    dvOrderCnt.Visible = true;
                    lblOrderCnt.Text = OrderCnt;

                    // The startup script is registered under the key "OrderSound", so it is
                    // emitted at most once per page render.
                    ClientScript.RegisterStartupScript(GetType(), "OrderSound", "new Audio('IMG/Sample.wav').play();", true);
                }

                else
                {
                    HtmlGenericControl dvOrderCnt = (HtmlGenericControl)Master.FindControl("dvOrderCnt");
                    dvOrderCnt.Visible = false;
                }
            }

        }
        #endregion

        #region Encrypt_QueryString
        /// <summary>
        /// Turns a string into Base64 DES ciphertext for a query string, using the 8-byte IV below
        /// and the first eight characters of CryptoKey as the key. Decrypt_QueryString reverses it
        /// with the same key and IV. DES takes exactly 8 key bytes, so those eight characters must
        /// each encode to a single UTF-8 byte.
        /// </summary>
        public static string Encrypt_QueryString(string str)
        {
            string CryptoKey = "CRYPTO_KEY_PLACEHOLDER";
            byte[] keys = { };
            byte[] IV = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xab, 0xcd, 0xef };

            // Convert the Key into byte array
            keys = System.Text.Encoding.UTF8.GetBytes(CryptoKey.Substring(0, 8));

            // Now let us start the DESCrypto process
            DESCryptoServiceProvider objCryptoProvider = new DESCryptoServiceProvider();
            // The plain text is UTF-8 encoded, so non-ASCII characters take more than one byte
            // before padding.
            byte[] inputByteArray = System.Text.Encoding.UTF8.GetBytes(str);

            System.IO.MemoryStream objMemoryStream = new System.IO.MemoryStream();
            // The provider's default CBC mode and PKCS7 padding apply, so the output length is the
            // input length rounded up to the next multiple of 8 bytes.
            CryptoStream objCryptoStream = new CryptoStream(objMemoryStream, objCryptoProvider.CreateEncryptor(keys, IV), CryptoStreamMode.Write);

            objCryptoStream.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock writes the padded last block; without it the stream would be missing
            // its final 8 bytes and could not be decrypted.
            objCryptoStream.FlushFinalBlock();

            // A three-character id gives 3 bytes, padded to 8, which is 12 Base64 characters; an
            // eight-character id pads to 16 bytes, which is 24 characters.
            return Convert.ToBase64String(objMemoryStream.ToArray());
        }
        #endregion

        #region Decrypt_QueryString
        /// <summary>
        /// Reverses Encrypt_QueryString with the same key, IV and UTF-8 decoding, returning the
        /// original string.
        /// </summary>
        public static string Decrypt_QueryString(string str)
        {
            // Base64 may contain '+', which reaches the page as a space when it arrives unencoded
            // in a query string; putting '+' back restores the exact ciphertext.
            str = str.Replace(" ", "+");
            string CryptoKey = "CRYPTO_KEY_PLACEHOLDER";

            byte[] keys = { };
            byte[] IV = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xab, 0xcd, 0xef };
            byte[] inputByteArray = new byte[str.Length];
            keys = System.Text.Encoding.UTF8.GetBytes(CryptoKey.Substring(0, 8));

            DESCryptoServiceProvider crytpoProvider = new DESCryptoServiceProvider();
            // Input that is not valid Base64 throws FormatException here.
            inputByteArray = Convert.FromBase64String(str);

            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, crytpoProvider.CreateDecryptor(keys, IV), CryptoStreamMode.Write);

            cryptoStream.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock checks and strips the PKCS7 padding, and throws
            // CryptographicException when the ciphertext was not made with the same key and IV.
            cryptoStream.FlushFinalBlock();

            System.Text.Encoding encoding = System.Text.Encoding.UTF8;
            return encoding.GetString(memoryStream.ToArray());
        }
        #endregion
    }
}
