/*
 * Lets a user pick the active branch for their session and saves that choice, and exposes a static
 * page method that records an uploaded product image against an inventory item. Page_Load follows
 * at most one of four paths, chosen by the session's super-admin, multi-branch and portal-type
 * values. On first loads it fills the branch dropdown through LoadBranchesOnID and, on some paths,
 * restores the stored branch through ActiveCall; single-branch users get a fixed label instead.
 * ActiveCall and the dropdown's change handler both end in UPDATEBRANCH, which writes the chosen
 * alias to the user's ActiveValue column so later loads can read it back. BulkImageSavingtoS3 does
 * not use page state and writes filedetails and inventory rows in the schema named by the branch
 * alias.
 */
using CLS_BL;
using CLS_DL;
using CLS_PL;
using MySql.Data.MySqlClient;
using System;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using System.Web.Script.Serialization;
using RestSharp;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Net.NetworkInformation;

namespace MILALIX
{
    public class BulkImagePostToS3 : System.Web.UI.Page
    {
        /// <summary>
        /// First day of the current month, recomputed on every load.
        /// </summary>
        DateTime MonthstartDt;

        protected UpdatePanel updatepanel1;
        protected Label lblBranchAliasName;
        protected DropDownList cmbBranches;
        protected TextBox txtDatabase;
        protected HiddenField hidclientName;
        protected HiddenField hdnPath;
        protected HiddenField hdnurl;
        protected HiddenField hdnfileid;
        protected Label lblGreeting;

        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        int K = 0;
        int L = 0;
        int S = 0;

        /// <summary>
        /// Both connection strings are read when the page object is built, so a missing "ConMysql"
        /// or "ConRDS" entry throws before Page_Load runs.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Captured once per page instance, so it is the time the page object was built, not the
        /// time of a later query.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");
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

        /// <summary>
        /// WebForms builds a new page object for each request, so these fields start empty on every
        /// postback and are refilled from session or queries.
        /// </summary>
        String UserId = string.Empty;
        String UserName = string.Empty;
        String PortalTypeId = string.Empty;
        String cd_Id = string.Empty;

        String Datapath = string.Empty;
        String cd_BranchAlias = string.Empty;

        String IsMultiBranch = string.Empty;
        String IsSuperAdmin = string.Empty;
        String ActiveCallvalue = string.Empty;

        String PID = string.Empty;

        String Page_Acess = string.Empty;
        String Read_Acess = string.Empty;
        String Write_Acess = string.Empty;
        String Isdowld_Acess = string.Empty;

        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;

        string Useridvalue = string.Empty;
        string QueryCurr_Select = string.Empty;


        String L_MaxUserCnt = string.Empty;
        String L_LayoutSetting = string.Empty;
        string Branchidval = string.Empty;


        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;

        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        string Rcm_id = string.Empty;
        string R_BrachAlias = string.Empty;


        string RBranchid = string.Empty;
        string Branchid = string.Empty;

        string BranchAlias = string.Empty;
        string ReadHQ = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {

            // Page id used to look up this page's rights rows in both rights queries.
            PID = "39";
            hidclientName.Value = Convert.ToString(Session["CM_ID"]);

            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // With no signed-in user name the request is sent to the login page.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            // Super-admin with multi-branch and no portal type: on the first load the branch list
            // is bound and the stored branch is restored.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) == true && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]) == true)
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    string colActive = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(colActive);
                    if ((ActiveCallvalue != " ") || (ActiveCallvalue != "Select Branch"))
                    {
                        ActiveCall();
                    }
                }
            }

