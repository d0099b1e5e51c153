/*
 * Manages condiments, condiment groups and the links between them, stored in a per-branch MySQL
 * schema whose name is looked up from the branch chosen in cmbBranches. Page_Load checks the login
 * session and takes one of four role paths (super admin with several branches, super admin, user
 * with several branches, single-branch user). Those paths fill the branch list and copy page
 * rights and the licence flag into Session, redirecting to DeniedPage.aspx when either is "N". On
 * first load it fills the three grids and the group drop-down. Each button handler first looks up
 * the schema name again from the selected branch full name, then writes through ObjCloudMain or
 * ObjMain, rebinds a grid and resets the CSS classes on the tab anchors and panels so the right
 * tab stays open after the postback.
 */
using CLS_BL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CLS_PL;
using Google.Authenticator;
using System.Configuration;
using MySql.Data.MySqlClient;
using System.Data.SqlClient;

namespace MILALIX
{
    public partial class Condiment : System.Web.UI.Page
    {
        /// <summary>
        /// First day of the current month at midnight, rebuilt on every request; for example, any
        /// day in March gives the 1st of March at 00:00.
        /// </summary>
        private DateTime MonthstartDt;
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();
        int K = 0, L = 0, S = 0;
        /// <summary>
        /// Both connection strings are read when the page object is built; if a key is absent from
        /// the config, ConnectionStrings returns null and reading ConnectionString throws.
        /// ConStr_Rds backs every grid query in this class.
        /// </summary>
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both stamps are fixed at the moment this page instance is created, that is once per
        /// request, not when they are used.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        DataSet ds = new DataSet();
        /// <summary>
        /// ObjMain runs the scalar lookups and the writes to the link table CondimentGroupDetails,
        /// while ObjCloudMain runs the inserts and updates on the Condiment and CondimentGroup
        /// tables.
        /// </summary>
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();

        DataTable DTProductSale = new DataTable();
        MySqlCommand Cmdv = new MySqlCommand();
        CLS_DL.MYSQLCLOUD ObjCloudMain = new CLS_DL.MYSQLCLOUD();
        string UserId = string.Empty; string UserName = string.Empty; string PortalTypeId = string.Empty;
        string cd_Id = string.Empty; string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty; string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        string ActiveCallvalue = string.Empty;
        /// <summary>
        /// Rights flags copied from the first row of the page-rights table and mirrored into
        /// Session under the same names; "N" in Page_Acess sends the user to DeniedPage.aspx.
        /// </summary>
        string PID = string.Empty, Page_Acess = string.Empty, Read_Acess = string.Empty, Write_Acess = string.Empty,
            Isdowld_Acess = string.Empty;
        string Rcd_id = string.Empty, RPortalid = string.Empty;
        String Useridvalue = String.Empty; String QueryCurr_Select = String.Empty;
        string L_MaxUserCnt = String.Empty;
        string L_CondimentAdd = String.Empty;

        /// <summary>
        /// Cmb_BranchName is the schema name that prefixes every table in the SQL below; it is
        /// filled from the selected branch full name at the start of each handler.
        /// </summary>
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string BranchAlias = string.Empty;
        string HQ = string.Empty, Cm_id = string.Empty, ISHQ = string.Empty;
        DataSet DS = new DataSet();

        /// <summary>
        /// Each of these keeps the value returned by the last write call of its kind; nothing in
        /// this class branches on them.
        /// </summary>
        int iAddCondiment = 0;
        int iUpdateCondiment = 0;
        int iAddCondimentGroup = 0;
        int iUpdateCondimentGroup = 0;
        int iAddCondimentGroupDetail = 0;
        int iDeleteCondimentGroupID = 0;
        int iUpdateCondimehtGroupDetailbyCondiment = 0;
        /// <summary>
        /// Holds the scalar from the existence query; an empty string is read as "no link row".
        /// </summary>
        string sCheckCondimentIFExist = string.Empty;

