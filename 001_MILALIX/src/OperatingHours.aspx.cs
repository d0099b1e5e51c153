/*
 * Shows and edits a branch's weekly operating hours, where each branch's data lives in its own
 * MySQL schema named by the branch alias. Page_Load chooses a path from the session flags
 * IsSuperAdmin, IsMultiBranch and PortalTypeId. Multi-branch users get a branch dropdown, and
 * ActiveCall restores the branch remembered in usermaster.ActiveValue, loads the page rights and
 * the license's OPERATINGHOURS flag into Session, and redirects to DeniedPage.aspx when either is
 * "N". Web-ordering ini 63, read through an API, picks the layout: "0" shows the per-day grid
 * backed by Operatinghours and "1" shows the two-shift grid backed by Shiftschedule. Changing the
 * dropdown repeats the checks, stores the choice through UPDATEBRANCH and reloads the grid. Each
 * save button writes back only the ticked rows, matched by id and day.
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
using System.Drawing;
using CLS_BL;
using CLS_PL;
using CLS_DL;
using AjaxControlToolkit;
using MySql.Data.MySqlClient;
using Microsoft.Security.Application;

namespace MILALIX
{
    public partial class OperatingHours : System.Web.UI.Page
    {
        BL_SELECT ObjSel = new BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();

        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        /// <summary>
        /// K and S take the affected-row counts returned by ExecuteQuery; K decides whether the
        /// save confirmation is shown.
        /// </summary>
        int K = 0; int L = 0; int S = 0;
        string ConStr = ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// Both timestamps are taken when the page object is built, so they are fixed for the whole
        /// request; Curr_DateOnly ("yyyy-MM-dd") is the date part put in front of every saved time.
        /// </summary>
        string Curr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = DateTime.Now.ToString("yyyy-MM-dd");

        DateTime MonthstartDt;
        DataSet ds = new DataSet();
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();

        DataTable DtSuperAdmin = new DataTable();
        DataTable DtMultiBranch = new DataTable();
        DataTable DtNormalUser = new DataTable();
        DataTable DTProductSale = new System.Data.DataTable();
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
        /// Holds a branch alias that is also used directly as a schema name in queries, e.g.
        /// "select ... from " + ActiveCallvalue + ".branches".
        /// </summary>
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
        string L_MaxUserCnt = string.Empty;
        string L_OperatingHours = string.Empty;
        string Branchidval = string.Empty;
        string BranchFullName = string.Empty;
        string Curr_BranchFullName = string.Empty;
        string Cmb_BranchName = string.Empty;
        string HQ = string.Empty;
        string Cm_id = string.Empty;
        string ISHQ = string.Empty;
        DataSet DS = new DataSet();
        string BranchAlias = string.Empty;

        string Vw_Chk = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {

            // Page identifier passed to every page-rights lookup on this page.
            PID = "48";

            MonthstartDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);


            // Response.Redirect(string) ends the response, so none of the code below runs for a
            // request without a logged-in user.
            if (Session["UserName"] == null)
            {
                Response.Redirect("Login.aspx");
            }

            // This combined super-admin and multi-branch test must come before the plain
            // super-admin test below; otherwise that branch would catch these users first and
            // ActiveCall would never run for them.
            if (Convert.ToBoolean(Session["IsSuperAdmin"]) && Session["PortalTypeId"].ToString() == "" && Convert.ToBoolean(Session["IsMultiBranch"]))
            {

                if (!IsPostBack)
                {
                    LoadBranchName4SuperAdmin();

                    // Reads the branch this user last worked on; ActiveCall runs the same query
                    // again and applies the fallbacks.
                    String QryActiveCallvalue = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
                    ActiveCallvalue = ObjMain.ExecuteScalar(QryActiveCallvalue);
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
                // Runs on every request, postbacks included. On the first load only the dropdown
                // is bound and no grid is loaded until the user picks a branch.
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
            }

            else if (Convert.ToBoolean(Session["IsMultiBranch"]) && Session["PortalTypeId"].ToString() == "")
            {
                if (!IsPostBack)
                {
                    // Non-admin multi-branch users get their own branch list, and on the first
                    // request ActiveCall reselects their remembered branch and loads its grid.
                    LoadBranchName();

                    ActiveCall();
                }
            }

            else if ((Session["PortalTypeId"].ToString() != "" || !Convert.ToBoolean(Session["IsSuperAdmin"])) && !Convert.ToBoolean(Session["IsMultiBranch"]))
            {

                // Single-branch users work only on the schema in Session["Branch_HQ"], so the
                // dropdown is hidden; the save handlers test cmbBranches.Visible to choose that
                // schema.
                cmbBranches.Enabled = false; cmbBranches.Visible = false;


                // Resolves the company id, then its HQ, then the readable branch name shown in the
                // label.
                Cm_id = ObjSel.GETcmid(Session["Cd_Id"].ToString());

                HQ = ObjSel.Get_HQ(Cm_id);

                Curr_BranchFullName = ObjSel.GetBranchFullName(HQ, Session["Branch_HQ"].ToString());

                lblBranchAliasName.ForeColor = System.Drawing.Color.DodgerBlue;
                lblBranchAliasName.Text = "Branch Name" + "&nbsp;" + "-" + "&nbsp;" + Curr_BranchFullName + "&nbsp;" + " ";


                cd_BranchAlias = Session["Branch_HQ"].ToString();
                Datapath = Session["DataPath"].ToString();
                PortalTypeId = Session["PortalTypeId"].ToString();

                // In this path the rights are looked up per user and page only, not per branch.
                // When no row comes back, the Session rights keys keep any values set earlier.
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


                // Expects Session["L_OperatingHours"] to be present already, because this path
                // does not read the license itself; "N" in either flag denies the page.
                if (Session["L_OperatingHours"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {

                    if (!IsPostBack)
                    {
                        // The no-download notice is written only on the first load, not on
                        // postbacks.
                        if (Session["Isdowld_Acess"].ToString() == "N")
                        {
                            Response.Write("<script language='javascript'>alert('No Access To download.')</script>");
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Settles which branch schema to show, loads that branch's rights and license flag into
        /// Session, then loads the grid chosen by ini 63. It needs the dropdown to be bound first,
        /// because it selects an item by its text and reads SelectedItem.Value.
        /// </summary>
        public void ActiveCall()
        {
            String QryActiveCallvalue = "select ActiveValue from portaldb.usermaster  where Userid=" + Session["UserId"].ToString() + " ";
            ActiveCallvalue = ObjMain.ExecuteScalar(QryActiveCallvalue);
            // An empty ActiveValue means no branch has been remembered yet, so the user's first
            // branch is used.
            if (ActiveCallvalue == "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
            }
            // Returns a name only when the remembered alias is the branch with branchID 1 in its
            // own branches table. In that case the first branch is used instead and saved as the
            // new remembered value.
            ISHQ = ObjMain.ExecuteScalar("select BranchName from " + ActiveCallvalue + ".branches where Branchname='" + MySqlHelper.EscapeString(ActiveCallvalue) + "' and branchID=1;");
            if (ISHQ != "")
            {
                ActiveCallvalue = ObjSel.GetFirstBranch8(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Session["CM_ID"].ToString());
                UPDATEBRANCH(ActiveCallvalue);

            }

            // Turns the alias into its full display name and back into the real alias
            // (Cmb_BranchName). The full name must match one of the bound dropdown items, because
            // FindByText returns null when nothing matches.
            cd_BranchAlias = ActiveCallvalue;
            Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), cd_BranchAlias);
            Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);
            cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;

            // Branch rights are read for the branch id found by alias; when that lookup is empty,
            // the id stored in Session["Fistbranch"] is used instead.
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

            // The license is reached through a chain of lookups: the selected branch id and alias
            // give the company cd_id, that gives the portal type from invoicedetails, and the
            // portal type gives the license row.
            String QryRcd_id = "select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + MySqlHelper.EscapeString(ActiveCallvalue) + "';";
            Rcd_id = ObjMain.ExecuteScalar(QryRcd_id);
            String QryRPortalid = "select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";";
            RPortalid = ObjMain.ExecuteScalar(QryRPortalid);



            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
            if (DtLicense.Rows.Count > 0)
            {
                L_OperatingHours = DtLicense.Rows[0]["OPERATINGHOURS"].ToString();
                // Only overwritten when a license row is found; otherwise the value already in
                // Session is the one checked below.
                Session["L_OperatingHours"] = L_OperatingHours;
            }
            if (Session["L_OperatingHours"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
            {
                Response.Redirect("DeniedPage.aspx");
            }
            else
            {
                cd_BranchAlias = cmbBranches.SelectedItem.Text;
                // Ini 63 is read for the real alias. Any value other than "0" or "1", an empty
                // result included, leaves both panels as they are and loads no grid.
                string Genericini = Get_Generic_Webordingini(Cmb_BranchName, "63");
                if (Genericini == "0")
                {
                    Type1.Visible = true; Type2.Visible = false;
                    LoadOperatingHours(ActiveCallvalue);
                }

                else if (Genericini == "1")
                {
                    Type1.Visible = false; Type2.Visible = true;
                    LoadShiftOperativeHours(ActiveCallvalue);
                }

            }
        }



        /// <summary>
        /// Binds the user's branches with the full name as text and the branch id as value, then
        /// puts the placeholder at index 0, which the other handlers treat as "no branch". With no
        /// rows, nothing is bound and no placeholder is added.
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
        /// Same binding as LoadBranchName, but fed from the super-admin branch list.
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
        /// Saves the given alias as the user's remembered branch (usermaster.ActiveValue), which
        /// ActiveCall reads on the next visit. The UserId is read with an as-string cast, so a
        /// value stored in Session as any other type counts as missing and leads to the login
        /// redirect.
        /// </summary>
        public void UPDATEBRANCH(String ActiveCallvalue)
        {
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue=@ActiveValue where Userid=@Userid";

                MySqlParameter[] MyPar = new MySqlParameter[]{
                                                    new MySqlParameter("@ActiveValue",ActiveCallvalue),
                                                    new MySqlParameter("@Userid",Useridvalue)
                                                };
                S = ObjMain.ExecuteQuery(QueryCurr_Select, MyPar);

            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        protected void cmbBranches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Blocks the request thread for one second before the selection is handled.
            System.Threading.Thread.Sleep(1000);
            // The placeholder item sits at index 0, so choosing it leaves this page.
            if (cmbBranches.SelectedIndex == 0)
            {
                Response.Redirect("PromoCode.aspx");
            }
            else
            {
                // Rights for the newly selected branch, looked up by its id, the dropdown item's
                // value.
                DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Encoder.HtmlEncode(cmbBranches.SelectedItem.Value));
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
                ISHQ = ObjMain.ExecuteScalar("select BranchName from branches where Branchname='" + MySqlHelper.EscapeString(ActiveCallvalue) + "' and branchID=1;");
                // When this check returns a name, the first branch is remembered and the license
                // lookup below is skipped. DtLicense then stays as the empty table created with
                // the page, so the OPERATINGHOURS flag already in Session is the one checked.
                if (ISHQ != "")
                {
                    ActiveCallvalue = ObjSel.GetFirstBranch(Session["Branch_HQ"].ToString());
                    UPDATEBRANCH(ActiveCallvalue);
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    // Maps the selected full name back to the real alias, which is both the schema
                    // name and the value saved as the remembered branch.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                    String QryRcd_id = "select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + MySqlHelper.EscapeString(Cmb_BranchName) + "';";
                    Rcd_id = ObjMain.ExecuteScalar(QryRcd_id);
                    String QryRPortalid = "select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";";
                    RPortalid = ObjMain.ExecuteScalar(QryRPortalid);



                    DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

                }

                // Runs on both paths above and saves the current Cmb_BranchName as the remembered
                // branch.
                UPDATEBRANCH(Cmb_BranchName);
                if (DtLicense.Rows.Count > 0)
                {
                    L_OperatingHours = DtLicense.Rows[0]["OPERATINGHOURS"].ToString();
                    Session["L_OperatingHours"] = L_OperatingHours;
                }
                if (Session["L_OperatingHours"].ToString() == "N" || Session["Page_Acess"].ToString() == "N")
                {
                    Response.Redirect("DeniedPage.aspx");
                }
                else
                {
                    // Same ini-63 layout choice as in ActiveCall, here driven by the alias chosen
                    // in the dropdown.
                    string Genericini = Get_Generic_Webordingini(Cmb_BranchName, "63");
                    if (Genericini == "0")
                    {
                        Type1.Visible = true; Type2.Visible = false;
                        LoadOperatingHours(Cmb_BranchName);
                    }

                    else if (Genericini == "1")
                    {
                        Type1.Visible = false; Type2.Visible = true;
                        LoadShiftOperativeHours(Cmb_BranchName);
                    }

                }

            }
        }

        #region Global Data
        /// <summary>
        /// Returns the ini_value for the IniID given, read from the web-ordering API for the DB
        /// given, or "" when the API returns no row. As a side effect it sets BranchAlias, and also
        /// Cmb_BranchName when a non-HQ item is selected, but the API request itself uses only the
        /// DB argument.
        /// </summary>
        private string Get_Generic_Webordingini(string DB, string IniID)
        {
            if (cmbBranches.Visible == true)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                // An item with the text "HQ" maps straight to the session HQ alias; any other item
                // is resolved through GetBranchRealValue.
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
                BranchAlias = Session["Branch_HQ"].ToString();
            }


            CLS_BL.BL_API ObjApi = new CLS_BL.BL_API();      // To Access API Metode in business layer.
            string Inivalue = string.Empty;

            // A bearer token is fetched on every call before the ini request is made.
            string BarerToken = ObjApi.GetBarerToken();
            string Get_WebOrderingIniValue = ObjApi.API_GET_INIWebOrderingIniValue(BarerToken, DB, IniID);
            // The parsed response is wrapped in square brackets so that a single JSON object
            // becomes a one-element array that DataTable deserialization accepts, e.g.
            // {"ini_value":"1"} becomes one row whose ini_value is "1".
            string api_data = "[" + (Newtonsoft.Json.JsonConvert.DeserializeObject(Get_WebOrderingIniValue)).ToString().Trim() + "]";

            DataTable dsOutput = Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(api_data);


            if (dsOutput.Rows.Count == 0)
            {

                // An empty result makes callers match neither "0" nor "1", so no grid is loaded.
                Inivalue = "";
            }
            else
            {
                Inivalue = dsOutput.Rows[0]["ini_value"].ToString();
            }

            return Inivalue;
        }

        #endregion

        #region Select All

        /// <summary>
        /// Saves the ticked rows of the per-day grid into the Operatinghours table of the current
        /// branch schema. The schema is the session HQ alias when the dropdown is hidden, and
        /// otherwise the real alias of the selected item.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {

            if (cmbBranches.Visible != true)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }

            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                BranchAlias = Cmb_BranchName;
            }

            for (int i = 0; i < grdOperatingHours.Rows.Count; i++)
            {
                CheckBox chkSelect = grdOperatingHours.Rows[i].FindControl("chkSelect") as CheckBox;
                // Only rows whose chkSelect box is ticked are written; the other rows are left
                // unchanged in the database.
                if (chkSelect.Checked)
                {
                    Label lblid = grdOperatingHours.Rows[i].FindControl("lblid") as Label;
                    Label lblDays = grdOperatingHours.Rows[i].FindControl("lblDays") as Label;

                    CheckBox chkActive1 = grdOperatingHours.Rows[i].FindControl("ChoiceCheckBox") as CheckBox;
                    CheckBox chkIsSpecialHours = grdOperatingHours.Rows[i].FindControl("ChoiceCheckBox5") as CheckBox;
                    TextBox txtT1_StTm = (TextBox)grdOperatingHours.Rows[i].FindControl("txtT1_StTm");

                    TextBox txtT1_EndTm = (TextBox)grdOperatingHours.Rows[i].FindControl("txtT1_EndTm");
                    TextBox txtSpl_EndTm = (TextBox)grdOperatingHours.Rows[i].FindControl("txtSpl_EndTm");
                    // The grid holds time text only, so today's date is put in front: "09:30"
                    // becomes "yyyy-MM-dd 09:30". An empty box gives just the date and a trailing
                    // space.
                    string T1_StTm = Curr_DateOnly + " " + txtT1_StTm.Text;
                    string T1_EndTm = Curr_DateOnly + " " + txtT1_EndTm.Text;
                    string Spl_EndTm = Curr_DateOnly + " " + txtSpl_EndTm.Text;

                    string Active = string.Empty;
                    string IsSpecialHours = string.Empty;

                    // Checkbox states are stored as "1" or "0".
                    if (chkActive1.Checked == true)
                    {
                        Active = "1";
                    }
                    else if (chkActive1.Checked == false)
                    {
                        Active = "0";

                    }

                    if (chkIsSpecialHours.Checked == true)
                    {
                        IsSpecialHours = "1";
                    }
                    else if (chkIsSpecialHours.Checked == false)
                    {
                        IsSpecialHours = "0";

                    }

                    // The schema name goes in through string.Format because SQL identifiers cannot
                    // be parameters; the row values are passed as MySqlParameters. Each row is
                    // matched on both id and Days.
                    String Qry = "Update  {0}.Operatinghours set StartTm=@T1_StTm, EndTm=@T1_EndTm,Active=@Active,Special_EndTm=@Special_EndTm,IsSpecialHours=@IsSpecialHours  where id=@id AND Days=@Days; ";
                    String ExecQueryNow = string.Format(Qry, BranchAlias);

                    MySqlParameter[] MyPar2 = new MySqlParameter[]{
                                                        new MySqlParameter("@T1_StTm",T1_StTm),
                                                        new MySqlParameter("@T1_EndTm",T1_EndTm),
                                                        new MySqlParameter("@id",lblid.Text),
                                                       new MySqlParameter("@Active",Active),
                                                        new MySqlParameter("@Days",lblDays.Text),
                                        new MySqlParameter("@Special_EndTm",Spl_EndTm),
                                        new MySqlParameter("@IsSpecialHours", IsSpecialHours)

                                                    };
                    K = ObjMain.ExecuteQuery(ExecQueryNow, MyPar2);
                    // The script is registered with the same type and key for every updated row,
                    // and ScriptManager ignores a repeat registration with the same type and key,
                    // so one alert is shown. That alert then reloads the page. When no row was
                    // updated, no message is shown.
                    if (K > 0)
                    {
                        System.Web.UI.Page page = System.Web.HttpContext.Current.Handler as Page;
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Operating Hours Updated Succeessfully.');location.href='OperatingHours.aspx';", true);
                    }

                }

            }


        }


        #endregion

        #region Row Bound

        /// <summary>
        /// Lets only one end-time box be edited per row: when the special-hours box is ticked, the
        /// normal end time is disabled, and otherwise the special end time is disabled. This
        /// applies only when a real branch is selected, meaning the dropdown is not on the
        /// placeholder.
        /// </summary>
        protected void grdOperatingHours_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            string Str = string.Empty;
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                CheckBox chkActive = e.Row.FindControl("ChoiceCheckBox5") as CheckBox;
                TextBox txtT1_EndTm = e.Row.FindControl("txtT1_EndTm") as TextBox;
                TextBox txtSpl_EndTm = e.Row.FindControl("txtSpl_EndTm") as TextBox;

                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);


                    if (chkActive.Checked)
                    {
                        txtT1_EndTm.Enabled = false;

                    }
                    else if (!chkActive.Checked)
                    {

                        txtSpl_EndTm.Enabled = false;
                    }

                }
            }
        }


        #endregion


        #region Common

        /// <summary>
        /// Loads every row of the branch's Operatinghours table into the per-day grid. StatusText
        /// maps Active 0 to "Inactive" and 1 to "Active"; any other value gives NULL. The shared DT
        /// field is overwritten.
        /// </summary>
        public void LoadOperatingHours(string Branchname)
        {
            string str = " select id ,Days,StartTm,EndTm,Active ,Special_EndTm,IsSpecialHours, CASE Active " +
                         " WHEN 0 THEN 'Inactive' " +
                         " WHEN 1 THEN 'Active' " +
                         " end StatusText " +
                         " from {0}.Operatinghours; ";
            String ExecQueryNow = string.Format(str, Branchname);
            DT = ObjMain.GetData_DT(ExecQueryNow);
            grdOperatingHours.DataSource = DT;
            grdOperatingHours.DataBind();

        }
        #endregion



        #region ShiftSchduleLoad


        /// <summary>
        /// Loads the branch's Shiftschedule into the shift grid, then reads ini 64 to choose the
        /// note. "0" means both shifts fall on the same day, and "1" means the second shift may end
        /// on the next morning. Any other value leaves the label unchanged.
        /// </summary>
        public void LoadShiftOperativeHours(string BranchName)
        {
            string str = "SELECT id, Days, Shift1,TriggerTime_S1,TriggerTime_E1,Shift2,TriggerTime_S2,TriggerTime_E2" +
                         " FROM {0}.Shiftschedule; ";
            String ExecQueryNow = string.Format(str, BranchName);
            DT = ObjMain.GetData_DT(ExecQueryNow);
            grdShiftOperativeHours.DataSource = DT;
            grdShiftOperativeHours.DataBind();


            string Genericini = Get_Generic_Webordingini(BranchName, "64");
            if (Genericini == "0")
            {
                lblShiftOperativeHrs.Text = "Note: Operative Shift Hours lies on Same Day Ini Has Set.. Eg 06:00 To 12:00   & 14:00 To 21:30 ( Here Both Shifts Timing lies on same Day)";
            }

            else if (Genericini == "1")
            {

                lblShiftOperativeHrs.Text = "Note: Operative Shift Hours lies on Different Day Ini Has Set..Eg  06:00 To 12:00   & 14:00 To 5:59 (Here 5:59 Refers Next Day Morning)";
            }
        }


        /// <summary>
        /// Saves the ticked rows of the shift grid into the branch's Shiftschedule, choosing the
        /// schema in the same way as btnSave_Click.
        /// </summary>
        protected void btnSave2_Click(object sender, EventArgs e)
        {

            if (cmbBranches.Visible != true)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }

            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                BranchAlias = Cmb_BranchName;
            }


            for (int i = 0; i < grdShiftOperativeHours.Rows.Count; i++)
            {
                CheckBox chkSelect = grdShiftOperativeHours.Rows[i].FindControl("chkSelect") as CheckBox;

                if (chkSelect.Checked)
                {
                    Label lblid = grdShiftOperativeHours.Rows[i].FindControl("lblid") as Label;
                    Label lblDays = grdShiftOperativeHours.Rows[i].FindControl("lblDays") as Label;

                    CheckBox chkShift1Active = grdShiftOperativeHours.Rows[i].FindControl("Shift1CheckBox") as CheckBox;
                    CheckBox chkShift2Active = grdShiftOperativeHours.Rows[i].FindControl("Shift2CheckBox") as CheckBox;
                    TextBox txtTriggerTime_S1 = (TextBox)grdShiftOperativeHours.Rows[i].FindControl("txtTriggerTime_S1");


                    TextBox txtTriggerTime_E1 = (TextBox)grdShiftOperativeHours.Rows[i].FindControl("txtTriggerTime_E1");

                    TextBox txtTriggerTime_S2 = (TextBox)grdShiftOperativeHours.Rows[i].FindControl("txtTriggerTime_S2");
                    TextBox txtTriggerTime_E2 = (TextBox)grdShiftOperativeHours.Rows[i].FindControl("txtTriggerTime_E2");

                    // Each trigger time gets today's date in front, in the same way as the per-day
                    // save, e.g. "14:00" becomes "yyyy-MM-dd 14:00".
                    string StartTm1 = Curr_DateOnly + " " + txtTriggerTime_S1.Text;
                    string EndTm1 = Curr_DateOnly + " " + txtTriggerTime_E1.Text;


                    string StartTm2 = Curr_DateOnly + " " + txtTriggerTime_S2.Text;
                    string EndTm2 = Curr_DateOnly + " " + txtTriggerTime_E2.Text;

                    string Shift1 = string.Empty;
                    string Shift2 = string.Empty;

                    // Each shift's on/off state is stored as "1" or "0".
                    if (chkShift1Active.Checked == true)
                    {
                        Shift1 = "1";
                    }
                    else if (chkShift1Active.Checked == false)
                    {
                        Shift1 = "0";

                    }

                    if (chkShift2Active.Checked == true)
                    {
                        Shift2 = "1";
                    }
                    else if (chkShift2Active.Checked == false)
                    {
                        Shift2 = "0";

                    }

                    String Qry = " Update  {0}.Shiftschedule set Shift1=@Shift1,TriggerTime_S1=@TriggerTime_S1,TriggerTime_E1=@TriggerTime_E1,Shift2=@Shift2 " +
                                 " ,  TriggerTime_S2=@TriggerTime_S2, TriggerTime_E2=@TriggerTime_E2 where id=@id AND Days=@Days; ";
                    String ExecQueryNow = string.Format(Qry, BranchAlias);
                    // MySqlParameters are matched by name, so their order here does not need to
                    // follow the order of the placeholders in the query.
                    MySqlParameter[] MyPar2 = new MySqlParameter[]{
                                                        new MySqlParameter("@Shift1",Shift1),
                                                        new MySqlParameter("@TriggerTime_S1",StartTm1),
                                                        new MySqlParameter("@TriggerTime_E1",EndTm1),
                                                        new MySqlParameter("@Shift2",Shift2),
                                                       new MySqlParameter("@TriggerTime_S2",StartTm2),
                                                        new MySqlParameter("@TriggerTime_E2",EndTm2),
                                                        new MySqlParameter("@Days",lblDays.Text),
                                        new MySqlParameter("@id",lblid.Text)

                                                    };
                    K = ObjMain.ExecuteQuery(ExecQueryNow, MyPar2);
                    // Shows one confirmation alert and reloads the page, as in btnSave_Click.
                    if (K > 0)
                    {
                        System.Web.UI.Page page = System.Web.HttpContext.Current.Handler as Page;
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Operating Shift Hours Updated Succeessfully.');location.href='OperatingHours.aspx';", true);
                    }

                }

            }


        }


        #endregion


        #region Row Bound

        /// <summary>
        /// For each data row, when a real branch is selected, resolves the selected item into
        /// Cmb_BranchName; the row's controls are left unchanged.
        /// </summary>
        protected void grdShiftOperativeHours_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            string Str = string.Empty;
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                CheckBox chkShiftActvie1 = e.Row.FindControl("Shift1CheckBox") as CheckBox;
                CheckBox chkShift2Actvie2 = e.Row.FindControl("Shift2CheckBox") as CheckBox;

                if (cmbBranches.SelectedIndex != 0)
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);

                }
            }
        }
        #endregion
    }
}