            else if ((Convert.ToBoolean(Session["IsSuperAdmin"]) == true) && (Session["PortalTypeId"].ToString() == ""))
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                }
                // ActiveCall does not run on this path, so on the first load this is the "Select
                // Branch" placeholder at index 0; on a postback it is the user's pick.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if ((Convert.ToBoolean(Session["IsMultiBranch"]) == true) && (Session["PortalTypeId"].ToString() == ""))
            {
                if (!IsPostBack)
                {
                    LoadBranchesOnID();
                    ActiveCall();
                }
            }

            else if (((Session["PortalTypeId"].ToString() != "") || (Convert.ToBoolean(Session["IsSuperAdmin"]) == false)) && (Convert.ToBoolean(Session["IsMultiBranch"]) == false))
            {

                cmbBranches.Enabled = false;
                cmbBranches.Visible = false;
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                HQ = ObjSel.Get_HQ(Cm_id);
                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                lblBranchAliasName.ForeColor = Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;-&nbsp;" + Curr_BranchFullName + "&nbsp; ";

                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();
                // Rights for this user and page id; the first row's four flags are copied into
                // session so the checks below and later requests can read them.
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

                // Session["L_LayoutSetting"] and Session["Page_Acess"] must already be set,
                // because calling ToString on a missing session key throws.
                if (Session["L_LayoutSetting"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    if (BranchFullName == "HQ")
                    {
                        BranchAlias = Session["Branch_HQ"].ToString();
                    }
                    else
                    {
                        BranchFullName = cmbBranches.SelectedItem.Text;
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                        BranchAlias = Cmb_BranchName;
                    }
                }
                else
                {
                    if (!IsPostBack)
                    {
                        // Only on the first load, a user whose download flag is "N" gets a browser
                        // alert written straight into the response.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores the user's active branch, selects it in the dropdown, loads page rights and the
        /// license layout setting for it, and saves the resulting alias back through UPDATEBRANCH.
        /// </summary>
        public void ActiveCall()
        {
            string Cm_id = ObjMain.ExecuteScalar("select DefaultBranch from portaldb.companymaster where cm_id = " + Session["CM_ID"] + ";");
            string colActive = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(colActive);

            // Empty means no branch has been stored for this user yet, so the company's IsHQ flag
            // picks the fallback: "1" takes the HQ alias and "0" takes a branch alias looked up
            // for this user. Any other value leaves it empty.
            if (ActiveCallvalue == "")
            {

                string queryFirstrowHq = "select IsHQ from  portaldb.companymaster where cm_id=" + Session["CM_ID"] + " ;";
                string HQvalue = Convert.ToString(ObjMain.ExecuteScalar(queryFirstrowHq));
                if (HQvalue == "1")
                {
                    ActiveCallvalue = ObjSel.GetHQ(Session["Branch_HQ"].ToString());
                }
                else if (HQvalue == "0")
                {
                    ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                }

            }
            cd_BranchAlias = ActiveCallvalue;
            ReadHQ = ObjUserBL.GetBranchFullNameByBranchName(Session["Branch_HQ"].ToString(), cd_BranchAlias);
            // FindByText returns null when no item has that text, so the branch must already be in
            // the list that LoadBranchesOnID bound; Page_Load calls that method first.
            if (ReadHQ == "HQ")
            {
                cmbBranches.Items.FindByText(ReadHQ).Selected = true;
            }
            else
            {
                Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
                cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
                // Set only for non-HQ branches, so an HQ selection leaves it empty and the rights
                // query below falls back to Session["Fistbranch"].
                Branchidval = ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            }
            if (Branchidval != "")
            {
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Branchidval);
            }
            else
            {
                // Uses the session's "Fistbranch" id when no branch id was found above.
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

            // Chains three lookups: the company-detail id of the selected branch and alias, that
            // record's portal type, then the license row whose LAYOUTSETTING is cached in session.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_LayoutSetting = DtLicense.Rows[0]["LAYOUTSETTING"].ToString();
                Session["L_LayoutSetting"] = L_LayoutSetting;
            }
            // When the layout setting is missing or "N", or page access is "N", the alias comes
            // from the selected dropdown text. "HQ" maps to the session's HQ schema, and any other
            // text is translated by GetBranchRealValue; the result is saved at once.
            if (Session["L_LayoutSetting"] == null || Session["L_LayoutSetting"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
                UPDATEBRANCH(BranchAlias);

            }
            else
            {

                // Otherwise the alias field takes the visible dropdown text, and the request
                // thread then pauses for two seconds before continuing.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;

                System.Threading.Thread.Sleep(2000);
            }

            // Saved again on both branches; when BranchAlias was never set, as on the path just
            // above, the alias read or derived at the top of this method is written back.
            UPDATEBRANCH(string.IsNullOrEmpty(BranchAlias) ? ActiveCallvalue : BranchAlias);
            // Cmb_BranchName is set only for non-HQ branches, so after an HQ selection the textbox
            // is empty.
            txtDatabase.Text = Cmb_BranchName;


        }

        /// <summary>
        /// Binds the branches returned for this user, HQ schema and company, then inserts the
        /// "Select Branch" placeholder at index 0. When no rows come back nothing is bound.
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
        /// Builds an IN query over the user's branch ids and binds the result to the dropdown. For
        /// ids 3, 5 and 7 with HQ status "1", the text becomes "... where branchid in (1 , 3   ,5
        /// ,7    )", so branch 1 is listed first. With status "0" the list starts at 3.
        /// </summary>
        public void LoadBranchesOnID()
        {

            DT = ObjUserBL.GetBranchIDList(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            StringBuilder stb = new StringBuilder();

            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow row = DT.Rows[i];
                RBranchid = row["Branchid"].ToString();

                // Later rows append a comma and their id. The header with the table name is
                // written only while the builder is still empty.
                if (stb.Length != 0)
                {
                    RBranchid = "," + RBranchid;
                    stb.Append("  " + RBranchid + "    ");
                }
                else
                {
                    // The company's HQ status decides whether branch id 1 is placed in front of
                    // the user's own ids.
                    string FirstHQ = ObjSel.GetHQ_Status(Session["CM_ID"].ToString());
                    if (FirstHQ == "0")
                    {
                        Branchid = RBranchid;
                        stb.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in ( " + Branchid + " ");
                    }
                    else if (FirstHQ == "1")
                    {
                        Branchid = RBranchid;
                        stb.Append("SELECT  Branchid ,BranchName,branchfullname,datapath FROM " + Session["Branch_HQ"].ToString() + ".branches where branchid in (1 , " + Branchid + " ");
                    }
                }
            }
            // Closes the IN list opened by the first row.
            stb.Append(")");
            Dt2 = ObjMain.GetData_DT(stb.ToString());

            if (Dt2.Rows.Count > 0)
            {
                cmbBranches.DataSource = Dt2;
                cmbBranches.DataTextField = "branchfullname";
                cmbBranches.DataValueField = "Branchid";
                cmbBranches.DataBind();
                // Index 0 is the placeholder, which the change handler treats as no selection.
                cmbBranches.Items.Insert(0, "Select Branch");

            }

        }

        /// <summary>
        /// Same binding as LoadBranchName, but with the super-admin branch list.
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
        /// Saves the given alias as the user's ActiveValue. The parameter hides the field of the
        /// same name, so the argument is what gets written.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {

            // The 'as string' cast yields null for a session value of any other type, so UserId
            // must be stored as a string or the user is sent to login.
            if (string.IsNullOrEmpty(Session["UserId"] as string) == false)
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";
                MySqlParameter[] _arrPara = new MySqlParameter[2];
                // A null alias is written as an empty string, which ActiveCall later reads as "no
                // branch stored".
                _arrPara[0] = new MySqlParameter("@ActiveValue", ActiveCallvalue ?? string.Empty);
                _arrPara[1] = new MySqlParameter("@Userid", Useridvalue);
                S = ObjMain.ExecuteQuery(QueryCurr_Select, _arrPara);
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }
        /// <summary>
        /// Resolves the picked branch id to its alias for the current company, shows it in the
        /// textbox and saves it as the user's active branch.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the "Select Branch" placeholder, so nothing is looked up or saved.
            if (cmbBranches.SelectedIndex == 0)
            {
                return;
            }
            // {0} takes the schema name and {1} takes the company id from session; the selected
            // value is the Branchid bound to the dropdown.
            string strquery = "select cd_branchalias from {0}.companydetails where cm_id={1} and cd_branchid =" + cmbBranches.SelectedValue + ";";
            string strformat = string.Format(strquery, "portaldb", Session["CM_ID"].ToString());
            R_BrachAlias = ObjMain.ExecuteScalar(strformat);
            txtDatabase.Text = R_BrachAlias;
            UPDATEBRANCH(R_BrachAlias);

        }


        /// <summary>
        /// Page method called from the client with session enabled. Being static, it cannot use the
        /// page's fields, so it builds its own database helper.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static int BulkImageSavingtoS3(string branchalias, string Barcode, string data)
        {
            // Callers who are not signed in get 0 and nothing is written.
            if (!BL_USER.IsSignedIn()) return 0;
            MYSQLDB ObjMain = new MYSQLDB();
            string strid = string.Empty;
            string currDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            int Access_Key1 = 0;
            int A_filedetail = 0;
            // The alias becomes a schema name through string.Format, which query parameters cannot
            // supply. Only letters, digits, underscore and dollar are accepted, and null or
            // anything else returns 0.
            if (branchalias == null || !Regex.IsMatch(branchalias, "^[A-Za-z0-9_$]+$"))
            {
                return Access_Key1;
            }
            if (data != "")
            {
                string myJsonResponse = data;
                // The payload is expected as a JSON object with a dbPath property; nothing else in
                // it is read.
                Root root = JsonConvert.DeserializeObject<Root>(myJsonResponse);
                string dbpath = root.dbPath;
                // dbPath needs at least seven slash-separated segments, and fewer throws on the
                // index. For "a/b/c/Store/Folder/Sub/12345.jpg", "Store" fills the CompanyName
                // column, "Folder" the StoreName column, "Sub" the Extention column and
                // "12345.jpg" the fileName.
                string[] words = dbpath.Split('/');
                string readtype = words[0];
                string readContent = words[1];
                string CompanyName = words[2];
                String StoreName = words[3];
                String Folder = words[4];
                string Foldername = words[5];
                string DotImageType = words[6];
                string TrimDotImage = DotImageType.ToString().Trim();

                string SBucket = "fentevan-aws-s3";
                string Folderimage = Folder.ToString().Trim();
                string Url = dbpath.ToString().Trim();

                string Spath = Foldername.ToString().Trim();


                // The barcode is the text before the first dot: "12345.jpg" gives "12345", and
                // "12.5.jpg" gives "12".
                string[] dottype = TrimDotImage.Split('.');
                string DotTypeimage = dottype[0];

                string S_FileDetails = string.Empty;
                string strIdquery = " Select Inventoryid from  {0}.inventory where Barcode=@Barcode ";
                string strIdformat = string.Format(strIdquery, branchalias);
                MySqlParameter[] _arrParaId = new MySqlParameter[1];
                _arrParaId[0] = new MySqlParameter("@Barcode", DotTypeimage);
                string strId = ObjMain.NewExecuteScalar(strIdformat, _arrParaId);
                // When no inventory row has that barcode, nothing is written and 0 is returned.
                if (!string.IsNullOrEmpty(strId))
                {
                    string queryffile = " Select Inventoryid from  {0}.filedetails where Inventoryid={1}  ";
                    string formatfile = string.Format(queryffile, branchalias, strId);
                    S_FileDetails = ObjMain.ExecuteScalar(formatfile);
                    // An existing file-detail row for the item is updated, otherwise one is
                    // inserted. Both branches then read the fileid back and link it on the
                    // inventory row.
                    if (S_FileDetails != "")
                    {


                        // The update matches on inventory id and both name columns, while the
                        // existence check above matched on inventory id alone.
                        string strquery = "UPDATE {0}.filedetails SET fileName=@fileName, BucketName=@BucketName,Url=@Url,Extention=@Extention ,ModifiedDate=@ModifiedDate where Inventoryid=@Inventoryid AND CompanyName=@CompanyName AND StoreName=@StoreName; ";
                        string strformat = string.Format(strquery, branchalias);

                        MySqlParameter[] _arrPara = new MySqlParameter[8];
                        _arrPara[0] = new MySqlParameter("@fileName", TrimDotImage);
                        _arrPara[1] = new MySqlParameter("@BucketName", SBucket);
                        _arrPara[2] = new MySqlParameter("@Url", Url);
                        _arrPara[3] = new MySqlParameter("@Extention", Spath);
                        _arrPara[4] = new MySqlParameter("@ModifiedDate", currDate);
                        _arrPara[5] = new MySqlParameter("@Inventoryid", strId);
                        _arrPara[6] = new MySqlParameter("@CompanyName", StoreName);
                        _arrPara[7] = new MySqlParameter("@StoreName", Folderimage);
                        // This write's result becomes the method's return value; the inventory
                        // update below does not change it.
                        Access_Key1 = ObjMain.ExecuteQuery(strformat, _arrPara);

                        string strFileidquery = "select fileid from {0}.filedetails  where inventoryid=@inventoryid and companyname=@companyname and StoreName=@StoreName ;";
                        string strFileidformat = string.Format(strFileidquery, branchalias);

                        MySqlParameter[] _arrPara1 = new MySqlParameter[3];
                        _arrPara1[0] = new MySqlParameter("@Inventoryid", strId);
                        _arrPara1[1] = new MySqlParameter("@CompanyName", StoreName);
                        _arrPara1[2] = new MySqlParameter("@StoreName", Folderimage);
                        // Reads back the file row's id so the inventory row can point to it.
                        strid = ObjMain.NewExecuteScalar(strFileidformat, _arrPara1);


                        // Stores the full dbPath as the item's image path together with the file
                        // id.
                        string strinventoryquery = "update  {0}.Inventory set imagepath=@imagepath,fileid=@fileid where Inventoryid=@Inventoryid; ";
                        string strinventoryformat = string.Format(strinventoryquery, branchalias);
                        MySqlParameter[] _arrPara2 = new MySqlParameter[3];
                        _arrPara2[0] = new MySqlParameter("@imagepath", dbpath);
                        _arrPara2[1] = new MySqlParameter("@fileid", strid);
                        _arrPara2[2] = new MySqlParameter("@Inventoryid", strId);
                        A_filedetail = ObjMain.ExecuteQuery(strinventoryformat, _arrPara2);

                    }
                    else
                    {

                        // Inserts a new file row for the item. Unlike the update branch, no
                        // ModifiedDate is set here.
                        string strquery = " INSERT INTO  {0}.filedetails(fileName,BucketName,CompanyName,StoreName, Url, Extention,Inventoryid)values(@fileName,@BucketName,@CompanyName,@StoreName,@Url,@Extention,@Inventoryid)";
                        string strformat = string.Format(strquery, branchalias);
                        MySqlParameter[] _arrPara = new MySqlParameter[7];
                        _arrPara[0] = new MySqlParameter("@fileName", TrimDotImage);
                        _arrPara[1] = new MySqlParameter("@BucketName", SBucket);
                        _arrPara[2] = new MySqlParameter("@CompanyName", StoreName);
                        _arrPara[3] = new MySqlParameter("@StoreName", Folderimage);
                        _arrPara[4] = new MySqlParameter("@Url", Url);
                        _arrPara[5] = new MySqlParameter("@Extention", Spath);
                        _arrPara[6] = new MySqlParameter("@Inventoryid", strId);
                        Access_Key1 = ObjMain.ExecuteQuery(strformat, _arrPara);
                        string strFileidquery = "select fileid from {0}.filedetails  where inventoryid=@inventoryid and companyname=@companyname and StoreName=@StoreName ;";
                        string strFileidformat = string.Format(strFileidquery, branchalias);

                        MySqlParameter[] _arrPara1 = new MySqlParameter[3];
                        _arrPara1[0] = new MySqlParameter("@Inventoryid", strId);
                        // The name value is trimmed for this lookup, while the insert above stored
                        // it untrimmed.
                        _arrPara1[1] = new MySqlParameter("@CompanyName", StoreName.ToString().Trim());
                        _arrPara1[2] = new MySqlParameter("@StoreName", Folderimage);
                        strid = ObjMain.NewExecuteScalar(strFileidformat, _arrPara1);
                        string strinventoryquery = "update  {0}.Inventory set imagepath=@imagepath,fileid=@fileid where Inventoryid=@Inventoryid; ";
                        string strinventoryformat = string.Format(strinventoryquery, branchalias);
                        MySqlParameter[] _arrPara2 = new MySqlParameter[3];
                        _arrPara2[0] = new MySqlParameter("@imagepath", dbpath);
                        _arrPara2[1] = new MySqlParameter("@fileid", strid);
                        _arrPara2[2] = new MySqlParameter("@Inventoryid", strId);
                        A_filedetail = ObjMain.ExecuteQuery(strinventoryformat, _arrPara2);
                    }
                }
            }
            // Returns the filedetails write result, or 0 after any early exit or an empty payload.
            return Access_Key1;
        }

        /// <summary>
        /// Shape of the JSON payload, which holds only the image's slash-separated path.
        /// </summary>
        public class Root
        {
            public string dbPath { get; set; }
        }
    }
}
