/*
 * Serves a per-branch tax summary for a date range. The parent grid shows daily rows from a branch
 * database's TaxSummary_parent_light table, and each row expands into a nested grid of
 * payment-type rows from TaxSummary_child_light; a button exports the child rows as an Excel
 * download. Page_Load follows one session-driven path that decides whether the branch drop-down is
 * filled and whether a report loads at once. The chosen branch is stored in
 * portaldb.usermaster.ActiveValue. ActiveCall and ActiveCall_on_BranchSelection read it back,
 * refresh page rights and the licence flag in session, and redirect to DeniedPage.aspx when either
 * is "N". The branch database name is formatted into each query as the schema prefix, while dates
 * are passed as MySQL parameters.
 */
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
using CLS_BL;
using System.IO;
using System.Data.OleDb;
using MySql.Data.MySqlClient;
using System.Security.AccessControl;
using MilaLix.Model;
using CLS_DL;
using CLS_PL;
using Google.Authenticator;
using Microsoft.Security.Application;

namespace MILALIX
{
    public partial class Taxanalysis_Light : System.Web.UI.Page
    {
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
       
        BL_ErrorLog ObjLog = new BL_ErrorLog();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        /// <summary>
        /// S receives the affected-row count from the update in UPDATEBRANCH.
        /// </summary>
        int K = 0, L = 0, S = 0;
        private string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        private string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both stamps are taken when the page instance is built, so they are fresh on every
        /// request; Curr_DateOnly's yyyy-MM-dd form is the default for both date boxes.
        /// </summary>
        private string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        private string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();
        MYSQLDB ObjMain = new MYSQLDB();

        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtK = new DataTable();
        DataTable DtM = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();


        DataTable DtNormalUser = new DataTable();

