/*
 * Web Forms page that lists till transactions from a branch database's rapo table for a date
 * range, labelling TransType 0 rows RA and TransType 1 rows PO, and can stream the same data as an
 * Excel download. Page_Load picks one of four paths from the session flags IsSuperAdmin,
 * IsMultiBranch and PortalTypeId. Multi-branch users get a branch drop-down and their last saved
 * branch through ActiveCall, while single-branch users get their HQ branch directly. Before data
 * is bound, page rights are read for page id 18 and a license flag is checked, and a denial
 * redirects to DeniedPage.aspx. The chosen branch alias is the database name in every query,
 * quoted by QuoteIdentifier, while dates go in as parameters. Changing branch saves the alias to
 * usermaster.ActiveValue so the next visit starts there.
 */
namespace MILALIX
{
    #region Directives
    using AjaxControlToolkit;
    using CLS_BL;
    using CLS_DL;
    using CLS_PL;
    using Microsoft.Security.Application;
    using MySql.Data.MySqlClient;
    using System;
    using System.Configuration;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Threading;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    #endregion

    /// <summary>
    /// Fields of this class live for one request only, because a new page object serves each
    /// request; anything that must last between requests is kept in Session or in the controls'
    /// view state.
    /// </summary>
    public class RAPOReport : System.Web.UI.Page
    {
        #region Controls
        protected Button Button1;
        protected UpdatePanel updatepanel1;
        protected TextBox txtStartDt;
        protected CalendarExtender Cal1;
        protected TextBox txtEndDt;
        protected CalendarExtender Cal2;
        protected Label lblBranchAliasName;
        protected DropDownList cmbBranches;
        protected DropDownList cmbRAPO;
        protected Button btnGetReports;
        protected Button btnGenerateRpt;
        protected Label lblGreeting;
        protected HtmlGenericControl idGenReport;
        protected Label lblMsgTotalSelection;
        protected GridView gvRAPOList;
        protected UpdateProgress UpdateProgress;
        #endregion

        #region Variables Declaration
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();
        int K = 0, L = 0, S = 0;
        private string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        private string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Taken when the page object is built, so each request sees its own current time;
        /// Curr_DateOnly fills both date boxes on first load.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        /// <summary>
        /// Shared table reused by the rights lookups; BindGridview and cmbRAPO_SelectedIndexChanged
        /// declare their own local DT instead.
        /// </summary>
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        DataTable DtVal1 = new DataTable();
        DataTable DtVal2 = new DataTable();
        DataTable DtVal3 = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        /// <summary>
        /// Branch alias that serves as the database name for queries; loaded from
        /// usermaster.ActiveValue and replaced by the first branch when it names the HQ database.
        /// </summary>
        string ActiveCallvalue = string.Empty;
        string PID=string.Empty;
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        string L_MaxUserCnt = string.Empty;
        string L_RAPO = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DateTime MonthstartDt;
        #endregion
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;
        decimal GTOTAMT;
        decimal GDISCAMT;
        decimal totqty = 0;
        /// <summary>
        /// Running sum for the footer of gvRAPOList, added to in gvRAPOList_RowDataBound; it starts
        /// at 0 on each request because the page is rebuilt.
        /// </summary>
        decimal DisscntQty = 0;

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id passed to every rights lookup on this page.
            PID = "18";

            // Date boxes are set only on first load, so a range the user edited survives
            // postbacks.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Redirect ends the response, so nothing below runs for a session without a user name.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // The branches are tested in order; the first needs super-admin and multi-branch with
            // an empty PortalTypeId, so the later single-flag tests only see users that failed it.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && (Convert.ToBoolean(Session["IsMultiBranch"])))
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    string activeval = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(activeval);

