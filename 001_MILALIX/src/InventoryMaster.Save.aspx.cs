/*
 * Saves a new inventory item from the page's form controls into the MySQL schema of the selected
 * branch. SaveInventoryInfo first works out the branch schema name and rejects a barcode that the
 * branch already holds. It then turns text boxes and check boxes into typed values and flags, and
 * inserts the inventory row in one of two column layouts, depending on whether a file id is
 * present. After that it adds a zeroed cost-average row and stores the new id as the running
 * number. Last, it creates the schedule rows and the flag rows, which CreateTimescheduleFlag and
 * CreatePriceFlag insert under that same id and barcode.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CLS_PL;
using CLS_BL;
using CLS_DL;
using MILALIX.App_Code;
using log4net;
using System.Data.SqlClient;
using System.Security.Cryptography;
using MILALIX.App_Code.CLS_PL;
using MySql.Data.MySqlClient;
using System.Web.Security;
using System.Net.Mail;
using System.ComponentModel;

namespace MILALIX
{
    public partial class InventoryMaster : System.Web.UI.Page
    {
        /// <summary>
        /// Every table name is built by putting the branch alias in front of it as the schema, so
        /// the same statements work for each branch's database. Nothing is written when the barcode
        /// already exists. A non-numeric price or level throws before any insert runs, because all
        /// parsing comes first.
        /// </summary>
        public void SaveInventoryInfo()
        {
            // These five are set from their check boxes further down, but none of them is bound to
            // any SQL parameter in this method.
            string sSpicy = string.Empty;
            string sChef = string.Empty;
            string sBeef = string.Empty;
            string sChicken = string.Empty;
            string sPork = string.Empty;

            // Opening and closing the connection straight away makes the method stop with an
            // exception when the server cannot be reached, before any lookup or insert is tried.
            MySqlConnection cnn = new MySqlConnection(ConStr);

            cnn.Open();
            cnn.Close();
            // When the branch list is hidden, the item always goes to the HQ branch stored in
            // session. Session["Branch_HQ"].ToString() throws if that key is missing.
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;

                // Choosing the entry whose text is "HQ" has the same effect as the hidden-list
                // case: the HQ alias from session is used directly.
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    // Any other entry is a display name, so it is resolved to a real schema value
                    // through the HQ alias, the signed-in user id and that name. The result
                    // becomes BranchAlias and is used for every statement below.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
            }
            // Any returned row means this branch already has the barcode. Note that this check
            // uses the untrimmed text box value.
            DTCheckBarcode = ObjSel.CheckBarcode(BranchAlias, txtBarcode.Text);
            if (DTCheckBarcode.Rows.Count != 0)
            {
                // On a duplicate the user sees a browser alert, the form is cleared, and no table
                // is touched.
                System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Item already existing in the system ')", true);
                ClearInvForm();
            }
            else
            {
                // Both calls run before any field is read. The hidden values that are later bound
                // as Flag1 and Flag2 are read only after them.
                MakeTaxSetting();
                Flag2Value2();
                // The new id comes from the branch's running-number lookup. It is held as text, as
                // the int.Parse further down shows, and it is reused for every row this save
                // creates.
                ObjPL.InventoryId = ObjSel.GetMax_RunningNo(BranchAlias);
                ObjPL.Units = this.cmbUnits.SelectedItem.Text;
                // A blank price is stored as 0, and anything else goes through Convert.ToDecimal.
                // For example, "12.50" becomes 12.50m, while "abc" throws FormatException. The
                // same rule applies to all four prices.
                if (txtPrice1.Text == "")
                {
                    ObjPL.Price1 = 0;
                }
                else
                {
                    ObjPL.Price1 = Convert.ToDecimal(this.txtPrice1.Text);
                }
                if (txtPrice2.Text == "")
                {
                    ObjPL.Price2 = 0;
                }
                else
                {
                    ObjPL.Price2 = Convert.ToDecimal(this.txtPrice2.Text);
                }
                if (txtPrice3.Text == "")
                {
                    ObjPL.Price3 = 0;
                }
                else
                {
                    ObjPL.Price3 = Convert.ToDecimal(this.txtPrice3.Text);
                }
                if (txtPrice4.Text == "")
                {
                    ObjPL.Price4 = 0;
                }
                else
                {
                    ObjPL.Price4 = Convert.ToDecimal(this.txtPrice4.Text);
                }
                // The three stock levels follow the same blank-means-zero rule, but they use
                // Convert.ToInt64. So "5" becomes 5, while "5.5" throws instead of being rounded.
                if (txtReorder.Text == "")
                {
                    ObjPL.ReoderLevel = 0;
                }
                else
                {
                    ObjPL.ReoderLevel = Convert.ToInt64(this.txtReorder.Text);
                }

                if (txtSafty.Text == "")
                {
                    ObjPL.SaftyLevel = 0;
                }
                else
                {
                    ObjPL.SaftyLevel = Convert.ToInt64(this.txtSafty.Text);
                }

                if (txtMaximum.Text == "")
                {
                    ObjPL.MaixmumLevel = 0;
                }
                else
                {
                    ObjPL.MaixmumLevel = Convert.ToInt64(this.txtMaximum.Text);
                }

                // When the first entry of a group list is selected, that list item's own Text is
                // overwritten with an empty string. The group column therefore receives "" rather
                // than the entry's caption. Because this changes the control itself, the cleared
                // text stays on that item for the rest of the request.
                if (cmbGroup1.SelectedIndex == 0)
                {
                    cmbGroup1.SelectedItem.Text = "";
                }
                if (cmbGroup2.SelectedIndex == 0)
                {
                    cmbGroup2.SelectedItem.Text = "";
                }
                if (cmbGroup3.SelectedIndex == 0)
                {
                    cmbGroup3.SelectedItem.Text = "";
                }
                if (cmbGroup4.SelectedIndex == 0)
                {
                    cmbGroup4.SelectedItem.Text = "";
                }
                if (cmbGroup5.SelectedIndex == 0)
                {
                    cmbGroup5.SelectedItem.Text = "";
                }

                // Each check box becomes the string "1" when checked and "0" when not. These text
                // values are what the flag columns receive.
                if (chkSpicy.Checked == true)
                {
                    sSpicy = "1";
                }
                else
                {
                    sSpicy = "0";
                }
                if (chkChef.Checked == true)
                {
                    sChef = "1";
                }
                else
                {
                    sChef = "0";
                }
                if (chkBeef.Checked == true)
                {
                    sBeef = "1";
                }
                else
                {
                    sBeef = "0";
                }
                if (chkChicken.Checked == true)
                {
                    sChicken = "1";
                }
                else
                {
                    sChicken = "0";
                }
                if (chkPork.Checked == true)
                {
                    sPork = "1";
                }
                else
                {
                    sPork = "0";
                }
                // sTakeAway, sAvailable, sShowItem, sPromo, sNodiscount and the two
                // product-relation flags are assigned here without being declared, so they are
                // members of the page class. The insert reads them from there.
                if (chkTA.Checked == true)
                {
                    sTakeAway = "1";
                }
                else
                {
                    sTakeAway = "0";
                }
                // The "not available" box feeds the OutofStock column, so a ticked box gives
                // OutofStock = "1".
                if (ChkNotAvailable.Checked == true)
                {
                    sAvailable = "1";
                }
                else
                {
                    sAvailable = "0";
                }
                if (ChkShowItem.Checked == true)
                {
                    sShowItem = "1";
                }
                else
                {
                    sShowItem = "0";
                }

                // Promo can only be "1" when the item is also shown. With ShowItem unticked, Promo
                // is forced to "0" whatever the promo box says.
                if (ChkShowItem.Checked == true)
                {
                    if (chkPromo.Checked == true)
                    {
                        sPromo = "1";
                    }
                    else
                    {
                        sPromo = "0";
                    }
                }
                else
                {
                    sPromo = "0";
                }

                if (ChkNoDiscount.Checked == true)
                {
                    sNodiscount = "1";
                }
                else
                {
                    sNodiscount = "0";
                }
                if (chkMainProductRelation.Checked == true)
                {
                    sProductRelationMain = "1";
                }
                else
                {
                    sProductRelationMain = "0";
                }
                if (chkNotIncludeProductRelation.Checked == true)
                {
                    sProductRelationNotInculde = "1";
                }
                else
                {
                    sProductRelationNotInculde = "0";
                }

                // The price caption chosen by name is turned into its header id in the branch
                // schema, and that id is stored as webpricecaptionid.
                string PriceCaptionID = ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text);
                // A non-empty file id selects the layout that also writes imagepath, taken from
                // hdnurl, and fileid. Note that fileid is taken from the FileID member, not from
                // this hidden field. Otherwise both columns are left out of the insert.
                if (hdnfileid.Value != "")
                {
                    // {0} is replaced by the branch alias below. With alias "abc", the statement
                    // starts "insert into abc.inventory(". Values go in as named parameters, so
                    // the order of the array entries does not need to match the order of the
                    // columns.
                    string Insert = "insert into {0}.inventory(InventoryID,BarCode,InventoryName,Description,CategoryID,Class,Unit,Price,   Price2,Price3,Price4,DateCreated,Group1,Group2,Group3,Group4,Group5,NoPriceShift,Active,Updated,   Notes,BranchUpdated,StockCode,Flag1,Flag2,ReorderLevel,MaxiumLevel,SafetyLevel,webpricecaptionid,imagepath,TakeawayFlag,OutofStock,showitem,Promo,fileid,TAId,productrelationmain,productrelationnotinclude)   values (@InventoryID ,@BarCode, @InventoryName,@Description,@CategoryID,   @Class ,@Unit,@Price,@Price2,@Price3,@Price4,@DateCreated,@Group1,@Group2,   @Group3,@Group4,@Group5,@NoPriceShift,@Active,@Updated,@Notes,@BranchUpdated,@StockCode,@Flag1,@Flag2,@ReorderLevel,   @MaxiumLevel,@SafetyLevel,@webpricecaptionid,@imagepath,@TakeawayFlag,@OutofStock,@showitem,@Promo,@fileid,@TAId,@productrelationmain,@productrelationnotinclude );";
                    // Active always gets the constant -1. Updated and BranchUpdated use the
                    // constructor that takes a name and a type, so no value is assigned to those
                    // two parameters.
                    MySqlParameter[] objParm = new MySqlParameter[] { 
                        new MySqlParameter("@InventoryID",ObjPL.InventoryId),
                        new MySqlParameter("@BarCode",txtBarcode.Text.ToString().Trim()),
                        new MySqlParameter("@InventoryName",txtInventoryName.Text.ToString().Trim()),
                        new MySqlParameter("@Description",txtDescription.Text.ToString().Trim()), 
                        new MySqlParameter("@CategoryID", cmbCategoryName.SelectedValue),
                        new MySqlParameter("@Class", cmbClass.SelectedItem.Value),
                        new MySqlParameter("@Unit",ObjPL.Units), 
                        new MySqlParameter("@Price",ObjPL.Price1), 
                        new MySqlParameter("@Price2",ObjPL.Price2), 
                        new MySqlParameter("@Price3",ObjPL.Price3),
                        new MySqlParameter("@Price4",ObjPL.Price4), 
                        new MySqlParameter("@DateCreated",Curr_DateOnly),
                        new MySqlParameter("@Group1", cmbGroup1.SelectedItem.Text), 
                        new MySqlParameter("@Group2", cmbGroup2.SelectedItem.Text),
                        new MySqlParameter("@Group3", cmbGroup3.SelectedItem.Text),
                        new MySqlParameter("@Group4", cmbGroup4.SelectedItem.Text), 
                        new MySqlParameter("@Group5", cmbGroup5.SelectedItem.Text), 
                        new MySqlParameter("@NoPriceShift", sNodiscount), 
                        new MySqlParameter("@Active", -1), 
                        new MySqlParameter("@Updated",MySqlDbType.Decimal),
                        new MySqlParameter("@Notes",txtNotes.Text),
                        new MySqlParameter("@BranchUpdated",MySqlDbType.Decimal), 
                        new MySqlParameter("@StockCode",txtRStockCode.Text), 
                        new MySqlParameter("@Flag1",hidNewTax.Value), 
                        new MySqlParameter("@Flag2",HideInvenPrinter.Value), 
                        new MySqlParameter("@ReorderLevel", ObjPL.ReoderLevel),
                        new MySqlParameter("@MaxiumLevel", ObjPL.MaixmumLevel),
                        new MySqlParameter("@SafetyLevel", ObjPL.SaftyLevel),
                        new MySqlParameter("@webpricecaptionid",PriceCaptionID),
                        new MySqlParameter("@imagepath",hdnurl.Value),
                        new MySqlParameter("@TakeawayFlag",sTakeAway),
                        new MySqlParameter("@OutofStock",sAvailable),
                        new MySqlParameter("@showitem",sShowItem),
                        new MySqlParameter("@Promo",sPromo),
                        new MySqlParameter("@fileid", FileID),
                        new MySqlParameter("@TAId", cmbTakeAway.SelectedValue),  
                        new MySqlParameter("@productrelationmain", sProductRelationMain),  
                        new MySqlParameter("@productrelationnotinclude", sProductRelationNotInculde)  
                        };
                    string SQL = string.Format(Insert, BranchAlias);
                    // The insert's result is kept in the member K.
                    K = ObjMain.ExecuteQuery(SQL, objParm);
                }
                
                else
                {
                    // The same insert without imagepath and fileid. SafetyLevel and MaxiumLevel
                    // appear in the opposite order here, which is harmless because the parameters
                    // are bound by name.
                    string Insert = "insert into {0}.inventory(InventoryID,BarCode,InventoryName,Description,CategoryID,Class,Unit,Price,  Price2,Price3,Price4,DateCreated,Group1,Group2,Group3,Group4,Group5,NoPriceShift,Active,Updated,  Notes,BranchUpdated,StockCode,Flag1,Flag2,ReorderLevel,SafetyLevel,MaxiumLevel,webpricecaptionid,TakeawayFlag,OutofStock,showitem,Promo,TAId,productrelationmain,productrelationnotinclude)  values   (@InventoryID,@BarCode, @InventoryName,@Description,@CategoryID ,   @Class,@Unit,@Price,@Price2,@Price3,@Price4,@DateCreated,@Group1,@Group2,  @Group3,@Group4,@Group5,@NoPriceShift,@Active,@Updated,@Notes,@BranchUpdated,@StockCode,   @Flag1,@Flag2,@ReorderLevel ,@SafetyLevel,@MaxiumLevel,@webpricecaptionid,@TakeawayFlag,@OutofStock,@showitem,@Promo,@TAId,@productrelationmain,@productrelationnotinclude);";
                    MySqlParameter[] objParm = new MySqlParameter[] { 
                        new MySqlParameter("@InventoryID",ObjPL.InventoryId),
                        new MySqlParameter("@BarCode",txtBarcode.Text.ToString().Trim()),
                        new MySqlParameter("@InventoryName",txtInventoryName.Text.ToString().Trim()),
                        new MySqlParameter("@Description",txtDescription.Text.ToString().Trim()), 
                        new MySqlParameter("@CategoryID", cmbCategoryName.SelectedValue),
                        new MySqlParameter("@Class", cmbClass.SelectedItem.Value),
                        new MySqlParameter("@Unit",ObjPL.Units), 
                        new MySqlParameter("@Price",ObjPL.Price1), 
                        new MySqlParameter("@Price2",ObjPL.Price2), 
                        new MySqlParameter("@Price3",ObjPL.Price3),
                        new MySqlParameter("@Price4",ObjPL.Price4), 
                        new MySqlParameter("@DateCreated",Curr_DateOnly),
                        new MySqlParameter("@Group1", cmbGroup1.SelectedItem.Text), 
                        new MySqlParameter("@Group2", cmbGroup2.SelectedItem.Text),
                        new MySqlParameter("@Group3", cmbGroup3.SelectedItem.Text),
                        new MySqlParameter("@Group4", cmbGroup4.SelectedItem.Text), 
                        new MySqlParameter("@Group5", cmbGroup5.SelectedItem.Text),
                        new MySqlParameter("@NoPriceShift", sNodiscount), 
                        new MySqlParameter("@Active", -1),
                        new MySqlParameter("@Updated",MySqlDbType.Decimal),
                        new MySqlParameter("@Notes",txtNotes.Text),
                        new MySqlParameter("@BranchUpdated",MySqlDbType.Decimal), 
                        new MySqlParameter("@StockCode",txtRStockCode.Text), 
                        new MySqlParameter("@Flag1",hidNewTax.Value),
                        new MySqlParameter("@Flag2",HideInvenPrinter.Value), 
                        new MySqlParameter("@ReorderLevel", ObjPL.ReoderLevel),
                        new MySqlParameter("@MaxiumLevel", ObjPL.MaixmumLevel),
                        new MySqlParameter("@SafetyLevel", ObjPL.SaftyLevel),
                        new MySqlParameter("@webpricecaptionid",PriceCaptionID),
                        new MySqlParameter("@TakeawayFlag",sTakeAway),
                        new MySqlParameter("@OutofStock",sAvailable),
                        new MySqlParameter("@showitem",sShowItem),
                        new MySqlParameter("@Promo",sPromo),
                        new MySqlParameter("@TAId", cmbTakeAway.SelectedValue) ,  
                        new MySqlParameter("@productrelationmain", sProductRelationMain),  
                        new MySqlParameter("@productrelationnotinclude", sProductRelationNotInculde)  
                        };
                    string SQL = string.Format(Insert, BranchAlias);
                    K = ObjMain.ExecuteQuery(SQL, objParm);
                }

                // Every new item also gets a cost-average row under the same InventoryID, with all
                // quantities and amounts starting at zero.
                string InsertICAverage = " INSERT INTO {0}.inventorycostaverage(`InventoryID`, `PQuantity`, `PAmount`, `CutQuantity`, `CutAmount`, `UnitCost`, `RetailQty`, `RetailAmount`)  VALUES (@InventoryID,@PQuantity,@PAmount,@CutQuantity,@CutAmount,@UnitCost,@RetailQty,@RetailAmount); ";
                // The text id is parsed to int for this row. At this point the inventory row has
                // already been inserted.
                ICObj.InventoryID = int.Parse(ObjPL.InventoryId);
                // decimal.Parse("0.0000") gives zero with four decimal places of scale. The same
                // applies to each of the seven amount fields.
                ICObj.PQuantity = decimal.Parse("0.0000");
                ICObj.PAmount = decimal.Parse("0.0000");
                ICObj.CutQuantity = decimal.Parse("0.0000");
                ICObj.CutAmount = decimal.Parse("0.0000");
                ICObj.UnitCost = decimal.Parse("0.0000");
                ICObj.RetailQty = decimal.Parse("0.0000");
                ICObj.RetailAmount = decimal.Parse("0.0000");
                MySqlParameter[] objParmIC = new MySqlParameter[] { 
                        new MySqlParameter("@InventoryID",ICObj.InventoryID),
                        new MySqlParameter("@PQuantity",ICObj.PQuantity),
                        new MySqlParameter("@PAmount",ICObj.PAmount),
                        new MySqlParameter("@CutQuantity",ICObj.CutQuantity),
                        new MySqlParameter("@CutAmount",ICObj.CutAmount),
                        new MySqlParameter("@UnitCost",ICObj.UnitCost), 
                        new MySqlParameter("@RetailQty",ICObj.RetailQty), 
                        new MySqlParameter("@RetailAmount",ICObj.RetailAmount)
                        };
                string SQLIC = string.Format(InsertICAverage, BranchAlias);
                // The result is kept in L, the same member that CreatePriceFlag later overwrites.
                L = ObjMain.ExecuteQuery(SQLIC, objParmIC);

                //Update running number
                string SQLUpdateHQInternal = "update {0}.runningnumber set RunningNo={1}   where ModuleName='Inventory';";
                // The id is put straight into the text, not passed as a parameter. With alias
                // "abc" and id "105", the statement becomes "update abc.runningnumber set
                // RunningNo=105 where ModuleName='Inventory';". This runs through ObjCloudMain
                // rather than ObjMain.
                string FinalSQLUpdateHQInternal = string.Format(SQLUpdateHQInternal, BranchAlias, ObjPL.InventoryId);
                U = ObjCloudMain.ExecuteNonQuery(FinalSQLUpdateHQInternal);

                // All three follow-up rows are keyed by the id just inserted. The two flag rows
                // also carry the barcode text box value, which is not trimmed here.
                CreateTimeschedule(BranchAlias, ObjPL.InventoryId);
                CreateTimescheduleFlag(BranchAlias, ObjPL.InventoryId, txtBarcode.Text);
                CreatePriceFlag(BranchAlias, ObjPL.InventoryId, txtBarcode.Text);
            }
        }
        
        /// <summary>
        /// Adds the schedule-flag row for a new item in schema sdb. Both IsCommonUpdate and
        /// IsNotAvailable start at "0".
        /// </summary>
        public void CreateTimescheduleFlag(string sdb, string Inventoryid, string Barcode)
        {
            // sdb fills {0} as the schema name, while the id and barcode are passed as parameters.
            string CreateSQL = " insert into {0}.timescheduleFlag (Inventoryid,Barcode,IsCommonUpdate,IsNotAvailable) values  (@Inventoryid,@Barcode,@IsCommonUpdate,@IsNotAvailable);";
            string FinalSQL = string.Format(CreateSQL, sdb);
            MySqlParameter[] objParminv = new MySqlParameter[] { 
                        new MySqlParameter("@Inventoryid",Inventoryid),
                        new MySqlParameter("@Barcode",Barcode),
                        new MySqlParameter("@IsCommonUpdate","0"),
                        new MySqlParameter("@IsNotAvailable","0")
                        };
            // The result is stored in the member Q.
            Q = ObjMain.ExecuteQuery(FinalSQL, objParminv);
        }

        /// <summary>
        /// Adds the price-flag row for a new item in schema sdb, with all four price flags starting
        /// at "0" and one flag for each of the four prices saved on the inventory row.
        /// </summary>
        public void CreatePriceFlag(string sdb, string Inventoryid, string Barcode)
        {
            // Uses the same pattern as the schedule flag: the schema name comes through
            // string.Format, and the values go in as named parameters.
            string CreateSQL = " insert into {0}.PriceFlag (Inventoryid,Barcode,Price_Flag,Price2_Flag,Price3_Flag,Price4_Flag) values  (@Inventoryid,@Barcode,@Price_Flag,@Price2_Flag,@Price3_Flag,@Price4_Flag);";
            string FinalSQL = string.Format(CreateSQL, sdb);
            MySqlParameter[] objParminv = new MySqlParameter[] { 
                        new MySqlParameter("@Inventoryid",Inventoryid),
                        new MySqlParameter("@Barcode",Barcode),
                        new MySqlParameter("@Price_Flag","0"),
                        new MySqlParameter("@Price2_Flag","0"),
                        new MySqlParameter("@Price3_Flag","0"),
                        new MySqlParameter("@Price4_Flag","0")
                        };
            // The result goes into L and replaces the value stored there by the cost-average
            // insert.
            L = ObjMain.ExecuteQuery(FinalSQL, objParminv);
        }
    }
}
