/*
 * Code-behind for an inventory master page that reads and edits per-branch item records.
 * LoadDefaultCall first works out the user's page rights and the inventory license and keeps both
 * in Session. It then maps the branch selected in cmbBranches to a database schema name
 * (BranchAlias), tops up price-flag and web-stock rows when needed, fills the lookups and labels,
 * and registers client startup scripts. The selection handlers load one item by barcode into the
 * form, while CreateTimeschedule copies a branch's base schedule onto one item. The methods share
 * the page fields BranchAlias, BranchFullName, Cmb_BranchName and several DataTables, plus Session
 * keys such as Branch_HQ, UserId, Write_Acess and BranchDB.
 */
using CLS_BL;
using System;
using System.Data;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Script.Services;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace MILALIX
{
    public partial class InventoryMaster : System.Web.UI.Page
    {
        #region LoadCall
        /// <summary>
        /// Runs rights, then licensing, then branch loading, in that order, because the branch step
        /// reads the Session flags the first two steps write. The branch chosen in cmbBranches
        /// decides which schema every later query targets.
        /// </summary>
        public void LoadDefaultCall()
        {
            #region Acess Permission
            // The company's default branch id keys both the rights lookup and the license chain
            // below. Session CM_ID is read with ?. here, so a missing value is passed as a null
            // parameter rather than throwing at this point.
            string Defaultbranchid = ObjMain.NewExecuteScalar("select DefaultBranch from portaldb.companymaster where cm_id = @cm_id;",
                new MySql.Data.MySqlClient.MySqlParameter[] { new MySql.Data.MySqlClient.MySqlParameter("@cm_id", Session["CM_ID"]?.ToString()) });

            // When the company has no default branch, DT is not reassigned and the row check below
            // sees whatever DT already holds.
            if (Defaultbranchid != "") { DT = ObjUserBL.GetPageRightsDetailsPIDNew(Session["UserId"].ToString(), PID, Defaultbranchid); }

            // With no rights row, the four Session flags keep any values set on an earlier
            // request.
            if (DT.Rows.Count > 0)
            {

                // The flags are kept as strings; later code only tests them for equality with "N".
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

            #region Licenceing Part
            // The license is found through a chain of lookups: company and default branch give
            // cd_id, cd_id gives portaltypeid, and portaltypeid gives the license row.
            Rcd_id = ObjMain.NewExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=@cd_branchid and cm_id=@cm_id;",
                new MySql.Data.MySqlClient.MySqlParameter[] { new MySql.Data.MySqlClient.MySqlParameter("@cd_branchid", Defaultbranchid),
                                            new MySql.Data.MySqlClient.MySqlParameter("@cm_id", Session["CM_ID"].ToString()) });

            RPortalid = ObjMain.NewExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=@cd_id;",
                new MySql.Data.MySqlClient.MySqlParameter[] { new MySql.Data.MySqlClient.MySqlParameter("@cd_id", Rcd_id) });

            // If portaltypeid is empty, the license row count decides whether Session L_Inventory
            // is refreshed.
            DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);

            if (DtLicense.Rows.Count > 0)
            {
                // The INVENTORY column of the first license row controls the access test below;
                // "N" means not licensed.
                L_Inventory = DtLicense.Rows[0]["INVENTORY"].ToString();

                Session["L_Inventory"] = L_Inventory;
            }
            #endregion

            // True when the inventory license flag is missing or "N", or when page access is "N".
            // For example, L_Inventory "Y" with Page_Acess "Y" goes to the read-access branch
            // further down, while a null L_Inventory lands here. Session Page_Acess is
            // dereferenced directly, so it must have been set.
            if (!(Session["L_Inventory"] != null && Session["L_Inventory"].ToString() != "N") || Session["Page_Acess"].ToString() == "N")
            {
                // In this branch the page loads only when HQ is selected; any other branch is sent
                // to the denied page.
                if (cmbBranches.SelectedItem.Text == "HQ")
                {
                    #region Load Details Only For Read Access User
                    // BranchFullName is taken from the same selected text tested just above, so
                    // the HQ alias from Session Branch_HQ is used here.
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    if (BranchFullName == "HQ") { BranchAlias = Session["Branch_HQ"].ToString(); }
                    else
                    {
                        BranchFullName = ObjMain.NewExecuteScalar("select branchfullname from " + Session["Branch_HQ"]?.ToString() + ".branches where branchid = @branchid",
                            new MySql.Data.MySqlClient.MySqlParameter[] { new MySql.Data.MySqlClient.MySqlParameter("@branchid", Defaultbranchid) });
                        Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                        BranchAlias = Cmb_BranchName;
                    }


                    // IsWebOrderApp is read per branch alias. Only the exact value "Y" triggers
                    // the row-count check below.
                    string IsWebOrderApp = ObjMain.NewExecuteScalar("select IsWebOrderApp from portaldb.companydetails where  cd_branchAlias=@cd_branchAlias;",
                        new MySql.Data.MySqlClient.MySqlParameter[] { new MySql.Data.MySqlClient.MySqlParameter("@cd_branchAlias", BranchAlias) });


                    if (IsWebOrderApp.Equals("Y"))
                    {
                        string Icount = string.Empty;
                        string PIcount = string.Empty;
                        // The schema name is placed into the query text through string.Format. The
                        // table is counted without any parameters.
                        string strquery = "Select count(*) as InventoryRows from {0}.Inventory; ";
                        string strfinalquery = string.Format(strquery, BranchAlias);
                        Icount = ObjMain.ExecuteScalar(strfinalquery);

                        string strPrice = "Select count(*) as PriceflagRows from {0}.priceflag; ";
                        string strPriceFinalquery = string.Format(strPrice, BranchAlias);
                        PIcount = ObjMain.ExecuteScalar(strPriceFinalquery);


                        // The two counts are compared as the strings returned. For example, "120"
                        // against "118" runs both inserts, while equal counts skip them.
                        if (Icount != PIcount)
                        {
                            // Price flags are inserted before web stock for the same alias.
                            INS_PriceFlage(BranchAlias);
                            INS_WebStock(BranchAlias);

                        }

                    }


                    // Each loader gets the resolved alias. LoadTaxLables and LoadPrinterValue take
                    // none; LoadTaxLables resolves the branch itself from cmbBranches.
                    txtEffectiveDt.Text = Curr_DateOnly;
                    LoadGrp1(BranchAlias);
                    LoadGrp2(BranchAlias);
                    LoadGrp3(BranchAlias);
                    LoadGrp4(BranchAlias);
                    LoadGrp5(BranchAlias);
                    LoadCategoryList(BranchAlias);
                    LoadUnits(BranchAlias);
                    LoadTaxLables();
                    LoadPriceCaptionHeader(BranchAlias);
                    LoadTakeawayCharge(BranchAlias);

                    LoadPrinterValue();

                    // The client and store labels show the raw company id and schema name.
                    lblclientname.Text = Session["CM_ID"].ToString();
                    lblstorename.Text = BranchAlias;

                    #endregion

                    // Session BranchFullName keeps the display name for later requests, while
                    // Session BranchDB below keeps the schema name.
                    Session["BranchFullName"] = BranchFullName;
                    lblSelectedBranchCaption1.Text = BranchFullName;
                    lblSelctedBranchCaption2.Text = BranchFullName;

                    // Queues the client-side GetActiveSession5 call under the key "Javascript" for
                    // this page type.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(),
                                                  "Javascript",
                                                  "javascript:GetActiveSession5();", true);

                    // Set before the unit-price script below, which reads it back from Session.
                    Session["BranchDB"] = BranchAlias;

                    // The branch name is HTML-encoded before being placed inside the quoted
                    // localStorage.setItem call that stores 'Initialbranch'.
                    var erccodevalue = Server.HtmlEncode(Cmb_BranchName);
                    var litnc =
                        "localStorage.setItem('Initialbranch', '" + erccodevalue + "');";
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "SetLocalStorage", litnc,
                        true);


                    // The query reads setting id 82 from the branch's weborderinginisetting table.
                    // The script registered next is passed the schema name from Session BranchDB.
                    var querystr = "select inivalue from " + BranchAlias + ".weborderinginisetting where id =82;";
                    var dtrec = ObjMain.ExecuteScalar(querystr);
                    var UnitpriceVal = Session["BranchDB"] != null ? Session["BranchDB"].ToString() : "";
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "Javascript",
                        "Loadunitpricelable('" + UnitpriceVal + "');", true);

                    // This is the add-item state: update and delete stay hidden until an item is
                    // picked, and the item id box is read-only.
                    btnUpdateInv.Visible = false;
                    btnDelete.Visible = false;
                    txtReadInventroyId.Enabled = false;
                    txtReadInventroyId.CssClass = "form-control";

                    //Price Caption
                    lblPrice1.InnerText = "Price 1 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "1") + " )";
                    // Each of the four price slots makes two lookups: caption header id by the
                    // selected caption name, then the caption text for slot "1" to "4". For
                    // example, a caption "Retail" on slot 1 shows "Price 1 ( Retail )" in the
                    // label and "Retail" in the textbox.
                    txtCaptionPrice1.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "1");
                    lblPrice2.InnerText = "Price 2 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "2") + " )";
                    txtCaptionPrice2.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "2");
                    lblPrice3.InnerText = "Price 3 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "3") + " )";
                    txtCaptionPrice3.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "3");
                    lblPrice4.InnerText = "Price 4 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "4") + " )";
                    txtCaptionPrice4.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "4");


                    lblclientname.Text = Session["CM_ID"].ToString();
                    lblstorename.Text = BranchAlias;


                    // Runs last, after the labels and scripts for this alias are set.
                    UPDATEBRANCH(BranchAlias);
                }
                else
                {
                    // Response.Redirect with one argument ends the response, so the unit-price
                    // script after the if/else is not reached on this path.
                    Response.Redirect("DeniedPage.aspx");
                }
            }
            else
            {
                #region Read Access Users
                // This branch runs for licensed users with page access. HQ maps to Session
                // Branch_HQ; any other name is turned into a schema name through
                // GetBranchRealValue.
                BranchFullName = cmbBranches.SelectedItem.Text;
                //HQ
                if (BranchFullName == "HQ") { BranchAlias = Session["Branch_HQ"].ToString(); }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }

                // Users without write access keep the form visible but cannot submit or delete.
                // Write access leaves the buttons as they are.
                if (Session["Write_Acess"].ToString() == "N")
                {
                    btnSubmit.CssClass = "btn btn-primary";
                    btnSubmit.Enabled = false;
                    btnDelete.Enabled = false;
                }
                else
                {
                }



                // Same web-order check as the other branch, run against this path's resolved
                // alias.
                string IsWebOrderApp = ObjMain.NewExecuteScalar("select IsWebOrderApp from portaldb.companydetails where  cd_branchAlias=@cd_branchAlias;",
                    new MySql.Data.MySqlClient.MySqlParameter[] { new MySql.Data.MySqlClient.MySqlParameter("@cd_branchAlias", BranchAlias) });


                if (IsWebOrderApp.Equals("Y"))
                {
                    string Icount = string.Empty;
                    string PIcount = string.Empty;
                    string strquery = "Select count(*) as InventoryRows from {0}.Inventory; ";
                    string strfinalquery = string.Format(strquery, BranchAlias);
                    Icount = ObjMain.ExecuteScalar(strfinalquery);

                    string strPrice = "Select count(*) as PriceflagRows from {0}.priceflag; ";
                    string strPriceFinalquery = string.Format(strPrice, BranchAlias);
                    PIcount = ObjMain.ExecuteScalar(strPriceFinalquery);


                    // String comparison of the two counts, as above. A mismatch inserts price
                    // flags first, then web stock.
                    if (Icount != PIcount)
                    {
                        INS_PriceFlage(BranchAlias);
                        INS_WebStock(BranchAlias);

                    }

                }


                // Same loaders as the other branch, though LoadPriceCaptionHeader runs before
                // LoadTaxLables here. The price labels further down read cmbPriceTypeCaption after
                // it is filled.
                txtEffectiveDt.Text = Curr_DateOnly;
                LoadGrp1(BranchAlias);
                LoadGrp2(BranchAlias);
                LoadGrp3(BranchAlias);
                LoadGrp4(BranchAlias);
                LoadGrp5(BranchAlias);
                LoadCategoryList(BranchAlias);
                LoadUnits(BranchAlias);
                LoadPriceCaptionHeader(BranchAlias);
                LoadTaxLables();
                LoadPrinterValue();
                LoadTakeawayCharge(BranchAlias);

                lblclientname.Text = Session["CM_ID"].ToString();
                lblstorename.Text = BranchAlias;


                #endregion
                // BranchFullName is re-read from the combo because the non-HQ path above leaves it
                // as the display text; the schema name is held only in BranchAlias.
                BranchFullName = cmbBranches.SelectedItem.Text;
                Session["BranchFullName"] = BranchFullName;
                lblSelectedBranchCaption1.Text = BranchFullName;
                lblSelctedBranchCaption2.Text = BranchFullName;

                this.Page.ClientScript.RegisterStartupScript(this.GetType(),
                                              "Javascript",
                                              "javascript:GetActiveSession5();", true);

                // Stores the schema name for later requests and for the unit-price script below.
                Session["BranchDB"] = BranchAlias;

                var erccodevalue = Server.HtmlEncode(Cmb_BranchName);
                var litnc =
                    "localStorage.setItem('Initialbranch', '" + erccodevalue + "');";
                ScriptManager.RegisterStartupScript(this, this.GetType(), "SetLocalStorage", litnc,
                    true);


                // Reads setting id 82 as in the other branch. The script is given Session
                // BranchDB, which was set just above.
                var querystr = "select inivalue from " + BranchAlias + ".weborderinginisetting where id =82;";
                var dtrec = ObjMain.ExecuteScalar(querystr);
                var UnitpriceVal = Session["BranchDB"] != null ? Session["BranchDB"].ToString() : "";
                ScriptManager.RegisterStartupScript(this, this.GetType(), "Javascript",
                    "Loadunitpricelable('" + UnitpriceVal + "');", true);


                // Starts in add mode: update and delete are hidden until a grid row or a stored
                // barcode loads an item.
                btnUpdateInv.Visible = false;
                btnDelete.Visible = false;

                //Price caption
                txtReadInventroyId.Enabled = false;
                txtReadInventroyId.CssClass = "form-control";
                // Fills the four price captions from the selected caption header, two lookups per
                // slot, as in the other branch.
                lblPrice1.InnerText = "Price 1 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "1") + " )";
                txtCaptionPrice1.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "1");
                lblPrice2.InnerText = "Price 2 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "2") + " )";
                txtCaptionPrice2.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "2");
                lblPrice3.InnerText = "Price 3 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "3") + " )";
                txtCaptionPrice3.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "3");
                lblPrice4.InnerText = "Price 4 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "4") + " )";
                txtCaptionPrice4.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "4");

                // Runs after the form and scripts are prepared for the alias.
                UPDATEBRANCH(BranchAlias);
            }

            // Reached by both access paths, but not after the redirect. BranchAlias is null only
            // if neither path assigned it, in which case an empty string is passed.
            var url = BranchAlias != null ? BranchAlias.ToString() : "";
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Javascript",
                    "Loadunitpricelable('" + url + "');", true);
            
        }
        #endregion


        /// <summary>
        /// For each inventory row matching inventoryid, walks every row of the branch's
        /// Baseschedule table and writes one timeschedule row per day. An existing day row has only
        /// its T1 window updated; a missing day gets a new row with all three windows and
        /// visibility "1". No matching item rows means nothing is written.
        /// </summary>
        public void CreateTimeschedule(string BranchAlias, string inventoryid)
        {
            string Inventoryid = string.Empty;
            string Barcode = string.Empty;
            // The schema is placed into the text while the item id goes in as a parameter. The
            // BarCode column read below is taken from this result.
            string TimeScheduleQuery = "select Inventoryid,Barcode from {0}.inventory where  Inventoryid=@Inventoryid; ";
            string TimeScheduleSQry = string.Format(TimeScheduleQuery, BranchAlias);

            MySql.Data.MySqlClient.MySqlParameter[] lvQrInv = new MySql.Data.MySqlClient.MySqlParameter[] { new MySql.Data.MySqlClient.MySqlParameter("@Inventoryid", inventoryid)
            };
            // DtRead and DtTimeRead are page fields, so these loops overwrite whatever they held
            // before.
            DtRead = ObjMain.NewGetData_DT(TimeScheduleSQry, lvQrInv);
            for (int j = 0; j < DtRead.Rows.Count; j++)
            {
                DataRow row = DtRead.Rows[j];
                Inventoryid = row["Inventoryid"].ToString();
                Barcode = row["BarCode"].ToString();
                // Baseschedule is read again for every matching item row.
                string BaseScheduleselect = "select * from  {0}.Baseschedule;";

                string BaseScheduleSelectQuery = string.Format(BaseScheduleselect, BranchAlias);


                // This read goes through ObjCloudMain, while the other queries in this method use
                // ObjMain.
                DtTimeRead = ObjCloudMain.GetData_DT(BaseScheduleSelectQuery);
                for (int i = 0; i < DtTimeRead.Rows.Count; i++)
                {

                    DataRow rowsch = DtTimeRead.Rows[i];

                    // Days is the key that pairs a base-schedule row with the item's timeschedule
                    // row.
                    string DayName = rowsch["Days"].ToString();
                    string T1_StTm = rowsch["T1_StTm"].ToString();
                    // T1 start and end are parsed before the exists check, so an unparseable T1
                    // value throws here and nothing is written for that day. The T2 and T3 values
                    // are passed on as strings.
                    DateTime T1_StTime = Convert.ToDateTime(T1_StTm);
                    string T1_EndTm = rowsch["T1_EndTm"].ToString();
                    DateTime T1_EndTime = Convert.ToDateTime(T1_EndTm);
                    string T2_StTm = rowsch["T2_StTm"].ToString();
                    string T2_EndTm = rowsch["T2_EndTm"].ToString();
                    string T3_StTm = rowsch["T3_StTm"].ToString();
                    string T3_EndTm = rowsch["T3_EndTm"].ToString();



                    // The scalar result is the stored barcode. A non-empty result is taken to mean
                    // the day row already exists.
                    string strqueryselect = "select Barcode from   {0}.timeschedule  where Days=@DayName and Inventoryid=@Inventoryid ; ";

                    string strselectfinalquery = string.Format(strqueryselect, BranchAlias);


                    MySql.Data.MySqlClient.MySqlParameter[] lvQrupdate = new MySql.Data.MySqlClient.MySqlParameter[] { new MySql.Data.MySqlClient.MySqlParameter("@DayName", DayName),
                                            new MySql.Data.MySqlClient.MySqlParameter("@Inventoryid", Inventoryid) };

                    string GetScalarqry = ObjMain.NewExecuteScalar(strselectfinalquery, lvQrupdate);
                    // An empty scalar, meaning no row or an empty barcode, sends this day to the
                    // insert branch.
                    if (GetScalarqry != "")
                    {
                        // The update touches only T1_StTm and T1_EndTm and passes the original
                        // strings. The T2 and T3 windows and visibility keep their stored values.
                        string strquery = "Update {0}.timeschedule  set  T1_StTm=@T1_StTm ,T1_EndTm=@T1_EndTm   where Days=@DayName " +
                        " and Inventoryid=@Inventoryid ; ";
                        string strfinalquery = string.Format(strquery, BranchAlias);
                        MySql.Data.MySqlClient.MySqlParameter[] lvQury = new MySql.Data.MySqlClient.MySqlParameter[] { new MySql.Data.MySqlClient.MySqlParameter("@T1_StTm", T1_StTm),
                                            new MySql.Data.MySqlClient.MySqlParameter("@T1_EndTm",T1_EndTm),new MySql.Data.MySqlClient.MySqlParameter("@DayName",DayName),
                                            new MySql.Data.MySqlClient.MySqlParameter("@Inventoryid", Inventoryid)
                                        };
                        Z = ObjMain.ExecuteQuery(strfinalquery, lvQury);
                    }
                    else
                    {

                        // New rows get the item's barcode, visibility "1" and all three windows;
                        // the T1 values here are the parsed DateTime objects.
                        string strquery = "insert into {0}.timeschedule (Days,Days_Visibility,T1_StTm,T1_EndTm,T2_StTm,T2_EndTm,T3_StTm,T3_EndTm,Inventoryid,Barcode) " +
                        " values( @DayName ,@Days_Visibility, "
                      + " @T1_StTm ,@T1_EndTm ,@T2_StTm,@T2_EndTm ,@T3_StTm ,@T3_EndTm ,@Inventoryid ,@Barcode "
                      + " ); ";
                        string strfinalquery = string.Format(strquery, BranchAlias);
                        MySql.Data.MySqlClient.MySqlParameter[] lvQury = new MySql.Data.MySqlClient.MySqlParameter[] { new MySql.Data.MySqlClient.MySqlParameter("@DayName", DayName),new MySql.Data.MySqlClient.MySqlParameter("@Days_Visibility", "1"),
                                            new MySql.Data.MySqlClient.MySqlParameter("@T1_StTm", T1_StTime), new MySql.Data.MySqlClient.MySqlParameter("@T1_EndTm",T1_EndTime),
                                            new MySql.Data.MySqlClient.MySqlParameter("@T2_StTm", T2_StTm),new MySql.Data.MySqlClient.MySqlParameter("@T2_EndTm",T2_EndTm),
                                               new MySql.Data.MySqlClient.MySqlParameter("@T3_StTm", T3_StTm), new MySql.Data.MySqlClient.MySqlParameter("@T3_EndTm",T3_EndTm),
                                            new MySql.Data.MySqlClient.MySqlParameter("@Inventoryid", Inventoryid) , new MySql.Data.MySqlClient.MySqlParameter("@Barcode", Barcode)

                                        };



                        // Z keeps the result of the last write only; it is overwritten for each
                        // day.
                        Z = ObjMain.ExecuteQuery(strfinalquery, lvQury);
                    }

                }
            }

        }



        #region GenericTax
        /// <summary>
        /// Builds an eight-character 0/1 string in hidNewTax from the six tax checkboxes. Position
        /// 0 is 1 if any box is checked, position 1 is always 0, and positions 2 to 7 follow
        /// chkTaxRate6, chkTaxRate5, chkTax4, chkTax3, chkTax2 and chkTax1. For example, with
        /// chkTaxRate5 and chkTax1 checked the result is "10010001".
        /// </summary>
        public void MakeTaxSetting()
        {


            // Each slot is assigned below, so the array has no null entries when it is joined.
            string[] TAx = new string[8];


            // This summary flag is 1 when at least one of the six boxes is checked.
            if (chkTaxRate6.Checked == true || chkTaxRate5.Checked == true || chkTax4.Checked == true
                || chkTax3.Checked == true || chkTax2.Checked == true || chkTax1.Checked == true)
            {
                TAx[0] = "1";
            }
            else
            {
                TAx[0] = "0";
            }




            // The second position is fixed at "0" whatever the checkboxes say.
            TAx[1] = "0";
            if (chkTaxRate6.Checked == true)
            {
                TAx[2] = "1";
            }
            else
            {
                TAx[2] = "0";
            }

            if (chkTaxRate5.Checked == true)
            {
                TAx[3] = "1";
            }
            else
            {
                TAx[3] = "0";
            }

            if (chkTax4.Checked == true)
            {
                TAx[4] = "1";
            }
            else
            {
                TAx[4] = "0";
            }

            if (chkTax3.Checked == true)
            {
                TAx[5] = "1";
            }
            else
            {
                TAx[5] = "0";
            }

            if (chkTax2.Checked == true)
            {
                TAx[6] = "1";
            }
            else
            {
                TAx[6] = "0";
            }

            if (chkTax1.Checked == true)
            {
                TAx[7] = "1";
            }
            else
            {
                TAx[7] = "0";
            }


            // The digits are joined in index order with no separator, so the string is always
            // eight characters long.
            StringBuilder builder = new StringBuilder();
            foreach (var item in TAx)
            {
                builder.Append(item);
            }
            string newValue = Convert.ToString(builder);
            hidNewTax.Value = newValue;
        }

        /// <summary>
        /// Produces the same eight-character string as MakeTaxSetting from the same checkboxes and
        /// writes it to the same hidden field. Nothing in this method differs from the add case.
        /// </summary>
        public void UPT_MakeTaxSetting()
        {
            string[] TAx = new string[8];


            if (chkTaxRate6.Checked == true || chkTaxRate5.Checked == true || chkTax4.Checked == true
                || chkTax3.Checked == true || chkTax2.Checked == true || chkTax1.Checked == true)
            {
                TAx[0] = "1";
            }
            else
            {
                TAx[0] = "0";
            }

            TAx[1] = "0";


            if (chkTaxRate6.Checked == true)
            {
                TAx[2] = "1";
            }
            else
            {
                TAx[2] = "0";
            }

            if (chkTaxRate5.Checked == true)
            {
                TAx[3] = "1";
            }
            else
            {
                TAx[3] = "0";
            }

            if (chkTax4.Checked == true)
            {
                TAx[4] = "1";
            }
            else
            {
                TAx[4] = "0";
            }

            if (chkTax3.Checked == true)
            {
                TAx[5] = "1";
            }
            else
            {
                TAx[5] = "0";
            }

            if (chkTax2.Checked == true)
            {
                TAx[6] = "1";
            }
            else
            {
                TAx[6] = "0";
            }

            if (chkTax1.Checked == true)
            {
                TAx[7] = "1";
            }
            else
            {
                TAx[7] = "0";
            }


            StringBuilder builder = new StringBuilder();
            foreach (var item in TAx)
            {
                builder.Append(item);
            }
            string newValue = Convert.ToString(builder);
            hidNewTax.Value = newValue;
        }

        /// <summary>
        /// Returns the TaxName for one tax id in the branch currently selected in cmbBranches,
        /// resolving the branch alias on every call. Resolving the alias also overwrites the shared
        /// BranchFullName, BranchAlias and Cmb_BranchName fields. If no tax row matches, the label
        /// gets the string returned by NewExecuteScalar for no result, which the code elsewhere
        /// tests against "".
        /// </summary>
        public string GenericTax(int taxid)
        {
            string tax = string.Empty;
            BranchFullName = cmbBranches.SelectedItem.Text;
            if (BranchFullName == "HQ") { BranchAlias = Session["Branch_HQ"].ToString(); }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
            // The tax id is passed as a parameter, while the schema name is formatted into the
            // text.
            string taxquery = "Select TaxName  from   {0}.tax  where Taxid=@Taxid ;";
            string taxfinalquery = string.Format(taxquery, BranchAlias);

            MySql.Data.MySqlClient.MySqlParameter[] lvQrydespatch = new MySql.Data.MySqlClient.MySqlParameter[] { new MySql.Data.MySqlClient.MySqlParameter("@Taxid", taxid)
            };

            tax = ObjMain.NewExecuteScalar(taxfinalquery, lvQrydespatch);

            return tax;
        }

        /// <summary>
        /// Labels are filled from tax id 6 down to 1, matching checkboxes chkTaxRate6 through
        /// chkTax1. Each call resolves the branch again, so a non-HQ branch triggers six
        /// GetBranchRealValue lookups.
        /// </summary>
        public void LoadTaxLables()
        {
            lblATax6.Text = GenericTax(6);
            lblATax5.Text = GenericTax(5);
            lblATax4.Text = GenericTax(4);
            lblATax3.Text = GenericTax(3);
            lblATax2.Text = GenericTax(2);
            lblATax1.Text = GenericTax(1);
        }
        #endregion


        #region SelectedIndexChanged

        /// <summary>
        /// Handles a row picked in grdInventoryView. It reads the barcode from the row, resolves
        /// the branch schema, loads that item into the form and switches the buttons to edit mode.
        /// The form is cleared with an alert when the barcode no longer matches an item.
        /// </summary>
        protected void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Substring on the last character throws for an empty barcode label.
            string BARCODE = (grdInventoryView.SelectedRow.FindControl("lblBarCode") as Label).Text;
            string lastChar = BARCODE.Substring(BARCODE.Length - 1);
            // A barcode ending in "0" keeps a trailing space in the textbox and in Session
            // LastBarcode. For example, "12340" becomes "12340 ", while "12345 " is trimmed to
            // "12345". The lookup below trims again, so the search itself uses no trailing space.
            if (lastChar.Equals("0"))
            {
                txtBarcode.Text = BARCODE + " ";
            }
            else
            {
                txtBarcode.Text = BARCODE.ToString().Trim();
            }

            Session["LastBarcode"] = txtBarcode.Text.ToString();
            TxtMBarcode.Text = txtBarcode.Text;
            // When the branch combo is hidden, the HQ schema is always used.
            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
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

            lblImageError.Text = "";
            // The item is looked up by the trimmed barcode in the resolved schema; the result
            // table feeds ShowInventory.
            DTInvInfo = ObjSel.GetInvInfo(BranchAlias, txtBarcode.Text.ToString().Trim());
            if (DTInvInfo.Rows.Count == 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Item not found, please enter valid Barcode ')", true);
                ClearInvForm();
            }
            else
            {
                // Without write access, update and delete are disabled only when a non-HQ branch
                // is selected; with HQ selected they stay enabled.
                if (Session["Write_Acess"].ToString() == "N")
                {
                    if (cmbBranches.SelectedItem.Text == "HQ")
                    {

                    }
                    else
                    {
                        btnUpdateInv.Enabled = false;
                        btnDelete.Enabled = false;
                        btnUpdateInv.CssClass = "btn btn-primary";
                    }

                }

                txtEffectiveDt.Text = Curr_DateOnly;
                // Fills the form from the item data just loaded. The slave list is then loaded
                // with TxtMBarcode, which may carry the trailing space.
                ShowInventory();
                btnSubmit.Visible = false;
                btnUpdateInv.Visible = true;
                btnDelete.Visible = true;
                ShowSlaveListUnderMaster(BranchAlias, TxtMBarcode.Text);
                // These class changes make the Basic tab active and hide the Misc tab.
                aMisc.Attributes.Add("class", "nav-link");
                Misc.Attributes.Add("class", "tab-pane fade");
                aBasic.Attributes.Add("class", "nav-link active border-left-0");
                home.Attributes.Add("class", "tab-pane fade show active");

                //Price Caption
                lblPrice1.InnerText = "Price 1 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "1") + " )";
                txtCaptionPrice1.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "1");
                lblPrice2.InnerText = "Price 2 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "2") + " )";
                txtCaptionPrice2.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "2");
                lblPrice3.InnerText = "Price 3 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "3") + " )";
                txtCaptionPrice3.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "3");
                lblPrice4.InnerText = "Price 4 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "4") + " )";
                txtCaptionPrice4.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "4");

            }

        }

        #endregion

        /// <summary>
        /// Reloads the item whose barcode is stored in Session LastValue, for example after a
        /// return to the page. The three action buttons are given an onclick of "return false;", so
        /// clicking them in the browser does not post back. Session LastValue must be set and
        /// non-empty, or the barcode handling below throws.
        /// </summary>
        public void LoadDetailsOnSession()
        {
            btnUpdateInv.Attributes.Add("onclick", "return false;");
            btnSubmit.Attributes.Add("onclick", "return false;");
            btnDelete.Attributes.Add("onclick", "return false;");

            // Uses the same trailing-zero rule as the grid handler: a value ending in "0" keeps an
            // appended space in the textbox.
            string BARCODE = Session["LastValue"].ToString();
            string lastChar = BARCODE.Substring(BARCODE.Length - 1);
            if (lastChar.Equals("0"))
            {
                txtBarcode.Text = BARCODE + " ";
            }
            else
            {
                txtBarcode.Text = BARCODE.ToString().Trim();
            }
            TxtMBarcode.Text = txtBarcode.Text;
            // A hidden combo means the HQ schema; otherwise the user's ActiveValue from usermaster
            // becomes the schema.
            if (!cmbBranches.Visible)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                string ActiveCallQuery = "select ActiveValue from portaldb.usermaster  where Userid=@Userid ";


                ActiveCallvalue = ObjMain.NewExecuteScalar(ActiveCallQuery,
                    new MySql.Data.MySqlClient.MySqlParameter[] { new MySql.Data.MySqlClient.MySqlParameter("@Userid", Session["UserId"].ToString()) });
                //HQ
                if (BranchFullName == "HQ") { BranchAlias = Session["Branch_HQ"].ToString(); }
                else
                {
                    // BranchFullName is not set in this method, so this HQ test sees the field's
                    // current value. On the non-HQ path the stored ActiveValue is the schema name,
                    // and it is mapped back to a display name.
                    BranchAlias = ActiveCallvalue;
                    Curr_BranchFullName = ObjUserBL.GetBranchCurr_BranchVal(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchAlias);
                    // Cmb_BranchName is refreshed from the display name, but BranchAlias stays the
                    // ActiveValue read above.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), Curr_BranchFullName);

                    // FindByText returns null when no combo item has that text, so the Selected
                    // assignment would then throw.
                    cmbBranches.Items.FindByText(Curr_BranchFullName).Selected = true;
                }

            }

            lblImageError.Text = "";
            // From here on the flow matches the grid handler, except that ShowInventoryNew fills
            // the form and the delete button is left alone.
            DTInvInfo = ObjSel.GetInvInfo(BranchAlias, txtBarcode.Text.ToString().Trim());
            if (DTInvInfo.Rows.Count == 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Item not found, please enter valid Barcode ')", true);
                ClearInvForm();
            }
            else
            {
                // Without write access and with a non-HQ branch selected, only update is disabled
                // here.
                if (Session["Write_Acess"].ToString() == "N")
                {
                    if (cmbBranches.SelectedItem.Text == "HQ")
                    {

                    }
                    else
                    {
                        btnUpdateInv.Enabled = false;
                        btnUpdateInv.CssClass = "btn btn-primary";
                    }

                }

                txtEffectiveDt.Text = Curr_DateOnly;
                ShowInventoryNew();
                btnSubmit.Visible = false;
                btnUpdateInv.Visible = true;
                // The slave list is keyed by the master barcode text, which may include the
                // trailing space added above.
                ShowSlaveListUnderMaster(BranchAlias, TxtMBarcode.Text);
                aMisc.Attributes.Add("class", "nav-link");
                Misc.Attributes.Add("class", "tab-pane fade");
                aBasic.Attributes.Add("class", "nav-link active border-left-0");
                home.Attributes.Add("class", "tab-pane fade show active");

                //Price Caption
                lblPrice1.InnerText = "Price 1 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "1") + " )";
                txtCaptionPrice1.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "1");
                lblPrice2.InnerText = "Price 2 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "2") + " )";
                txtCaptionPrice2.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "2");
                lblPrice3.InnerText = "Price 3 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "3") + " )";
                txtCaptionPrice3.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "3");
                lblPrice4.InnerText = "Price 4 ( " + ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "4") + " )";
                txtCaptionPrice4.Text = ObjSel.GetPriceCaptionName(BranchAlias, ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text), "4");

            }

        }

    }
}