                    if (ActiveCallvalue != "" || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }
                }

            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                { LoadBranchName4SuperAdmin(); }
                // Runs on every request, so cd_BranchAlias follows whatever text the drop-down
                // currently shows, including the 'Select Branch' prompt.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }

            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {

                if (!IsPostBack)
                {

                    // The drop-down must be filled before ActiveCall, which selects an item in it
                    // by text.
                    LoadBranchName();
                    ActiveCall();
                }
            }

            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && (!Convert.ToBoolean(Session["IsMultiBranch"])))
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // Resolves the company id from Cd_Id, then the HQ, then the display name shown in
                // lblBranchAliasName.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                #region Variable Assigning
                // Session values are read with ToString, so each key used here must already be set
                // at login.
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                // Rights are copied into Session so later handlers such as btnExcel_Click can
                // check Isdowld_Acess without another lookup; when no row comes back, the earlier
                // session values stay.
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
                #endregion
                #region License
                // Either flag equal to "N" sends the user to DeniedPage.aspx; any other value,
                // including blank, lets the page run.
                if (Session["L_ItemSales"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");

                }
                else
                {

                    // HtmlEncode leaves a date made of digits and hyphens as it is, and the
                    // encoded text serves both in the label and as the query parameter.
                    string sd = Encoder.HtmlEncode(txtStartDt.Text.Trim());
                    string ed = Encoder.HtmlEncode(txtEndDt.Text.Trim());
                    lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + sd + "&nbsp;&nbsp;  to  &nbsp;&nbsp;" + ed;

                    idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");

                    if (!IsPostBack)
                    {
                        // Without download rights a script alert is written straight into the
                        // response and nothing is bound.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            btnGetReports.Visible = true;
                            // On this path the drop-down was hidden just above, so the HQ data is
                            // bound on first load.
                            if (!cmbBranches.Visible)
                            {
                                BindGridview(Session["Branch_HQ"].ToString(), sd, ed);
                            }
                        }

                    }
                }
                #endregion
            }


            else
            {

            }
        }

        /// <summary>
        /// Actives the call.
        /// </summary>
        private void ActiveCall()
        {
            // Restores the multi-branch user's working branch and binds it: the saved alias from
            // usermaster, or the first branch when none is saved; an HQ alias is swapped for the
            // first branch and saved; then rights, license and data follow in that order.
            string sd = Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string ed = Encoder.HtmlEncode(txtEndDt.Text.Trim());
            string activeval = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(activeval);

            if (ActiveCallvalue == "")
            {
                // Fallback when no branch is saved: the first branch for this HQ and user.
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            }

            // Asks the alias's own branches table for a row with its own name under branchID 1; a
            // non-empty result marks the alias as the HQ database.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + QuoteIdentifier(ActiveCallvalue) + ".branches where Branchname='" + EscapeLiteral(ActiveCallvalue) + "' and branchID=1;");


            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                // Saves the replacement so later loads start from it directly.
                UPDATEBRANCH(ActiveCallvalue);
            }

            cd_BranchAlias = ActiveCallvalue;

            // Gets the display name of the alias, then the alias again from that name; the
            // drop-down shows full names, not aliases.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // Selects the item whose text equals the resolved full name, so the list must already
            // be bound by LoadBranchName or LoadBranchName4SuperAdmin.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

            // Branch id for the rights lookup; an empty result falls back to
            // Session["Fistbranch"].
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


            // License chain: the selected branch id and alias give cd_id in companydetails, cd_id
            // gives portaltypeid in invoicedetails, and that portal type gives the license row
            // whose RAPOREPORT column gates this page.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid='" + EscapeLiteral(cmbBranches.SelectedItem.Value) + "' and cd_branchalias='" + EscapeLiteral(ActiveCallvalue) + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id='" + EscapeLiteral(Rcd_id) + "';");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_RAPO = DtLicense.Rows[0]["RAPOREPORT"].ToString();

                Session["L_RAPO"] = L_RAPO;

            }



            // When no license row was found, Session["L_RAPO"] keeps the value from an earlier
            // request; "N" in it or in page access denies.
            if (Session["L_RAPO"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");

            }
            else
            {
                lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + sd + "&nbsp;&nbsp;  to  &nbsp;&nbsp;" + ed;
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                // Data is read from the ActiveCallvalue database, while cd_BranchAlias has just
                // been set to the display text.
                BindGridview(ActiveCallvalue, sd, ed);
                // Holds the request for two seconds after binding.
                Thread.Sleep(2000);
            }




        }

        /// <summary>
        /// Handles the Click event of the btnGetReports control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void btnGetReports_Click(object sender, EventArgs e)
        {
            // Rebinds the grid for the current date boxes: the session HQ alias when the drop-down
            // is hidden, otherwise the alias looked up from the selected item's full name.
            string s = Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string ed = Encoder.HtmlEncode(txtEndDt.Text.Trim());

            if (!cmbBranches.Visible)
            {
                btnGetReports.Visible = true;
                BindGridview(Session["Branch_HQ"].ToString(), s, ed);

                lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + s + "&nbsp;&nbsp;  to  &nbsp;&nbsp;" + ed;
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");

            }
            else if (cmbBranches.Visible)
            {
                // The drop-down text is the full name; GetBranchRealValue maps it back to the
                // alias that names the database.
                Curr_BranchFullName = cmbBranches.SelectedItem.Text; cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                lblMsgTotalSelection.Text = "Search Result - from &nbsp;&nbsp;" + s + "&nbsp;&nbsp;  to  &nbsp;&nbsp;" + ed;
                idGenReport.Attributes.Add("style", "background-color: #4c4c4c; color: White;font-size:14px;");

                BindGridview(cd_BranchAlias, s, ed);
            }
        }

        /// <summary>
        /// Wraps a name in backticks for use as a MySQL identifier, doubling any backtick inside;
        /// for example a`b becomes `a``b`, and null becomes an empty quoted name.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "`" + (name ?? string.Empty).Replace("`", "``") + "`";
        }

        /// <summary>
        /// Escapes a value for placement between single quotes in SQL text via
        /// MySqlHelper.EscapeString; null turns into an empty string, so the query then compares
        /// against ''.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? string.Empty : MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// Loads the RA and PO rows of one branch database into gvRAPOList. The inner union tags
        /// TransType 0 as RA and TransType 1 as PO, so other types never appear. BETWEEN on
        /// date(BusinessDate) includes both end days, so equal start and end dates give that one
        /// day.
        /// </summary>
        private void BindGridview(string BranchName, string D1, string D2)
        {
            DataTable DT = new DataTable();
            String Query = "select H.Termid , H.Transdate,H.Cashierid , H.Transtype, H.Paymenttype,H.Paycurrency,H.Amount,H.Notes,H.Businessdate ,H.RAPO from  ( select Termid , Transdate,Cashierid , Transtype, Paymenttype,Paycurrency,Amount,Notes,Businessdate,'RA' AS RAPO" +
                                            " from {0}.rapo  Where date(BusinessDate) Between  @D1  and   @D2  And TransType in (0) " +
                                            " Union all " +
                                            " select Termid , Transdate,Cashierid , Transtype, Paymenttype,Paycurrency,Amount,Notes,Businessdate ,'PO' AS RAPO from {0}.rapo " +
                                            " Where date(BusinessDate) Between @D1  and   @D2  And TransType in (1) " +
                                            " ) H ";



            // {0} appears twice and both places get the same quoted database name; only the dates
            // travel as parameters.
            string Query1 = string.Format(Query, QuoteIdentifier(BranchName));
            DT = ObjMain.NewGetData_DT(Query1, new MySqlParameter("@D1", D1), new MySqlParameter("@D2", D2));
            gvRAPOList.DataSource = DT;
            gvRAPOList.DataBind();
        }
        /// <summary>
        /// Only makes the grid visible; data is bound by the other handlers.
        /// </summary>
        protected void btnGenerateRpt_Click(object sender, EventArgs e)
        {
            gvRAPOList.Visible = true;

        }

        /// <summary>
        /// Fills the drop-down with the branches a normal multi-branch user may see, text from
        /// branchfullname and value from Branchid, then puts 'Select Branch' at index 0; with no
        /// rows the list is left unbound.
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
        /// Same binding as LoadBranchName, but from the super-admin branch list.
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
        /// Saves the alias as the user's ActiveValue so ActiveCall can restore it on the next
        /// visit. The as-string test passes only when Session["UserId"] holds a non-empty string;
        /// any other type, or no value, sends the user to Login.aspx.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();

                // The alias is escaped; the user id is appended as read from the session.
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + EscapeLiteral(ActiveCallvalue) + "' where Userid=" + Useridvalue;
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Switches the report to the chosen branch. Index 0 is the 'Select Branch' prompt and
        /// reloads the page by redirect, which ends the response before the final UPDATEBRANCH.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            string sd = Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string ed = Encoder.HtmlEncode(txtEndDt.Text.Trim());

            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("RAPOReport.aspx");
            }
            else
            {
                // Rights come from the selected item's value, the Branchid bound by the Load
                // methods.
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

                // Unlike ActiveCall, this query uses the unqualified branches table of the
                // connection's default database and tests the ActiveCallvalue field as it stands
                // on this request.
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + EscapeLiteral(ActiveCallvalue) + "' and branchID=1;");


                // When that matches, the HQ's first branch is saved and no license lookup or
                // binding happens; DtLicense is then still the empty field table, so the session
                // flags decide.
                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);

                }

                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;


                    // Turns the display name back into the alias that names the branch database;
                    // that alias feeds both the license chain and the query.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid='" + EscapeLiteral(cmbBranches.SelectedItem.Value) + "' and cd_branchalias='" + EscapeLiteral(Cmb_BranchName) + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id='" + EscapeLiteral(Rcd_id) + "';");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                if (DtLicense.Rows.Count > 0)
                {
                    L_RAPO = DtLicense.Rows[0]["RAPOREPORT"].ToString();

                    Session["L_RAPO"] = L_RAPO;

                }



                if (Session["L_RAPO"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");

                }
                else
                {
                    cd_BranchAlias = Cmb_BranchName;
                    BindGridview(Cmb_BranchName, sd, ed);
                }


            }

            // Saves whichever alias cd_BranchAlias holds at this point, so the choice carries into
            // the next Page_Load.
            UPDATEBRANCH(cd_BranchAlias);
        }






        /// <summary>
        /// Filters the grid by the second drop-down: index 1 shows RA and PO, 2 only RA, 3 only PO;
        /// index 0 leaves the grid as it was last bound.
        /// </summary>
        protected void cmbRAPO_SelectedIndexChanged(object sender, EventArgs e)
        {
            string sd = Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string ed = Encoder.HtmlEncode(txtEndDt.Text.Trim());


            if (cmbBranches.Visible)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;

                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            }

            // The two visibility checks exclude each other; for the hidden drop-down the HQ alias
            // from session is the database.
            if (!cmbBranches.Visible)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem != null ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;
                cd_BranchAlias = Session["Branch_HQ"].ToString();
            }


            DataTable DT = new DataTable();
            // Each case repeats the union from BindGridview, with @StartDT and @EndDt in place of
            // @D1 and @D2.
            if (cmbRAPO.SelectedIndex == 1)
            {

                String Query = "select H.Termid , H.Transdate,H.Cashierid , H.Transtype, H.Paymenttype,H.Paycurrency,H.Amount,H.Notes,H.Businessdate ,H.RAPO from  ( select Termid , Transdate,Cashierid , Transtype, Paymenttype,Paycurrency,Amount,Notes,Businessdate,'RA' AS RAPO" +
                                                " from {0}.rapo  Where date(BusinessDate) Between  @StartDT  and  @EndDt  And TransType in (0) " +
                                                " Union all " +
                                                " select Termid , Transdate,Cashierid , Transtype, Paymenttype,Paycurrency,Amount,Notes,Businessdate ,'PO' AS RAPO from {0}.rapo " +
                                                " Where date(BusinessDate) Between  @StartDT  and @EndDt  And TransType in (1) " +
                                               " )H ";

                string Query1 = string.Format(Query, QuoteIdentifier(cd_BranchAlias));
                DT = ObjMain.NewGetData_DT(Query1, new MySqlParameter("@StartDT", sd), new MySqlParameter("@EndDt", ed));
                gvRAPOList.DataSource = DT;
                gvRAPOList.DataBind();
            }
            else if (cmbRAPO.SelectedIndex == 2)
            {
                String Query = "select H.Termid , H.Transdate,H.Cashierid , H.Transtype, H.Paymenttype,H.Paycurrency,H.Amount,H.Notes,H.Businessdate ,H.RAPO from  ( select Termid , Transdate,Cashierid , Transtype, Paymenttype,Paycurrency,Amount,Notes,Businessdate,'RA' AS RAPO" +
                                                " from {0}.rapo  Where date(BusinessDate) Between  @StartDT  and  @EndDt  And TransType in (0) " +
                                                " Union all " +
                                                " select Termid , Transdate,Cashierid , Transtype, Paymenttype,Paycurrency,Amount,Notes,Businessdate ,'PO' AS RAPO from {0}.rapo " +
                                                " Where date(BusinessDate) Between  @StartDT  and  @EndDt  And TransType in (1) " +
                                               " )H  WHERE  H.RAPO='RA'";

                // The outer WHERE on H.RAPO runs after the union has labelled each row, keeping
                // only the RA rows here and only the PO rows in the next case.
                string Query1 = string.Format(Query, QuoteIdentifier(cd_BranchAlias));
                DT = ObjMain.NewGetData_DT(Query1, new MySqlParameter("@StartDT", sd), new MySqlParameter("@EndDt", ed));
                gvRAPOList.DataSource = DT;
                gvRAPOList.DataBind();
            }
            if (cmbRAPO.SelectedIndex == 3)
            {
                String Query = "select H.Termid , H.Transdate,H.Cashierid , H.Transtype, H.Paymenttype,H.Paycurrency,H.Amount,H.Notes,H.Businessdate ,H.RAPO from  ( select Termid , Transdate,Cashierid , Transtype, Paymenttype,Paycurrency,Amount,Notes,Businessdate,'RA' AS RAPO" +
                                                " from {0}.rapo  Where date(BusinessDate) Between @StartDT  and  @EndDt  And TransType in (0) " +
                                                " Union all " +
                                                " select Termid , Transdate,Cashierid , Transtype, Paymenttype,Paycurrency,Amount,Notes,Businessdate ,'PO' AS RAPO from {0}.rapo " +
                                                " Where date(BusinessDate) Between @StartDT  and  @EndDt And TransType in (1) " +
                                               " )H  WHERE  H.RAPO='PO' ";

                string Query1 = string.Format(Query, QuoteIdentifier(cd_BranchAlias));
                DT = ObjMain.NewGetData_DT(Query1, new MySqlParameter("@StartDT", sd), new MySqlParameter("@EndDt", ed));
                gvRAPOList.DataSource = DT;
                gvRAPOList.DataBind();
            }
        }

        /// <summary>
        /// Adds each data row's lblRDisqty text into DisscntQty and writes the sum into the footer
        /// label lblGrandDiscQTY. It needs the grid's templates to hold those labels with numeric
        /// text; GridView binds the footer after all data rows, so the sum is complete.
        /// </summary>
        protected void gvRAPOList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                GridView gvPOSSalesDetails = e.Row.FindControl("gvRAPOList") as GridView;
                Label lblRDisqty = (Label)e.Row.FindControl("lblRDisqty");
                // For rows showing 2 and 3.5 the footer shows 5.5; the text is parsed with the
                // server's current culture.
                DisscntQty = DisscntQty + Convert.ToDecimal(lblRDisqty.Text);
            }
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                Label lbltotnetamt = (Label)e.Row.FindControl("lblGrandDiscQTY");
                lbltotnetamt.Text = DisscntQty.ToString();
            }
        }

        /// <summary>
        /// Exports the current selection as an .xls download built from HTML table markup. Without
        /// download rights an alert is registered through ScriptManager, so it also runs after an
        /// UpdatePanel partial postback.
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
        {
            string sd = Encoder.HtmlEncode(txtStartDt.Text.Trim());
            string ed = Encoder.HtmlEncode(txtEndDt.Text.Trim());
            if (Session["Isdowld_Acess"].ToString() == "N")
            {
                System.Web.UI.Page abc = HttpContext.Current.Handler as System.Web.UI.Page;

                string message = "No Access To download";

                ScriptManager.RegisterStartupScript(abc, abc.GetType(), "err_msg", "alert('" + message + "');", true);
            }
            else
            {

                // Index 0 is the 'Select Branch' prompt and exports nothing.
                if (cmbBranches.SelectedIndex != 0)
                {
                    // Passes for a visible drop-down or for the hidden, disabled one of
                    // single-branch users; the hidden case takes the HQ alias from session.
                    if (cmbBranches.Visible || !cmbBranches.Enabled)
                    {
                        BranchFullName = cmbBranches.Visible ? cmbBranches.SelectedItem.Text : Curr_BranchFullName;
                        Cmb_BranchName = cmbBranches.Visible ? ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName) : Session["Branch_HQ"].ToString();
                        if (cmbRAPO.SelectedIndex == 1)
                        {

                            // Same union as the grid, but dates are formatted as day/month/year
                            // and Amount is rounded to two places, so the file shows text dates.
                            String Query = "select H.Termid , H.Transdate,H.Cashierid , H.Transtype, H.Paymenttype,H.Paycurrency,H.Amount,H.Notes,H.Businessdate ,H.RAPO from  ( select Termid , "
                + " DATE_FORMAT(Transdate, '%d/%m/%Y') as  Transdate,Cashierid , Transtype, Paymenttype,Paycurrency, round(Amount,2) as Amount " +
                ",Notes, DATE_FORMAT(Businessdate, '%d/%m/%Y') as  Businessdate,'RA' AS RAPO" +
                                                " from {0}.rapo  Where date(BusinessDate) Between  @StartDT  and  @EndDt  And TransType in (0) " +
                                                " Union all " +
                                                " select Termid , "

                + " DATE_FORMAT(Transdate, '%d/%m/%Y') as  Transdate,Cashierid , Transtype, Paymenttype,Paycurrency,round(Amount,2) as Amount,Notes,"
                + "DATE_FORMAT(Businessdate, '%d/%m/%Y') as  Businessdate ,'PO' AS RAPO from  {0}.rapo " +
                                                " Where date(BusinessDate) Between   @StartDT  and  @EndDt  And TransType in (1) " +
                                               " )H ";

                            string Query1 = string.Format(Query, QuoteIdentifier(Cmb_BranchName));
                            DtVal1 = ObjMain.NewGetData_DT(Query1, new MySqlParameter("@StartDT", sd), new MySqlParameter("@EndDt", ed));

                            // Inserts a running-total row after each data row. Tracing amounts 10,
                            // 20 and 5: row 0 adds 10; row 1 inserts 10 and steps onto the 20,
                            // total 30; the next pass inserts 30 before the 5, total 35; the
                            // appended row holds 35. The table becomes 10, 10, 20, 30, 5, 35, and
                            // an empty result yields one row of 0.
                            decimal total = 0;

                            for (int row = 0; row <= DtVal1.Rows.Count - 1; row++)
                            {

                                if (row > 0)
                                {
                                    DtVal1.Rows.InsertAt(DtVal1.NewRow(), row);
                                    DtVal1.Rows[row]["Amount"] = total;
                                    // Steps past the inserted row so the next addition reads the
                                    // data row just below it; Rows.Count grows with each insert,
                                    // so the loop bound follows.
                                    row++;
                                }

                                total += Convert.ToDecimal(DtVal1.Rows[row]["Amount"]);
                            }

                            DtVal1.Rows.Add(DtVal1.NewRow());
                            DtVal1.Rows[DtVal1.Rows.Count - 1]["Amount"] = total;

                            // A throwaway GridView generates columns from the table; it is
                            // rendered to a string and never added to the page.
                            GridView gvExpExl = new GridView();
                            gvExpExl.ShowFooter = true;
                            gvExpExl.AllowPaging = false;
                            gvExpExl.DataSource = DtVal1;
                            gvExpExl.DataBind();

                            // Clears the buffered page output so only the style block and table
                            // reach the client, sent with an Excel content type and an attachment
                            // file name.
                            Response.Clear();
                            Response.Buffer = true;
                            Response.AddHeader("content-disposition",
                             "attachment;filename=RAPOALL.xls");
                            Response.Charset = "";
                            Response.ContentType = "application/vnd.ms-excel";
                            StringWriter sw = new StringWriter();
                            HtmlTextWriter hw = new HtmlTextWriter(sw);
                            for (int k = 0; k < gvExpExl.Rows.Count; k++)
                            {
                                // Tags every rendered row with class textmode.
                                gvExpExl.Rows[k].Attributes.Add("class", "textmode");
                            }
                            gvExpExl.RenderControl(hw);

                            //style to format numbers to string
                            string style = @"<style> TD { mso-number-format:\@; } </style>";
                            Response.Write(style);
                            Response.Output.Write(sw.ToString());
                            Response.Flush();
                            // Response.End stops the request after flushing, so no page markup
                            // follows the table.
                            Response.End();

                        }
                        else if (cmbRAPO.SelectedIndex == 2)
                        {
                            // RA-only export: same shaping and running-total rows as the full
                            // export, under the file name ExportRA.xls.
                            String Query = "select H.Termid , H.Transdate,H.Cashierid , H.Transtype, H.Paymenttype,H.Paycurrency,H.Amount,H.Notes,H.Businessdate ,H.RAPO from  ( select Termid,DATE_FORMAT(Transdate, '%d/%m/%Y') as  Transdate,"
                + "Cashierid , Transtype, Paymenttype,Paycurrency,round(Amount,2) as Amount,Notes,DATE_FORMAT(Businessdate, '%d/%m/%Y') as  Businessdate,'RA' AS RAPO" +
                                                " from {0}.rapo  Where date(BusinessDate) Between  @StartDT  and  @EndDt  And TransType in (0) " +
                                                " Union all " +
                                                " select Termid,DATE_FORMAT(Transdate, '%d/%m/%Y') as  Transdate,Cashierid , Transtype, Paymenttype,Paycurrency,round(Amount,2) as Amount,Notes,"
                  + "DATE_FORMAT(Businessdate, '%d/%m/%Y') as  Businessdate ,'PO' AS RAPO from {0}.rapo " +
                                                " Where date(BusinessDate) Between  @StartDT  and  @EndDt  And TransType in (1) " +
                                               " )H  WHERE  H.RAPO='RA'";

                            string Query1 = string.Format(Query, QuoteIdentifier(Cmb_BranchName));
                            DtVal2 = ObjMain.NewGetData_DT(Query1, new MySqlParameter("@StartDT", sd), new MySqlParameter("@EndDt", ed));

                            decimal total = 0;

                            for (int row = 0; row <= DtVal2.Rows.Count - 1; row++)
                            {

                                if (row > 0)
                                {
                                    DtVal2.Rows.InsertAt(DtVal2.NewRow(), row);
                                    DtVal2.Rows[row]["Amount"] = total;
                                    row++;
                                }

                                total += Convert.ToDecimal(DtVal2.Rows[row]["Amount"]);
                            }

                            DtVal2.Rows.Add(DtVal2.NewRow());
                            DtVal2.Rows[DtVal2.Rows.Count - 1]["Amount"] = total;

                            GridView gvExpExl = new GridView();
                            gvExpExl.ShowFooter = true;
                            gvExpExl.AllowPaging = false;
                            gvExpExl.DataSource = DtVal2;
                            gvExpExl.DataBind();

                            Response.Clear();
                            Response.Buffer = true;
                            Response.AddHeader("content-disposition",
                             "attachment;filename=ExportRA.xls");
                            Response.Charset = "";
                            Response.ContentType = "application/vnd.ms-excel";
                            StringWriter sw = new StringWriter();
                            HtmlTextWriter hw = new HtmlTextWriter(sw);
                            for (int k = 0; k < gvExpExl.Rows.Count; k++)
                            {
                                gvExpExl.Rows[k].Attributes.Add("class", "textmode");
                            }
                            gvExpExl.RenderControl(hw);

                            //style to format numbers to string
                            string style = @"<style> TD { mso-number-format:\@; } </style>";
                            Response.Write(style);
                            Response.Output.Write(sw.ToString());
                            Response.Flush();
                            Response.End();
                        }
                        else if (cmbRAPO.SelectedIndex == 3)
                        {

                            // PO-only export: same steps again, under the file name ExportPO.xls.
                            String Query = "select H.Termid , H.Transdate,H.Cashierid , H.Transtype, H.Paymenttype,H.Paycurrency,H.Amount,H.Notes,H.Businessdate ,H.RAPO from  ( select Termid ,DATE_FORMAT(Transdate, '%d/%m/%Y') as  Transdate,"
                + "Cashierid , Transtype, Paymenttype,Paycurrency,round(Amount,2) as Amount,Notes,DATE_FORMAT(Businessdate, '%d/%m/%Y') as  Businessdate,'RA' AS RAPO" +
                                                " from {0}.rapo  Where date(BusinessDate) Between  @StartDT  and  @EndDt  And TransType in (0) " +
                                                " Union all " +
                                                " select Termid ,DATE_FORMAT(Transdate, '%d/%m/%Y') as  Transdate,Cashierid , Transtype, Paymenttype,Paycurrency,round(Amount,2) as Amount,Notes,"
                 + "DATE_FORMAT(Businessdate, '%d/%m/%Y') as  Businessdate ,'PO' AS RAPO from {0}.rapo " +
                                                " Where date(BusinessDate) Between  @StartDT  and  @EndDt  And TransType in (1) " +
                                               " )H  WHERE  H.RAPO='PO'";

                            string Query1 = string.Format(Query, QuoteIdentifier(Cmb_BranchName));
                            DtVal3 = ObjMain.NewGetData_DT(Query1, new MySqlParameter("@StartDT", sd), new MySqlParameter("@EndDt", ed));

                            decimal total = 0;

                            for (int row = 0; row <= DtVal3.Rows.Count - 1; row++)
                            {

                                if (row > 0)
                                {
                                    DtVal3.Rows.InsertAt(DtVal3.NewRow(), row);
                                    DtVal3.Rows[row]["Amount"] = total;
                                    row++;
                                }

                                total += Convert.ToDecimal(DtVal3.Rows[row]["Amount"]);
                            }

                            DtVal3.Rows.Add(DtVal3.NewRow());
                            DtVal3.Rows[DtVal3.Rows.Count - 1]["Amount"] = total;

                            GridView gvExpExl = new GridView();
                            gvExpExl.ShowFooter = true;
                            gvExpExl.AllowPaging = false;
                            gvExpExl.DataSource = DtVal3;
                            gvExpExl.DataBind();

                            Response.Clear();
                            Response.Buffer = true;
                            Response.AddHeader("content-disposition",
                             "attachment;filename=ExportPO.xls");
                            Response.Charset = "";
                            Response.ContentType = "application/vnd.ms-excel";
                            StringWriter sw = new StringWriter();
                            HtmlTextWriter hw = new HtmlTextWriter(sw);
                            for (int k = 0; k < gvExpExl.Rows.Count; k++)
                            {
                                gvExpExl.Rows[k].Attributes.Add("class", "textmode");
                            }
                            gvExpExl.RenderControl(hw);

                            //style to format numbers to string
                            string style = @"<style> TD { mso-number-format:\@; } </style>";
                            Response.Write(style);
                            Response.Output.Write(sw.ToString());
                            Response.Flush();
                            Response.End();
                        }



                    }
                }
            }
        }
    }


}
