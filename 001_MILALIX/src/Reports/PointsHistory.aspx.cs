/*
 * Serves a loyalty points report page. Page_Load decides which branch schema the signed-in user
 * may query and loads the page and license rights into Session, with ActiveCall restoring a branch
 * picker's last active branch. Searching fills the customer boxes, and Generate uses those boxes
 * and the start date to choose one of three query modes over customerpointsdetails and customers.
 * The summary grid's rows each bind a per-transaction grid, and the header shows column totals.
 * The two Excel buttons repeat the mode choice with summary or per-transaction queries and stream
 * the rendered table as an .xls download.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data;
using System.IO;
using System.Drawing;
using MySql.Data.MySqlClient;
using CLS_BL;
using CLS_PL;
using System.Threading;
using Newtonsoft.Json;
using Microsoft.Security.Application;

namespace MILALIX
{
    public partial class PointsHistory : System.Web.UI.Page
    {
        /// <summary>
        /// Business-layer and common helpers are created with the page object, which ASP.NET builds
        /// again for each request, so none of them keep state between postbacks.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        /// <summary>
        /// S receives the affected-row count returned by the update in UPDATEBRANCH.
        /// </summary>
        int K = 0; int L = 0; int S = 0;

        /// <summary>
        /// Both connection strings are read while the page object is constructed. If the "ConMysql"
        /// or "ConRDS" entry is missing, ConnectionStrings returns null and reading
        /// ConnectionString throws before Page_Load runs.
        /// </summary>
        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// These timestamps are captured when the page is constructed. Curr_DateOnly uses the
        /// yyyy-MM-dd format that the queries compare against date(Transdate). It is also the value
        /// the report handlers test the start date against when they choose between the date-range
        /// mode and the all-dates mode.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// DT is a scratch table that most queries reassign: page rights, branch lists, customer
        /// searches and LoadChild. Its rows are only valid until the next query in the same
        /// request.
        /// </summary>
        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        CLS_DL.MYSQLCLOUD ObjCloudMain = new CLS_DL.MYSQLCLOUD();
        DataTable DT = new DataTable();
        /// <summary>
        /// Dt2 holds the result that is bound to grdPointsHead or exported. The header totals are
        /// computed from it.
        /// </summary>
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();

        /// <summary>
        /// Set on every load to the first day of the current month. For example, any day in March
        /// gives the 1st of March at midnight.
        /// </summary>
        DateTime MonthstartDt;


        #region Variables
        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        /// <summary>
        /// cd_BranchAlias carries the branch schema name that string.Format puts into the {0} slots
        /// of the report queries. Page_Load, ActiveCall, Generate and the row-command handler each
        /// set it.
        /// </summary>
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        /// <summary>
        /// Holds the branch alias stored in portaldb.usermaster.ActiveValue for the current user.
        /// </summary>
        string ActiveCallvalue = string.Empty;
        string PID = string.Empty;
        /// <summary>
        /// These access flags come from the page-rights row for PID 26. The value "N" denies the
        /// matching right, and the same values are copied into Session for later requests.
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
        /// Receives the RETAILPAYMENT column of the license row. The value "N" sends the user to
        /// DeniedPage.aspx.
        /// </summary>
        string L_PointsHistory = String.Empty;
        string Branchidval = String.Empty;
        string BranchFullName = String.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string Vw_Chk = string.Empty;

        string MBranch = String.Empty;
        string MBranchName = String.Empty;
        string MCustNo = string.Empty;

        /// <summary>
        /// SplBranChk is non-empty when the current Branch_HQ schema has a specialbranches row with
        /// Branchid 1. RBranchhq then receives that row's BranchName, which replaces
        /// Session["Branch_HQ"].
        /// </summary>
        string SplBranChk = string.Empty;
        string RBranchhq = string.Empty;
        string RBranchName = String.Empty;
        string RBranchFullName = string.Empty;
        /// <summary>
        /// BindGridview sets these column totals just before DataBind, so RowDataBound can write
        /// them into the header labels. Because the page object is rebuilt on each request, they
        /// are 0 on every other postback.
        /// </summary>
        decimal R_EP = 0;
        decimal R_RP = 0;
        decimal R_ADJ = 0;
        #endregion

        /// <summary>
        /// Runs on every request. It sets defaults, ensures a session exists, then sorts the user
        /// into one of four login kinds, and each kind loads branches and rights differently.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The page-rights lookups in this class use this page ID to fetch the rights row for
            // this report.
            PID = "26";               // Points Report PID :26


            // The dates default to today only on the first load. On postbacks the boxes keep the
            // user's values from view state.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
                
            }

            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Response.Redirect with just a URL ends the response, so nothing below runs for a
            // user without a session.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // SuperAdmin MultiBranch UserLogin 

            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // This case covers IsSuperAdmin and IsMultiBranch both true with an empty
                // PortalTypeId. Convert.ToBoolean treats a missing flag as false, but a missing
                // PortalTypeId makes ToString throw. Branches are listed and the stored active
                // branch is restored only on the first load.
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();

                    var ActiveQry = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    // Reads the branch alias this user last made active, before ActiveCall reads
                    // it again and may replace it.
                    ActiveCallvalue = ObjMain.ExecuteScalar(ActiveQry);

                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        ActiveCall();
                    }


                }
            }

            // SuperAdmin UserLogin 
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                // Super admin without multi-branch. The list is filled once, and view state keeps
                // it on later postbacks.
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                }
                // Runs on every request and takes the branch from the selected item's text. After
                // LoadBranchName4SuperAdmin, the first load selects the "Select Branch"
                // placeholder. If no branches were returned, the list is empty, SelectedItem is
                // null and this line throws.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }

            // Vendor User Login/ MultiBranchUser Login
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                // Multi-branch user. The list must be filled before ActiveCall, because ActiveCall
                // selects an item in it by text.
                if (!IsPostBack)
                {
                    LoadBranchName();
                    ActiveCall();
                }

            }

            // Corporate User Login
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !(Convert.ToBoolean(Session["IsMultiBranch"])))
            {


                // Corporate users get no branch picker. Generate and the row command see the
                // hidden list and use Session["Branch_HQ"] instead. The list is never filled, so
                // its SelectedIndex stays -1, which passes the Excel handlers' index check.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                // Resolves company ID, then HQ, then the branch's full name, only to show it in
                // the label below.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());               // Get CMID
                HQ = ObjSel.Get_HQ(Cm_id);                                  // Get CMHQ
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());         // Get Branch

                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                // For these users the report schema is the session's HQ branch.
                cd_BranchAlias = Session["Branch_HQ"].ToString();

                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // If no rights row comes back, the four Session values keep whatever an earlier
                // page stored in them.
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

                // This assumes an earlier request put Session["L_PointsHistory"] in place. If it
                // is null, ToString throws instead of redirecting.
                if (Session["L_PointsHistory"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {

                    if (!IsPostBack)
                    {
                        // Only warns on the first load. The Excel handlers check
                        // Session["Isdowld_Acess"] again before exporting.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            if (cmbBranches.Visible == false)
                            {

                            }

                        }
                    }

                }

            }
            // Employee Login
            else
            {

            }

        }

        /// <summary>
        /// Restores the user's active branch and reloads rights and license for it, then redirects
        /// when either is denied. The branch list must already be filled by LoadBranchName or
        /// LoadBranchName4SuperAdmin.
        /// </summary>
        public void ActiveCall()                                                                  // User ActiveCall() Method
        {
            var ActiveQry = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(ActiveQry);

            // An empty ActiveValue (never set) falls back to the first branch under the session's
            // HQ.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
            }

            // This returns a name only when the alias's own branches table has a branchID 1 row
            // named the same as the alias. In that case the user is moved to the first branch, and
            // UPDATEBRANCH stores that choice so the next load starts there.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");

            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

            cd_BranchAlias = ActiveCallvalue;
            // Maps the alias to the full name shown in the list, then maps that full name back to
            // its real value through the business layer.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);

            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // FindByText returns null when the list has no item with this text, and the Selected
            // assignment then throws.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;


            // The rights lookup uses the branch's ID when one is found. Otherwise it uses the ID
            // stored in Session["Fistbranch"].
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            if (Branchidval != "")
            {
                // Rights are looked up per branch here, unlike the branch-less lookup used for
                // corporate users.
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

            // The license is found in three steps. The selected item's value (a Branchid) and the
            // alias give a companydetails cd_id, that gives the invoice's portal type ID, and that
            // gives the license row.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");//Get cd_id from Previous Branch
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");//Get Portalid from Previous Branch
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

            if (DtLicense.Rows.Count > 0)
            {
                // The RETAILPAYMENT license column controls this report.
                L_PointsHistory = DtLicense.Rows[0]["RETAILPAYMENT"].ToString();
                Session["L_PointsHistory"] = L_PointsHistory;
            }

            // Either the license flag or the page access flag set to "N" denies the page.
            if (Session["L_PointsHistory"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // cd_BranchAlias ends up holding the list's display text. Handlers that query
                // later turn that text back into the real alias through GetBranchRealValue.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                // Blocks the request thread for two seconds before the page continues.
                Thread.Sleep(2000);
            }
        }


        /// <summary>
        /// Resolves the schema for the report, sets the result caption and binds the summary grid.
        /// </summary>
        protected void BtnGenerate_Click(object sender, EventArgs e)
        {
            // When the picker is shown, its display text is converted to the real schema alias.
            // When it is hidden (corporate users), the session's HQ schema is used directly.
            if (cmbBranches.Visible == true) { Curr_BranchFullName = cmbBranches.SelectedItem.Text; cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName); }
            else if (cmbBranches.Visible == false) { cd_BranchAlias = Session["Branch_HQ"].ToString(); }
            // Blocks the request thread for two seconds before the report query runs.
            Thread.Sleep(2000);
            // Label text is written to the page without encoding. The user-typed dates are
            // therefore HTML-encoded, while the &nbsp; entities stay as markup.
            lblSearchResult2.Text = " Search Result - " + " Points History " + " Between&nbsp;&nbsp;&nbsp;&nbsp;" + Encoder.HtmlEncode(txtStartDt.Text) + "&nbsp;&nbsp;&nbsp;  and  &nbsp;&nbsp;&nbsp;" + Encoder.HtmlEncode(txtEndDt.Text);
            // cd_BranchAlias must be set before binding, because RowDataBound reads this field to
            // load each row's child grid.
            BindGridview(cd_BranchAlias);

        }


        public void LoadBranchName()
        {
            // The business layer returns this user's branches under the session's HQ and company.
            DtNormalUser = ObjUserBL.GetBranchOnLoginValues8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            if (DtNormalUser.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtNormalUser;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // The placeholder is inserted after DataBind because binding replaces the items.
                // The Excel handlers treat index 0 as no branch chosen. When no rows come back,
                // the list is left as it was and gets no placeholder.
                cmbBranches.Items.Insert(0, "Select Branch");
            }

        }

        // Load BranchName for SuperAdmin
        public void LoadBranchName4SuperAdmin()
        {
            // Works like LoadBranchName and differs only in the business-layer call that supplies
            // the rows. Branchid is the item value and branchfullname the shown text.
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
        /// Stores the given alias as the user's active branch, so ActiveCall restores it on a later
        /// load.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The as cast yields null for a missing or non-string UserId. Such a value, or an
            // empty string, goes to the login page instead of updating.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                // The alias and user ID are concatenated straight into the update text.
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue;
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }



        protected void CheckBox_Changed(object sender, EventArgs e)
        {
            // The two-column table built here is not used by the rest of the handler.
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.AddRange(new System.Data.DataColumn[2] { new System.Data.DataColumn("Name"),
                                            new System.Data.DataColumn("Country") });

            // Walks every row. When several boxes are checked, the last checked row's customer
            // ends up in the text boxes.
            foreach (GridViewRow row in grdCustomerMaster.Rows)
            {

                if (row.RowType == DataControlRowType.DataRow)
                {
                    // The as cast gives null when a row has no chkSelect control, and reading
                    // Checked then throws.
                    CheckBox chkRow = (row.Cells[0].FindControl("chkSelect") as CheckBox);
                    if (chkRow.Checked)
                    {
                        // The customer number must sit in the third cell and the name in the
                        // fifth, as Label controls with these IDs.
                        string CustomerNumber = ((Label)row.Cells[2].FindControl("lblCustomerNumber")).Text;
                        string CustomerName = ((Label)row.Cells[4].FindControl("lblCustomerName")).Text;

                        txtCustomerName.Text = CustomerName;
                        txtCutomerNumber.Text = CustomerNumber;
                    }
                }
            }

        }


        /// <summary>
        /// Toggles the nested transaction grid of one summary row. The button's text "D" means
        /// collapsed and "C" means expanded.
        /// </summary>
        protected void grdPointsHead_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Re-resolves the schema, because the page object and its fields are rebuilt on this
            // postback.
            if (cmbBranches.Visible == true) { Curr_BranchFullName = cmbBranches.SelectedItem.Text; cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName); }
            else if (cmbBranches.Visible == false) { cd_BranchAlias = Session["Branch_HQ"].ToString(); }
            // CommandName carries the customer number and CommandArgument carries the row index.
            // int.Parse throws on any value that is not an integer.
            int MGrpid1 = int.Parse(e.CommandName.ToString());
            int al = int.Parse(e.CommandArgument.ToString());
            // The child grid, toggle button and number label are looked up by ID inside the
            // clicked row.
            GridView gvchild = (GridView)grdPointsHead.Rows[al].FindControl("gvchild");
            Button btnli = (Button)grdPointsHead.Rows[al].FindControl("Button1");
            Label lblcode = (Label)grdPointsHead.Rows[al].FindControl("lblCustomerNumber");

            // On expand, the child grid is queried and bound again for the current date boxes. On
            // collapse, it is only hidden and its rows are kept in view state.
            if (btnli.Text == "D")
            {
                btnli.Text = "C";
                if (cmbBranches.Visible == false)
                {
                    // With no picker, the schema is the one set just above from
                    // Session["Branch_HQ"].
                    gvchild.DataSource = LoadChild(Convert.ToString(MGrpid1), cd_BranchAlias);
                }
                else
                {
                    // Repeats the picker lookup done at the top of the handler before loading the
                    // child rows.
                    Curr_BranchFullName = cmbBranches.SelectedItem.Text; cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                    gvchild.DataSource = LoadChild(Convert.ToString(MGrpid1), cd_BranchAlias);
                }

                gvchild.DataBind();
                gvchild.Visible = true;
            }
            else
            {
                btnli.Text = "D";
                gvchild.Visible = false;
            }
        }


        /// <summary>
        /// Returns one customer's individual transactions within the date boxes' range from the
        /// given schema. The three status kinds are merged into one date-ordered list.
        /// </summary>
        public DataTable LoadChild(string CustNumber, string MBranch)
        {


            // Statuses 0 and 1 put Points into EP. Status 2 puts Points into Adj with EP 0. All
            // three report rdpoints as RDM. For example, a status-2 row with Points 5 and rdpoints
            // 0 shows EP 0, RDM 0, Adj 5. CurrentPoints comes from the LEFT-joined customer row
            // and is null when the customer record is missing.
            string S = "Select H.Transdate,H.TransNo ,H.CustomerNumber, C.CustomerName , round(H.EP,2) as EP " +
                 "  ,Round(H.RDM,2) as RDM  ,Round(H.Adj,2) as Adj ,C.CurrentPoints  " +
                 "From ( select T.Transdate,T.TransNo,T.CustomerNumber, ROUND(T.Points,2) as EP , " +
                " ROUND(T.rdpoints,2)  AS RDM  , 0 as Adj   " +
                " from  {0}.customerpointsdetails as T " +
                " where   T.TransStatus=0  " +
                "AND   date(T.Transdate) " +
                " between @D1 and @D2 " +
                 " UNION ALL select x.Transdate,x.TransNo ,x.CustomerNumber, 0 as EP , " +
                " ROUND(x.rdpoints,2)   AS RDM, ROUND(x.Points,2) as Adj   " +
                 " from  {0}.customerpointsdetails AS x " +
                " where   x.TransStatus=2  " +
                "AND   date(x.Transdate) " +
                " between  @D1 and @D2 " +
                " UNION ALL select T.Transdate,T.TransNo,T.CustomerNumber, ROUND(T.Points,2) as EP , " +
                " ROUND(T.rdpoints,2)  AS RDM  , 0 as Adj   " +
                "from {0}.customerpointsdetails as T " +
                " where   T.TransStatus=1  " +
                "AND   date(T.Transdate) " +
                " between  @D1 and @D2 " +
                " )H " +
                 "LEFT  join {0}.Customers C " +
                 " on H.CustomerNumber=C.CustomerNumber " +
                " WHERE " +
                "  date(H.Transdate) " +
                " between @D1  and @D2 " +
                " AND H.CustomerNumber=@CustomerNumber " +
                " order by date(H.Transdate)  ;  ";



            // The schema name can only be placed with string.Format, because identifiers cannot be
            // SQL parameters. Dates and the customer number go in as parameters.
            string SQLQuery = string.Format(S, MBranch);

            //PassParameters to query
            MySqlParameter[] Params = new MySqlParameter[]{
                new MySqlParameter("@D1",txtStartDt.Text),

                new MySqlParameter("@D2",txtEndDt.Text),

                new MySqlParameter("@CustomerNumber",CustNumber)

            };

            // The result is stored in the shared DT field and returned. A caller must use it
            // before the next query reassigns DT.
            DT = ObjMain.NewGetData_DT(SQLQuery, Params);

            return DT;
        }

        /// <summary>
        /// Binds each summary row's child grid as the row is created, then writes the totals into
        /// the header labels.
        /// </summary>
        protected void grdPointsHead_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Runs one child query per data row, so a summary of 50 customers issues 50 extra
                // queries against cd_BranchAlias.
                GridView gv = (GridView)e.Row.FindControl("gvchild");
                // The bound row's CustomerNumber, trimmed, selects the child rows.
                var MCode = ((DataRowView)e.Row.DataItem)["CustomerNumber"].ToString().Trim();
                gv.DataSource = LoadChild(MCode, cd_BranchAlias);
                gv.DataBind();
            }

            // The totals were computed in BindGridview before DataBind started, so they are ready
            // here.
            if (e.Row.RowIndex == grdPointsHead.Rows.Count)
            {


                // FindControl returns null when the header template lacks a label with this ID,
                // and setting Text then throws.
                System.Web.UI.WebControls.Label HEP = grdPointsHead.HeaderRow.FindControl("HEP") as Label;
                HEP.Text = R_EP.ToString();
                HEP.Visible = true;


                System.Web.UI.WebControls.Label HRDM = grdPointsHead.HeaderRow.FindControl("HRDM") as Label;
                HRDM.Text = R_RP.ToString();
                HRDM.Visible = true;


                System.Web.UI.WebControls.Label HADJ = grdPointsHead.HeaderRow.FindControl("HADJ") as Label;
                HADJ.Text = R_ADJ.ToString();
                HADJ.Visible = true;
            }

           

            if (e.Row.RowType == DataControlRowType.Footer)
            {
            }
        }

        /// <summary>
        /// Looks up customers in the session's HQ schema by name or number and fills the other
        /// search box from the first match.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {

            // If the HQ schema has a special branch 1, Session["Branch_HQ"] is replaced by that
            // branch's name. The change lasts for the rest of the session, so later lookups start
            // from the new schema.
            SplBranChk = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");

            if (SplBranChk != "")
            { RBranchhq = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1"); Session["Branch_HQ"] = RBranchhq; }
            else
            { }

            // A non-empty name box takes priority, and the number box is then ignored. With both
            // boxes empty, nothing is searched and the grid keeps its rows.
            if (txtCustomerName.Text.ToString().Trim() != "")
            {

                // CONCAT wraps the parameter in % on the server, so any text inside the name
                // matches. % or _ typed by the user also act as LIKE wildcards.
                var S = "select *  from  {0}.customers " +
                      "  where CustomerName " +
                      " like CONCAT('%',@SeachText,'%');";

                var SQLQuery = string.Format(S, Session["Branch_HQ"].ToString());

                //PassParameters to query
                MySqlParameter[] Params = new MySqlParameter[]{

                new MySqlParameter("@SeachText",txtCustomerName.Text)
            };
                DT = ObjMain.NewGetData_DT(SQLQuery, Params);

                grdCustomerMaster.DataSource = DT;
                grdCustomerMaster.DataBind();
                if (DT.Rows.Count > 0)
                {
                    lblSearchResult.Text = "Search Result ";
                    // Only the first match fills the number box, which Generate then uses as an
                    // exact filter. The user can pick another match with the row checkboxes.
                    txtCutomerNumber.Text = DT.Rows[0]["CustomerNumber"].ToString();
                }

            }
            else if (txtCutomerNumber.Text.ToString().Trim() != "")
            {

                // Same partial match as the name search, on CustomerNumber. For example, "12"
                // finds 12, 120 and 512.
                var S = "select *  from  {0}.customers" +
                     "  where CustomerNumber " +
                     " like CONCAT('%',@SeachText,'%') ;";

                var SQLQuery = string.Format(S, Session["Branch_HQ"].ToString());

                //PassParameters to query
                MySqlParameter[] Params = new MySqlParameter[]{

                new MySqlParameter("@SeachText",txtCutomerNumber.Text)
            };

                DT = ObjMain.NewGetData_DT(SQLQuery, Params);

                grdCustomerMaster.DataSource = DT;
                grdCustomerMaster.DataBind();
                if (DT.Rows.Count > 0)
                {
                    lblSearchResult.Text = "Search Result";
                    // Copies the first match's name back into the name box.
                    txtCustomerName.Text = DT.Rows[0]["CustomerName"].ToString();
                }

            }


        }

        /// <summary>
        /// Chooses one of three modes from the search boxes and the start date. Each mode binds
        /// grdPointsHead and sets the totals. When only the name box has text, no mode matches and
        /// the grid keeps its previous rows.
        /// </summary>
        private void BindGridview(string BranchNam)
        {
            // Mode 1 is one customer within the date range.
            if (txtCutomerNumber.Text.ToString().Trim() != "")
            {
                // This mode may swap Session["Branch_HQ"] to the special branch. The query below
                // still uses the BranchNam argument passed in by the caller.
                SplBranChk = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");

                if (SplBranChk != "")
                {
                    DT = ObjCloudMain.GetData_DT("select BranchName,BranchFullName from " + Session["Branch_HQ"] + ".specialbranches where Branchid<>1 order by BranchId");
                    RBranchhq = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");
                    Session["Branch_HQ"] = RBranchhq;
                }
                else
                { DT = ObjCloudMain.GetData_DT("select BranchName,BranchFullName from " + Session["Branch_HQ"] + ".branches where Branchid<>1 order by BranchId"); }



                // The inner parts group by customer. Statuses 0 and 1 give EP and RDM, status 2
                // gives RDM and Adj, and the last part gives OPBAL, which is the sum of points
                // minus rdpoints of all rows before @D1. That last row is dated Timestamp(@D1), so
                // the outer date filter keeps it. The outer SUMs have no GROUP BY, so MySQL folds
                // everything into one row. Example: OPBAL 100, EP 30, Adj 5, RDM 20 gives CLOBAL
                // 100+30+5-20 = 115 and CPoints 15.
                var S = "Select H.Transdate ,H.TransNo," +
                    "H.CustomerNumber, C.CustomerName , " +
                    "  round(Sum(H.EP),2)  as EP " +
                     " ,round(SUm(H.RDM),2) AS RDM " +
                     " ,round(sum(H.Adj),2) AS Adj " +
                     " , round(sum(H.OPBAL),2)  AS OPBAL " +
                     " , round(sum(H.OPBAL)+Sum(H.EP)+ sum(H.Adj)- SUm(H.RDM),2)  AS CLOBAL " +
                     " , round(Sum(H.EP)+sum(H.Adj) -SUm(H.RDM),2) CPoints " +
                    "  From  ( select T.Transdate,T.TransNo,T.CustomerNumber, SUM(ROUND(T.Points,2)) as EP , " +
                     "SUM(ROUND(T.rdpoints,2))  AS RDM  , 0 as Adj ,0 as OPBAL   " +
                     " from {0}.customerpointsdetails as T " +
                     " where   T.TransStatus=0 " +
                     " AND   date(T.Transdate) " +
                      " between @D1 and @D2 group by T.CustomerNumber  " +

                     " UNION ALL select x.Transdate ,x.TransNo,x.CustomerNumber, 0 as EP , " +
                     " sum(ROUND(x.rdpoints,2))   AS RDM, sum(ROUND(x.Points,2)) as Adj ,0 as OPBAL from  {0}.customerpointsdetails AS x  where   x.TransStatus=2 " +
                     " AND   date(x.Transdate) " +
                      " between @D1 and @D2 group by x.CustomerNumber  " +
                     " UNION ALL select T.Transdate,T.TransNo,T.CustomerNumber, SUM(ROUND(T.Points,2)) as EP , " +
                       "SUM(ROUND(T.rdpoints,2))  AS RDM  , 0 as Adj , 0 as OPBAL   " +
                      "from {0}.customerpointsdetails as T where   T.TransStatus=1 " +
                      "AND   date(T.Transdate) between @D1 and @D2 group by T.CustomerNumber  " +

                      "Union All Select Timestamp(@D1) as Transdate,P.TransNo,P.CustomerNumber, 0 as EP ,0  AS RDM  , 0 as Adj, sum(P.points)-sum(P.rdpoints) as OPBAL " +
                     "from {0}.customerpointsdetails AS P " +
                      "  inner join {0}.customers  AS C on P.CustomerNumber=C.CustomerNumber " +
                      "  where  P.transdate <  @D1 group by P.customernumber " +

                     " ) H LEFT  join {0}.Customers C " +
                     "  on H.CustomerNumber=C.CustomerNumber " +
                     "  WHERE   date(H.Transdate) " +
                     "  between @D1 and @D2  and  H.CustomerNumber=@CustomerNumber  " +
                     "  order by H.Transdate ;";

                // The caller's branch alias fills every {0} slot.
                var SQLQuery = string.Format(S, BranchNam);

                //PassParameters to query
                MySqlParameter[] Params = new MySqlParameter[]{
                    new MySqlParameter("@D1",txtStartDt.Text),

                    new MySqlParameter("@D2",txtEndDt.Text),

                    new MySqlParameter("@CustomerNumber",txtCutomerNumber.Text)
                };

                // Runs through the cloud data object with the two dates and the exact customer
                // number as parameters.
                Dt2 = ObjCloudMain.NewGetData_DT(SQLQuery, Params);

                // DataTable.Compute returns DBNull when there are no rows, and SumOrZero turns
                // that into 0.
                R_EP = SumOrZero(Dt2.Compute("sum(EP)", string.Empty));
                R_RP = SumOrZero(Dt2.Compute("sum(RDM)", string.Empty));
                R_ADJ = SumOrZero(Dt2.Compute("sum(Adj)", string.Empty));

                grdPointsHead.DataSource = Dt2;
                grdPointsHead.DataBind();
            }
            else if (txtCutomerNumber.Text == string.Empty && txtCustomerName.Text == string.Empty && (txtStartDt.Text != Curr_DateOnly) && txtStartDt.Text != Curr_DateOnly)
            {
                // Mode 2 covers all customers within the date range. It is reached when both boxes
                // are empty and the start date differs from today's date.
                SplBranChk = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");

                if (SplBranChk != "")
                {
                    DT = ObjCloudMain.GetData_DT("select BranchName,BranchFullName from " + Session["Branch_HQ"] + ".specialbranches where Branchid<>1 order by BranchId");
                    RBranchhq = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1"); Session["Branch_HQ"] = RBranchhq;
                    // Unlike mode 1, this mode queries the special branch's name when one exists,
                    // and otherwise the session's HQ.
                    BranchNam = RBranchhq;
                }
                else
                { BranchNam = Session["Branch_HQ"].ToString(); }

                System.Text.StringBuilder Vw_Query = new System.Text.StringBuilder();

                // The same parts as mode 1, but the outer query groups by customer instead of
                // filtering on date and customer, so the result has one row per customer. The
                // opening-balance row keeps its own pre-range date, which is harmless here because
                // the outer query has no date filter.
                var S = "Select H.TransNo,H.CustomerNumber, C.CustomerName , " +
                    "  round(Sum(H.EP),2)  as EP " +
                     " ,round(SUm(H.RDM),2) AS RDM " +
                     " ,round(sum(H.Adj),2) AS Adj " +
                     " , round(sum(H.OPBAL),2)  AS OPBAL " +
                     " , round(sum(H.OPBAL)+Sum(H.EP)+ sum(H.Adj)- SUm(H.RDM),2)  AS CLOBAL " +
                     " , round(Sum(H.EP)+sum(H.Adj) -SUm(H.RDM),2) CPoints " +
                    "  From  ( select T.Transdate,T.TransNo,T.CustomerNumber, SUM(ROUND(T.Points,2)) as EP , " +
                     "SUM(ROUND(T.rdpoints,2))  AS RDM  , 0 as Adj ,0 as OPBAL   " +
                     " from {0}.customerpointsdetails as T " +
                     " where   T.TransStatus=0 " +
                     " AND   date(T.Transdate) " +
                      " between @D1 and @D2  group by T.CustomerNumber   " +

                     " UNION ALL select x.Transdate ,x.TransNo,x.CustomerNumber, 0 as EP , " +
                     " sum(ROUND(x.rdpoints,2))   AS RDM, sum(ROUND(x.Points,2)) as Adj ,0 as OPBAL from  {0}.customerpointsdetails AS x  where   x.TransStatus=2 " +
                     " AND   date(x.Transdate) " +
                      " between @D1 and @D2  group by x.CustomerNumber   " +  
                     " UNION ALL select T.Transdate,T.TransNo,T.CustomerNumber, SUM(ROUND(T.Points,2)) as EP , " +
                       "SUM(ROUND(T.rdpoints,2))  AS RDM  , 0 as Adj , 0 as OPBAL   " +
                      "from {0}.customerpointsdetails as T where   T.TransStatus=1 " +
                      "AND   date(T.Transdate) between @D1 and @D2  group by T.CustomerNumber   " +

                     " Union All Select P.Transdate,P.TransNo,P.CustomerNumber, 0 as EP ,0  AS RDM  , 0 as Adj, sum(P.points)-sum(P.rdpoints) as OPBAL " +
                     "from {0}.customerpointsdetails AS P " +
                      "  inner join {0}.customers  AS C on P.CustomerNumber=C.CustomerNumber " +
                      "  where  P.transdate <  @D1 group by P.customernumber  " +

                     " ) H LEFT  join {0}.Customers C " +
                     "  on H.CustomerNumber=C.CustomerNumber " +
                     "   group by H.CustomerNumber  " +
                     "  ;";

                var SQLQuery = string.Format(S, BranchNam);

                //PassParameters to query
                MySqlParameter[] Params = new MySqlParameter[]{
                    new MySqlParameter("@D1",txtStartDt.Text),

                    new MySqlParameter("@D2",txtEndDt.Text)
                };

                // Only the two dates are passed, because no single customer is selected.
                Dt2 = ObjCloudMain.NewGetData_DT(SQLQuery, Params);

                R_EP = SumOrZero(Dt2.Compute("sum(EP)", string.Empty));
                R_RP = SumOrZero(Dt2.Compute("sum(RDM)", string.Empty));
                R_ADJ = SumOrZero(Dt2.Compute("sum(Adj)", string.Empty));
                grdPointsHead.DataSource = Dt2;
                grdPointsHead.DataBind();
            }
            else if (txtCutomerNumber.Text == string.Empty && txtCustomerName.Text == string.Empty)
            {
                // Mode 3 is all customers when both boxes are empty and the start date is today.
                SplBranChk = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");

                if (SplBranChk != "")
                {
                    DT = ObjCloudMain.GetData_DT("select BranchName,BranchFullName from " + Session["Branch_HQ"] + ".specialbranches where Branchid<>1 order by BranchId");
                    RBranchhq = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1"); Session["Branch_HQ"] = RBranchhq;
                    BranchNam = RBranchhq;
                }
                else
                { BranchNam = Session["Branch_HQ"].ToString(); }

                System.Text.StringBuilder Vw_Query = new System.Text.StringBuilder();

                // The earn, redeem and adjust parts have no date filter, so they total every
                // transaction the customer ever had. OPBAL still counts only rows before @D1. With
                // the start date at today, OPBAL covers all earlier days, and CLOBAL adds that
                // opening balance to the all-time totals.
                var S = "Select H.TransNo,H.CustomerNumber, C.CustomerName , " +
                    "  round(Sum(H.EP),2)  as EP " +
                     " ,round(SUm(H.RDM),2) AS RDM " +
                     " ,round(sum(H.Adj),2) AS Adj " +
                     " , round(sum(H.OPBAL),2)  AS OPBAL " +
                     " , round(sum(H.OPBAL)+Sum(H.EP)+ sum(H.Adj)- SUm(H.RDM),2)  AS CLOBAL " +
                     " , round(Sum(H.EP)+sum(H.Adj) -SUm(H.RDM),2) CPoints " +
                    "  From  ( select T.Transdate,T.TransNo,T.CustomerNumber, SUM(ROUND(T.Points,2)) as EP , " +
                     "SUM(ROUND(T.rdpoints,2))  AS RDM  , 0 as Adj ,0 as OPBAL   " +
                     " from {0}.customerpointsdetails as T " +
                     " where   T.TransStatus=0 " +
                      " group by T.CustomerNumber   " +

                     " UNION ALL select x.Transdate ,x.TransNo,x.CustomerNumber, 0 as EP , " +
                     " sum(ROUND(x.rdpoints,2))   AS RDM, sum(ROUND(x.Points,2)) as Adj ,0 as OPBAL from  {0}.customerpointsdetails AS x  where   x.TransStatus=2 " +
                      " group by x.CustomerNumber   " +                     
                     " UNION ALL select T.Transdate,T.TransNo,T.CustomerNumber, SUM(ROUND(T.Points,2)) as EP , " +
                       "SUM(ROUND(T.rdpoints,2))  AS RDM  , 0 as Adj , 0 as OPBAL   " +
                      "from {0}.customerpointsdetails as T where   T.TransStatus=1 " +
                      " group by T.CustomerNumber   " +

                     " Union All Select P.Transdate,P.TransNo,P.CustomerNumber, 0 as EP ,0  AS RDM  , 0 as Adj, sum(P.points)-sum(P.rdpoints) as OPBAL " +
                     "from {0}.customerpointsdetails AS P " +
                      "  inner join {0}.customers  AS C on P.CustomerNumber=C.CustomerNumber " +
                      "  where  P.transdate <  @D1 group by P.customernumber  " +

                     " ) H LEFT  join {0}.Customers C " +
                     "  on H.CustomerNumber=C.CustomerNumber " +
                     "   group by H.CustomerNumber  " +
                     "  ;";

                var SQLQuery = string.Format(S, BranchNam);

                //PassParameters to query
                MySqlParameter[] Params = new MySqlParameter[]{
                    new MySqlParameter("@D1",txtStartDt.Text),

                    new MySqlParameter("@D2",txtEndDt.Text)
                };
              
                // The result replaces the grid's data source, and RowDataBound then loads one
                // child grid per customer.
                Dt2 = ObjCloudMain.NewGetData_DT(SQLQuery, Params);

                R_EP = SumOrZero(Dt2.Compute("sum(EP)", string.Empty));
                R_RP = SumOrZero(Dt2.Compute("sum(RDM)", string.Empty));
                R_ADJ = SumOrZero(Dt2.Compute("sum(Adj)", string.Empty));
                grdPointsHead.DataSource = Dt2;
                grdPointsHead.DataBind();
            }





        }



        /// <summary>
        /// Turns a DataTable.Compute aggregate into a decimal. Compute yields DBNull when there are
        /// no rows, which gives 0. Rows of 10.5 and 4.25 give 14.75.
        /// </summary>
        private static decimal SumOrZero(object value)
        {
            return value == DBNull.Value ? 0 : Convert.ToDecimal(value);
        }

        /// <summary>
        /// Exports the summary view as an .xls file. The three modes match BindGridview, with
        /// columns named EarnPoints, RedeemPoints and AdjustPoints.
        /// </summary>
        protected void btnExcelHeader_Click(object sender, EventArgs e)
        {
            // Index 0 is the "Select Branch" placeholder, so nothing happens until a branch is
            // chosen. A list that was never filled reports -1, so exports work for corporate
            // users.
            if (cmbBranches.SelectedIndex != 0)
            {
                if (Session["Isdowld_Acess"].ToString() == "N")
                {
                    Page page = HttpContext.Current.Handler as Page;
                    string csname = "No Access To download";
                    // RegisterStartupScript sends the alert with the page's next render, including
                    // partial UpdatePanel postbacks.
                    ScriptManager.RegisterStartupScript(page, page.GetType(), "err_msg", "alert('" + csname + "');", true);
                }
                else
                {
                    MySqlConnection conn = new MySqlConnection(ConStr_Rds);
                    conn.Open();
                    conn.Close();

                    // Mode 1 exports one customer over the range.
                    if (txtCutomerNumber.Text != "")
                    {
                        SplBranChk = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");

                        if (SplBranChk != "")
                        {
                            DT = ObjCloudMain.GetData_DT("select BranchName,BranchFullName from " + Session["Branch_HQ"] + ".specialbranches where Branchid<>1 order by BranchId");
                            RBranchhq = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1"); Session["Branch_HQ"] = RBranchhq;
                            // The resolved special branch or HQ name becomes the schema for this
                            // export.
                            MBranch = RBranchhq;
                        }
                        else
                        { MBranch = Session["Branch_HQ"].ToString(); }


                        // Mirrors the mode 1 summary of BindGridview without TransNo. Because the
                        // outer SUMs have no GROUP BY, the file holds a single summary row for the
                        // customer.
                        var S = "Select H.Transdate ,C.CustomerName ,H.CustomerNumber,round(Sum(H.EarnPoints),2)  as EarnPoints " +
                            " ,round(SUm(H.RedeemPoints),2) AS RedeemPoints " +
                            " ,round(sum(H.AdjustPoints),2) AS AdjustPoints " +
                            " , round(sum(H.OPBAL),2)  AS OPBAL " +
                            " , round(sum(H.OPBAL)+Sum(H.EarnPoints)+ sum(H.AdjustPoints)- SUm(H.RedeemPoints),2)  AS CLOBAL " +
                            " , round(Sum(H.EarnPoints)+sum(H.AdjustPoints) -SUm(H.RedeemPoints),2) CPoints " +
                            "  From  ( select T.Transdate,T.CustomerNumber, SUM(ROUND(T.Points,2)) as EarnPoints , " +
                            "SUM(ROUND(T.rdpoints,2))  AS RedeemPoints  , 0 as AdjustPoints ,0 as OPBAL   " +
                            " from {0}.customerpointsdetails as T " +
                            " where   T.TransStatus=0 " +
                            " AND   date(T.Transdate) " +
                            "  between @D1 and @D2  group by T.CustomerNumber  " +
                             " UNION ALL select x.Transdate ,x.CustomerNumber, 0 as EarnPoints , " +
                             " sum(ROUND(x.rdpoints,2))   AS RedeemPoints, sum(ROUND(x.Points,2)) as AdjustPoints ,0 as OPBAL from  {0}.customerpointsdetails AS x  where   x.TransStatus=2 " +
                             " AND   date(x.Transdate) " +
                              " between @D1 and @D2  group by x.CustomerNumber  " +
                             " UNION ALL select T.Transdate ,T.CustomerNumber, SUM(ROUND(T.Points,2)) as EarnPoints , " +
                               "SUM(ROUND(T.rdpoints,2))  AS RedeemPoints  , 0 as AdjustPoints , 0 as OPBAL   " +
                              "from {0}.customerpointsdetails as T where   T.TransStatus=1 " +
                              "AND   date(T.Transdate) between @D1 and @D2  group by T.CustomerNumber  " +

                              "Union All Select Timestamp(@D1) as Transdate,P.CustomerNumber, 0 as EarnPoints ,0  AS RedeemPoints  , 0 as AdjustPoints, sum(P.points)-sum(P.rdpoints) as OPBAL " +
                             "from {0}.customerpointsdetails AS P " +
                              "  inner join {0}.customers  AS C on P.CustomerNumber=C.CustomerNumber " +
                              "  where  P.transdate <  @D1 group by P.customernumber " +
                             " ) H LEFT  join {0}.Customers C " +
                             "  on H.CustomerNumber=C.CustomerNumber " +
                             "  WHERE   date(H.Transdate) " +
                             "  between @D1 and @D2  and  H.CustomerNumber=@CustomerNumber  " +
                             "  order by H.Transdate ;";

                        var SQLQuery = string.Format(S, MBranch);

                        //PassParameters to query
                        MySqlParameter[] Params = new MySqlParameter[]{
                            new MySqlParameter("@D1",txtStartDt.Text),

                            new MySqlParameter("@D2",txtEndDt.Text),

                            new MySqlParameter("@CustomerNumber",txtCutomerNumber.Text)

                        };

                        // Runs the export query through the ObjMain data object.
                        Dt2 = ObjMain.NewGetData_DT(SQLQuery, Params);

                        // The export uses a GridView built in memory rather than the page's grid.
                        // Its columns are generated from Dt2, and paging is off so every row is
                        // written.
                        GridView GridView1 = new GridView();
                        GridView1.ShowFooter = true;
                        GridView1.AllowPaging = false;
                        GridView1.DataSource = Dt2;
                        GridView1.DataBind();
                        // The buffered response is cleared so only the table is sent. The
                        // content-disposition header asks the browser to save it as
                        // PointsHistory_Header.xls.
                        Response.Clear();
                        Response.Buffer = true;
                        Response.AddHeader("content-disposition", "attachment;filename=PointsHistory_Header.xls");
                        Response.Charset = "";
                        Response.ContentType = "application/vnd.ms-excel";

                        using (StringWriter sw = new StringWriter())
                        {
                            HtmlTextWriter hw = new HtmlTextWriter(sw);

                            // Each data row gets the textmode class before rendering.
                            for (int i = 0; i < GridView1.Rows.Count; i++)
                            {
                                //Apply text style to each Row
                                GridView1.Rows[i].Attributes.Add("class", "textmode");
                            }
                            GridView1.RenderControl(hw);

                            //style to format numbers to string
                            string style = @"<style> { mso-number-format:\@; } </style>";
                            // The style block is written ahead of the table. Excel reads
                            // mso-number-format:\@ as a text format, so values such as customer
                            // numbers are not turned into numbers.
                            Response.Write(style);
                            Response.Output.Write(sw.ToString());
                            Response.Flush();
                            // Response.End stops the page, so none of the normal page markup is
                            // added after the table.
                            Response.End();
                        }

                    }
                    else if (txtCutomerNumber.Text == string.Empty && txtCustomerName.Text == string.Empty && (txtStartDt.Text != Curr_DateOnly) && txtStartDt.Text != Curr_DateOnly)
                    {


                        // Mode 2 exports all customers over the date range. It is reached when
                        // both boxes are empty and the start date is not today.
                        SplBranChk = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");

                        if (SplBranChk != "")
                        {
                            DT = ObjCloudMain.GetData_DT("select BranchName,BranchFullName from " + Session["Branch_HQ"] + ".specialbranches where Branchid<>1 order by BranchId");
                            RBranchhq = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1"); Session["Branch_HQ"] = RBranchhq;
                            MBranch = RBranchhq;
                        }
                        else
                        { MBranch = Session["Branch_HQ"].ToString(); }

                        System.Text.StringBuilder Vw_Query = new System.Text.StringBuilder();

                        // Has the same parts and per-customer grouping as the mode 2 screen query,
                        // with the renamed point columns.
                        var S = "Select H.TransNo,H.CustomerNumber, C.CustomerName , " +
                          "  round(Sum(H.EarnPoints),2)  as EarnPoints " +
                           " ,round(SUm(H.RedeemPoints),2) AS RedeemPoints " +
                           " ,round(sum(H.AdjustPoints),2) AS AdjustPoints " +
                           " , round(sum(H.OPBAL),2)  AS OPBAL " +
                           " , round(sum(H.OPBAL)+Sum(H.EarnPoints)+ sum(H.AdjustPoints)- SUm(H.RedeemPoints),2)  AS CLOBAL " +
                           " , round(Sum(H.EarnPoints)+sum(H.AdjustPoints) -SUm(H.RedeemPoints),2) CPoints " +
                          "  From  ( select T.Transdate,T.TransNo,T.CustomerNumber, SUM(ROUND(T.Points,2)) as EarnPoints , " +
                           "SUM(ROUND(T.rdpoints,2))  AS RedeemPoints  , 0 as AdjustPoints ,0 as OPBAL   " +
                           " from {0}.customerpointsdetails as T " +
                           " where   T.TransStatus=0 " +
                           " AND   date(T.Transdate) " +
                            "  between @D1 and @D2  group by T.CustomerNumber   " +

                           " UNION ALL select x.Transdate ,x.TransNo,x.CustomerNumber, 0 as EarnPoints , " +
                           " sum(ROUND(x.rdpoints,2))   AS RedeemPoints, sum(ROUND(x.Points,2)) as AdjustPoints ,0 as OPBAL from  {0}.customerpointsdetails AS x  where   x.TransStatus=2 " +
                           " AND   date(x.Transdate) " +
                            " between @D1 and @D2  group by x.CustomerNumber   " +
                            " UNION ALL select T.Transdate,T.TransNo,T.CustomerNumber, SUM(ROUND(T.Points,2)) as EarnPoints , " +
                             "SUM(ROUND(T.rdpoints,2))  AS RedeemPoints  , 0 as AdjustPoints , 0 as OPBAL   " +
                            "from {0}.customerpointsdetails as T where   T.TransStatus=1 " +
                            "AND   date(T.Transdate) between @D1 and @D2  group by T.CustomerNumber   " +

                           " Union All Select P.Transdate,P.TransNo,P.CustomerNumber, 0 as EarnPoints ,0  AS RedeemPoints  , 0 as AdjustPoints, sum(P.points)-sum(P.rdpoints) as OPBAL " +
                           "from {0}.customerpointsdetails AS P " +
                            "  inner join {0}.customers  AS C on P.CustomerNumber=C.CustomerNumber " +
                            "  where  P.transdate <  @D1 group by P.customernumber  " +

                           " ) H LEFT  join {0}.Customers C " +
                           "  on H.CustomerNumber=C.CustomerNumber " +
                            "   group by H.CustomerNumber  " +
                           "  ;";

                        var SQLQuery = string.Format(S, MBranch);

                        //PassParameters to query
                        MySqlParameter[] Params = new MySqlParameter[]{                            

                            new MySqlParameter("@D1",txtStartDt.Text),

                            new MySqlParameter("@D2",txtEndDt.Text)
                        };
                        // Binds the per-customer rows and writes them out the same way as mode 1.
                        Dt2 = ObjMain.NewGetData_DT(SQLQuery, Params);



                        GridView GridView1 = new GridView();
                        GridView1.ShowFooter = true;
                        GridView1.AllowPaging = false;
                        GridView1.DataSource = Dt2;
                        GridView1.DataBind();
                        Response.Clear();
                        Response.Buffer = true;
                        Response.AddHeader("content-disposition", "attachment;filename=PointsHistory_Header.xls");
                        Response.Charset = "";
                        Response.ContentType = "application/vnd.ms-excel";

                        using (StringWriter sw = new StringWriter())
                        {
                            HtmlTextWriter hw = new HtmlTextWriter(sw);

                            for (int i = 0; i < GridView1.Rows.Count; i++)
                            {
                                //Apply text style to each Row
                                GridView1.Rows[i].Attributes.Add("class", "textmode");
                            }
                            GridView1.RenderControl(hw);

                            //style to format numbers to string
                            string style = @"<style> { mso-number-format:\@;  } </style>";
                            Response.Write(style);
                            Response.Output.Write(sw.ToString());
                            Response.Flush();
                            Response.End();
                        }

                    }

                    else if (txtCutomerNumber.Text == string.Empty && txtCustomerName.Text == string.Empty)
                    {


                        // Mode 3 exports all customers with both boxes empty.
                        SplBranChk = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");

                        if (SplBranChk != "")
                        {
                            DT = ObjCloudMain.GetData_DT("select BranchName,BranchFullName from " + Session["Branch_HQ"] + ".specialbranches where Branchid<>1 order by BranchId");
                            RBranchhq = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1"); Session["Branch_HQ"] = RBranchhq;
                            MBranch = RBranchhq;
                        }
                        else
                        { MBranch = Session["Branch_HQ"].ToString(); }

                        // Unlike the screen query, no date or TransNo columns are selected. Each
                        // row holds a customer's all-time earn, redeem and adjust totals plus the
                        // balance before @D1.
                        var S = "Select C.CustomerName ,H.CustomerNumber, round(Sum(H.EarnPoints),2)  as EarnPoints " +
                           " ,round(SUm(H.RedeemPoints),2) AS RedeemPoints " +
                           " ,round(sum(H.AdjustPoints),2) AS AdjustPoints " +
                           " , round(sum(H.OPBAL),2)  AS OPBAL " +
                           " , round(sum(H.OPBAL)+Sum(H.EarnPoints)+ sum(H.AdjustPoints)- SUm(H.RedeemPoints),2)  AS CLOBAL " +
                           " , round(Sum(H.EarnPoints)+sum(H.AdjustPoints) -SUm(H.RedeemPoints),2) CPoints " +
                          "  From  ( select T.CustomerNumber, SUM(ROUND(T.Points,2)) as EarnPoints , " +
                           "SUM(ROUND(T.rdpoints,2))  AS RedeemPoints  , 0 as AdjustPoints ,0 as OPBAL   " +
                           " from {0}.customerpointsdetails as T " +
                           " where   T.TransStatus=0 " +
                            " group by T.CustomerNumber   " +

                           " UNION ALL select x.CustomerNumber, 0 as EarnPoints , " +
                           " sum(ROUND(x.rdpoints,2))   AS RedeemPoints, sum(ROUND(x.Points,2)) as AdjustPoints ,0 as OPBAL from  {0}.customerpointsdetails AS x  where   x.TransStatus=2 " +
                            " group by x.CustomerNumber   " +
                            " UNION ALL select T.CustomerNumber, SUM(ROUND(T.Points,2)) as EarnPoints , " +
                             "SUM(ROUND(T.rdpoints,2))  AS RedeemPoints  , 0 as AdjustPoints , 0 as OPBAL   " +
                            "from {0}.customerpointsdetails as T where   T.TransStatus=1 " +
                            " group by T.CustomerNumber   " +

                           " Union All  Select P.CustomerNumber, 0 as EarnPoints ,0  AS RedeemPoints  , 0 as AdjustPoints, sum(P.points)-sum(P.rdpoints) as OPBAL " +
                           "from {0}.customerpointsdetails AS P " +
                            "  inner join {0}.customers  AS C on P.CustomerNumber=C.CustomerNumber " +
                            "  where  P.transdate < @D1 group by P.customernumber  " +

                           " ) H LEFT  join {0}.Customers C " +
                           "  on H.CustomerNumber=C.CustomerNumber " +
                            "   group by H.CustomerNumber  " +
                           "  ;";

                        var SQLQuery = string.Format(S, MBranch);

                        //PassParameters to query
                        MySqlParameter[] Params = new MySqlParameter[]{                            
                            new MySqlParameter("@D1",txtStartDt.Text),
                            new MySqlParameter("@D2",txtEndDt.Text)
                        };
                        // This mode runs through the cloud data object, with the date parameters
                        // used for the opening-balance cutoff.
                        Dt2 = ObjCloudMain.NewGetData_DT(SQLQuery, Params);

                        GridView GridView1 = new GridView();
                        GridView1.ShowFooter = true;
                        GridView1.AllowPaging = false;
                        GridView1.DataSource = Dt2;
                        GridView1.DataBind();
                        Response.Clear();
                        Response.Buffer = true;
                        Response.AddHeader("content-disposition", "attachment;filename=PointsHistory_Header.xls");
                        Response.Charset = "";
                        Response.ContentType = "application/vnd.ms-excel";

                        using (StringWriter sw = new StringWriter())
                        {
                            HtmlTextWriter hw = new HtmlTextWriter(sw);

                            for (int i = 0; i < GridView1.Rows.Count; i++)
                            {
                                //Apply text style to each Row
                                GridView1.Rows[i].Attributes.Add("class", "textmode");
                            }
                            GridView1.RenderControl(hw);

                            //style to format numbers to string
                            string style = @"<style> { mso-number-format:\@;  } </style>";
                            Response.Write(style);
                            Response.Output.Write(sw.ToString());
                            Response.Flush();
                            Response.End();
                        }

                    }
                }
            }

        }




        /// <summary>
        /// Exports individual transactions instead of per-customer summaries and writes them as
        /// PointsHistory_Details.xls. It uses the same branch check, access check and mode choice
        /// as the header export.
        /// </summary>
        protected void btnExcel_Click(object sender, EventArgs e)
        {


            if (cmbBranches.SelectedIndex != 0)
            {

                if (Session["Isdowld_Acess"].ToString() == "N")
                {
                    Page page = HttpContext.Current.Handler as Page;
                    string csname = "No Access To download";
                    ScriptManager.RegisterStartupScript(page, page.GetType(), "err_msg", "alert('" + csname + "');", true);
                }
                else
                {
                    // Mode 1 exports one customer's transactions within the range.
                    if (txtCutomerNumber.Text != "")
                    {
                        SplBranChk = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");

                        if (SplBranChk != "")
                        {
                            DT = ObjCloudMain.GetData_DT("select BranchName,BranchFullName from " + Session["Branch_HQ"] + ".specialbranches where Branchid<>1 order by BranchId");
                            RBranchhq = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1"); Session["Branch_HQ"] = RBranchhq;
                            MBranch = RBranchhq;
                        }
                        else
                        { MBranch = Session["Branch_HQ"].ToString(); }



                        // Has the same three status parts as LoadChild. Statuses 0 and 1 give
                        // EarnPoints, status 2 gives AdjustPoints, and all give RedeemPoints. Each
                        // source row appears once, ordered by date. There is no opening-balance
                        // row.
                        var S = "Select H.Transdate,H.TransNo, C.CustomerName,H.CustomerNumber,round(H.EarnPoints,2) as EarnPoints,Round(H.RedeemPoints,2) as RedeemPoints  " +
                            " ,Round(H.AdjustPoints,2) as AdjustPoints  From ( select T.Transdate,T.TransNo,T.CustomerNumber, ROUND(T.Points,2) as EarnPoints , " +
                            " ROUND(T.rdpoints,2)  AS RedeemPoints  , 0 as AdjustPoints   " +
                            " from {0}.customerpointsdetails as T" +
                            "  where   T.TransStatus=0  " +
                            " AND   date(T.Transdate) " +
                            " between @D1  and @D2 " +
                             "  UNION ALL select x.Transdate,x.TransNo ,x.CustomerNumber, 0 as EarnPoints , " +
                            " ROUND(x.rdpoints,2)   AS RedeemPoints, ROUND(x.Points,2) as AdjustPoints   " +
                             "  from  {0}.customerpointsdetails AS x  where   x.TransStatus=2  " +
                            "AND   date(x.Transdate) " +
                            " between @D1  and @D2 " +
                            " UNION ALL select T.Transdate,T.TransNo,T.CustomerNumber, ROUND(T.Points,2) as EarnPoints , " +
                            " ROUND(T.rdpoints,2)  AS RedeemPoints  , 0 as AdjustPoints    " +
                            "from {0}.customerpointsdetails as T where   T.TransStatus=1  " +
                            "AND   date(T.Transdate) " +
                            " between @D1  and @D2 " +
                            " )H LEFT  join {0}.Customers C " +
                            " on H.CustomerNumber=C.CustomerNumber " +

                            " WHERE   date(H.Transdate) " +
                            " between  @D1  and @D2 " +

                            " AND H.CustomerNumber=@CustomerNumber " +

                            " order by date(H.Transdate)  ;  ";

                        var SQLQuery = string.Format(S, MBranch);

                        //PassParameters to query
                        MySqlParameter[] Params = new MySqlParameter[]{
                        new MySqlParameter("@D1",txtStartDt.Text),

                        new MySqlParameter("@D2",txtEndDt.Text),

                        new MySqlParameter("@CustomerNumber",txtCutomerNumber.Text.ToString().Trim())

                    };
                        Dt2 = ObjMain.NewGetData_DT(SQLQuery, Params);

                        GridView GridView1 = new GridView();
                        GridView1.ShowFooter = true;
                        GridView1.AllowPaging = false;
                        GridView1.DataSource = Dt2;
                        GridView1.DataBind();
                        Response.Clear();
                        Response.Buffer = true;
                        Response.AddHeader("content-disposition", "attachment;filename=PointsHistory_Details.xls");
                        Response.Charset = "";
                        Response.ContentType = "application/vnd.ms-excel";

                        using (StringWriter sw = new StringWriter())
                        {
                            HtmlTextWriter hw = new HtmlTextWriter(sw);

                            for (int i = 0; i < GridView1.Rows.Count; i++)
                            {
                                //Apply text style to each Row
                                GridView1.Rows[i].Attributes.Add("class", "textmode");
                            }
                            GridView1.RenderControl(hw);

                            //style to format numbers to string
                            string style = @"<style> { mso-number-format:\@; } </style>";
                            Response.Write(style);
                            Response.Output.Write(sw.ToString());
                            Response.Flush();
                            Response.End();
                        }

                    }
                    else if (txtCutomerNumber.Text == string.Empty && txtCustomerName.Text == string.Empty && (txtStartDt.Text != Curr_DateOnly) && txtStartDt.Text != Curr_DateOnly)
                    {


                        // Mode 2 exports every customer's transactions within the range. It is
                        // reached when both boxes are empty and the start date is not today.
                        SplBranChk = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");

                        if (SplBranChk != "")
                        {
                            DT = ObjCloudMain.GetData_DT("select BranchName,BranchFullName from " + Session["Branch_HQ"] + ".specialbranches where Branchid<>1 order by BranchId");
                            RBranchhq = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1"); Session["Branch_HQ"] = RBranchhq;
                            MBranch = RBranchhq;
                        }
                        else
                        { MBranch = Session["Branch_HQ"].ToString(); }



                        // Uses the mode 1 query without the customer filter, so every customer's
                        // rows in the range come out, ordered by date.
                        var S = "Select  H.Transdate,H.TransNo, C.CustomerName,H.CustomerNumber, round(H.EarnPoints,2) as EarnPoints,Round(H.RedeemPoints,2) as RedeemPoints  " +
                            " ,Round(H.AdjustPoints,2) as AdjustPoints  From ( select T.Transdate,T.TransNo,T.CustomerNumber, ROUND(T.Points,2) as EarnPoints , " +
                            " ROUND(T.rdpoints,2)  AS RedeemPoints , 0 as AdjustPoints   " +
                            " from  {0}.customerpointsdetails as T " +
                            " where   T.TransStatus=0  " +
                            " AND   date(T.Transdate) " +
                            " between @D1  and @D2 " +
                             "  UNION ALL select x.Transdate,x.TransNo ,x.CustomerNumber, 0 as EarnPoints , " +
                            " ROUND(x.rdpoints,2)   AS RedeemPoints, ROUND(x.Points,2) as AdjustPoints   " +
                             "  from  {0}.customerpointsdetails AS x  where   x.TransStatus=2  " +
                            "AND   date(x.Transdate) " +
                            " between @D1  and @D2 " +
                            " UNION ALL select T.Transdate,T.TransNo,T.CustomerNumber, ROUND(T.Points,2) as EarnPoints , " +
                            " ROUND(T.rdpoints,2)  AS RedeemPoints , 0 as AdjustPoints    " +
                            "from {0}.customerpointsdetails as T where   T.TransStatus=1  " +
                            "AND   date(T.Transdate) " +
                            " between @D1  and @D2 " +
                            " )H LEFT  join {0}.Customers C " +
                            " on H.CustomerNumber=C.CustomerNumber " +

                            " WHERE   date(H.Transdate) " +
                            " between @D1  and @D2 " +
                            " order by date(H.Transdate)  ;  ";

                        var SQLQuery = string.Format(S, MBranch);

                        //PassParameters to query
                        MySqlParameter[] Params = new MySqlParameter[]{
                        new MySqlParameter("@D1",txtStartDt.Text),
                        new MySqlParameter("@D2",txtEndDt.Text),
                    };
                        Dt2 = ObjMain.NewGetData_DT(SQLQuery, Params);



                        GridView GridView1 = new GridView();
                        GridView1.ShowFooter = true;
                        GridView1.AllowPaging = false;
                        GridView1.DataSource = Dt2;
                        GridView1.DataBind();
                        Response.Clear();
                        Response.Buffer = true;
                        Response.AddHeader("content-disposition", "attachment;filename=PointsHistory_Details.xls");
                        Response.Charset = "";
                        Response.ContentType = "application/vnd.ms-excel";

                        using (StringWriter sw = new StringWriter())
                        {
                            HtmlTextWriter hw = new HtmlTextWriter(sw);

                            for (int i = 0; i < GridView1.Rows.Count; i++)
                            {
                                //Apply text style to each Row
                                GridView1.Rows[i].Attributes.Add("class", "textmode");
                            }
                            GridView1.RenderControl(hw);

                            //style to format numbers to string
                            string style = @"<style> { mso-number-format:\@; } </style>";
                            Response.Write(style);
                            Response.Output.Write(sw.ToString());
                            Response.Flush();
                            Response.End();
                        }

                    }
                    else if (txtCutomerNumber.Text == string.Empty && txtCustomerName.Text == string.Empty)
                    {



                        // Mode 3 exports every transaction with both boxes empty.
                        SplBranChk = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");

                        if (SplBranChk != "")
                        {
                            DT = ObjCloudMain.GetData_DT("select BranchName,BranchFullName from " + Session["Branch_HQ"] + ".specialbranches where Branchid<>1 order by BranchId");
                            RBranchhq = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1"); Session["Branch_HQ"] = RBranchhq;
                            MBranch = RBranchhq;
                        }
                        else
                        { MBranch = Session["Branch_HQ"].ToString(); }



                        // No date filter applies in any part, so the whole customerpointsdetails
                        // history is exported, sorted by date and then customer number.
                        var S = "Select H.Transdate,H.TransNo, C.CustomerName,H.CustomerNumber, round(H.EarnPoints,2) as EarnPoints,Round(H.RedeemPoints,2) as RedeemPoints  " +
                            " ,Round(H.AdjustPoints,2) as AdjustPoints  From ( select T.Transdate,T.TransNo,T.CustomerNumber, ROUND(T.Points,2) as EarnPoints , " +
                            " ROUND(T.rdpoints,2)  AS RedeemPoints  , 0 as AdjustPoints   " +
                            " from  {0}.customerpointsdetails as T " +
                            " where   T.TransStatus=0  " +                           
                            "  UNION ALL select x.Transdate, x.TransNo ,x.CustomerNumber, 0 as EarnPoints , " +
                            " ROUND(x.rdpoints,2)   AS RedeemPoints, ROUND(x.Points,2) as AdjustPoints   " +
                             "  from  {0}.customerpointsdetails AS x  where   x.TransStatus=2  " +                           
                            " UNION ALL select T.Transdate,T.TransNo,T.CustomerNumber, ROUND(T.Points,2) as EarnPoints , " +
                            " ROUND(T.rdpoints,2)  AS RedeemPoints , 0 as AdjustPoints    " +
                            "from {0}.customerpointsdetails as T where   T.TransStatus=1  " +                            
                            " )H LEFT  join {0}.Customers C " +
                            " on H.CustomerNumber=C.CustomerNumber " +                           
                            " order BY H.Transdate,H.CustomerNumber ;  ";

                        var SQLQuery = string.Format(S, MBranch);

                        // The query has no placeholders, so it runs without parameters.
                        Dt2 = ObjCloudMain.GetData_DT(SQLQuery);



                        GridView GridView1 = new GridView();
                        GridView1.ShowFooter = true;
                        GridView1.AllowPaging = false;
                        GridView1.DataSource = Dt2;
                        GridView1.DataBind();
                        Response.Clear();
                        Response.Buffer = true;
                        Response.AddHeader("content-disposition", "attachment;filename=PointsHistory_Details.xls");
                        Response.Charset = "";
                        Response.ContentType = "application/vnd.ms-excel";

                        using (StringWriter sw = new StringWriter())
                        {
                            HtmlTextWriter hw = new HtmlTextWriter(sw);

                            for (int i = 0; i < GridView1.Rows.Count; i++)
                            {
                                //Apply text style to each Row
                                GridView1.Rows[i].Attributes.Add("class", "textmode");
                            }
                            GridView1.RenderControl(hw);

                            //style to format numbers to string
                            string style = @"<style>  { mso-number-format:\@;  } </style>";
                            Response.Write(style);
                            Response.Output.Write(sw.ToString());
                            Response.Flush();
                            Response.End();
                        }

                    }
                }
            }

        }



        protected void btnGetReports_Click(object sender, EventArgs e)
        {




        }

        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// Clears both search boxes, which makes the next Generate or export fall into one of the
        /// all-customers modes.
        /// </summary>
        protected void chkAll_CheckedChanged(object sender, EventArgs e)
        {
            txtCustomerName.Text = "";
            txtCutomerNumber.Text = "";
        }




    }
}