        string Vw_Chk = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page id used as the key in both page-rights lookups (GetPageRightsDetailsPid and
            // GetPageRightsDetailsPIDNew).
            this.PID = "29";
            if (!IsPostBack)
            {

            }
            this.MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // Response.Redirect with one argument ends the response, so nothing below runs for a
            // session without a user name.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // The role tests are checked in order and only the first match runs. Convert.ToBoolean
            // treats a missing session flag as false, but Session["PortalTypeId"] must be present
            // or ToString throws.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {
                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();
                    // Reads the user's stored active branch value, which ActiveCall reads again
                    // and may replace.
                    string abc = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(abc);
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
                this.cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }
            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {


                if (!IsPostBack)
                {
                    this.LoadBranchName();

                    this.ActiveCall();

                }

            }
            else if ((Session["PortalTypeId"].ToString() != "" || !(Convert.ToBoolean(Session["IsSuperAdmin"]))) && !(Convert.ToBoolean(Session["IsMultiBranch"])))
            {
                cmbBranches.Enabled = false; cmbBranches.Visible = false;
                this.Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());
                this.HQ = ObjSel.Get_HQ(Cm_id);
                this.Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());
                this.cd_BranchAlias = Session["Branch_HQ"].ToString();
                this.Datapath = Session["DataPath"].ToString();
                this.PortalTypeId = Session["PortalTypeId"].ToString();
                //Access
                this.DT = this.ObjUserBL.GetPageRightsDetailsPid(Session["UserId"].ToString(), this.PID);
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
                // Session["L_CondimentAdd"] must already hold a value here, since this path never
                // calls ActiveCall; "N" in either the licence flag or page access ends the request
                // with a redirect.
                if (Session["L_CondimentAdd"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {

                    if (!IsPostBack)
                    {
                        // Only on first load: without download rights an alert script is written
                        // straight into the response, otherwise the report button is shown.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                        else
                        {
                            btnGetReports.Visible = true;
                            if (!(cmbBranches.Visible))
                            {

                            }
                        }
                    }



                }

            }
            else
            {

            }

            // First load only: look up the schema for the selected branch and fill the condiment
            // list, the group list, the group picker on the linked tab and the group drop-down on
            // the condiment form, all from that one schema.
            if (!IsPostBack)
            {

                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

                ShowCondiments(Cmb_BranchName);
                ShowCondimentGroups(Cmb_BranchName);
                ShowCondimentGroupLinked(Cmb_BranchName);
                LoadGroupCondiment(Cmb_BranchName);


            }

        }

        /// <summary>
        /// Finds the branch to open for this user, stores it if it was swapped, then loads the page
        /// rights for that branch and the CONDIMENT licence flag, redirecting when either is "N".
        /// </summary>
        public void ActiveCall()
        {

            // An empty stored ActiveValue falls back to the alias that GETBrachAlias8 gives for
            // the company, HQ and user.
            string abc = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(abc);
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
            }

