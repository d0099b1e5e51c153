/*
 * Lets a user create, list and edit named price-caption sets in the database of a chosen branch.
 * Each set is one header row in webpricecaption plus four detail rows in webpricecaptiondetail,
 * one for each priceid from 1 to 4. Page_Load checks the login, picks the branch by the user's
 * role and loads the page-rights and license flags into Session. It redirects to DeniedPage when
 * either flag is "N", then binds the grid from the branch database named by the dropdown text. The
 * save button reads the Session write flag and inserts or updates depending on whether
 * txtPriceCaptionID is empty; picking a grid row fills the boxes and that ID, so the next save
 * becomes an update.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MySql.Data.MySqlClient;
using System.Configuration;
using System.Data;
using CLS_BL;
using CLS_PL;
using CLS_DL;

namespace MILALIX
{
    public partial class PriceCaptionSetting : System.Web.UI.Page
    {
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        int K = 0, L = 0;
        int S = 0;
        /// <summary>
        /// Both connection strings are read when the page object is constructed, so a missing
        /// "ConMysql" or "ConRDS" entry makes ConnectionStrings return null and the page fails with
        /// a NullReferenceException before Page_Load runs.
        /// </summary>
        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Each request gets a new page instance, so this is the server time of the current
        /// request, formatted in the MySQL datetime style.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        DataSet ds = new DataSet();
        MYSQLDB ObjMain = new MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        MYSQLCLOUD ObjCloudMain = new MYSQLCLOUD();
        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        string ActiveCallvalue = string.Empty;
        string PID = String.Empty;
        string Page_Acess = String.Empty;
        string Read_Acess = String.Empty;
        string Write_Acess = String.Empty;
        string Isdowld_Acess = String.Empty;
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string Useridvalue = string.Empty;
        string QueryCurr_Select = "";
        string L_MaxUserCnt = String.Empty;
        string L_PriceCaptionSetting = "";
        string Branchidval = "";
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DateTime MonthstartDt;
        /// <summary>
        /// Date-only form of the request time, used to prefill the start and end date boxes on
        /// first load.
        /// </summary>
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
        DataSet DS = new DataSet();

        /// <summary>
        /// Hold the int returned by ObjMain.ExecuteQuery for the last header or detail insert or
        /// update.
        /// </summary>
        int iAddPriceCaption = 0, iAddPriceCaptionName = 0, iUpdatePriceCaptionHeader = 0, iUpdatePriceCaptionDetail = 0;
        DataTable dtPriceCaptionDetail = new DataTable();
        string Vw_Chk = string.Empty;

        #region PageLoadEvents...
        /// <summary>
        /// Runs on every request, postbacks included, and before any click or selection handler. By
        /// the end it has resolved the branch database and rebound the grid, so the grid reflects
        /// the data as it was before the current event's write.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // PID is this page's key in the page-rights lookups made below and in ActiveCall.
            PID = "37";
            // The dates are set only on the first load, so values the user types survive
            // postbacks.
            if (!IsPostBack)
            {
                txtStartDt.Text = Curr_DateOnly;
                txtEndDt.Text = Curr_DateOnly;
            }

            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // Response.Redirect(url) ends the response, so no code below runs for a visitor
            // without a session.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // The branches are tested in order, and the first match wins. Super admin plus
            // multi-branch with an empty PortalTypeId comes first, then super admin alone, then
            // multi-branch alone, then everyone else. Convert.ToBoolean turns a missing Session
            // value into false, but Session["PortalTypeId"] must exist because ToString is called
            // on it.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    string QryActivevalue = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    // Reads the branch the user last worked in, as stored in the user's
                    // ActiveValue column.
                    ActiveCallvalue = ObjMain.ExecuteScalar(QryActivevalue);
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
                // For a super admin without multi-branch, the alias is whatever text the dropdown
                // shows, which on first load is the "Select Branch" placeholder at index 0.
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
                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";
                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // The rights row is copied into Session so that btnSavePriceCaption_Click can read
                // Write_Acess on a later postback without querying again. If no row is found,
                // whatever values Session already held are kept.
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
                // In this page only ActiveCall writes L_PriceCaptionSetting, so on this path the
                // license flag must already be in Session. Both keys must be present, because
                // ToString is called on them.
                if (Session["L_PriceCaptionSetting"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    if (!IsPostBack)
                    {
                        //------Page Right Check 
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
            // Every role path ends here. The dropdown's visible text is mapped to a branch
            // database name, which then serves as the schema for the grid query.
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
            ShowPriceCaptionList(Cmb_BranchName);
        }
        #endregion
        #region Methods...
        /// <summary>
        /// Chooses the active branch for multi-branch users and enforces rights for it. It starts
        /// from the stored ActiveValue, falling back to GetFirstBranch7 when that is empty. It
        /// swaps to GetFirstBranch8 and persists the result when the value names a headquarters
        /// branch. It then selects that branch in the dropdown, so LoadBranchName or
        /// LoadBranchName4SuperAdmin must have bound the list first. Finally it loads rights and
        /// license flags for it.
        /// </summary>
        public void ActiveCall()
        {
            string QryActivevalue = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(QryActivevalue);
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch7(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            }


            // The alias is used as a schema name. A non-empty result means that schema's branches
            // table lists the alias itself with branchID 1, which this code treats as the
            // headquarters branch to be replaced.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");

            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
                UPDATEBRANCH(ActiveCallvalue);
            }

            cd_BranchAlias = ActiveCallvalue;

            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // FindByText returns null when the full name is not in the bound list, so the list
            // must contain this branch before Selected is set.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

            Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);

            if (Branchidval != "")
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
            }
            else
            {
                // When no branch ID is found for the alias, rights are read against
                // Session["Fistbranch"] instead.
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

            // The license is found through a chain of lookups. The selected Branchid and the alias
            // give cd_id, cd_id gives the portal type, and the portal type gives the license row
            // whose PRICECAPTIONSETTING flag is stored in Session.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_PriceCaptionSetting = DtLicense.Rows[0]["PRICECAPTIONSETTING"].ToString();
                Session["L_PriceCaptionSetting"] = L_PriceCaptionSetting;
            }
            // Same denial rule as the single-branch path: the license flag or the page-access flag
            // set to "N" sends the user to DeniedPage.
            if (Session["L_PriceCaptionSetting"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // At this point the alias set earlier is overwritten with the dropdown's full-name
                // text.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                System.Threading.Thread.Sleep(2000);
            }

        }
        /// <summary>
        /// Binds the branches for a multi-branch user, showing branchfullname and carrying Branchid
        /// as the value, with a "Select Branch" placeholder at index 0. When the query returns no
        /// rows, the list is left untouched.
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
        /// Same binding as LoadBranchName but with the super-admin branch query. Because of the
        /// placeholder, the first real branch sits at index 1.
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
        /// Stores the chosen branch alias as the user's ActiveValue, which the next ActiveCall
        /// reads back. The "as string" test means a UserId held in Session as a non-string value
        /// counts as empty and leads to the login page.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            if (!String.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] _arrPara = new MySqlParameter[2];
                _arrPara[0] = new MySqlParameter("@ActiveValue", ActiveCallvalue);
                _arrPara[1] = new MySqlParameter("@Userid", Useridvalue);
                S = ObjMain.ExecuteQuery(QueryCurr_Select, _arrPara);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }
        #endregion

        #region Button Events
        protected void btnGetReports_Click(object sender, EventArgs e)
        {

        }
        #endregion

        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// The branch database is resolved again from the current dropdown text, so the save goes
        /// to the branch shown on screen. Convert.ToString turns a missing Write_Acess key into an
        /// empty string, so only an explicit "N" blocks the save.
        /// </summary>
        protected void btnSavePriceCaption_Click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
            if (Convert.ToString(Session["Write_Acess"]) == "N")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('No Access To write.')", true);
                return;
            }
            SavePriceCaption(Cmb_BranchName);
        }

        #region procedures
        /// <summary>
        /// Checks run in order. First a caption name is required. Then, for new entries only (empty
        /// ID box), the name must not already exist, so renames during an update are not checked.
        /// Finally at least one of the four captions must be filled. Example: the name "Retail"
        /// with all four captions empty shows the "atleast 1" alert, writes nothing and still
        /// refreshes the grid.
        /// </summary>
        private void SavePriceCaption(string sDB)
        {
            string Vw_Chk = "false";
            if (txtPriceCaptionName.Text == "")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Please add Caption name.')", true);
            }
            else
            {
                if (txtPriceCaptionID.Text == "")
                {
                    if (ObjSel.CheckPriceCaptionHeader(sDB, txtPriceCaptionName.Text.Trim()) != "")
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Price caption name already exist.')", true);
                        return;
                    }
                }

                // The else-if chain stops at the first non-empty box, so Vw_Chk becomes "true"
                // when any of the four captions has text.
                if (txtPrice1Caption1.Text != "")
                {
                    Vw_Chk = "true";
                }
                else if (txtPrice1Caption2.Text != "")
                {
                    Vw_Chk = "true";
                }
                else if (txtPrice1Caption3.Text != "")
                {
                    Vw_Chk = "true";
                }
                else if (txtPrice1Caption4.Text != "")
                {
                    Vw_Chk = "true";
                }
                if (Vw_Chk == "true")
                {
                    if (txtPriceCaptionID.Text == "")
                    {
                        InsertCaption(sDB);
                    }
                    else
                    {
                        UpdatePriceCaption(sDB, txtPriceCaptionID.Text.Trim());
                    }
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Please add atleast 1 price caption.')", true);

                }
                // Page_Load bound the grid before this handler ran, so it is rebound here to show
                // the insert or rename just made. The duplicate-name branch returns early and
                // skips this.
                ShowPriceCaptionList(sDB);
            }
        }
        /// <summary>
        /// Inserts the header, then reads its ID back through GetPriceCaptionHeaderID. int.Parse
        /// throws a FormatException if that call returns an empty or non-numeric string, after the
        /// header row has already been written.
        /// </summary>
        private void InsertCaption(string sDB)
        {

            string SSQL = string.Empty;
            string DSQL = string.Empty;
            int priceheaderid;
            string priceCaption = string.Empty;
            SSQL = "Insert into {0}.webpricecaption(PriceCaptionName)values(@PriceCaptionName)";
            // The branch database name is placed into the SQL text with string.Format because a
            // schema name cannot be passed as a MySQL parameter; the caption values themselves go
            // through parameters.
            string tmpSSQL = string.Format(SSQL, sDB);
            MySqlParameter[] _arrPara = new MySqlParameter[1];
            _arrPara[0] = new MySqlParameter("@PriceCaptionName", txtPriceCaptionName.Text.Trim());
            iAddPriceCaption = ObjMain.ExecuteQuery(tmpSSQL, _arrPara);
            priceheaderid = int.Parse(ObjSel.GetPriceCaptionHeaderID(sDB));
            // Writes exactly four detail rows, priceid 1 to 4, even when a caption box is empty.
            // UpdatePriceCaption relies on this, because it only updates rows and never inserts
            // them.
            for (int i = 1; i < 5; i++)
            {
                priceCaption = "";
                switch (i)
                {
                    case 1:
                        priceCaption = txtPrice1Caption1.Text.Trim();
                        break;
                    case 2:
                        priceCaption = txtPrice1Caption2.Text.Trim();
                        break;
                    case 3:
                        priceCaption = txtPrice1Caption3.Text.Trim();
                        break;
                    case 4:
                        priceCaption = txtPrice1Caption4.Text.Trim();
                        break;
                }
                DSQL = "Insert into {0}.webpricecaptiondetail(pricecaptionid,priceid,pricecaption)values(@pricecaptionid,@priceid,@pricecaption)";

                string tmpDSQL = string.Format(DSQL, sDB);
                MySqlParameter[] _arrPara2 = new MySqlParameter[3];

                _arrPara2[0] = new MySqlParameter("@pricecaptionid", priceheaderid);
                _arrPara2[1] = new MySqlParameter("@priceid", i);
                _arrPara2[2] = new MySqlParameter("@pricecaption", priceCaption);
                iAddPriceCaptionName = ObjMain.ExecuteQuery(tmpDSQL, _arrPara2);
            }
            // The ID box is already empty on this path, so only the name and caption boxes are
            // cleared, leaving the form ready for another new entry.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "success_msg", "alert(' Price Caption Successfully Added. ')", true);
            txtPriceCaptionName.Text = "";
            txtPrice1Caption1.Text = "";
            txtPrice1Caption2.Text = "";
            txtPrice1Caption3.Text = "";
            txtPrice1Caption4.Text = "";
        }
        /// <summary>
        /// Renames the header with the given ID, then updates each detail row matched by that ID
        /// and priceid 1 to 4. A missing detail row is not created, so its caption is silently not
        /// saved.
        /// </summary>
        private void UpdatePriceCaption(string sDB, string ID)
        {
            string priceCaption = string.Empty;
            string DSQL = string.Empty;
            DSQL = "Update {0}.WebPriceCaption set PriceCaptionName =@PriceCaptionName where ID =@ID ; ";
            string UStmpDSQL = string.Format(DSQL, sDB);
            MySqlParameter[] firstParameters2 = new MySqlParameter[2];
            firstParameters2[0] = new MySqlParameter("@PriceCaptionName", txtPriceCaptionName.Text.Trim());
            firstParameters2[1] = new MySqlParameter("@ID", ID);
            iUpdatePriceCaptionHeader = ObjMain.ExecuteQuery(UStmpDSQL, firstParameters2);

            for (int i = 1; i < 5; i++)
            {
                priceCaption = "";
                switch (i)
                {
                    case 1:
                        priceCaption = txtPrice1Caption1.Text.Trim();
                        break;
                    case 2:
                        priceCaption = txtPrice1Caption2.Text.Trim();
                        break;
                    case 3:
                        priceCaption = txtPrice1Caption3.Text.Trim();
                        break;
                    case 4:
                        priceCaption = txtPrice1Caption4.Text.Trim();
                        break;
                }
                DSQL = "Update {0}.WebPriceCaptionDetail set pricecaption=@pricecaption where pricecaptionid=@pricecaptionid and priceid=@priceid ";
                string UPDtmpDSQL = string.Format(DSQL, sDB);
                MySqlParameter[] firstParameters = new MySqlParameter[3];
                firstParameters[0] = new MySqlParameter("@pricecaption", priceCaption);
                firstParameters[1] = new MySqlParameter("@pricecaptionid", ID);
                firstParameters[2] = new MySqlParameter("@priceid", i);
                iUpdatePriceCaptionDetail = ObjMain.ExecuteQuery(UPDtmpDSQL, firstParameters);

            }
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "success_msg", "alert(' Price Caption Successfully Update. ')", true);
            // Clearing the ID box switches the next save back to insert mode.
            txtPriceCaptionID.Text = "";
            txtPriceCaptionName.Text = "";
            txtPrice1Caption1.Text = "";
            txtPrice1Caption2.Text = "";
            txtPrice1Caption3.Text = "";
            txtPrice1Caption4.Text = "";
        }
        /// <summary>
        /// Lists every header (ID and name) in the given branch database. The schema comes from sDB
        /// through string.Format, so whichever database name Page_Load or the save handler resolved
        /// decides which branch's captions appear.
        /// </summary>
        private void ShowPriceCaptionList(string sDB)
        {
            grdPriceCaption.DataSource = null;
            string SSQL = "Select ID,pricecaptionname from {0}.webpricecaption;";
            string tmpSSQL = string.Format(SSQL, sDB);
            DataTable dtRecords = new DataTable();
            dtRecords = ObjMain.GetData_DT(tmpSSQL);
            grdPriceCaption.DataSource = dtRecords;
            grdPriceCaption.DataBind();
        }
        /// <summary>
        /// Handles a grid row selection. It copies the row's hidden ID and name labels into the
        /// edit boxes, which turns the next save into an update, and fills the caption boxes from
        /// the detail rows.
        /// </summary>
        protected void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
            string sDB = Cmb_BranchName;

            string priceCaptionID = (grdPriceCaption.SelectedRow.FindControl("lblPriceCaptionID") as Label).Text;
            string priceCaptionName = (grdPriceCaption.SelectedRow.FindControl("lblPriceCaptionname") as Label).Text;
            txtPriceCaptionID.Text = priceCaptionID.ToString().Trim();
            txtPriceCaptionName.Text = priceCaptionName.ToString().Trim();
            dtPriceCaptionDetail = ObjSel.GetPriceCaptionDetail(sDB, priceCaptionID.ToString());
            // Row index 0 to 3 maps to caption boxes 1 to 4, and rows beyond the fourth are
            // ignored. If fewer than four rows come back, the remaining boxes keep whatever text
            // they held before.
            for (int i = 0; i < dtPriceCaptionDetail.Rows.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        txtPrice1Caption1.Text = dtPriceCaptionDetail.Rows[i]["PriceCaption"].ToString();
                        break;
                    case 1:
                        txtPrice1Caption2.Text = dtPriceCaptionDetail.Rows[i]["PriceCaption"].ToString();
                        break;
                    case 2:
                        txtPrice1Caption3.Text = dtPriceCaptionDetail.Rows[i]["PriceCaption"].ToString();
                        break;
                    case 3:
                        txtPrice1Caption4.Text = dtPriceCaptionDetail.Rows[i]["PriceCaption"].ToString();
                        break;
                }
            }
        }
        #endregion
    }
}