        DataTable DtExcel = new DataTable();
        string ActiveCallvalue = string.Empty;
        DataTable DTExcelTemp = new DataTable();
        decimal totaltaxableamount = 0, Gtotaltaxableamount = 0, totaltaxamount = 0, Gtotaltaxamount = 0;
        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        string Cd_BranchName = string.Empty;
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string PID = string.Empty;
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        string BranchFullName = string.Empty;
        string L_TaxAnalysis_light = string.Empty;
        string Branchidval = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string BranchDB = string.Empty;
        string ISHQ = string.Empty;
        DateTime MonthstartDt;
        protected void Page_Load(object sender, EventArgs e)
        {
            // PID identifies this page in both rights lookups, GetPageRightsDetailsPid and
            // GetPageRightsDetailsPIDNew.
            PID = "75";

            // The dates are set to today only on the first request, so dates the user typed
            // survive postbacks.
            if (!IsPostBack)
            {

                txtFromDt.Text = Curr_DateOnly;
                txtToDt.Text = Curr_DateOnly;

            }

            // Response.Redirect(string) ends the response, so none of the session reads below run
            // for a visitor who is not logged in.
            if (Session["UserName"] == null) // check session  
            {
                Response.Redirect("Login.aspx");
            }

            // The order of these tests matters: this first case needs both flags set, so each
            // later case only sees requests where this combination failed.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            //Need to show drop down for switch branch
            {

                if (!IsPostBack)
                {
                    // The list is filled before UpdateActiveBrach_Light and ActiveCall run,
                    // because ActiveCall selects the stored branch in it by its display text.
                    LoadBranchName4SuperAdmin_light();
                   
                    UpdateActiveBrach_Light();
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
                    LoadBranchName4SuperAdmin_light();
                }
                // On every request in this path the working alias is the drop-down's display text;
                // no report loads until the user picks a branch or clicks Get Reports.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }


            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            //load respective Branch
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin_light();
                    // For a multi-branch user, ActiveCall restores the stored branch, checks
                    // rights and loads today's report straight away.
                    ActiveCall();
                }

            }
            else if ((Session["PortalTypeId"].ToString() != "" || Convert.ToBoolean(Session["IsSuperAdmin"]) == false) && Convert.ToBoolean(Session["IsMultiBranch"]) == false)
            {
                // Single-branch path: the drop-down is hidden and the branch comes from session
                // Branch_HQ, so the report and export handlers take their else branches.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                // The company id from Cd_Id leads to the HQ value, and GetBranchFullName uses that
                // with Branch_HQ to get the name shown in the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);

                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";


                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();



                // These rights are looked up without a branch id, unlike the
                // GetPageRightsDetailsPIDNew call in ActiveCall.
                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);
                if (DT.Rows.Count > 0)
                {
                    Page_Acess = DT.Rows[0]["Acess_status"].ToString();
                    Read_Acess = DT.Rows[0]["Read_Access"].ToString();
                    Write_Acess = DT.Rows[0]["Write_Access"].ToString();
                    Isdowld_Acess = DT.Rows[0]["IDwld_Access"].ToString();




                    // Rights are copied into session so that later postbacks and btnExcel_Click
                    // can read them; if no row comes back, whatever session held before stays in
                    // force.
                    Session["Page_Acess"] = Page_Acess;
                    Session["Read_Acess"] = Read_Acess;
                    Session["Write_Acess"] = Write_Acess;
                    Session["Isdowld_Acess"] = Isdowld_Acess;

                }
                // Either a licence flag of "N" or a page-access value of "N" sends the user away
                // before any report controls are touched.
                if (Session["L_TaxAnalysis_light"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {

                        // Response.Write places the alert script ahead of the page markup, so it
                        // fires as the page loads; btnGetReports is made visible only when
                        // download access is not "N".
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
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
        /// Clears the stored ActiveValue, then stores the HQ's first branch as returned by
        /// GetFirstBranch_Light; ActiveCallvalue is left holding that same value for the caller.
        /// </summary>
        public void UpdateActiveBrach_Light()
        {
            string branch = ObjMain.ExecuteScalar("select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ");

            int SU_Branch = ObjMain.ExecuteNonQuery("UPDATE  portaldb.usermaster SET ActiveValue='' WHERE Userid=" + Session["UserId"].ToString());


            ActiveCallvalue = ObjSel.GetFirstBranch_Light(Session["Branch_HQ"].ToString());

            int SU_BranchUpdate = ObjMain.ExecuteNonQuery("UPDATE  portaldb.usermaster SET ActiveValue='" + ActiveCallvalue + "' WHERE Userid=" + Session["UserId"].ToString());
        }


        /// <summary>
        /// Works like UpdateActiveBrach_Light, but the value stored comes from
        /// GetBranch_Branchname_Light for the given display name, which is the drop-down's selected
        /// text.
        /// </summary>
        public void BranchUpdate_Light(string branchname)
        {
            string branch = ObjMain.ExecuteScalar("select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ");

            int SU_Branch = ObjMain.ExecuteNonQuery("UPDATE  portaldb.usermaster SET ActiveValue='' WHERE Userid=" + Session["UserId"].ToString());




            ActiveCallvalue = ObjSel.GetBranch_Branchname_Light(Session["Branch_HQ"].ToString(), branchname);
            int SU_BranchUpdate = ObjMain.ExecuteNonQuery("UPDATE  portaldb.usermaster SET ActiveValue='" + ActiveCallvalue + "' WHERE Userid=" + Session["UserId"].ToString());
        }
   

        /// <summary>
        /// Binds branch full names as text and Branchid as values, then inserts "Select Branch" at
        /// index 0, which btnGetReports_Click reads as no selection; with no rows, the list keeps
        /// its earlier items.
        /// </summary>
        public void LoadBranchName4SuperAdmin_light()
        {


            DtSuperAdmin = ObjUserBL.GetBranchOnSuperAdmin8_Light(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());


            if (DtSuperAdmin.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtSuperAdmin;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                cmbBranches.Items.Insert(0, "Select Branch");

            }



        }





        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
           
            // A new selection is saved to usermaster, rights and licence are checked again, and
            // the report reloads for the dates in the boxes.
            ActiveCall_on_BranchSelection();



        }



        protected void btnGetReports_Click(object sender, EventArgs e)
        {
            // Index 0 is the "Select Branch" placeholder; a hidden, never-filled list reports
            // SelectedIndex -1, so the single-branch path still passes this check.
            if (txtFromDt.Text != "" && txtToDt.Text != "" && cmbBranches.SelectedIndex != 0)
            {

               
                // Encoding leaves a plain yyyy-MM-dd value unchanged, so it still matches the SQL
                // date comparison once it is bound as a parameter.
                string From_Dt = Encoder.HtmlEncode(txtFromDt.Text);
                string To_Dt = Encoder.HtmlEncode(txtToDt.Text);
                if (cmbBranches.Visible)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    // The display name is mapped back to the branch's real value, which
                    // LoadTaxanalysisData uses as the database name in its query.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                }
                else
                {
                    Cmb_BranchName = Session["Branch_HQ"].ToString();
                }
                LoadTaxanalysisData(Cmb_BranchName, From_Dt, To_Dt);



            }
        }
        /// <summary>
        /// Sequence: reset the stored branch, read it back, and fall back to the first branch if it
        /// is empty. The candidate database's branches table is then probed for a row with the same
        /// name and branchID 1, and a hit restores the first branch. Next come the name mapping,
        /// selecting the item in the drop-down, branch-specific rights, a company id to portal type
        /// to licence lookup, and finally the access check and report load.
        /// ActiveCall_on_BranchSelection repeats these steps, so a change here must be mirrored
        /// there.
        /// </summary>
        public void ActiveCall()
        {



            UpdateActiveBrach_Light();
            string branch = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(branch);

          
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch_Light(Session["Branch_HQ"].ToString());
            }

            // A non-empty result means the active value names a database whose branchID 1 row
            // carries that same name.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");


            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch_Light(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

            

            cd_BranchAlias = ActiveCallvalue;
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);


            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

            // The match is made by display text, so the text returned by GetBranchCurr_BranchVal
            // must equal a text bound in LoadBranchName4SuperAdmin_light.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);

            DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);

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

            // The company row is matched on both the selected item's Branchid value and the alias;
            // its cd_id then gives the portal type used for the licence lookup.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");

            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                // Only the TAXANALYSIS_LIGHT flag is taken from the licence row; if no row is
                // found, session keeps its previous flag.
                L_TaxAnalysis_light = DtLicense.Rows[0]["TAXANALYSIS_LIGHT"].ToString();
                Session["L_TaxAnalysis_light"] = L_TaxAnalysis_light;
            }