            // Checks whether ActiveCallvalue names a schema whose branches table has a row with
            // that same name and branchID 1. For example, ActiveValue "abc" with a row (BranchName
            // "abc", branchID 1) counts as a hit, so the value is replaced by the GETBrachAlias8
            // alias and written back through UPDATEBRANCH.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + ActiveCallvalue + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GETBrachAlias8(Session["CM_ID"].ToString(), Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
                UPDATEBRANCH(ActiveCallvalue);

            }
            this.cd_BranchAlias = ActiveCallvalue;
            // Turns the alias into the branch full name, then the full name into the schema name;
            // the full name also selects the matching drop-down item.
            this.Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            this.Cmb_BranchName = this.ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            // FindByText returns null when the full name is not among the bound items, and setting
            // Selected on that null throws.
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
            this.Branchidval = this.ObjUserBL.GetBranchIDbyName(ActiveCallvalue, ActiveCallvalue);
            // Rights are looked up by the active branch's id; when no id is found, the id in
            // Session["Fistbranch"] is used instead.
            if (Branchidval != "")
            {
                this.DT = this.ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), this.PID, Branchidval);
            }
            else
            {
                this.DT = this.ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), this.PID, Session["Fistbranch"].ToString());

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



            // The licence chain runs from the selected branch value and alias to a cd_id, then to
            // a portal type id, then to the licence row. Only the CONDIMENT column is used, and it
            // is kept in Session for later requests.
            Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + ActiveCallvalue + "';");
            RPortalid = ObjMain.ExecuteScalar(@"select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                this.L_CondimentAdd = DtLicense.Rows[0]["CONDIMENT"].ToString();

                Session["L_CondimentAdd"] = L_CondimentAdd;


            }
            // Uses the session values, so flags left by an earlier request still apply when this
            // request found no rights or licence row.
            if (Session["L_CondimentAdd"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                // The alias is reset to the selected item's display text once access is granted.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;

                System.Threading.Thread.Sleep(2000);
            }
        }
        /// <summary>
        /// Binds the user's branches, showing branchfullname with Branchid as the value. The
        /// inserted item at index 0 has "Select Branch" as both text and value, and
        /// cmbBranches_SelectedIndexChanged skips it by testing for index 0.
        /// </summary>
        public void LoadBranchName()
        {
            this.DtNormalUser = ObjUserBL.GetBranchOnLoginValues(Session["Branch_HQ"].ToString(), Session["UserId"].ToString());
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
        /// Same binding and placeholder as LoadBranchName, but the branch list comes from the
        /// super-admin lookup, which also takes the company id.
        /// </summary>
        public void LoadBranchName4SuperAdmin()
        {
            this.DtSuperAdmin = ObjUserBL.GetBranchOnSuperAdmin8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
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
        /// Stores the given value as the user's ActiveValue so the next ActiveCall opens that
        /// branch. The "as string" cast yields null when UserId is stored as a non-string, and that
        /// case is sent to the login page like a missing id.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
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
        protected void btnGetReports_Click(object sender, EventArgs e)
        {





        }

        /// <summary>
        /// Runs on postback, when Page_Load does not set Cmb_BranchName. If the placeholder is
        /// picked, the grids keep their data and an empty ActiveValue is stored, which ActiveCall
        /// later reads as missing and replaces with the GETBrachAlias8 alias.
        /// </summary>
        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbBranches.SelectedIndex != 0)
            {

                // The schema is looked up again from the display text, because field values do not
                // survive between requests.
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

                ShowCondiments(Cmb_BranchName);
                ShowCondimentGroups(Cmb_BranchName);
                ShowCondimentGroupLinked(Cmb_BranchName);

            }




            // Saves the chosen schema as the user's active branch so the same branch opens on the
            // next visit.
            UPDATEBRANCH(Cmb_BranchName);
        }

        protected void btnViewLinked_Click(object sender, EventArgs e)
        {
            // Shows the linked grid for the group id typed on the linked tab. Only emptiness is
            // checked; text such as "12a" makes int.Parse throw.
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            if (txtLGCondimentID.Text != "")
            {
                ShowLinkedCondimentbyGCID(Cmb_BranchName, int.Parse(txtLGCondimentID.Text.Trim()));
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Invalid Condiment Group ID ')", true);
            }



            // Each Add replaces the previous class value, so the last pair decides the state: the
            // linked tab ends up active and the condiment tab hidden.
            aCondiment.Attributes.Add("class", "nav-link");
            hCondiment.Attributes.Add("class", "tab-pane fade");
            aCondimentLinked.Attributes.Add("class", "nav-link");
            hCondimentLinked.Attributes.Add("class", "tab-pane fade");
            aCondimentLinked.Attributes.Add("Class", "nav-link active border-left-0");
            hCondimentLinked.Attributes.Add("class", "tab-pane fade show active");
        }

        /// <summary>
        /// Reads every data row of the group picker, and each checked row overwrites the id and
        /// name boxes, so the last checked row in grid order wins; with rows 2 and 5 checked, row
        /// 5's group is used. If no row is checked and the id box is empty, the final int.Parse
        /// throws.
        /// </summary>
        protected void CheckBox_Changed(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            string CondimentGroupID, CondimentGroupName;
            DataTable dt = new DataTable();
            dt.Columns.AddRange(new DataColumn[] { new DataColumn("ID"), new DataColumn("GCondimentname") });

            foreach (GridViewRow row in grdGCLinked.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    CheckBox chkbox = (row.Cells[0].FindControl("chkSelect") as CheckBox);
                    if (chkbox.Checked)
                    {
                        CondimentGroupID = ((Label)row.Cells[1].FindControl("lblGCondimentID")).Text;
                        CondimentGroupName = ((Label)row.Cells[2].FindControl("lblGCondimentName")).Text;
                        txtLGCondimentID.Text = CondimentGroupID;
                        txtLGCondimentName.Text = CondimentGroupName;
                    }
                    else
                    {



                    }



                }

            }



            // The linked grid is cleared before rebinding, so rows left from the previously picked
            // group do not stay on screen.
            grdLinked.DataSource = null;
            grdLinked.DataBind();

            aCondiment.Attributes.Add("class", "nav-link");
            hCondiment.Attributes.Add("class", "tab-pane fade");
            aCondimentGroupID.Attributes.Add("class", "nav-link");
            hCondimentGroup.Attributes.Add("class", "tab-pane fade");
            aCondimentLinked.Attributes.Add("Class", "nav-link active border-left-0");
            hCondimentLinked.Attributes.Add("class", "tab-pane fade show active");

            ShowLinkedCondimentbyGCID(Cmb_BranchName, int.Parse(txtLGCondimentID.Text));
        }
        protected void chkSelectCondiment_Changed(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// Inner joins on the link and group tables: a condiment with no group link is not listed,
        /// and one linked to two groups shows up twice, once for each group.
        /// </summary>
        private void ShowCondiments(string sDB)
        {
            MySqlConnection MySqlCon = new MySqlConnection(ConStr_Rds);
            grdCondimentList.DataSource = null;
            MySqlCon.Open();
            MySqlCommand cmd = new MySqlCommand("Select A.condimentid,A.condimentname,condimentdesc,C.CondimentGroupID,CondimentGroupName from " + sDB + ".condiment A " +
            " join " + sDB + ".CondimentGroupDetails B on A.CondimentID = B.CondimentID " +
            " join " + sDB + ".CondimentGroup C on B.CondimentGroupID = C.CondimentGroupID;", MySqlCon);
            MySqlDataAdapter da = new MySqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            da.Fill(dt);
            MySqlCon.Close();

            grdCondimentList.DataSource = dt;
            grdCondimentList.DataBind();



        }
        /// <summary>
        /// Lists all groups unfiltered into the group tab grid; ShowCondimentGroupLinked runs the
        /// same query into the picker grid on the linked tab.
        /// </summary>
        private void ShowCondimentGroups(string sDB)
        {
            MySqlConnection MySqlCon = new MySqlConnection(ConStr_Rds);
            grdCondimentGroupList.DataSource = null;
            MySqlCon.Open();
            MySqlCommand cmd = new MySqlCommand("Select CondimentGroupID,condimentGroupName from " + sDB + ".CondimentGroup ", MySqlCon);
            MySqlDataAdapter da = new MySqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            da.Fill(dt);
            MySqlCon.Close();

            grdCondimentGroupList.DataSource = dt;
            grdCondimentGroupList.DataBind();
        }


        private void ShowCondimentGroupLinked(string sDB)
        {
            MySqlConnection MySqlCon = new MySqlConnection(ConStr_Rds);
            grdGCLinked.DataSource = null;
            MySqlCon.Open();
            MySqlCommand cmd = new MySqlCommand("Select CondimentGroupID,condimentGroupName from " + sDB + ".CondimentGroup ", MySqlCon);
            MySqlDataAdapter da = new MySqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            da.Fill(dt);
            MySqlCon.Close();

            grdGCLinked.DataSource = dt;
            grdGCLinked.DataBind();



        }


        /// <summary>
        /// Returns the strings "True" or "False" rather than a bool. The test is on the first
        /// column of any link row matching both ids, and an empty scalar result means no such row.
        /// </summary>
        private string CheckCondimentofExist(string sDB, int iGroupID, int iCondimentID)
        {
            String Result = string.Empty;
            string sFetchData = "Select *from " + sDB + ".CondimentGroupDetails where condimentgroupid = " + iGroupID.ToString() + " and condimentid = " + iCondimentID.ToString() + " ;";
            sCheckCondimentIFExist = ObjMain.ExecuteScalar(sFetchData);
            if (sCheckCondimentIFExist == "")
            {
                Result = "False";
            }
            else
            {
                Result = "True";
            }
            return Result;
        }
        /// <summary>
        /// Builds the checklist for one group with a two-part union. The 'True' part has condiments
        /// already linked to the group. The 'False' part has every condiment with no link to it,
        /// carrying the name of any other group it is in. For group 3: condiment 10 in group 3
        /// gives True; condiment 11 in group 5 gives False with group 5's name; condiment 12 with
        /// no group gives False with a null name.
        /// </summary>
        private void ShowLinkedCondimentbyGCID(string sDB, int iCondimentGroupID)
        {
            MySqlConnection MySqlCon = new MySqlConnection(ConStr_Rds);
            grdLinked.DataSource = null;
            MySqlCon.Open();
            MySqlCommand cmd = new MySqlCommand("Select 'True' as selected,a.CondimentID,a.CondimentName,CondimentGroupname   From " + sDB + ".Condiment A " +
                "Left Join " + sDB + ".CondimentGroupDetails B On A.CondimentID=B.CondimentID " +
                " left join " + sDB + ".CondimentGroup C on B.CondimentGroupID = C.CondimentGroupID " +
                " Where B.CondimentGroupID = " + iCondimentGroupID.ToString() +
                "  Union All " +
                "  Select 'False' as selected,A.CondimentID,A.CondimentName, CondimentGroupname  From " + sDB + ".Condiment a  " +
                " left join " + sDB + ".CondimentGroupDetails b on a.CondimentID = b.CondimentID " +
                " left join " + sDB + ".CondimentGroup C on B.CondimentGroupID = C.CondimentGroupID " +
                " Where Not Exists (select a.CondimentID From " + sDB + ".CondimentGroupDetails B " +
              " Where B.Condimentid=A.condimentID and B.CondimentGroupID= " + iCondimentGroupID.ToString() + ") order by condimentid;", MySqlCon);
            MySqlDataAdapter da = new MySqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            da.Fill(dt);
            MySqlCon.Close();

            grdLinked.DataSource = dt;
            grdLinked.DataBind();
        }


        /// <summary>
        /// Inserts a new condiment under an id from GenerateCondimentID, then links it to the
        /// chosen group when one is picked. The name and description go through
        /// MySqlHelper.EscapeString, so quotes in them do not end the SQL string.
        /// </summary>
        private void AddCondiment(string sDB)
        {
            String Result = string.Empty;

            int sCondimentID = int.Parse(ObjSel.GenerateCondimentID(sDB));

            #region Insert Into Condiment Master        
            Result = "Insert into " + sDB + ".Condiment(condimentid,condimentname,condimentdesc)" +
                    "values('" + sCondimentID.ToString() + "','" + MySqlHelper.EscapeString(txtCondimentname.Text.Trim()) +
                    "','" + MySqlHelper.EscapeString(txtDescription.Text.Trim()) + "');";
            iAddCondiment = ObjCloudMain.ExecuteNonQuery(Result);
            #endregion

            // The placeholder text means no group was picked, and then no link row is written.
            // Because ShowCondiments uses inner joins, a condiment with no group does not appear
            // in the refreshed list.
            if (dpGroupCondiment.SelectedItem.Text != "Select CondimentGroup")
            {
                // The group id is found again by its display name, not by the drop-down value, so
                // two groups sharing a name resolve to whichever one the lookup returns.
                AddCondimentGroupDetails(sDB, int.Parse(ObjSel.GetCondimetGroupIDbyName(sDB, dpGroupCondiment.SelectedItem.Text)), sCondimentID);
            }

            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "success_msg", "alert(' Condiment Successfully Added ')", true);


            // The form is cleared so that btnSave_Click, which adds when the id box is empty, does
            // not treat the next save as an update of this row.
            txtCondimentname.Text = "";
            txtDescription.Text = "";
            dpGroupCondiment.SelectedIndex = 0;



            ShowCondiments(sDB);


        }


        /// <summary>
        /// Updates the name and description of the condiment whose id is in txtCondimentID. The
        /// group change goes through UpdateCondimentGroupDetailbyCondiment, which only rewrites
        /// existing link rows, so a condiment with no link row gets no link from here.
        /// </summary>
        private void UpdateCondiment(string sDB)
        {
            String Result = string.Empty;


            #region Update Into Condiment Master        
            Result = "Update " + sDB + ".Condiment set condimentname='" + MySqlHelper.EscapeString(txtCondimentname.Text.Trim()) + "',condimentdesc = '" + MySqlHelper.EscapeString(txtDescription.Text.Trim()) + "' where CondimentID = '" + MySqlHelper.EscapeString(txtCondimentID.Text.Trim()) + "'";
            iUpdateCondiment = ObjCloudMain.ExecuteNonQuery(Result);

            #endregion

            if (dpGroupCondiment.SelectedItem.Text != "Select CondimentGroup")
            {
                UpdateCondimentGroupDetailbyCondiment(sDB, int.Parse(ObjSel.GetCondimetGroupIDbyName(sDB, dpGroupCondiment.SelectedItem.Text)), int.Parse(txtCondimentID.Text.Trim()));
            }

            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "success_msg", "alert(' Condiment Successfully Update ')", true);


            txtCondimentname.Text = "";
            txtDescription.Text = "";
            dpGroupCondiment.SelectedIndex = 0;



            ShowCondiments(sDB);


        }

        /// <summary>
        /// Creates a group under an id from GenerateCondimentGroupID and refreshes the group tab
        /// grid. The picker grid on the linked tab is only refreshed on the next first load or
        /// branch change.
        /// </summary>
        private void AddCondimentGroup(string sDB)
        {
            String Result = string.Empty;


            int sGroupID = int.Parse(ObjSel.GenerateCondimentGroupID(sDB));

            #region Insert Into Group Condiment        
            Result = "Insert into " + sDB + ".condimentgroup(condimentgroupid,condimentgroupname)" +
                    "values('" + sGroupID.ToString() + "','" + MySqlHelper.EscapeString(txtGCondimentName.Text.Trim()) + "')";
            iAddCondimentGroup = ObjCloudMain.ExecuteNonQuery(Result);
            #endregion

            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "success_msg", "alert(' Condiment Group Successfully Added ')", true);

            txtGCondimentName.Text = "";

            ShowCondimentGroups(sDB);


        }

        /// <summary>
        /// Renames the group whose id is passed in; the caller parses that id from txtGCondimentID.
        /// </summary>
        private void UpdateCondimentGroup(string sDB, int iGroupID)
        {
            String Result = string.Empty;

            #region Update Into Group Condiment        
            Result = "Update " + sDB + ".CondimentGroup set Condimentgroupname  = '" + MySqlHelper.EscapeString(txtGCondimentName.Text.Trim()) + "' where condimentgroupid='" + iGroupID.ToString() + "'";
            iUpdateCondimentGroup = ObjCloudMain.ExecuteNonQuery(Result);
            #endregion

            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "success_msg", "alert(' Condiment Group Successfully Update ')", true);

            txtGCondimentName.Text = "";

            ShowCondimentGroups(sDB);


        }


        /// <summary>
        /// Writes one link row. The linked grid is then rebuilt from the id in txtLGCondimentID,
        /// which may not be the group just written, and only when that box holds an id.
        /// </summary>
        private void AddCondimentGroupDetails(string sDB, int iCondimentGroupID, int iCondimentID)
        {
            #region Insert Into Group Condiment Details 
            String Result = "Insert Into " + sDB + ".CondimentGroupDetails(CondimentGroupID,CondimentID)" +
               "values('" + iCondimentGroupID.ToString() + "','" + iCondimentID.ToString() + "')";
            iAddCondimentGroupDetail = ObjMain.ExecuteNonQuery(Result);
            #endregion

            if (txtLGCondimentID.Text != "")
            {
                ShowLinkedCondimentbyGCID(sDB, int.Parse(txtLGCondimentID.Text));

            }


        }

        /// <summary>
        /// Deletes the single link row for this group and condiment pair; the statement still runs
        /// when no such row exists. The refresh follows the same rule as AddCondimentGroupDetails.
        /// </summary>
        public void DeleteCondimentGroupDetails(string sDB, int iCondimentGroupID, int iCondimentID)
        {

            #region Delete Condiment Details 

            String Result = "Delete from  " + sDB + ".CondimentGroupDetails where CondimentGroupID=" + iCondimentGroupID.ToString() + " and CondimentID = " + iCondimentID.ToString();
            iDeleteCondimentGroupID = ObjMain.ExecuteNonQuery(Result);
            #endregion

            if (txtLGCondimentID.Text != "")
            {
                ShowLinkedCondimentbyGCID(sDB, int.Parse(txtLGCondimentID.Text));
            }

        }


        /// <summary>
        /// Moves every link row of the condiment to the given group, so a condiment that was in
        /// several groups ends up with that many rows, all pointing at this one group.
        /// </summary>
        public void UpdateCondimentGroupDetailbyCondiment(string sDB, int iCondimentGroupID, int iCondimentID)
        {


            #region Update Condiment Group Details by Condiment

            string sFetchData = "update " + sDB + ".condimentgroupdetails set CondimentGroupID = '" + iCondimentGroupID.ToString() + "' where condimentid = '" + iCondimentID.ToString() + "'";
            iUpdateCondimehtGroupDetailbyCondiment = ObjMain.ExecuteNonQuery(sFetchData);
            #endregion

        }




        /// <summary>
        /// An empty id box means a new condiment, and a filled one means an update. The id box is
        /// filled by picking a row in grdCondimentList (OnSelectedIndexChanged) and cleared after
        /// each save.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            if (txtCondimentname.Text != "")
            {
                if (txtCondimentID.Text == "")
                {
                    AddCondiment(Cmb_BranchName);
                }
                else
                {
                    UpdateCondiment(Cmb_BranchName);
                }

                aCondiment.Attributes.Add("class", "nav-link active border-left-0");
                hCondiment.Attributes.Add("class", "tab-pane fade show active");
                aCondimentGroupID.Attributes.Add("class", "nav-link");
                hCondimentGroup.Attributes.Add("class", "tab-pane fade");
                aCondimentLinked.Attributes.Add("class", "nav-link");
                hCondimentLinked.Attributes.Add("class", "tab-pane fade");
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Invalid Condiment Name ')", true);
            }

        }

        /// <summary>
        /// Same add-or-update rule for groups, keyed on txtGCondimentID. Both outcomes leave the
        /// group tab active.
        /// </summary>
        protected void btnSaveGCondiment_Click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            if (txtGCondimentName.Text != "")
            {
                if (txtGCondimentID.Text == "")
                {
                    AddCondimentGroup(Cmb_BranchName);

                    aCondiment.Attributes.Add("class", "nav-link");
                    hCondiment.Attributes.Add("class", "tab-pane fade");
                    aCondimentGroupID.Attributes.Add("class", "nav-link active border-left-0");
                    hCondimentGroup.Attributes.Add("class", "tab-pane fade show active");
                    aCondimentLinked.Attributes.Add("class", "nav-link");
                    hCondimentLinked.Attributes.Add("class", "tab-pane fade");
                }
                else
                {
                    // txtGCondimentID is parsed with int.Parse, so a hand-edited, non-numeric id
                    // throws here.
                    UpdateCondimentGroup(Cmb_BranchName, int.Parse(txtGCondimentID.Text));
                    aCondiment.Attributes.Add("class", "nav-link");
                    hCondiment.Attributes.Add("class", "tab-pane fade");
                    aCondimentGroupID.Attributes.Add("class", "nav-link active border-left-0");
                    hCondimentGroup.Attributes.Add("class", "tab-pane fade show active");
                    aCondimentLinked.Attributes.Add("class", "nav-link");
                    hCondimentLinked.Attributes.Add("class", "tab-pane fade");
                }

            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Invalid Condiment Group Name ')", true);
            }
        }

        /// <summary>
        /// Brings the links of the group in txtGCondimentID in line with the checkboxes. A checked
        /// row with no link gets one inserted, and an unchecked row has its link deleted. In this
        /// grid, lblGCondimentID holds the condiment id of each row.
        /// </summary>
        protected void btnUpdateGCondiment_Click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);


            foreach (GridViewRow row in grdLinked.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    CheckBox chkbox = (row.Cells[0].FindControl("chkSelectCondiment") as CheckBox);
                    Label lblCondimentID = (row.Cells[1].FindControl("lblGCondimentID") as Label);
                    if (chkbox.Checked)
                    {
                        // The existence check keeps a second tick of an already linked condiment
                        // from adding a duplicate link row.
                        if (CheckCondimentofExist(Cmb_BranchName, int.Parse(txtGCondimentID.Text), int.Parse(lblCondimentID.Text)) == "False")
                        {
                            AddCondimentGroupDetails(Cmb_BranchName, int.Parse(txtGCondimentID.Text), int.Parse(lblCondimentID.Text));
                        }
                        else
                        {

                        }
                    }
                    else
                    {
                        DeleteCondimentGroupDetails(Cmb_BranchName, int.Parse(txtGCondimentID.Text), int.Parse(lblCondimentID.Text));
                    }

                }
            }


            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "success_msg", "alert(' Condiment Group Successfully Updated ')", true);

            aCondiment.Attributes.Add("class", "nav-link");
            hCondiment.Attributes.Add("class", "tab-pane fade");
            aCondimentGroupID.Attributes.Add("Class", "nav-link active border-left-0");
            hCondimentGroup.Attributes.Add("class", "tab-pane fade show active");


        }

        /// <summary>
        /// Copies the picked condiment into the edit form. FindByValue returns null for a group id
        /// missing from the drop-down, so IndexOf gives -1, which clears the drop-down selection.
        /// </summary>
        protected void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            string CondimentID = ((grdCondimentList.SelectedRow.FindControl("lblCondimentID") as Label).Text);
            string CondimentName = ((grdCondimentList.SelectedRow.FindControl("lblCondimentName") as Label).Text);
            string CondimentDesc = ((grdCondimentList.SelectedRow.FindControl("lblDescription") as Label).Text);
            string CondimentGroupID = ((grdCondimentList.SelectedRow.FindControl("lblCondimentGroupID") as Label).Text);
            string CondimentGroupname = (grdCondimentList.SelectedRow.FindControl("lblCondimentGroupname") as Label).Text;
            txtCondimentID.Text = CondimentID.ToString().Trim();
            txtCondimentname.Text = CondimentName.ToString().Trim();
            txtDescription.Text = CondimentDesc.ToString().Trim();
            dpGroupCondiment.SelectedIndex = dpGroupCondiment.Items.IndexOf(dpGroupCondiment.Items.FindByValue(CondimentGroupID));

            aCondiment.Attributes.Add("class", "nav-link active border-left-0");
            hCondiment.Attributes.Add("class", "tab-pane fade show active");
            aCondimentGroupID.Attributes.Add("class", "nav-link");
            hCondimentGroup.Attributes.Add("class", "tab-pane fade");
            aCondimentLinked.Attributes.Add("class", "nav-link");
            hCondimentLinked.Attributes.Add("class", "tab-pane fade");


        }

        /// <summary>
        /// Loads the picked group into the edit boxes and shows its condiment checklist. The rows
        /// are greyed only after the grid is bound, since DisableRowWithGroupCondiment reads the
        /// bound rows.
        /// </summary>
        protected void OnSelectedIndexChangedGroup(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            string CondimentGroupID = ((grdCondimentGroupList.SelectedRow.FindControl("lblGCondimentID") as Label).Text);
            string CondimentGroupname = (grdCondimentGroupList.SelectedRow.FindControl("lblGCondimentName") as Label).Text;
            txtGCondimentID.Text = CondimentGroupID.ToString().Trim();
            txtGCondimentName.Text = CondimentGroupname.ToString().Trim();


            aCondiment.Attributes.Add("class", "nav-link");
            hCondiment.Attributes.Add("class", "tab-pane fade");
            aCondimentGroupID.Attributes.Add("class", "nav-link active border-left-0");
            hCondimentGroup.Attributes.Add("class", "tab-pane fade show active");
            aCondimentLinked.Attributes.Add("Class", "nav-link");
            hCondimentLinked.Attributes.Add("class", "tab-pane fade");

            ShowLinkedCondimentbyGCID(Cmb_BranchName, int.Parse(txtGCondimentID.Text.Trim()));

            DisableRowWithGroupCondiment();

            lblCondimentGroupHeader.Text = "Condiment Group : " + txtGCondimentName.Text;

        }

        /// <summary>
        /// The DB argument picks the schema for the query. The branch name and schema recomputed
        /// above only update the fields and are not used in this method.
        /// </summary>
        public void LoadGroupCondiment(string DB)
        {

            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            DataTable dt = new DataTable();
            dt = ObjSel.GetCondimentGroup(DB.ToString().Trim());

            if (dt.Rows.Count > 0)
            {
                dpGroupCondiment.DataSource = dt;
                dpGroupCondiment.DataTextField = "CondimentGroupName";
                dpGroupCondiment.DataValueField = "CondimentGroupID";
                dpGroupCondiment.DataBind();
                // The group placeholder is inserted at index 0, and its text is what AddCondiment
                // and UpdateCondiment test for "no group".
                dpGroupCondiment.Items.Insert(0, "Select CondimentGroup");
            }
        }

        protected void grdLinked_RowDataBound(object sender, GridViewRowEventArgs e)
        {

        }

        /// <summary>
        /// A row is disabled and drawn in light grey (RGB 211,211,211) only when its group name
        /// label is not empty and its checkbox is unchecked. For example, a condiment showing
        /// another group's name with an unticked box cannot be ticked for this group.
        /// </summary>
        private void DisableRowWithGroupCondiment()
        {
            for (int i = 0; i < grdLinked.Rows.Count; i++)
            {
                CheckBox chkbox = (CheckBox)grdLinked.Rows[i].FindControl("chkSelectCondiment");
                Label lblGCondimentGroupname = (Label)grdLinked.Rows[i].FindControl("lblGCondimentGroupName");
                if (lblGCondimentGroupname.Text != "")
                {


                    if (!chkbox.Checked)
                    {
                        grdLinked.Rows[i].Enabled = false;
                        grdLinked.Rows[i].ForeColor = System.Drawing.Color.FromArgb(211, 211, 211);


                    }
                }
            }
        }



        protected void btnApplySearch_Click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            ShowCondimentsPopUp(Cmb_BranchName);
        }

        /// <summary>
        /// Filters the condiment list by prefix: input "Chi" becomes the parameter value "Chi%".
        /// Empty input, or a cmbSearch value other than "Name" or "Desc", leaves the filter off and
        /// lists every linked condiment. The result is shown in the modal through a client script.
        /// </summary>
        private void ShowCondimentsPopUp(string sDB)
        {
            DataTable dt = new DataTable();



            string sFilter = string.Empty;
            string Result = string.Empty;
            if (cmbSearch.SelectedValue == "Name")
            {
                if (txtInput.Text != "")
                {
                    sFilter = " where CondimentName like @Input";

                }

            }
            else if (cmbSearch.SelectedValue == "Desc")
            {
                if (txtInput.Text != "")
                {
                    sFilter = " where CondimentDesc like @Input";
                }

            }


            MySqlConnection MySqlCon = new MySqlConnection(ConStr_Rds);
            grdCondimentList.DataSource = null;
            MySqlCon.Open();
            MySqlCommand cmd = new MySqlCommand("Select A.condimentid,A.condimentname,condimentdesc,C.CondimentGroupID,CondimentGroupName from " + sDB + ".condiment A " +
            " join " + sDB + ".CondimentGroupDetails B on A.CondimentID = B.CondimentID " +
            " join " + sDB + ".CondimentGroup C on B.CondimentGroupID = C.CondimentGroupID " + sFilter + ";", MySqlCon);
            // The parameter is always added; when sFilter is empty the SQL has no @Input and the
            // value goes unused.
            cmd.Parameters.AddWithValue("@Input", txtInput.Text + "%");
            MySqlDataAdapter da = new MySqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            DataTable dt1 = new DataTable();
            da.Fill(dt1);
            MySqlCon.Close();

            grdCondimentList.DataSource = dt1;
            grdCondimentList.DataBind();


            ScriptManager.RegisterStartupScript((Page)this, this.GetType(), "Pop", "ShowModalCondimentList();", true);

        }

        protected void btnApplySearchCndimentGroup_Click(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
            Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);

            ShowCondimentGroupsPopup(Cmb_BranchName);
        }

        /// <summary>
        /// Prefix search on group names, trimming the input first (the condiment search does not
        /// trim); empty input lists all groups before the modal opens.
        /// </summary>
        private void ShowCondimentGroupsPopup(string sDB)
        {

            string sFilter = string.Empty;

            if (txtInputCondimentGroup.Text != "")
            {
                sFilter = " Where CondimentGroupName like @Input";
            }

            MySqlConnection MySqlCon = new MySqlConnection(ConStr_Rds);
            grdCondimentGroupList.DataSource = null;
            MySqlCon.Open();
            MySqlCommand cmd = new MySqlCommand("Select CondimentGroupID,condimentGroupName from " + sDB + ".CondimentGroup " + sFilter + " ", MySqlCon);
            cmd.Parameters.AddWithValue("@Input", txtInputCondimentGroup.Text.Trim() + "%");
            MySqlDataAdapter da = new MySqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            DataTable dt1 = new DataTable();
            da.Fill(dt1);
            MySqlCon.Close();

            grdCondimentGroupList.DataSource = dt1;
            grdCondimentGroupList.DataBind();

            ScriptManager.RegisterStartupScript((Page)this, this.GetType(), "Pop", "ShowModalCondimentGroupList();", true);
        }
    }
}
