/*
 * Lists, searches, adds, edits and exports customer rows kept in a per-branch MySQL schema whose
 * name is read from Session["Branch_HQ"]. Page_Load picks one of four paths from the session's
 * super-admin, multi-branch and portal-type flags. Multi-branch and super-admin users get a branch
 * dropdown and ActiveCall, which resolves the active branch, its rights and its license.
 * Single-branch users have their rights read directly and the dropdown hidden. Nearly every
 * handler first re-resolves the schema through the specialbranches lookup, which can overwrite
 * Session["Branch_HQ"], and then queries {schema}.customers. Selecting a grid row puts its
 * CustomerID in hidCustomerID and fills the text boxes so btnUpdate can write them back, while
 * btnSave inserts a new row; rights are cached in session keys that later postbacks read.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Configuration;
using System.Data;
using System.Web.Script.Services;
using System.Web.Services;
using MySql.Data.MySqlClient;
using CLS_BL;
using CLS_PL;
using CLS_DL;
using System.Drawing;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Security.Application;



namespace MILALIX
{
    public partial class CustomerMaster : System.Web.UI.Page
    {
        /// <summary>
        /// Helper objects used for branch, rights, license and scalar lookups; ObjMain and
        /// ObjCloudMain both run the SQL text built on this page.
        /// </summary>
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();
        /// <summary>
        /// Row count returned by the insert or update; a value above zero triggers the success
        /// alert and page reload.
        /// </summary>
        int K = 0;
        int L = 0;
        /// <summary>
        /// Row count from the ActiveValue update in UPDATEBRANCH.
        /// </summary>
        int S = 0;
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both date strings are formatted when the page object is created, so each request gets
        /// the server's current time.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        /// <summary>
        /// Used as OpenDate, LastDate and ExpiryDate on insert, as LastDate on update, and as the
        /// default birth date on first load.
        /// </summary>
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;
        DataSet ds = new DataSet();

        MYSQLDB ObjMain = new MYSQLDB();
        /// <summary>
        /// Shared scratch table that is reassigned in turn with page-rights rows and customer grid
        /// data by several methods, so its contents depend on which method ran last.
        /// </summary>
        DataTable DT = new DataTable();
        /// <summary>
        /// Holds the single customer row fetched for the selected grid item.
        /// </summary>
        DataTable Dt2 = new DataTable();
        /// <summary>
        /// License row for the chosen branch's portal type. It starts as an empty table, so
        /// Rows.Count is 0 whenever no lookup has filled it during this request.
        /// </summary>
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();

        MySqlCommand Cmdv = new MySqlCommand();

        String UserId = String.Empty;
        String UserName = String.Empty;
        String PortalTypeId = String.Empty;
        string cd_Id = String.Empty;
        string Datapath = String.Empty;
        string cd_BranchAlias = String.Empty;
        string IsMultiBranch = String.Empty;
        string IsSuperAdmin = String.Empty;

        /// <summary>
        /// Schema name of the user's active branch, read from and written back to
        /// portaldb.usermaster.ActiveValue.
        /// </summary>
        string ActiveCallvalue = String.Empty;
        /// <summary>
        /// Page identifier passed to every page-rights lookup on this page.
        /// </summary>
        string PID = String.Empty;
        /// <summary>
        /// The four rights flags are copied from the rights row into session keys of the same
        /// names; "N" in a flag means the action is refused.
        /// </summary>
        string Page_Acess = String.Empty;
        string Read_Acess = String.Empty;
        string Write_Acess = String.Empty;
        string Isdowld_Acess = String.Empty;
        string Rcd_id = String.Empty;
        string RPortalid = String.Empty;
        string Useridvalue = String.Empty;
        string QueryCurr_Select = String.Empty;
        string L_MaxUserCnt = String.Empty;
        string L_CustomerMaster = string.Empty;
        string Branchidval = String.Empty;
        string BranchFullName = String.Empty;
        string Curr_BranchFullName = String.Empty;
        string Cmb_BranchName = String.Empty;
        string HQ = String.Empty;
        string Cm_id = String.Empty;
        string ISHQ = String.Empty;


        DataSet DS = new DataSet();
        string BranchAlias = String.Empty;
        /// <summary>
        /// Current maximum customer ID returned by GetMaxCUSTID; it must parse as an int before the
        /// new ID can be built.
        /// </summary>
        string CustId = string.Empty;
        string NewCustId = String.Empty;
        string Vw_Chk = String.Empty;
        string RcustId = string.Empty;
        string CardType= String.Empty;
        /// <summary>
        /// BranchName found in the current schema's specialbranches table for Branchid 1; a
        /// non-empty value replaces the session schema name.
        /// </summary>
        string  SplBranChk = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The Update button is hidden on every request. Row selection handlers run after
            // Page_Load and show it again in the same request when a customer is loaded.
            btnUpdate.Visible = false ;
            PID = "24";


            // Only the first GET sets the default, so a postback keeps whatever date the user
            // typed or picked.
            if (!IsPostBack)
            {
                txtBirthDate.Text = Curr_DateOnly;
            }
            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // Response.Redirect ends the response by default, so nothing below runs for a request
            // without a logged-in user name.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // The branches are tested in order. A user who is super admin and multi-branch with an
            // empty portal type takes this first path and never reaches the narrower
            // super-admin-only branch below.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                if (!IsPostBack)
                {

                    LoadBranchName4SuperAdmin();
                    // Reads the user's stored active branch before ActiveCall runs; ActiveCall
                    // repeats the same lookup itself.
                    String ss = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(ss);

                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                            ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                // Super admin without multi-branch: the same super-admin branch list, then
                // ActiveCall.
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    ActiveCall();
                }
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) == true && Session["PortalTypeId"].ToString() == "")
            {
                // Multi-branch normal user: the dropdown is filled from the normal-user branch
                // list instead of the super-admin one.
                if (!IsPostBack)
                {
                    LoadBranchName();
                    ActiveCall();
                }
            }
            // Single User Option For Retail Option 
            else if (((Session["PortalTypeId"].ToString() != "") || (Convert.ToBoolean(Session["IsSuperAdmin"]) == false)) && (Convert.ToBoolean(Session["IsMultiBranch"]) == false))
            {
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;

                // The company id leads to its HQ, and the HQ together with the session branch
                // alias gives the full name shown in the label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                // The full name is HTML-encoded because it is placed inside label markup that also
                // contains literal &nbsp; entities.
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Encoder.HtmlEncode(Curr_BranchFullName) + "&nbsp; ";

                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();


                // RIGHTS MANAGEMENT CONTROL ....

                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);
                // Session rights are overwritten only when a rights row exists. Otherwise the
                // session keeps the values stored by earlier requests.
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

                // The page is refused when the retail-payment license flag or the page-access flag
                // is "N".
                if ((Session["L_RetailPayment"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // With download access "N" only an alert is written, and the grid is not
                        // loaded on the first request.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            // The dropdown was hidden a few lines above on this path, so the grid
                            // always loads here from the session schema.
                            if (!cmbBranches.Visible)
                            {
                                LoadCustMasterGrid(Session["Branch_HQ"].ToString());
                            }
                        }
                    }
                }
            }
            else
            {

            }
        }

        protected void btnSearchbyVal_Click(object sender, EventArgs e)
        {
                    // Resolves the schema to query. If the current schema's specialbranches row
                    // with Branchid 1 has a name, that name replaces Session["Branch_HQ"]. For
                    // example, a session value "abc" whose table yields "xyz" makes this and every
                    // later request query xyz.customers.
                    String SplBranQry = "select BranchName from {0}.specialbranches where Branchid=1";
                    String Getspl_Chk = string.Format(SplBranQry, Session["Branch_HQ"]);

                    SplBranChk = ObjCloudMain.ExecuteScalar(Getspl_Chk);
                    if (SplBranChk != "")
                    {
                        BranchAlias = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");
                        Session["Branch_HQ"] = BranchAlias;
                    }
                    else
                    {
                        BranchAlias = Session["Branch_HQ"].ToString();
                    }

                    // SelectedIndex selects the search column: 1 shows all rows, 2 searches
                    // CustomerNumber, 3 CustomerName, 4 ID and 5 Mobile. These indexes must stay
                    // in step with the item order of cmbSearch.
                    if (cmbSearch.SelectedIndex == 0)
                    {
                        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' You Must Select Search By Selection ! ')", true);
                    }
                    else if (cmbSearch.SelectedIndex == 1)
                    {
                        // Repeats the lookup against the session value, which may already have
                        // been replaced just above.
                        SplBranChk = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");
                        if (SplBranChk != "")
                        {
                            BranchAlias = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");
                            Session["Branch_HQ"] = BranchAlias;
                        }
                        else
                        {
                            BranchAlias = Session["Branch_HQ"].ToString();
                        }

                        LoadCustMasterGrid(BranchAlias);
                    }
                    else if (cmbSearch.SelectedIndex == 2)
                    {

                        // The schema name is formatted into the text because identifiers cannot be
                        // parameters. The search text is a parameter wrapped in % for a substring
                        // match, so "98" matches "0981234".
                        String Get_SearchByVal = "select *  from  {0}.customers  where CustomerNumber  like  CONCAT('%',@SearchText,'%') ";
                        String GetNumber = string.Format(Get_SearchByVal, Session["Branch_HQ"]);

                        MySqlParameter[] _arrPara5 = new MySqlParameter[1];
                        // The text is trimmed first. An empty box gives '%%', which matches every
                        // row with a non-null value in that column.
                        _arrPara5[0] = new MySqlParameter("@SearchText", txtSearchVal.Text.ToString().Trim());

                        DT = ObjCloudMain.NewGetData_DT(GetNumber, _arrPara5);
                        grdCustomerMaster.DataSource = DT;
                        grdCustomerMaster.DataBind();
                    }
                    else if (cmbSearch.SelectedIndex == 3)
                    {
                        String Get_SearchByVal = "select *  from  {0}.customers  where CustomerName like CONCAT('%',@SearchText,'%') ";
                        String GetName = string.Format(Get_SearchByVal, Session["Branch_HQ"]);

                        MySqlParameter[] _arrPara5 = new MySqlParameter[1];
                        _arrPara5[0] = new MySqlParameter("@SearchText", txtSearchVal.Text.ToString().Trim());

                        DT = ObjCloudMain.NewGetData_DT(GetName, _arrPara5);
                        grdCustomerMaster.DataSource = DT;
                        grdCustomerMaster.DataBind();
                    }
                    else if (cmbSearch.SelectedIndex == 4)
                    {
                        // Substring match on the ID column, which holds values such as "CUS00042",
                        // so "42" finds that row.
                        String Get_SearchByVal1 = "select *  from  {0}.customers  where ID  like  CONCAT('%',@SearchText,'%') ";
                        String GetID = string.Format(Get_SearchByVal1, Session["Branch_HQ"]);

                        MySqlParameter[] _arrPara6 = new MySqlParameter[1];
                        _arrPara6[0] = new MySqlParameter("@SearchText", txtSearchVal.Text.ToString().Trim());
                        
                        DT = ObjCloudMain.NewGetData_DT(GetID, _arrPara6);
                        grdCustomerMaster.DataSource = DT;
                        grdCustomerMaster.DataBind();
                    }
                    else if (cmbSearch.SelectedIndex == 5)
                    {
                        // The parameter is built before the query text is formatted; the order
                        // makes no difference because the parameter binds by name.
                        String Get_SearchByVal1 = "select *  from  {0}.customers  where Mobile like  CONCAT('%',@SearchText,'%') ";

                        MySqlParameter[] _arrPara5 = new MySqlParameter[1];
                        _arrPara5[0] = new MySqlParameter("@SearchText", txtSearchVal.Text.ToString().Trim());
                        
                        String GetMobile = string.Format(Get_SearchByVal1, Session["Branch_HQ"]);

                        DT = ObjCloudMain.NewGetData_DT(GetMobile, _arrPara5);
                        grdCustomerMaster.DataSource = DT;
                        grdCustomerMaster.DataBind();
                    }
        }

        protected void cmbSearch_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Changing the search mode always clears the previous search text.
            txtSearchVal.Text = "";
            if (cmbSearch.SelectedIndex == 0)
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' You Must Select Search By Selection ! ')", true);
            }
            else if (cmbSearch.SelectedIndex == 1)
            {
                SplBranChk = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");
                if (SplBranChk != "")
                {
                    BranchAlias = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");
                    Session["Branch_HQ"] = BranchAlias;
                }
                else
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }

                LoadCustMasterGrid(BranchAlias);
            }
        }

        protected void btnExcel_Click(object sender, EventArgs e)
        {
            String SplBranQry = "select BranchName from {0}.specialbranches where Branchid=1";
            String Getspl_Chk = string.Format(SplBranQry, Session["Branch_HQ"]);

            SplBranChk = ObjCloudMain.ExecuteScalar(Getspl_Chk);
            if (SplBranChk != "")
            {
                BranchAlias = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");
                Session["Branch_HQ"] = BranchAlias;
            }
            else
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            // Index 0 is the "Select Branch" placeholder, so a branch must be picked before
            // exporting. On the single-branch path Page_Load hides the dropdown, and the Visible
            // check below then stops the export.
            if (cmbBranches.SelectedIndex != 0)
            {
                if (Session["Isdowld_Acess"].ToString() == "N")
                {
                    // The current handler cast to Page supplies the page needed to register the
                    // alert script.
                    System.Web.UI.Page Pge = HttpContext.Current.Handler as Page;
                    string Msg = "No Access To download";
                    ScriptManager.RegisterStartupScript(Pge, Pge.GetType(), "err_msg", "alert('" + Msg + "');", true);
                }
                else
                {
                    if (cmbBranches.Visible == true)
                    {
                        // An explicit column list is used so the date columns can be reformatted
                        // by DATE_FORMAT to yyyy/MM/dd text before export.
                        string qur = " SELECT CustomerID, CustomerNumber,ID, CustomerName,CompanyName, date(OpenDate) as OpenDate,   DATE_FORMAT(LastDate, '%Y/%m/%d') as LastDate, DATE_FORMAT(Birthday, '%Y/%m/%d')  as Birthday, DATE_FORMAT(ExpiryDate, '%Y/%m/%d')   as ExpiryDate,  Address, PostalCode, City,StateOrProvince, Country, Tel1, Tel2, Fax,Mobile,Pager, EmailAddress,Contact, Active, Updated, Notes, CardType, BranchUpdated,  DepositBalance, TotalAmount, TotalBonusPoint, TotalDiscount, CurrentPoints, EmployeeNumber, MotherNric, MotherName, MotherMobile, MotherEmail, FatherNric,  FatherName, FatherMobile, FatherEmail, Age, Relation1, Relation2, CarModel, YearMade,  ChassisNo, Capacity, EngineNo, DATE_FORMAT(PointsExpiry, '%Y/%m/%d') as PointsExpiry, DueType, DueDays, CreditLimit, password, Picture,PDPA    FROM  {0}. customers  ";

                        String GetCom = string.Format(qur, BranchAlias);

                        // A GridView created in code and not added to the page is used only to
                        // render the rows as an HTML table.
                        DataTable dt = new DataTable();
                        dt = ObjMain.GetData_DT(GetCom);
                        GridView GridView1 = new GridView();
                        GridView1.ShowFooter = true;
                        GridView1.AllowPaging = false;
                        GridView1.DataSource = dt;
                        GridView1.DataBind();
                        // The normal page output is discarded and replaced by an attachment named
                        // CustomerMaster.xls, an HTML table that Excel opens as a spreadsheet.
                        Response.Clear();
                        Response.Buffer = true;
                        Response.AddHeader("content-disposition", "attachment;filename=CustomerMaster.xls");
                        Response.Charset = "";
                        Response.ContentType = "application/vnd.ms-excel";
                        StringWriter sw = new StringWriter();
                        HtmlTextWriter hw = new HtmlTextWriter(sw);

                        string style;
                        // Each row gets the textmode class, which the style maps to
                        // mso-number-format:\@ so that Excel keeps cells as text; "0123" then
                        // stays "0123" instead of becoming 123.
                        for (int i = 0; i < GridView1.Rows.Count; i++)
                        {
                            GridView1.Rows[i].Attributes.Add("class", "textmode");
                        }
                        GridView1.RenderControl(hw);
                        style = @"<style> .textmode { mso-number-format:\@; } </style>";
                        Response.Write(style);

                        Response.Output.Write(sw.ToString());
                        Response.Flush();
                        // Ending the response stops the page lifecycle, so no page markup is
                        // appended after the file content.
                        Response.End();
                    }
                }
            }
        }

        /// <summary>
        /// Finds the user's active branch, keeps it in step with usermaster, selects it in the
        /// dropdown, loads rights and the license for that branch, and then loads the grid or
        /// redirects when access is refused. It must run after the dropdown is bound, because it
        /// selects an existing item by its text.
        /// </summary>
        public void ActiveCall()
        {
            string ssd = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(ssd);
            // When no active branch is stored, the branch alias derived from company, HQ and user
            // is used instead.
            if (ActiveCallvalue == "")
            {

                ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());

            }

            // If the active value names a schema whose branches table lists that same name as
            // branch 1, the value is replaced by the derived alias and saved back to usermaster.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

           

            cd_BranchAlias = ActiveCallvalue;

            // Converts the alias to the full branch name, which is also the dropdown's item text.
            // FindByText returns null when no item has that text.
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            // The branch id found by name drives the rights lookup. When it is empty, the
            // session's first-branch id is used instead.
            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            if (Branchidval != "")
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
            }
            else
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID,Session["Fistbranch"].ToString());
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

            // Follows a chain of lookups: the selected branch id and alias give the company row
            // cd_id, cd_id gives the portal type from invoicedetails, and the portal type gives
            // the license row.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + Encoder.HtmlEncode(cmbBranches.SelectedItem.Value) + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {

                L_CustomerMaster = DtLicense.Rows[0]["CUSTOMERMASTER"].ToString();
                Session["L_CustomerMaster"] = L_CustomerMaster;
            }

            // If no license row was found, this check relies on Session["L_CustomerMaster"] having
            // been set by an earlier request.
            if ((Session["L_CustomerMaster"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
               
                    // The grid is loaded from the session schema, not from the dropdown item that
                    // was just selected.
                    LoadCustMasterGrid(Session["Branch_HQ"].ToString());
                
                System.Threading.Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// Binds the normal user's branches with the full name as text and Branchid as value.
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
                // The placeholder is inserted after binding, so bound branches start at index 1.
                // An empty result leaves the dropdown unbound with no placeholder.
                cmbBranches.Items.Insert(0, "Select Branch");
            }
        }
        /// <summary>
        /// Same binding as LoadBranchName but fed from the super-admin branch list.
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

        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // Casting with "as string" gives null when UserId is stored as a non-string, so such a
            // session is also sent to the login page.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                // Saves the chosen branch so the next ActiveCall restores it as the active branch.
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + ActiveCallvalue + "' where Userid=" + Useridvalue;
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking the placeholder reloads the page with a GET, so the !IsPostBack setup runs
            // again.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("CustomerMaster.aspx");
            }

            else
            {
                
                // Rights are looked up for the newly chosen branch id and cached in the session
                // when a row is found.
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

                // The first bound branch resolves its schema name by full name and skips the
                // license lookup. DtLicense therefore stays empty, and the session license flag
                // from earlier requests is kept.
                if (cmbBranches.SelectedIndex == 1)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                    UPDATEBRANCH(Cmb_BranchName);
                }
                else
                {
                    // Other branches resolve the schema name per user, then follow the company,
                    // portal type and license chain before saving the choice.
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + Cmb_BranchName + "';");
                    RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                    UPDATEBRANCH(Cmb_BranchName);
                }

                if (DtLicense.Rows.Count > 0)
                {

                    L_CustomerMaster = DtLicense.Rows[0]["CUSTOMERMASTER"].ToString();

                    Session["L_CustomerMaster"] = L_CustomerMaster;
                }
                if ((Session["L_CustomerMaster"].ToString() == "N") || (Session["Page_Acess"].ToString() == "N"))
                {

                    // A refused first branch only disables Save and stays on the page, while any
                    // other refused branch redirects.
                    if (cmbBranches.SelectedIndex == 1)
                    {
                        btnSave.Enabled = false;
                        BranchAlias = Cmb_BranchName;
                    }
                    else
                    {
                        Response.Redirect("DeniedPage.aspx");
                    }
                }
                else
                {

                    // Without write access both buttons are disabled and the grid is not reloaded.
                    // With write access they are enabled and the grid reloads from the session
                    // schema.
                    if (Session["Write_Acess"].ToString() == "N")
                    {
                        btnSave.Enabled = false;
                        btnUpdate.Enabled = false;
                        BranchAlias = Cmb_BranchName;
                    }
                    else
                    {
                        btnSave.Enabled = true;
                        btnUpdate.Enabled = true;
                        BranchAlias = Session["Branch_HQ"].ToString();
                        LoadCustMasterGrid(BranchAlias);

                    }
                }
            }
        }


        protected void grdCustomerMaster_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // CommandArgument carries the row index within the grid's current rows. A "Select"
            // command also raises grdCustomerMaster_SelectedIndexChanged, which loads the
            // customer.
            if (e.CommandName == "Select")
            {
                int rowIndex = Convert.ToInt32(e.CommandArgument);
                GridViewRow row = grdCustomerMaster.Rows[rowIndex];

                String Customerid = (row.FindControl("lblCustomerid") as Label).Text;
            }

        }

        /// <summary>
        /// Inserts a new customer from the form fields into the resolved schema, giving it the next
        /// generated ID.
        /// </summary>
        public void SaveCustomerMaster()
        {
            String SplBranQry = "select BranchName from {0}.specialbranches where Branchid=1";
            String Getspl_Chk = string.Format(SplBranQry, Session["Branch_HQ"]);

            SplBranChk = ObjCloudMain.ExecuteScalar(Getspl_Chk);
            if (SplBranChk != "")
            {
                BranchAlias = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");
                Session["Branch_HQ"] = BranchAlias;
            }
            else
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }

            // int.Parse below throws if this value is empty or not numeric.
            CustId = ObjSel.GetMaxCUSTID(BranchAlias);
        
            // D5 pads to at least five digits: 42 becomes "00042" and then "CUS00042". 123456
            // stays "123456" and is not truncated.
            NewCustId = string.Format("{0:D5}", int.Parse(CustId));

            NewCustId = "CUS" + NewCustId;

            CardType = "0";

            // Only these ten columns are supplied; every other customer column is left to the
            // table's own defaults.
            String ssql_Code = " Insert into {0}.customers  (CustomerNumber,ID,CustomerName,OpenDate,LastDate,Birthday,ExpiryDate,Mobile,EmailAddress,CardType) values(@CustomerNumber,@ID,@CustomerName,@OpenDate,@LastDate,@Birthday," +
                              "@ExpiryDate,@Mobile,@EmailAddress,@CardType)";
          
            String Get_insertQry = string.Format(ssql_Code, BranchAlias);

           

              MySqlParameter[] _arrPara = new MySqlParameter[10];
              _arrPara[0] = new MySqlParameter("@CustomerNumber", txtCustNo.Text);
              _arrPara[1] = new MySqlParameter("@ID", NewCustId);
              _arrPara[2] = new MySqlParameter("@CustomerName", txtCustomerName.Text);
              // OpenDate, LastDate and ExpiryDate are all set to today's date.
              _arrPara[3] = new MySqlParameter("@OpenDate", Curr_DateOnly);
              _arrPara[4] = new MySqlParameter("@LastDate", Curr_DateOnly);
              // The birth date is sent as the text in the box, which is yyyy-MM-dd by default.
              _arrPara[5] = new MySqlParameter("@Birthday", txtBirthDate.Text);
              _arrPara[6] = new MySqlParameter("@ExpiryDate", Curr_DateOnly);
              _arrPara[7] = new MySqlParameter("@Mobile", txtMobileNo.Text);
              _arrPara[8] = new MySqlParameter("@EmailAddress", txtEmail.Text);
              _arrPara[9] = new MySqlParameter("@CardType", CardType);
           
             // On success the alert navigates to the page again, which clears the form. A count of
             // 0 shows no message at all.
             K = ObjCloudMain.ExecuteQuery(Get_insertQry, _arrPara);
            if (K > 0)
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' Customer Added Successfully ');location.href='CustomerMaster.aspx' ", true);
            }
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            SaveCustomerMaster();
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            String SplBranQry = "select BranchName from {0}.specialbranches where Branchid=1";
            String Getspl_Chk = string.Format(SplBranQry, Session["Branch_HQ"]);

            SplBranChk = ObjCloudMain.ExecuteScalar(Getspl_Chk);
            if (SplBranChk != "")
            {
                BranchAlias = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");
                Session["Branch_HQ"] = BranchAlias;
            }
            else
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            // The CustomerID comes from the hidden field that was set when a grid row was
            // selected.
            UpdateCustMaster(BranchAlias, hidCustomerID.Value);
        }

        /// <summary>
        /// Updates the editable fields of one customer. OpenDate, ExpiryDate, ID and CardType are
        /// left unchanged, and LastDate is set to today.
        /// </summary>
        public void UpdateCustMaster(string Branch, string CusID)
        {
            String Get_insertQry = "Update {0}.customers set CustomerNumber=@CustomerNumber,CustomerName=@CustomerName ," +
                                   "LastDate=@LastDate, Birthday=@Birthday, Mobile=@Mobile, EmailAddress=@EmailAddress where  CustomerID=@CustomerID ";

            Get_insertQry = string.Format(Get_insertQry, Branch);

            MySqlParameter[] _arrPara1 = new MySqlParameter[7];

            _arrPara1[0] = new MySqlParameter("@CustomerNumber", txtCustNo.Text);
            _arrPara1[1] = new MySqlParameter("@CustomerName", txtCustomerName.Text);
            _arrPara1[2] = new MySqlParameter("@LastDate", Curr_DateOnly);
            _arrPara1[3] = new MySqlParameter("@Birthday", txtBirthDate.Text);
            _arrPara1[4] = new MySqlParameter("@Mobile", txtMobileNo.Text);
            _arrPara1[5] = new MySqlParameter("@EmailAddress", txtEmail.Text);
            // The row is matched by CustomerID. If no row matches, K is 0 and no message appears.
            _arrPara1[6] = new MySqlParameter("@CustomerID", CusID);

            K = ObjCloudMain.ExecuteQuery(Get_insertQry, _arrPara1);

            if (K > 0)
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' Customer Updated Successfully ');location.href='CustomerMaster.aspx' ", true);
            }
        }


        public void LoadCustMasterGrid(string Branch_Nam)
        {

            String SplBranQry = "select BranchName from {0}.specialbranches where Branchid=1";
            String Getspl_Chk = string.Format(SplBranQry, Session["Branch_HQ"]);

            // Same special-branch resolution as the other handlers; the resolved name selects the
            // table that is read.
            SplBranChk = ObjCloudMain.ExecuteScalar(Getspl_Chk);
            if (SplBranChk != "")
            {
                BranchAlias = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");
                Session["Branch_HQ"] = BranchAlias;
            }
            else
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }

            // Loads every customer row in the schema with no filter or paging limit in the query.
            String GetCust_Detail = "select *  from  {0}.customers;";

            String Get_SelCustDetails = string.Format(GetCust_Detail, BranchAlias);
            DT = ObjCloudMain.GetData_DT(Get_SelCustDetails);
            grdCustomerMaster.DataSource = DT;
            grdCustomerMaster.DataBind();

        }

        protected void grdCustomerMaster_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switches the form to edit mode before the details are loaded.
            btnUpdate.Visible = true;
            btnSave.Visible = false;

            String SplBranQry = "select BranchName from {0}.specialbranches where Branchid=1";
            String Getspl_Chk = string.Format(SplBranQry, Session["Branch_HQ"]);

            SplBranChk = ObjCloudMain.ExecuteScalar(Getspl_Chk);
            if (SplBranChk != "")
            {
                BranchAlias = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");
                Session["Branch_HQ"] = BranchAlias;
            }
            else
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            // The CustomerID is read from the lblCustomerid template label in the selected row.
            String Customerid = (grdCustomerMaster.SelectedRow.FindControl("lblCustomerid") as Label).Text;

            // Stored in the hidden field so that it survives the later postback from btnUpdate.
            hidCustomerID.Value = Customerid;

            // Checks that the customer exists before ReadCustomerMaster fetches the same row again
            // to fill the form.
            Dt2 = ObjSel.GetCustMasterDetails(BranchAlias, Customerid);
            if (Dt2.Rows.Count == 0)
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' Customer Not Fund ')", true);
            }
            else
            {
                ReadCustomerMaster(Customerid);
            }
        }

        /// <summary>
        /// Fills the form from one customer row and sets which of Save or Update is shown.
        /// </summary>
        public void ReadCustomerMaster(string Custoemrid)
        {
            String SplBranQry = "select BranchName from {0}.specialbranches where Branchid=1";
            String Getspl_Chk = string.Format(SplBranQry, Session["Branch_HQ"]);

            SplBranChk = ObjCloudMain.ExecuteScalar(Getspl_Chk);
            if (SplBranChk != "")
            {
                BranchAlias = ObjCloudMain.ExecuteScalar("select BranchName from " + Session["Branch_HQ"] + ".specialbranches where Branchid=1");
                Session["Branch_HQ"] = BranchAlias;
            }
            else
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            Dt2 = ObjSel.GetCustMasterDetails(BranchAlias, Custoemrid);
            if (Dt2.Rows.Count > 0)
            {

                btnSave.Visible = false;
                btnUpdate.Visible = true;
               
                // Each value is copied with DataRow ToString. If Birthday comes back as a date
                // value, its text follows the server culture rather than the yyyy-MM-dd default.
                txtCustNo.Text = Dt2.Rows[0]["CustomerNumber"].ToString(); 
                txtCustomerName.Text = Dt2.Rows[0]["CustomerName"].ToString(); 
                txtBirthDate.Text = Dt2.Rows[0]["Birthday"].ToString();
                txtMobileNo.Text = Dt2.Rows[0]["Mobile"].ToString(); 
                txtEmail.Text = Dt2.Rows[0]["EmailAddress"].ToString();
                
            }
            else
            {
                // When no row is found, edit mode is kept if a customer id is held; otherwise the
                // form returns to add mode.
                if (hidCustomerID.Value != "")
                {

                    btnSave.Visible = false;
                    btnUpdate.Visible = true;
                }
                else
                {
                    btnSave.Visible = true;
                    btnUpdate.Visible = false;

                }

            }

        }
    }
}
