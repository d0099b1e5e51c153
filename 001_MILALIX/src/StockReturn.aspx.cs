/*
 * Shows stock return records for one branch over a date range in a grid, and also offers a
 * session-checked web method that returns return-stock detail JSON from an API. Page_Load sets
 * both date boxes to today on the first request and sends users without a session login to the
 * login page. It then takes one of four paths, chosen by the IsSuperAdmin, PortalTypeId and
 * IsMultiBranch session values: fill the branch dropdown and restore the user's last active branch
 * through ActiveCall, or hide the dropdown for single-branch users and check their page rights.
 * ActiveCall stores rights and license flags in session, then either redirects to DeniedPage or
 * calls LoadData. Changing the branch reloads the grid and saves that branch as the user's
 * ActiveValue through UPDATEBRANCH, which ActiveCall reads on later visits.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.DataVisualization.Charting;
using System.Text;
using System.Data;
using MySql.Data;
using MySql.Data.MySqlClient;
using System.Configuration;
using Newtonsoft.Json;

namespace MILALIX
{
    public partial class StockReturn : System.Web.UI.Page
    {
        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_DL.MYSQLCLOUD ObjCloudMain = new CLS_DL.MYSQLCLOUD();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();

        int K = 0;
        int L = 0;
        int S = 0;
        /// <summary>
        /// A missing connection string name makes the indexer return null, so the page fails as
        /// soon as it is built.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both values are taken when the page object is built, which happens on each request;
        /// Curr_DateOnly uses the yyyy-MM-dd form that LoadData's date() comparison expects.
        /// </summary>
        private string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        private string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DateTime MonthstartDt;

        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();


        CLS_DL.MYSQLCLOUD ObjMainCloud = new CLS_DL.MYSQLCLOUD();
        decimal totaltaxableamount = 0;
        decimal Gtotaltaxableamount = 0;
        decimal totaltaxamount = 0;
        decimal Gtotaltaxamount = 0;
        /// <summary>
        /// Page fields start empty on every request, so values needed on later requests are kept in
        /// Session instead.
        /// </summary>
        private string UserId = string.Empty;
        private string UserName = string.Empty;
        private string cd_Id = string.Empty;
        private string IsMultiBranch = string.Empty;
        private string IsSuperAdmin = string.Empty;
        private string Write_Acess = string.Empty;
        private string Isdowld_Acess = string.Empty;
        private string PortalTypeId = string.Empty;
        private string ActiveCallvalue = string.Empty;
        private string Datapath = string.Empty;
        private string cd_BranchAlias = string.Empty;
        private string PID = string.Empty;
        private string Page_Acess = string.Empty;
        private string Read_Acess = string.Empty;
        private string Rcd_id = string.Empty;
        private string RPortalid = string.Empty;
        private string Useridvalue = string.Empty;
        private string QueryCurr_Select = string.Empty;
        private string L_MaxUserCnt = string.Empty;
        private string L_RetailDashboard = string.Empty;
        private string L_Usercreation = string.Empty;
        private string L_UserRights = string.Empty;
        private string L_Stock = string.Empty;

        private string Branchidval = string.Empty;
        private string BranchFullName = string.Empty;
        private string Curr_BranchFullName = string.Empty;
        private string Cmb_BranchName = string.Empty;
        private string HQ = string.Empty;
        private string Cm_id = string.Empty;
        private string BranchAlias = string.Empty;
        private string RBranchid = string.Empty;
        private string Branchid = string.Empty;
        private string sFromDate = string.Empty;
        private string sToDate = string.Empty;
        private string ReadHQ = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Page identifier passed to both rights lookups, GetPageRightsDetailsPid and
            // GetPageRightsDetailsPIDNew.
            PID = "12";
            // Only on the first request: on postbacks the text boxes keep the user's dates, and
            // the handlers read them back into sFromDate and sToDate.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
                sFromDate = txtStartDt.Text.Trim();
                sToDate = txtEndDt.Text.Trim();
            }

            // Response.Redirect ends the response here, so no code below runs for a logged-out
            // user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // The conditions are tested in order, so a super admin who is also multi-branch takes
            // this first path and not the next one.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();

                    string sColm = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(sColm);
                    if (ActiveCallvalue != " " || ActiveCallvalue != "Select Branch")
                    {
                        // On first load, ActiveCall selects the stored branch in the dropdown and
                        // fills the grid.
                        ActiveCall();
                    }
                }
            }
            else if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                    LoadBranchesOnID();

                // On first load, no item has been chosen yet, so this reads "Select Branch", the
                // item that LoadBranchesOnID puts at index 0; on postbacks it reads the restored
                // selection.
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
                cd_BranchAlias = cmbBranches.SelectedItem.Text;

            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                // Multi-branch users who are not super admins get the same first-load steps as the
                // first path, without the extra ActiveValue read.
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    ActiveCall();
                }
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                // Single-branch users see no dropdown. Their branch comes from Branch_HQ and no
                // data loads until the search button is clicked.
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                lblBranchAliasName.Text = "Welcome&nbsp;&nbsp;" + Session["Branch_HQ"].ToString() + "&nbsp; !";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                DT = ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), PID);
                // With no rights row, the page-rights values already in Session are left
                // unchanged. Session["L_Stock"] is not set on this path, so it must already be in
                // session.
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
                if (Session["L_Stock"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else if (Session["Write_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {

                    // The dropdown was hidden just above, so BranchAlias gets Branch_HQ, which
                    // btnApplySearch then uses as the database name.
                    if (!cmbBranches.Visible)
                    {
                        BranchAlias = Session["Branch_HQ"].ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Restores the user's last branch in the dropdown, loads page rights and the stock license
        /// flag for it into Session, and then either loads the grid or redirects.
        /// </summary>
        public void ActiveCall()
        {

            string sColm = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(sColm);

            // With no stored value, the fallback depends on the company's IsHQ: "1" uses GetHQ and
            // "0" uses GETBrachAlias8; any other value leaves it empty.
            if (ActiveCallvalue == "")
            {
                string Branchtype = "select IsHQ from  portaldb.companymaster where cm_id=" + Session["CM_ID"]?.ToString() + " ;";
                string Branch_type = Convert.ToString(ObjMain.ExecuteScalar(Branchtype));
                if (Branch_type == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());
                }
                else if (Branch_type == "0")
                {
                    ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                }
            }
            cd_BranchAlias = ActiveCallvalue;


            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);

            // FindByText returns null when no item has that text, so the resolved name must match
            // a dropdown item exactly.
            if (ReadHQ == "HQ")
            {
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            }

            // On the HQ path Branchidval is still empty, so rights are read for
            // Session["Fistbranch"] instead.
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

            // The selected item's value (a Branchid) plus the escaped alias find the cd_id, which
            // leads to the portal type and then to the license row whose STOCK column becomes
            // L_Stock.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + MySqlHelper.EscapeString(ActiveCallvalue ?? "") + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");

            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {

                L_Stock = DtLicense.Rows[0]["STOCK"].ToString();
                Session["L_Stock"] = L_Stock;
            }

            // When the license or page access is denied, HQ still gets its data; any other branch
            // is redirected. Write access "N" is also redirected.
            if (Session["L_Stock"] == null || Session["L_Stock"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                if (cmbBranches.SelectedItem.Text == "HQ")
                    LoadData(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.SelectedItem.Text), sFromDate, sToDate);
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
                LoadData(ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.SelectedItem.Text), sFromDate, sToDate);
            }
        }

        /// <summary>
        /// The visible dropdown gives the database name from the selected full name; when it is
        /// hidden, the BranchAlias set in Page_Load is used.
        /// </summary>
        protected void btnApplySearch_Click(object sender, EventArgs e)
        {
            sFromDate = txtStartDt.Text.Trim();
            sToDate = txtEndDt.Text.Trim();
            LoadData(cmbBranches.Visible ? ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.SelectedItem.Text) : BranchAlias, sFromDate, sToDate);
        }

        /// <summary>
        /// Builds an IN query over the user's branch IDs. For example, IDs 3, 5 and 7 with HQ
        /// status "1" give "branchid in (1 , 3   ,5      ,7    )", so HQ branch 1 is always
        /// included; status "0" leaves it out.
        /// </summary>
        public void LoadBranchesOnID()
        {
            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());

            StringBuilder REmployeeList = new StringBuilder();
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow DR = DT.Rows[i];
                RBranchid = DR["Branchid"].ToString();

                if (REmployeeList.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    REmployeeList.Append("  " + RBranchid + "    ");
                }
                else
                {
                    // Called only while the builder is empty, which is normally the first row
                    // only.
                    string sqlHQh = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());
                    if (sqlHQh == "0")
                    {
                        Branchid = RBranchid;
                        REmployeeList.Append("SELECT  Branchid ,BranchName,branchfullname,datapath,branchprefix FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + " ");
                    }
                    else if (sqlHQh == "1")
                    {
                        Branchid = RBranchid;
                        REmployeeList.Append("SELECT  Branchid ,BranchName,branchfullname,datapath,branchprefix FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                    }
                }
            }
            REmployeeList.Append(")");
            Dt2 = ObjCloudMain.GetData_DT(REmployeeList.ToString());


            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // Inserted after DataBind so it sits first and is selected by default; its value
                // is the same as its text.
                cmbBranches.Items.Insert(0, "Select Branch");

                // Each row becomes an array of column values in select order (Branchid,
                // BranchName, branchfullname, datapath, branchprefix), which is passed to the
                // client's loadbranches function at startup.
                var mydata = JsonConvert.SerializeObject(Dt2.AsEnumerable().Select(r => r.ItemArray));
                ScriptManager.RegisterStartupScript(this, this.GetType(), "Script", " loadbranches(" + mydata + "); ", true);
            }
        }

        /// <summary>
        /// Saves the chosen branch database name as the user's ActiveValue, so ActiveCall can
        /// restore it on a later visit. The alias is escaped because it is placed inside quotes.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The as cast gives null for a non-string UserId, so that case also redirects to
            // login.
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
        /// Binds the dropdown with BranchFullname as its text. Other methods look branches up by
        /// item text, so the text column matters.
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {
            DtSuperAdmin = ObjUserBL.GetBranchOnSuperAdminWithHQ8(Session["Branch_HQ"].ToString(), Session["CM_ID"].ToString());
            if (DtSuperAdmin.Rows.Count > 0)
            {
                cmbBranches.DataSource = DtSuperAdmin;
                cmbBranches.DataTextField = "BranchFullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();

            }
        }

        /// <summary>
        /// Binds BranchName, not the full name, as the item text.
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
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            sFromDate = txtStartDt.Text.Trim();
            sToDate = txtEndDt.Text.Trim();
            // The grid is loaded before the choice is saved, so the saved ActiveValue is the same
            // database name the grid just used.
            string sBranch = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.SelectedItem.Text);
            LoadData(sBranch, sFromDate, sToDate);
            UPDATEBRANCH(sBranch);
        }

        /// <summary>
        /// sBranch is a database (schema) name put into {0}; RBranch, its full name, is shown as
        /// FBranchName and also excludes rows whose BranchName equals it.
        /// </summary>
        public void LoadData(string sBranch, string sFromDate, string sToDate)
        {
            string RBranch = ObjSel.GetBranchFullNameByDB(sBranch);
            string Db = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), cmbBranches.SelectedItem?.Text);

            // BETWEEN on date(ReturnDate) includes both ends, so the same start and end date shows
            // that whole day; ReturnFlag 0 shows as Pending and any other value as Confirmed.
            string sSql = "Select ReturnNo,TransferNo,ConfirmNo,B.BranchFullName as BranchName,@RBranch as FBranchName,ReturnDate,if(ReturnFlag=0,'Pending','Confirmed') as Status  from {0}.ReturnStock A "
            + "  join {0}.branches B  on A.ToBranchID = B.BranchID "
            + "  where BranchName <> @RBranch and date(ReturnDate) between @D1 and @D2; ";

            sSql = string.Format(sSql, sBranch);
            MySqlParameter[] para = { new MySqlParameter("@D1", sFromDate), new MySqlParameter("@D2", sToDate), new MySqlParameter("@RBranch", RBranch ?? ""),};
            DT = ObjMain.NewGetData_DT(sSql, para);
            grdviewReturn.DataSource = DT;
            grdviewReturn.DataBind();
        }

        /// <summary>
        /// Called from client script with session access. It returns an empty string for a
        /// logged-out user or when page access is "N".
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static string GET_ReturnStockDetailList(string db)
        {
            var session = HttpContext.Current.Session;
            if (session == null || session["UserName"] == null || Convert.ToString(session["Page_Acess"]) == "N")
                return string.Empty;
            CLS_BL.BL_API objbl = new CLS_BL.BL_API();
            String token = String.Empty;
            token = objbl.GetBarerToken();
            string res = objbl.GET_ReturnStockDetailList(token, db);
            // Untyped DeserializeObject gives a JSON token whose ToString writes it back as
            // indented JSON, so the caller gets reformatted text, not an object.
            var data = JsonConvert.DeserializeObject(res);
            return data.ToString();
        }
    }

}
