/*
 * Builds a group sales report for one branch database over a date range. Each branch alias is used
 * as a MySQL schema name. Page_Load picks the branch from the Session role flags, either from a
 * dropdown or from Session["Branch_HQ"]. ActiveCall and cmbBranches_SelectedIndexChanged combine
 * the page rights row and the license row, cache them in Session, and send users with an "N" page
 * or license flag to DeniedPage.aspx. LoadGroupSalesMainQuery binds one total row per group
 * column. gv_RowDataBound then fills each row's nested grid from the fields BraNam, FDate and
 * TDate, so callers set those fields before the main query. btnExcel_Click streams the full
 * per-value breakdown as an HTML table labelled as an Excel file.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using MySql.Data.MySqlClient;
using System.Configuration;
using System.IO;
using CLS_DL;
using CsvHelper;
using CsvHelper.Configuration;
using Google.Authenticator;
using System.Security.Cryptography;
using System.Text;
using System.Security.Cryptography.X509Certificates;


namespace MILALIX
{
    public partial class GroupSale : System.Web.UI.Page
    {
        /// <summary>
        /// Business, data-layer and helper objects are created fresh for every request because they
        /// are page instance fields.
        /// </summary>
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();

        /// <summary>
        /// S receives the affected-row count that ExecuteNonQuery returns in UPDATEBRANCH.
        /// </summary>
        int K = 0, L = 0; int S = 0;
        /// <summary>
        /// Both connection strings are read when the page object is constructed. If a name is
        /// missing from config, the indexer returns null and reading ConnectionString throws before
        /// Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        /// <summary>
        /// Today's date in yyyy-MM-dd form. It becomes both default range ends on first load, so
        /// the first report covers a single day.
        /// </summary>
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;
        DataSet ds = new DataSet();

        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        
        DataTable DT = new DataTable();
        DataTable Dt1= new DataTable();
        DataTable Dt2= new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        private MySqlCommand Cmdv = new MySqlCommand();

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
        string L_GroupSale = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string Branchidval = string.Empty;
        /// <summary>
        /// These hold the schema and raw date text that gv_RowDataBound uses for the nested
        /// queries. They start empty on every request and must be assigned before GridView1 is
        /// bound.
        /// </summary>
        string BraNam = "", FDate = "", TDate = "";
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataTable DtExcel = new DataTable();

        /// <summary>
        /// Null becomes an empty string. Any other value goes through MySqlHelper.EscapeString so
        /// it can sit inside a single-quoted SQL literal in the concatenated queries below.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? "" : MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// Wraps a schema name in backticks and doubles any backtick inside it. For example, shop`a
        /// becomes `shop``a`, and null becomes an empty quoted name.
        /// </summary>
        private static string QuoteIdentifier(string value)
        {
            return "`" + (value ?? "").Replace("`", "``") + "`";
        }

        protected void Page_Load(object sender, EventArgs e)
        {

            // PID is the page key passed to every page-rights lookup in this class.
            PID = "8";
            MySqlConnection con = new MySqlConnection(ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString);
            con.Open();
            con.Close();

            // The defaults are set only on first load, so a date range the user typed survives
            // postbacks.
            if (!IsPostBack)
            {
                txtFromDt.Text = Curr_DateOnly;
                txtToDt.Text = Curr_DateOnly;
            }

            // Response.Redirect without a second argument ends the response, so nothing below runs
            // for a visitor without a UserName in Session.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Checks run in order: super admin with multi-branch, super admin alone, multi-branch
            // alone, then users who are not multi-branch. Convert.ToBoolean turns a missing flag
            // into false, but a missing PortalTypeId makes ToString throw. A user with a non-empty
            // PortalTypeId and IsMultiBranch true falls into the empty final else, so no report
            // loads.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                if (!IsPostBack)
                {
                    // Fills the dropdown first, because ActiveCall selects the stored branch in it
                    // by text and then loads that branch's report.
                    LoadBranchName4SuperAdmin();
                    string Squeryactive = "select ActiveValue from portaldb.usermaster  where Userid='" + EscapeSql(Session["UserId"].ToString()) + "' ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(Squeryactive);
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
                    LoadBranchName4SuperAdmin();
                }

                // Index 0 is the "Select Branch" placeholder. A real branch reloads the report on
                // every request, using the item's display text directly as the schema name.
                if (cmbBranches.SelectedIndex > 0)
                {
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                BraNam = cd_BranchAlias;
                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;

                LoadGroupSalesMainQuery(cd_BranchAlias, Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text), Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text));
                }

            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                // Multi-branch users get their branch list, and ActiveCall then restores and
                // reports on the last active branch.
                if (!IsPostBack)
                {
                    LoadBranchName();
                    ActiveCall();
                }

            }
            else if (((Session["PortalTypeId"].ToString() != "") || (Convert.ToBoolean(Session["IsSuperAdmin"]) == false)) && (Convert.ToBoolean(Session["IsMultiBranch"]) == false))
            {
                // Single-branch users have no choice of branch: the dropdown is hidden and
                // Session["Branch_HQ"] serves as the schema name.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                // Resolves the display name in three steps: company detail id to cm id, then to
                // HQ, then to the full name of the session branch.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";

                cd_BranchAlias = Session["Branch_HQ"].ToString();

                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                PID = "8";

                // If the rights table has no row, Session keeps any earlier rights values. If they
                // were never set, the ToString calls below throw NullReferenceException.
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

                // This path does not set L_GroupSale, so it must already be in Session. Passing
                // false to Redirect lets the rest of the page lifecycle continue.
                if ((Session["L_GroupSale"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
                {
                    Response.Redirect("DeniedPage.aspx", false);
                }
                else
                {
                    // These locals hide the FDate and TDate fields of the same names; the fields
                    // are not assigned in this branch.
                    string FDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text);
                    string TDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text);
                    lblMsgTotalSelection.Text = " Search Result - Group Sales Report  Between&nbsp;&nbsp;&nbsp;&nbsp;" + FDate.Trim() + "&nbsp;&nbsp;&nbsp;  And &nbsp;&nbsp;&nbsp;" + TDate.Trim() + "";

                    if (!IsPostBack)
                    {
                        // The download flag gates the whole first-load report on this path, not
                        // just the Excel button. An "N" only shows an alert script.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            btnGenerate.Visible = true;

                            // cmbBranches was hidden a few lines above, so this condition is
                            // always true here.
                            if (!cmbBranches.Visible)
                            {
                                LoadGroupSalesMainQuery(Session["Branch_HQ"].ToString(), FDate.Trim(), TDate.Trim());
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
        /// Binds full names as the text and Branchid as the value, then inserts a placeholder at
        /// index 0, so SelectedIndex &gt; 0 means a real branch. With no rows, the list is neither
        /// bound nor given a placeholder.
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
        /// Same binding as LoadBranchName4SuperAdmin, but the branch list comes from the
        /// normal-user lookup.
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
        /// Restores the user's active branch from usermaster.ActiveValue, falling back to
        /// GetFirstBranch7 when it is empty. It then loads rights for that branch, walks
        /// companydetails, invoicedetails and the license to get the GROUPSALE flag, and loads the
        /// report if both checks pass.
        /// </summary>
        public void ActiveCall()
        {
            string Squery = "select ActiveValue from portaldb.usermaster  where Userid='" + EscapeSql(Session["UserId"].ToString()) + "' ";
            ActiveCallvalue = ObjMain.ExecuteScalar(Squery);

            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            }
            // The alias serves as both the schema and the branch name. A non-empty result means
            // the branch has branchID 1 in its own branches table. In that case the first branch
            // from GetFirstBranch7 replaces it and is stored as the new ActiveValue.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + QuoteIdentifier(ActiveCallvalue) + ".branches where Branchname='" + EscapeSql(ActiveCallvalue) + "' and branchID=1;");

            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                UPDATEBRANCH(ActiveCallvalue);

            }
            cd_BranchAlias = ActiveCallvalue;

            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // FindByText returns null when no item has this full name, and setting Selected then
            // throws.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            // Rights are looked up by the branch id that GetBranchIDbyName returns. If it is
            // empty, the id in Session["Fistbranch"] is used instead.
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

            // The selected value is HTML-encoded and then SQL-escaped. For plain numeric ids, the
            // encoding leaves it unchanged.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid='" + EscapeSql(Microsoft.Security.Application.Encoder.HtmlEncode(cmbBranches.SelectedItem.Value)) + "' and cd_branchalias='" + EscapeSql(ActiveCallvalue) + "';");

            // An empty Rcd_id or RPortalid flows into the next lookup as is. When
            // GetLicenseDetails returns no rows, Session["L_GroupSale"] keeps its earlier value.
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id='" + EscapeSql(Rcd_id) + "';");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_GroupSale = DtLicense.Rows[0]["GROUPSALE"].ToString();
                Session["L_GroupSale"] = L_GroupSale;
            }

            if (Session["L_GroupSale"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx", false);
            }
            else
            {
                // The rights only disable buttons here; the report below still loads when write or
                // download access is "N".
                if (Session["Write_Acess"].ToString() == "N")
                {
                    btnGenerate.Enabled = false;
                }
                if (Session["Isdowld_Acess"].ToString() == "N")
                {
                    btnExcel.Enabled = false;
                }

                string FromDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text);
                string ToDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text);
                lblMsgTotalSelection.Text = "Search Result - Group Sales Report Between&nbsp;&nbsp;&nbsp;" + FromDate.Trim() + "&nbsp;&nbsp;&nbsp;  And &nbsp;&nbsp;&nbsp;" + ToDate.Trim() + "";

                // Sets the fields gv_RowDataBound reads before GridView1 binds, so each nested
                // grid queries the same branch and dates.
                BraNam = cd_BranchAlias;
                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;

                LoadGroupSalesMainQuery(cd_BranchAlias, FromDate.Trim(), ToDate.Trim());
                System.Threading.Thread.Sleep(2000);
            }
        }

        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing the placeholder reloads the page. Passing false to Redirect means the
            // handler still runs UPDATEBRANCH at the end.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("GroupSale.aspx", false);
            }
            else
            {
                // The dropdown value is the Branchid bound in LoadBranchName or
                // LoadBranchName4SuperAdmin, so rights are looked up by id.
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
                // This query names no schema, so it runs against the connection's default
                // database. It uses ActiveCallvalue as Page_Load left it for this request, which
                // is empty unless ActiveCall ran.
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + EscapeSql(ActiveCallvalue) + "' and branchID=1;");

                // In this branch DtLicense is still the empty table created with the page, so the
                // license check below uses the value already in Session.
                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);

                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    // Converts the selected full name back to the branch alias, which is both the
                    // schema name and the companydetails alias.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid='" + EscapeSql(cmbBranches.SelectedItem.Value) + "' and cd_branchalias='" + EscapeSql(Cmb_BranchName) + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id='" + EscapeSql(Rcd_id) + "';");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                }
                if (DtLicense.Rows.Count > 0)
                {
                    L_GroupSale = DtLicense.Rows[0]["GROUPSALE"].ToString();
                    Session["L_GroupSale"] = L_GroupSale;
                }

                if ((Session["L_GroupSale"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
                {
                    Response.Redirect("DeniedPage.aspx", false);
                }
                else
                {
                    if (Session["Write_Acess"].ToString() == "N")
                    {
                        btnGenerate.Enabled = false;
                    }
                    if (Session["Isdowld_Acess"].ToString() == "N")
                    {
                        btnExcel.Enabled = false;
                    }

                    string FromDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text);
                    string ToDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text);
                    lblMsgTotalSelection.Text = " Search Result - Group Sales Report Between&nbsp;&nbsp;&nbsp;" + FromDate.Trim() + "&nbsp;&nbsp;&nbsp;  And &nbsp;&nbsp;&nbsp;" + ToDate.Trim() + "";

                    cd_BranchAlias = Cmb_BranchName;
                    BraNam = cd_BranchAlias;
                    FDate = txtFromDt.Text;
                    TDate = txtToDt.Text;

                    // The alias is HTML-encoded before QuoteIdentifier. That changes nothing
                    // unless the alias contains &, <, > or quotes.
                    LoadGroupSalesMainQuery(Microsoft.Security.Application.Encoder.HtmlEncode(cd_BranchAlias), FromDate.Trim(), ToDate.Trim());
                }

            }

            // Runs on every path of this handler. As the last write, it overwrites ActiveValue
            // with Cmb_BranchName, which on the placeholder and HQ paths holds whatever earlier
            // code in this request assigned.
            UPDATEBRANCH(Cmb_BranchName);
        }

        /// <summary>
        /// The parameter hides the ActiveCallvalue field. A UserId stored in Session as a
        /// non-string makes the "as string" cast yield null, which leads to the login redirect.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + EscapeSql(ActiveCallvalue) + "' where Userid='" + EscapeSql(Useridvalue) + "'";
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx", false);
            }

        }

        protected void btnGenerate_Click(object sender, EventArgs e)
        {

            // The dates are HTML-encoded before being sent as query parameters. Valid yyyy-MM-dd
            // text is unchanged by the encoding.
            string FromDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text);
            string ToDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text);

            // A hidden dropdown means the single-branch path, so the session branch is used.
            // Otherwise the selected full name is mapped back to its alias.
            if (!cmbBranches.Visible)
            {
                btnGenerate.Visible = true;
                lblMsgTotalSelection.Text = "Search Result - Group Sales Report Between&nbsp;&nbsp;&nbsp;" + FromDate.Trim() + "&nbsp;&nbsp;&nbsp;  And &nbsp;&nbsp;&nbsp;" + ToDate.Trim() + "";
                LoadGroupSalesMainQuery(Session["Branch_HQ"].ToString(), FromDate.Trim(), ToDate.Trim());
                System.Threading.Thread.Sleep(2000);
            }
            else if (cmbBranches.Visible)
            {
                lblMsgTotalSelection.Text = "Search Result - Group Sales Report Between&nbsp;&nbsp;&nbsp;" + FromDate.Trim() + "&nbsp;&nbsp;&nbsp;  And &nbsp;&nbsp;&nbsp;" + ToDate.Trim() + "";

                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

                BraNam = cd_BranchAlias;
                FDate = txtFromDt.Text;
                TDate = txtToDt.Text;

                LoadGroupSalesMainQuery(cd_BranchAlias, FromDate.Trim(), ToDate.Trim());
            }
        }

        /// <summary>
        /// Five SELECTs joined by UNION, one per column Group1 to Group5. Each totals qty and
        /// amount over lines whose group column is non-empty, with item status 0 and transaction
        /// status 2, 3 or 4, and business date between D1 and D2 inclusive. Aggregates without
        /// GROUP BY always return a row, and the literal GroupName keeps the five rows distinct, so
        /// there are always exactly five rows with null sums shown as 0.
        /// </summary>
        protected void LoadGroupSalesMainQuery(string BranchAlias, string D1, string D2)
        {
            System.Threading.Thread.Sleep(1000);

            string QryGet_Main = "Select 'Group1' as GroupName,if(isnull(sum(b.qty)),0,sum(b.qty)) as Qty,Format(if(isnull(sum(b.Amount)),0.00,sum(b.Amount)),2) as TotalAmount From {0}.Trans a  Join {0}.transdetail b on a.transid=b.transid  Where date(businessdate) between  @D1  and  @D2    and transstatus in (2,3,4) and  b.itemstatus = 0 and  Group1<>''  Union  Select 'Group2' as GroupName,if(isnull(sum(b.qty)),0,sum(b.qty)) as Qty,Format(if(isnull(sum(b.Amount)),0.00,sum(b.Amount)),2) as TotalAmount  From {0}.Trans a  Join {0}.transdetail b on a.transid=b.transid Where date(businessdate) between @D1  and  @D2   and transstatus in (2,3,4) and b.itemstatus = 0 and  Group2<>'' Union Select 'Group3' as GroupName,if(isnull(sum(b.qty)),0,sum(b.qty)) as Qty,Format(if(isnull(sum(b.Amount)),0.00,sum(b.Amount)),2) as TotalAmount  From {0}.Trans a  Join {0}.transdetail b on a.transid=b.transid Where date(businessdate) between @D1  and  @D2   and transstatus in (2,3,4) and b.itemstatus = 0 and  Group3<>'' Union Select 'Group4' as GroupName,if(isnull(sum(b.qty)),0,sum(b.qty)) as Qty,Format(if(isnull(sum(b.Amount)),0.00,sum(b.Amount)),2) as TotalAmount  From {0}.Trans a Join {0}.transdetail b on a.transid=b.transid Where date(businessdate) between @D1  and  @D2   and transstatus in (2,3,4) and b.itemstatus = 0 and  Group4<>'' Union Select 'Group5' as GroupName,if(isnull(sum(b.qty)),0,sum(b.qty)) as Qty,Format(if(isnull(sum(b.Amount)),0.00,sum(b.Amount)),2) as TotalAmount  From {0}.Trans a Join {0}.transdetail b on a.transid=b.transid Where date(businessdate) between @D1  and  @D2   and transstatus in (2,3,4) and  b.itemstatus = 0 and  Group5<>''";
            // Only the schema is spliced in through {0}. The dates stay bound parameters, so @D1
            // and @D2 are reused in all five SELECTs.
            string QryGet = string.Format(QryGet_Main, QuoteIdentifier(BranchAlias));
            MySqlParameter[] mysqlParameters = { new MySqlParameter("@D1",D1), new MySqlParameter("@D2",D2)};
            Dt1 = ObjMain.NewGetData_DT(QryGet, mysqlParameters);
            GridView1.DataSource = Dt1;

            int qty = 0;
            double amt = 0;
            foreach (DataRow dr in Dt1.Rows)
            {
                qty += Convert.ToInt32(dr["Qty"]);
                amt += Convert.ToDouble(dr["TotalAmount"]);
            }
            //Adding Total Row.
            GridView1.Columns[2].FooterText = qty.ToString();
            // Footers are set before DataBind so the rendered footer shows them. Index 2 and 3
            // assume the grid's markup declares at least four columns.
            GridView1.Columns[3].FooterText = amt.ToString("#,##0.00");

            GridView1.DataBind();
        }

        /// <summary>
        /// For each data row, queries the breakdown of that row's group column, such as Group3: one
        /// row per distinct value, with qty and amount, ordered by qty descending. The result binds
        /// into the GridView2 found inside the row's template.
        /// </summary>
        protected void gv_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // For single-branch users, BraNam is taken from the session branch on every row,
            // whatever the caller left in it.
            if (!cmbBranches.Visible)
            {
                BraNam = Session["Branch_HQ"].ToString();
            }

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                MySqlConnection cons = new MySqlConnection(ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString);
                cons.Open();
                GridView GridView2 = (GridView)e.Row.FindControl("GridView2");

                Dt2.Clear();
                // The row's GroupName is one of the five literals from LoadGroupSalesMainQuery. It
                // becomes the selected column, the filter and the GROUP BY column, while the dates
                // stay parameters.
                string Qt_Get = "Select  B." + ((DataRowView)e.Row.DataItem)["GroupName"].ToString() + " as GroupNam,sum(Qty) as Qty, Format(sum(B.Amount),2) as TotalAmount From {0}.Trans A Join {0}.transdetail B on A.TransID = B.TransID Join {0}.inventorycategories C on B.CategoryNumber = C.Categorynumber Where date(businessdate)  between  @FDate  and  @TDate    and B.Itemstatus = 0 And A.Transstatus in (2,3,4) and " + ((DataRowView)e.Row.DataItem)["GroupName"].ToString() + "<>'' Group by " + ((DataRowView)e.Row.DataItem)["GroupName"].ToString() + " order by Qty desc";
                string Qry = string.Format(Qt_Get, QuoteIdentifier(BraNam));
                MySqlParameter[] mysqlParameters = { new MySqlParameter("@FDate", FDate), new MySqlParameter("@TDate", TDate) };
                Dt2 = ObjMain.NewGetData_DT(Qry, mysqlParameters);
                GridView2.DataSource = Dt2;

                GridView2.DataBind();
                cons.Close();
            }
        }

        protected void btnExcel_Click(object sender, EventArgs e)
        {
            string FDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtFromDt.Text);
            string TDate = Microsoft.Security.Application.Encoder.HtmlEncode(txtToDt.Text);

            // Picks the schema the same way btnGenerate_Click does: the session branch when the
            // dropdown is hidden, otherwise the alias for the trimmed selected text.
            cd_BranchAlias = !cmbBranches.Visible ? Session["Branch_HQ"].ToString() : ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cmbBranches.SelectedItem.Text.Trim());
            // One row per distinct value in each of the five group columns. GroupHeader tells
            // which column a row came from. ORDER BY 1,3 desc sorts by header and then by Qty
            // descending within each header.
            string Qt_Excel = "Select  'Group1' as GroupHeader, B.Group1 as GroupName,sum(Qty) as Qty,Format(sum(b.Amount),2) as TotalAmount  From {0}.Trans A Join {0}.transdetail B on A.TransID = B.TransID Join {0}.inventorycategories C on B.CategoryNumber = C.Categorynumber  Where date(businessdate)  between  @StartDT  and  @EndDt    and B.Itemstatus = 0 And A.Transstatus in (2, 3, 4) and Group1<>''  Group by Group1  UNION  Select  'Group2' as GroupHeader, B.Group2 as GroupName,sum(Qty) as Qty,Format(sum(b.Amount), 2) as TotalAmount  From {0}.Trans A Join {0}.transdetail B on A.TransID = B.TransID Join {0}.inventorycategories C on B.CategoryNumber = C.Categorynumber Where date(businessdate)  between  @StartDT  and  @EndDt    and B.Itemstatus = 0 And A.Transstatus in (2, 3, 4) and Group2<>'' Group by Group2  UNION Select  'Group3' as GroupHeader, B.Group3 as GroupName,sum(Qty) as Qty,Format(sum(b.Amount), 2) as TotalAmount  From {0}.Trans A Join {0}.transdetail B on A.TransID = B.TransID Join {0}.inventorycategories C on B.CategoryNumber = C.Categorynumber Where date(businessdate)  between  @StartDT  and  @EndDt    and B.Itemstatus = 0 And A.Transstatus in (2, 3, 4) and Group3<>'' Group by Group3 UNION Select  'Group4' as GroupHeader, B.Group4 as GroupName,sum(Qty) as Qty,Format(sum(b.Amount), 2) as TotalAmount From {0}.Trans A Join {0}.transdetail B on A.TransID = B.TransID Join {0}.inventorycategories C on B.CategoryNumber = C.Categorynumber Where date(businessdate)  between  @StartDT  and  @EndDt    and B.Itemstatus = 0 And A.Transstatus in (2, 3, 4) and Group4<>'' Group by Group4 UNION  Select  'Group5' as GroupHeader, B.Group5 as GroupName,sum(Qty) as Qty,Format(sum(b.Amount), 2) as TotalAmount From {0}.Trans A Join {0}.transdetail B on A.TransID = B.TransID Join {0}.inventorycategories C on B.CategoryNumber = C.Categorynumber Where date(businessdate)  between  @StartDT  and  @EndDt    and B.Itemstatus = 0 And A.Transstatus in (2, 3, 4) and Group5<>'' Group by Group5 Order by 1,3 desc; ";
            string QryGet = string.Format(Qt_Excel, QuoteIdentifier(cd_BranchAlias));
            MySqlParameter[] mysqlParameters = { new MySqlParameter("@StartDT", FDate.Trim()), new MySqlParameter("@EndDt", TDate.Trim()) };
            DtExcel = ObjMain.NewGetData_DT(QryGet, mysqlParameters);

            // This grid is never added to the page; it exists only to render HTML. Turning paging
            // off makes every row render.
            GridView GridView6 = new GridView();
            GridView6.AllowPaging = false;
            GridView6.DataSource = DtExcel;
            GridView6.DataBind();

            // Clears whatever was already buffered so the download holds only the table. The
            // header makes the browser save it as GroupSale.xls.
            Response.Clear();
            Response.Buffer = true;
            Response.AddHeader("content-disposition", "attachment;filename=GroupSale.xls");
            Response.Charset = "";
            Response.ContentType = "application/vnd.ms-excel";
            StringWriter sw = new StringWriter();
            HtmlTextWriter hw = new HtmlTextWriter(sw);

            // The textmode class is added to every row; the style block written below formats the
            // cells as text.
            for (int k = 0; k < GridView6.Rows.Count; k++)
            {
                //Apply text style to each Row
                GridView6.Rows[k].Attributes.Add("class", "textmode");
            }

            GridView6.RenderControl(hw);

            //style to format numbers to string
            string style = @"<style> td { mso-number-format:\@; } </style>";
            Response.Write(style);
            Response.Output.Write(sw.ToString());
            Response.Flush();
            // Response.End stops the request here, so nothing of the normal page is appended to
            // the file.
            Response.End();

        }

        /// <summary>
        /// Left empty so RenderControl can render a GridView that sits outside a server form
        /// without the base class throwing.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }

    }
}