            if (Session["L_TaxAnalysis_light"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {


                // This blocks the request thread for two seconds, and LoadTaxanalysisData sleeps
                // for one more, so a report loaded this way takes at least three seconds. Here the
                // dates are passed as typed, without the encoding used in btnGetReports_Click.
                System.Threading.Thread.Sleep(2000);
                LoadTaxanalysisData(Cmb_BranchName, txtFromDt.Text, txtToDt.Text);
            }
        }

        /// <summary>
        /// Same steps as ActiveCall, except that the stored branch comes from the drop-down's
        /// selected text through BranchUpdate_Light instead of the first branch.
        /// </summary>
        public void ActiveCall_on_BranchSelection()
        {


            BranchUpdate_Light(cmbBranches.SelectedItem.Text);

            

            string branch = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(branch);

            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch_Light(Session["Branch_HQ"].ToString());
            }

            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");


            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch_Light(Session["Branch_HQ"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }


            cd_BranchAlias = ActiveCallvalue;
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);


            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);

            DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);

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

            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");

            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_TaxAnalysis_light = DtLicense.Rows[0]["TAXANALYSIS_LIGHT"].ToString();
                Session["L_TaxAnalysis_light"] = L_TaxAnalysis_light;
            }


            if (Session["L_TaxAnalysis_light"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {


                System.Threading.Thread.Sleep(2000);
                LoadTaxanalysisData(Cmb_BranchName, txtFromDt.Text, txtToDt.Text);
            }
        }
        /// <summary>
        /// The parameter hides the field of the same name, so the value written is the one passed
        /// in, not the field.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            Useridvalue = Session["UserId"].ToString();
            QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue;

            S = ObjMain.ExecuteNonQuery(QueryCurr_Select);

        }

        public void LoadTaxanalysisData(String Branch_Nam,String D1, String D2)
        {
            System.Threading.Thread.Sleep(1000);


            string mybasicquery = @"  select * from {0}.TaxSummary_parent_light  where date(businessdate) between @D1  and  @D2  ";


            string myQuery = string.Format(mybasicquery, Branch_Nam);

            MySqlParameter[] Params = { new MySqlParameter("@D1", D1),
                               new MySqlParameter("@D2",D2)

                                 };
            DtM = ObjMain.NewGetData_DT(myQuery, Params);



            grdTaxAnalysis.DataSource = DtM;
            grdTaxAnalysis.DataBind();




        }

        /// <summary>
        /// Runs for every row, header and footer included, and works out the branch alias again
        /// each time; when the drop-down is visible, that means one GetBranchRealValue call per
        /// row.
        /// </summary>
        protected void grdTaxAnalysis_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            try
            {
                if (cmbBranches.Visible)
                {
                    Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                    cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                }
                else
                {
                    cd_BranchAlias = Session["Branch_HQ"].ToString();
                }
                

                if (e.Row.RowType == DataControlRowType.DataRow)
                {


                    GridView grdDetails = (GridView)e.Row.FindControl("grdDetails");

                    string businessdate = ((DataRowView)e.Row.DataItem)["businessdate"].ToString().Trim();

                  // Keeps the text before the first space, which is the date part of the DateTime
                  // string; a value with no space makes Substring throw, and the catch below logs
                  // it.
                  string businessdate1 = businessdate.Substring(0, businessdate.IndexOf(' '));


                    DateTime dt = Convert.ToDateTime(businessdate1);

                    string date1 = dt.ToString("yyyy-MM-dd");

                    // The child rows are keyed by the parent row's date rewritten as yyyy-MM-dd,
                    // and the columns are renamed for display, with Tax1 shown as SVC and TAX2 as
                    // GST.
                    string profquery = "select  DATE_FORMAT(BusinessDate, '%Y-%m-%d') AS BusinessDate, paymenttype as PaymentType , Total as Sales, Taxableamount as Taxableamount, Tax1 as SVC,TAX2 as GST,  Tax3 as Tax3 ,TaxAmount from  {0}.TaxSummary_child_light where  businessdate=@businessdate  ";
                    string myQuery = string.Format(profquery, cd_BranchAlias);
                    MySqlParameter[] Params = { new MySqlParameter("@businessdate", date1)
                                       };
                    DtK = ObjMain.NewGetData_DT(myQuery, Params);

                    grdDetails.DataSource = DtK;
                    grdDetails.DataBind();


                }












            }
            catch (Exception ex)
            {
                // Any failure is logged and only leaves that row's nested grid unbound; binding
                // carries on with the next row.
                ObjLog.Write(ex);
            }
        }

        protected void btnExcel_Click(object sender, EventArgs e)
        {
            // Only an explicit "N" blocks the export; if session has no value, the download goes
            // ahead. A blocked click returns without any message.
            if (Session["Isdowld_Acess"] != null && Session["Isdowld_Acess"].ToString() == "N")
            {
                return;
            }
           


            if (cmbBranches.Visible)
            {
                Curr_BranchFullName = cmbBranches.SelectedItem.Text;
                cd_BranchAlias = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            }
            else
            {
                cd_BranchAlias = Session["Branch_HQ"].ToString();
            }
            // The dates are taken straight from the text boxes, as in ActiveCall.
            LoadExcelReportByDate(cd_BranchAlias, txtFromDt.Text, txtToDt.Text);



        }


        /// <summary>
        /// Renders the child rows for the range, ordered by date, through a GridView that is never
        /// added to the page, and sends the HTML as an .xls attachment.
        /// </summary>
        public void LoadExcelReportByDate(String db, String D1, String D2)
        {


            string mybasicquery = "select  DATE_FORMAT(BusinessDate, '%Y-%m-%d') AS BusinessDate, paymenttype as PaymentType , Total as Sales, Taxableamount as Taxableamount, Tax1 as SVC,TAX2 as GST,  Tax3 as Tax3 ,TaxAmount from  {0}.TaxSummary_child_light where  businessdate between @D1 AND @D2 order by BusinessDate  ";


            string myQuery = string.Format(mybasicquery, db);

            MySqlParameter[] Params = { new MySqlParameter("@D1", D1),
                               new MySqlParameter("@D2",D2)

                                 };
            DtK = ObjMain.NewGetData_DT(myQuery, Params);
            DtK.AcceptChanges();


            GridView dg = new GridView();

            dg.DataSource = DtK;
            dg.DataBind();
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.Buffer = true;
            HttpContext.Current.Response.AddHeader("content-disposition", "attachment;filename=TaxAnalysisDatewiseExport.xls");
            HttpContext.Current.Response.Charset = "";
            HttpContext.Current.Response.ContentType = "application/vnd.ms-excel";
            using (StringWriter sw = new StringWriter())
            {
                using (HtmlTextWriter hw = new HtmlTextWriter(sw))
                {
                    dg.RenderControl(hw);
                    // The mso-number-format of \@ makes Excel treat every cell as text, so dates
                    // and amounts keep the form they had in the HTML.
                    string style = @"<style> td { mso-number-format:\@; } </style>";
                    HttpContext.Current.Response.Write(style);
                    HttpContext.Current.Response.Output.Write(sw.ToString());
                    HttpContext.Current.Response.Flush();
                    // Response.End stops the page here, so none of the normal page markup is
                    // appended to the downloaded file.
                    HttpContext.Current.Response.End();
                }
            }








        }

        

        protected void grdTaxAnalysis_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        
    }
}
