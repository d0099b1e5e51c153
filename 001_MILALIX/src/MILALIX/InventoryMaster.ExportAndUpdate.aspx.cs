/*
 * Exports inventory data for a chosen branch database schema and saves edits to a single inventory
 * record back to that schema. Each handler first works out the schema name in the page field
 * BranchAlias, taking it from Session["Branch_HQ"] or, when the branch dropdown is visible and not
 * set to "HQ", from ObjUserBL.GetBranchRealValue. That name is then put into the SQL text through
 * string.Format's {0}. The export handlers check Session["Isdowld_Acess"], load rows with
 * ObjMain.GetData_DT, and write either CSV (through CsvHelper) or an HTML table with an .xls name
 * straight into the Response, then end the request. For saving, btnUpdateInv_Click validates the
 * form and calls UpdateInventoryInfo, which collects control values into ObjPL and page fields,
 * runs one parameterized UPDATE on Inventory, and then calls UpdatePriceFlag to write the four
 * price checkboxes to PriceFlag.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;
using MySql.Data.MySqlClient;

namespace MILALIX
{
    public partial class InventoryMaster : System.Web.UI.Page
    {
        /// <summary>
        /// Builds a CSV of the branch's inventory master and sends it as a download. The handler
        /// first resolves BranchAlias, then picks an export path by the session download value.
        /// When the dropdown is hidden, BranchFullName is not assigned here, so the access test and
        /// the file name use whatever value that field already holds on the page.
        /// </summary>
        protected void lnkExcel_Click(object sender, EventArgs e)
        {
            // A hidden dropdown means no branch choice is offered, so the user's own session HQ
            // schema is used.
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString();

            }
            else
            {
                // The branch is matched by the dropdown's display text against the literal "HQ",
                // not by its value.
                BranchFullName = cmbBranches.SelectedItem.Text;
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();

                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    // Maps the displayed branch name to the real schema name, using the HQ value
                    // and the user id from the session. The result is used directly as the schema
                    // prefix in the query.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }

            }

            // Session values are stored as objects, so ToString throws a NullReferenceException if
            // "Isdowld_Acess" was never set in this session.
            if (Session["Isdowld_Acess"].ToString() == "N")
            {
                // With the value "N", only an HQ selection is exported. Any other branch gets the
                // alert in the else branch below.
                if (BranchFullName == "HQ")
                {
                    // Inner joins drop items that have no category row or no cost-average row.
                    // GROUP BY inventoryid gives one line per item. OnHand is summed over the
                    // joined rows, while Stock is the raw onhand column. Example: two joined rows
                    // with (pquantity 10, cut 2, retail 1) and (5, 0, 0) give OnHand = 7 + 5 = 12.
                    string query = "select I.Barcode , I.InventoryName, I.Description ,C.Description as CategoryName,I.Price,I.Price2,I.Price3,I.Price4,I.onhand as Stock,ic.Unitcost,i.NoPriceShift,I.Group1,I.Group2,I.Group3,I.Group4,I.Group5,I.StockCode,I.Unit,I.Notes,I.Imagepath,sum(pquantity-(CutQuantity+RetailQty))as OnHand   from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid group by i.inventoryid ;";
                    // Every {0} in the query becomes the same schema name, so all three tables
                    // come from one branch.
                    string Str1 = string.Format(query, BranchAlias);
                    System.Data.DataTable table = new System.Data.DataTable();
                    table = ObjMain.GetData_DT(Str1);

                    // The CSV is built fully in memory and sent in one write. The innermost using
                    // also disposes the DataTable when the block ends.
                    using (var stream = new MemoryStream())
                    using (var writer = new StreamWriter(stream, Encoding.GetEncoding("utf-8")))
                    using (var csv = new CsvHelper.CsvWriter(writer, CultureInfo.InvariantCulture, false))
                    using (DataTable dataTable = table)
                    {
                        // The header row takes the column names in table order, which matches the
                        // field order written for each row below.
                        foreach (DataColumn column in dataTable.Columns)
                        {
                            csv.WriteField(column.ColumnName);
                        }

                        // NextRecord ends the current line. Without it, the first data fields
                        // would run on into the header line.
                        csv.NextRecord();

                        foreach (DataRow row in dataTable.Rows)
                        {
                            for (var i = 0; i < dataTable.Columns.Count; i++)
                            {
                                // Each field is written as an object and formatted with the
                                // invariant culture, so decimals such as prices use '.' whatever
                                // the server's locale.
                                csv.WriteField(row[i]);
                            }
                            csv.NextRecord();
                        }
                        // Pushes the text held in the StreamWriter into the MemoryStream before
                        // its bytes are copied out.
                        writer.Flush();
                        // ToArray copies the whole buffer no matter where the position is, so the
                        // byte array holds everything written.
                        stream.Seek(0, SeekOrigin.Begin);
                        byte[] data = stream.ToArray();
                        // Clears any page output already buffered, so the download contains only
                        // the CSV bytes.
                        Response.Clear();
                        Response.ContentType = "text/csv";
                        // The download name comes from the dropdown display text, e.g.
                        // "HQ_InventoryMaster.csv".
                        Response.AddHeader("content-disposition", "attachment; filename=" + BranchFullName + "_InventoryMaster.csv");
                        Response.BinaryWrite(data);
                        // Ends the request here so the page's normal HTML is not rendered after
                        // the file.
                        Response.End();
                        stream.Flush();
                        stream.Close();
                    }
                }
                else
                {
                    // Users with the "N" value who pick a non-HQ branch get a browser alert and no
                    // file.
                    string message = "No Access To download";
                    // All handlers here use the same script key "err_msg". A second registration
                    // with that key and type in one request is ignored.
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert('" + message + "');", true);
                }
            }

            else
            {
                MySqlConnection conn = new MySqlConnection(ConStr_Rds);
                conn.Open();
                conn.Close();
                // Any download value other than "N" may export any branch. The hidden-dropdown
                // case uses the session HQ schema resolved at the start.
                if (cmbBranches.Visible == false)
                {

                    // The inventory table's schema is joined into the text directly, and the other
                    // two tables get it through {0}. Both resolve to BranchAlias, so the SQL
                    // matches the other paths.
                    string query = "select I.Barcode, I.InventoryName, I.Description ,C.Description as CategoryName,I.Price,I.Price2,I.Price3,I.Price4,I.onhand as Stock,ic.Unitcost,i.NoPriceShift,I.Group1,I.Group2,I.Group3,I.Group4,I.Group5,I.StockCode,I.Unit,I.Notes,I.Imagepath,sum(pquantity-(CutQuantity+RetailQty))as OnHand   from " + BranchAlias + ".inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid group by i.inventoryid ;";
                    string Str1 = string.Format(query, BranchAlias);
                    System.Data.DataTable table = new System.Data.DataTable();
                    table = ObjMain.GetData_DT(Str1);

                    GridView gv = new GridView();
                    gv.ShowFooter = true;

                    // Writes the same CSV layout as the HQ path: header line, then one line per
                    // row, then sent as a download.
                    using (var stream = new MemoryStream())
                    using (var writer = new StreamWriter(stream, Encoding.GetEncoding("utf-8")))
                    using (var csv = new CsvHelper.CsvWriter(writer, CultureInfo.InvariantCulture, false))
                    using (DataTable dataTable = table)
                    {
                        foreach (DataColumn column in dataTable.Columns)
                        {
                            csv.WriteField(column.ColumnName);
                        }

                        csv.NextRecord();

                        foreach (DataRow row in dataTable.Rows)
                        {
                            for (var i = 0; i < dataTable.Columns.Count; i++)
                            {
                                csv.WriteField(row[i]);
                            }
                            csv.NextRecord();
                        }
                        writer.Flush();
                        stream.Seek(0, SeekOrigin.Begin);
                        byte[] data = stream.ToArray();
                        Response.Clear();
                        Response.ContentType = "text/csv";
                        // The name again uses BranchFullName, which this path leaves unassigned
                        // when the dropdown is hidden.
                        Response.AddHeader("content-disposition", "attachment; filename=" + BranchFullName + "_InventoryMaster.csv");
                        Response.BinaryWrite(data);
                        Response.End();
                        stream.Flush();
                        stream.Close();
                    }
                }
                else
                {
                    // Cmb_BranchName is looked up again, but the query is formatted with
                    // BranchAlias from the start of the method. That value is the session HQ
                    // schema for "HQ" and otherwise the same lookup result.
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    string query = "select I.Barcode , I.InventoryName, I.Description ,C.Description as CategoryName,I.Price,I.Price2,I.Price3,I.Price4,I.onhand as Stock,ic.Unitcost,i.NoPriceShift,I.Group1,I.Group2,I.Group3,I.Group4,I.Group5,I.StockCode,I.Unit,I.Notes,I.Imagepath,sum(pquantity-(CutQuantity+RetailQty))as OnHand   from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid group by i.inventoryid ;";
                    string Str1 = string.Format(query, BranchAlias);
                    System.Data.DataTable table = new System.Data.DataTable();
                    table = ObjMain.GetData_DT(Str1);

                    // Builds the same CSV as the other two paths for the branch chosen in the
                    // dropdown.
                    using (var stream = new MemoryStream())
                    using (var writer = new StreamWriter(stream, Encoding.GetEncoding("utf-8")))
                    using (var csv = new CsvHelper.CsvWriter(writer, CultureInfo.InvariantCulture, false))
                    using (DataTable dataTable = table)
                    {
                        foreach (DataColumn column in dataTable.Columns)
                        {
                            csv.WriteField(column.ColumnName);
                        }

                        csv.NextRecord();

                        foreach (DataRow row in dataTable.Rows)
                        {
                            for (var i = 0; i < dataTable.Columns.Count; i++)
                            {
                                csv.WriteField(row[i]);
                            }
                            csv.NextRecord();
                        }
                        writer.Flush();
                        stream.Seek(0, SeekOrigin.Begin);
                        byte[] data = stream.ToArray();
                        Response.Clear();
                        Response.ContentType = "text/csv";
                        // For a non-HQ choice the name uses the displayed branch name, not the
                        // schema name.
                        Response.AddHeader("content-disposition", "attachment; filename=" + BranchFullName + "_InventoryMaster.csv");
                        Response.BinaryWrite(data);
                        Response.End();
                        stream.Flush();
                        stream.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Exports the master/slave barcode pairs of the branch as an HTML table that Excel opens
        /// from an .xls download. Branch resolution matches lnkExcel_Click. Here the value "N"
        /// blocks every branch, including HQ. The two inner branches run the same query on the same
        /// BranchAlias.
        /// </summary>
        protected void btnExportMSBarcode_Click(object sender, EventArgs e)
        {
            if (cmbBranches.Visible == false)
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
            // Unlike the inventory CSV export, "N" gets no HQ exception here.
            if (Session["Isdowld_Acess"].ToString() == "N")
            {
                string message = "No Access To download";
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert('" + message + "');", true);
            }
            else
            {
                if (cmbBranches.Visible == false)
                {
                    // Only two columns are read, so the sheet has exactly a masterbarcode and a
                    // slavebarcode column.
                    string sqlsp1 = "Select masterbarcode,slavebarcode from {0}.Inventorymulticode";
                    string Str_spq = string.Format(sqlsp1, BranchAlias);
                    DataSet ds = new DataSet();
                    DataTable dt = new DataTable();
                    dt = ObjMain.GetData_DT(Str_spq);

                    // The GridView exists only in code and is never added to the page. With
                    // automatic columns it renders one table column per DataTable column, with a
                    // header row.
                    GridView gv = new GridView();
                    gv.ShowFooter = true;
                    gv.AllowPaging = false;
                    gv.DataSource = dt;
                    gv.DataBind();
                    Response.Clear();
                    // Buffering keeps the headers and the table together until the Flush below.
                    Response.Buffer = true;
                    string strFileName = "MasterSlaveBarcode.xls";
                    Response.AddHeader("content-disposition", "attachment;filename=" + strFileName + "");
                    // An empty Charset leaves the charset parameter off the Content-Type header.
                    Response.Charset = "";
                    // The body is HTML, not a binary workbook. The Excel MIME type and the .xls
                    // name make the browser hand it to Excel.
                    Response.ContentType = "application/vnd.ms-excel";
                    StringWriter sw = new StringWriter();
                    HtmlTextWriter htw = new HtmlTextWriter(sw);
                    // Tags every data row with the textmode class so the style written below
                    // applies to its cells.
                    for (int i = 0; i < gv.Rows.Count; i++)
                    {
                        // Apply text style to each Row
                        gv.Rows[i].Attributes.Add("class", "textmode");
                    }
                    // Renders the grid's table markup into the StringWriter instead of the page.
                    gv.RenderControl(htw);

                    // mso-number-format:\@ makes Excel import those cells as text, so a barcode
                    // like "000123" keeps its leading zeros and long codes are not shown in
                    // scientific notation.
                    string style = @"<style> .textmode { mso-number-format:\@; } </style>";
                    // The style block goes before the table so Excel already knows the class when
                    // it reads the rows.
                    Response.Write(style);
                    Response.Output.Write(sw.ToString());
                    Response.Flush();
                    // Ends the request so nothing of the page follows the table.
                    Response.End();

                }
                else
                {


                    // Same query, file and formatting as the hidden-dropdown branch, but with
                    // BranchAlias taken from the dropdown choice.
                    string sqlsp1 = "Select masterbarcode,slavebarcode from {0}.Inventorymulticode ";
                    string Str_spq = string.Format(sqlsp1, BranchAlias);
                    DataSet ds = new DataSet();
                    DataTable dt = new DataTable();
                    dt = ObjMain.GetData_DT(Str_spq);

                    GridView gv = new GridView();
                    gv.ShowFooter = true;
                    gv.AllowPaging = false;
                    gv.DataSource = dt;
                    gv.DataBind();
                    Response.Clear();
                    Response.Buffer = true;
                    string strFileName = "MasterSlaveBarcode.xls";
                    Response.AddHeader("content-disposition", "attachment;filename=" + strFileName + "");
                    Response.Charset = "";
                    Response.ContentType = "application/vnd.ms-excel";
                    StringWriter sw = new StringWriter();
                    HtmlTextWriter htw = new HtmlTextWriter(sw);
                    for (int i = 0; i < gv.Rows.Count; i++)
                    {
                        // Apply text style to each Row
                        gv.Rows[i].Attributes.Add("class", "textmode");
                    }
                    gv.RenderControl(htw);

                    string style = @"<style> .textmode { mso-number-format:\@; } </style>";
                    Response.Write(style);
                    Response.Output.Write(sw.ToString());
                    Response.Flush();
                    Response.End();
                }
            }



        }


        /// <summary>
        /// Stores ActiveCallvalue in portaldb.usermaster.ActiveValue for the session user, or sends
        /// the browser to the login page when there is no user.
        /// </summary>
        public void UPDATEBRANCH(string ActiveCallvalue)
        {
            // The "as string" cast yields null for a missing entry or a non-string object, and
            // both cases go to the login redirect.
            if (!string.IsNullOrEmpty(Session["UserId"] as string))
            {
                Useridvalue = Session["UserId"].ToString();
                // The value is escaped and single-quoted, and null becomes an empty string. The
                // user id is inserted unquoted, as the session holds it.
                QueryCurr_Select = "Update portaldb.usermaster set ActiveValue='" + MySqlHelper.EscapeString(ActiveCallvalue ?? "") + "' where Userid=" + Useridvalue + "";
                // S receives what ExecuteNonQuery returns for the update.
                S = ObjMain.ExecuteNonQuery(QueryCurr_Select);
                string Result = ActiveCallvalue != null ? ActiveCallvalue.ToString() : "";
            }
            else
            {
                // Response.Redirect with one argument also ends the current request.
                Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Saves the edited inventory item and resets the form. It checks the barcode first, then
        /// the category, and returns with an alert when either check fails.
        /// </summary>
        protected void btnUpdateInv_Click(object sender, EventArgs e)
        {
            // Only an exactly empty box fails. A barcode of spaces passes this test.
            if (txtBarcode.Text == "")
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' Please enter valid Barcode ') ", true);
            }
            else
            {
                // Index 0 is treated as "no category chosen", so the item at position 0 can never
                // be saved as the category.
                if (cmbCategoryName.SelectedIndex != 0)
                {

                    // The update reads straight from the form controls, so the clearing below must
                    // come after it.
                    UpdateInventoryInfo();

                    txtReadInventroyId.Text = string.Empty;
                    cmbCategoryName.SelectedIndex = 0;
                    txtBarcode.Text = "";
                    txtInventoryName.Text = "";
                    txtPrice1.Text = "";
                    txtPrice2.Text = "";
                    txtPrice3.Text = "";
                    txtDescription.Text = "";

                    // ClearInvForm is called after the explicit resets above.
                    ClearInvForm();

                    // Unbinds the image list so the previous item's images are not shown.
                    dtimg.DataSource = null;
                    dtimg.DataBind();
                    // The alert is followed by a navigation back to InventoryMaster.aspx, which
                    // reloads the page fresh instead of posting back.
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' Inventory Updated Successfully ');location.href='InventoryMaster.aspx' ", true);


                }
                else
                {

                    // Shown when a barcode is present but the category dropdown is still on its
                    // first entry.
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "err_msg", "alert(' You must select the CategoryName ') ", true);

                }

            }
        }

        /// <summary>
        /// Looks up a barcode in the selected branch's inventory table and returns the scalar
        /// result from ObjMain.NewExecuteScalar. It reads the dropdown even when it is hidden, and
        /// it overwrites the shared BranchFullName, BranchAlias and Cmb_BranchName fields as a side
        /// effect.
        /// </summary>
        public string Check_BarcodeIsExist(string _Barcode)
        {
            string BarcodeIsExist = string.Empty;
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

            // Only the schema name is formatted into the text. The barcode goes through the
            // @Barcode parameter.
            string sqlsp1 = "select Barcode from {0}.inventory where  Barcode=@Barcode ; ";
            string Str_spq = string.Format(sqlsp1, BranchAlias);
            MySqlParameter[] _arrPara = new MySqlParameter[1];
            _arrPara[0] = new MySqlParameter("@Barcode", _Barcode);

            BarcodeIsExist = ObjMain.NewExecuteScalar(Str_spq, _arrPara);

            return BarcodeIsExist;
        }

        /// <summary>
        /// Collects the edit form into ObjPL and page fields, then runs a single UPDATE on the
        /// branch's Inventory table keyed by the id shown in txtReadInventroyId. The SQL used
        /// depends on whether hdnfileid is empty. Both variants then call UpdatePriceFlag for the
        /// same id.
        /// </summary>
        public void UpdateInventoryInfo()
        {

            String chksPSpicy = String.Empty;
            String chkPSChef = String.Empty;
            String chkPSBeef = String.Empty;
            String chkPSChicken = String.Empty;
            String chkPSPork = String.Empty;
            String chkPSTa = String.Empty;

            if (cmbBranches.Visible == false)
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

            // These two calls run before any value is collected. The hidden fields read later,
            // hidNewTax and HideInvenPrinter, are taken after they return.
            UPT_MakeTaxSetting();
            Flag2Value2();

            //inventory table-2
            ObjPL.InventoryId = txtReadInventroyId.Text;
            // Stores the unit's display text, not its item value.
            ObjPL.Units = cmbUnits.SelectedItem.Text;
            // An empty price becomes 0. Otherwise Convert.ToDecimal parses with the current
            // culture, and text that is not a number throws FormatException before any UPDATE
            // runs.
            if (txtPrice1.Text == "")
            {
                ObjPL.Price1 = 0;
            }

            else
            {
                ObjPL.Price1 = Convert.ToDecimal(txtPrice1.Text);
            }


            if (txtPrice2.Text == "")
            {
                ObjPL.Price2 = 0;
            }

            else
            {
                ObjPL.Price2 = Convert.ToDecimal(txtPrice2.Text);
            }

            if (txtPrice3.Text == "")
            {
                ObjPL.Price3 = 0;
            }

            else
            {
                ObjPL.Price3 = Convert.ToDecimal(txtPrice3.Text);
            }

            if (txtPrice4.Text == "")
            {
                ObjPL.Price4 = 0;
            }

            else
            {
                ObjPL.Price4 = Convert.ToDecimal(txtPrice4.Text);
            }




            // The stock levels must be whole numbers. "5" gives 5L, while "5.5" makes
            // Convert.ToInt64 throw FormatException.
            if (txtReorder.Text == "")
            {
                ObjPL.ReoderLevel = 0L;
            }
            else
            {
                ObjPL.ReoderLevel = Convert.ToInt64(txtReorder.Text);

            }
            if (txtSafty.Text == "")
            {
                ObjPL.SaftyLevel = 0L;
            }
            else
            {
                ObjPL.SaftyLevel = Convert.ToInt64(txtSafty.Text);

            }


            if (txtMaximum.Text == "")
            {
                ObjPL.MaixmumLevel = 0L;
            }
            else
            {
                ObjPL.MaixmumLevel = Convert.ToInt64(txtMaximum.Text);
            }


            //inventory table-2


            if (hidenInventoryTax.Value == "")
            {

                // TaxValue2 runs only while the hidden tax field is still empty.
                TaxValue2();
            }


            // Flag2Value2 already ran above. It runs a second time only if HideInvenPrinter is
            // still empty, and that field is then sent as Flag2.
            if (HideInvenPrinter.Value == "")
            {
                Flag2Value2();
            }


            // Index 0 counts as "no group". The first item's text is set to "", so that text is
            // saved as Group1. The change also stays on the dropdown item itself for the rest of
            // the request.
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


            // Every checkbox flag below is stored as the string "1" when checked and "0" when not.
            if (chkActiveStatus.Checked == true)
            {
                ObjPL.AciveValue = "1";
            }
            else
            {
                ObjPL.AciveValue = "0";
            }

            if (chkSpicy.Checked == true)
            {
                chksPSpicy = "1";
            }
            else
            {
                chksPSpicy = "0";
            }

            if (chkChef.Checked == true)
            {
                chkPSChef = "1";
            }
            else
            {
                chkPSChef = "0";
            }

            if (chkBeef.Checked == true)
            {
                chkPSBeef = "1";
            }
            else
            {
                chkPSBeef = "0";
            }

            if (chkChicken.Checked == true)
            {
                chkPSChicken = "1";
            }
            else
            {
                chkPSChicken = "0";
            }

            if (chkPork.Checked == true)
            {
                chkPSPork = "1";
            }
            else
            {
                chkPSPork = "0";
            }

            if (chkTA.Checked == true)
            {
                chkPSTa = "1";
            }
            else
            {
                chkPSTa = "0";
            }


            // A checked "not available" box is saved as OutofStock = "1".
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

            // Promo is "1" only when both ShowItem and Promo are checked. For example, Promo
            // checked with ShowItem unchecked saves "0".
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

            // The no-discount box is written to the NoPriceShift column.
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
            // A non-empty hdnfileid selects the update that also writes imagepath and Fileid. The
            // other update leaves those two columns unchanged. The Fileid value comes from the
            // FileID field, not from hdnfileid.Value.
            if (hdnfileid.Value != "")
            {
                // Converts the chosen price caption text into the id stored as webpricecaptionid.
                string Fetch = ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text);

                // Every value is a named parameter. Only the schema name is put into the text,
                // through {0}.
                string sqlsp1 = "Update {0}.Inventory Set InventoryName=@InventoryName, Description=@Description, CategoryID=@CategoryID ," +
                    " Class=@Class,Unit=@Unit,Price=@Price,Price2=@Price2,Price3=@Price3, Price4=@Price4 , " +
                    " Group1=@Group1,Group2=@Group2 , Group3=@Group3,Group4=@Group4,Group5=@Group5,NoPriceShift=@NoPriceShift,Active= @Active, " +
                    " StockCode=@StockCode,Flag1=@Flag1,Flag2=@Flag2,ReorderLevel=@ReorderLevel,MaxiumLevel=@MaxiumLevel,SafetyLevel=@SafetyLevel , " +
                    " TakeAwayFlag =@TakeAwayFlag,OutofStock=@OutofStock ,showitem=@showitem, webpricecaptionid = @webpricecaptionid,Notes=@Notes , " +
                    " imagepath=@imagepath,Fileid=@Fileid,Promo=@Promo,TAId=@TAId, " +
                    " productrelationmain = @productrelationmain,productrelationnotinclude=@productrelationnotinclude,WebstockCount=@WebstockCount " +
                    " Where InventoryID=@InventoryID ";
                string Str_spq = string.Format(sqlsp1, BranchAlias);
                // 34 SET parameters plus the WHERE id make 35. If a column is added, both the
                // array size and the indices must change.
                MySqlParameter[] _arrPara = new MySqlParameter[35];

                //inventory table 1
                _arrPara[0] = new MySqlParameter("@InventoryName", txtInventoryName.Text.ToString().Trim());
                _arrPara[1] = new MySqlParameter("@Description", txtDescription.Text.ToString().Trim());
                _arrPara[2] = new MySqlParameter("@CategoryID", cmbCategoryName.SelectedValue);
                _arrPara[3] = new MySqlParameter("@Class", cmbClass.SelectedItem.Value);
                _arrPara[4] = new MySqlParameter("@Unit", ObjPL.Units);
                _arrPara[5] = new MySqlParameter("@Price", ObjPL.Price1);
                _arrPara[6] = new MySqlParameter("@Price2", ObjPL.Price2);
                _arrPara[7] = new MySqlParameter("@Price3", ObjPL.Price3);
                _arrPara[8] = new MySqlParameter("@Price4", ObjPL.Price4);
                _arrPara[9] = new MySqlParameter("@Group1", cmbGroup1.SelectedItem.Text);
                _arrPara[10] = new MySqlParameter("@Group2", cmbGroup2.SelectedItem.Text);
                _arrPara[11] = new MySqlParameter("@Group3", cmbGroup3.SelectedItem.Text);
                _arrPara[12] = new MySqlParameter("@Group4", cmbGroup4.SelectedItem.Text);
                _arrPara[13] = new MySqlParameter("@Group5", cmbGroup5.SelectedItem.Text);


                _arrPara[14] = new MySqlParameter("@NoPriceShift", sNodiscount);
                _arrPara[15] = new MySqlParameter("@Active", ObjPL.AciveValue);
                _arrPara[16] = new MySqlParameter("@StockCode", txtRStockCode.Text);
                // Flag1 takes hidNewTax.Value, not hidenInventoryTax, which is only tested above.
                _arrPara[17] = new MySqlParameter("@Flag1", hidNewTax.Value);
                _arrPara[18] = new MySqlParameter("@Flag2", HideInvenPrinter.Value);
                _arrPara[19] = new MySqlParameter("@ReorderLevel", ObjPL.ReoderLevel);
                _arrPara[20] = new MySqlParameter("@MaxiumLevel", ObjPL.MaixmumLevel);
                _arrPara[21] = new MySqlParameter("@SafetyLevel", ObjPL.SaftyLevel);
                _arrPara[22] = new MySqlParameter("@TakeAwayFlag", chkPSTa);
                _arrPara[23] = new MySqlParameter("@OutofStock", sAvailable);
                _arrPara[24] = new MySqlParameter("@showitem", sShowItem);
                _arrPara[25] = new MySqlParameter("@webpricecaptionid", Fetch);
                _arrPara[26] = new MySqlParameter("@Notes", txtNotes.Text);

                _arrPara[27] = new MySqlParameter("@imagepath", hdnurl.Value);
                _arrPara[28] = new MySqlParameter("@Fileid", FileID);
                _arrPara[29] = new MySqlParameter("@Promo", sPromo);
                _arrPara[30] = new MySqlParameter("@TAId", cmbTakeAway.SelectedValue);
                _arrPara[31] = new MySqlParameter("@productrelationmain", sProductRelationMain);
                _arrPara[32] = new MySqlParameter("@productrelationnotinclude", sProductRelationNotInculde);
                // An empty web stock count is saved as 0m. Otherwise the text is parsed as a
                // decimal.
                _arrPara[33] = new MySqlParameter("@WebstockCount", txtWebstockcount.Text == "" ? 0m : Convert.ToDecimal(txtWebstockcount.Text));

                // The WHERE key is the inventory id text taken from txtReadInventroyId at the
                // start of the method.
                _arrPara[34] = new MySqlParameter("@InventoryID", ObjPL.InventoryId);

                K = ObjMain.ExecuteQuery(Str_spq, _arrPara);
                // The price flags are written for the same branch and item whatever K returned.
                UpdatePriceFlag(BranchAlias, ObjPL.InventoryId);
            }
            else
            {
                // Same update without imagepath and Fileid, so image data already stored is kept.
                string Fetch = ObjSel.GetPriceCaptionHeaderIDByName(BranchAlias, cmbPriceTypeCaption.Text);

                string sqlsp1 = "Update {0}.Inventory Set  InventoryName=@InventoryName, Description=@Description, CategoryID=@CategoryID ," +
                    " Class=@Class,Unit=@Unit,Price=@Price,Price2=@Price2,Price3=@Price3, Price4=@Price4 , " +
                    " Group1=@Group1,Group2=@Group2,Group3=@Group3,Group4=@Group4,Group5=@Group5,NoPriceShift=@NoPriceShift,Active= @Active , StockCode=@StockCode,Flag1=@Flag1,Flag2=@Flag2,ReorderLevel=@ReorderLevel,MaxiumLevel=@MaxiumLevel,SafetyLevel=@SafetyLevel , " +
                    " TakeAwayFlag=@TakeAwayFlag,OutofStock=@OutofStock,showitem=@showitem, webpricecaptionid=@webpricecaptionid,Notes=@Notes, " +
                    " Promo=@Promo,TAId=@TAId, " +
                    "  productrelationmain = @productrelationmain,productrelationnotinclude=@productrelationnotinclude,WebstockCount=@WebstockCount " +
                    " Where InventoryID=@InventoryID ";
                string Str_spq = string.Format(sqlsp1, BranchAlias);
                // Dropping the two image columns gives 33 parameters. From Promo onward the
                // indices are two lower than in the branch above.
                MySqlParameter[] _arrPara = new MySqlParameter[33];

                //inventory table 1
                _arrPara[0] = new MySqlParameter("@InventoryName", txtInventoryName.Text.ToString().Trim());
                _arrPara[1] = new MySqlParameter("@Description", txtDescription.Text.ToString().Trim());
                _arrPara[2] = new MySqlParameter("@CategoryID", cmbCategoryName.SelectedValue);
                _arrPara[3] = new MySqlParameter("@Class", cmbClass.SelectedItem.Value);
                _arrPara[4] = new MySqlParameter("@Unit", ObjPL.Units);
                _arrPara[5] = new MySqlParameter("@Price", ObjPL.Price1);
                _arrPara[6] = new MySqlParameter("@Price2", ObjPL.Price2);
                _arrPara[7] = new MySqlParameter("@Price3", ObjPL.Price3);
                _arrPara[8] = new MySqlParameter("@Price4", ObjPL.Price4);
                _arrPara[9] = new MySqlParameter("@Group1", cmbGroup1.SelectedItem.Text);
                _arrPara[10] = new MySqlParameter("@Group2", cmbGroup2.SelectedItem.Text);
                _arrPara[11] = new MySqlParameter("@Group3", cmbGroup3.SelectedItem.Text);
                _arrPara[12] = new MySqlParameter("@Group4", cmbGroup4.SelectedItem.Text);
                _arrPara[13] = new MySqlParameter("@Group5", cmbGroup5.SelectedItem.Text);
                _arrPara[14] = new MySqlParameter("@NoPriceShift", sNodiscount);
                _arrPara[15] = new MySqlParameter("@Active", ObjPL.AciveValue);
                _arrPara[16] = new MySqlParameter("@StockCode", txtRStockCode.Text);
                _arrPara[17] = new MySqlParameter("@Flag1", hidNewTax.Value);
                _arrPara[18] = new MySqlParameter("@Flag2", HideInvenPrinter.Value);
                _arrPara[19] = new MySqlParameter("@ReorderLevel", ObjPL.ReoderLevel);
                _arrPara[20] = new MySqlParameter("@MaxiumLevel", ObjPL.MaixmumLevel);
                _arrPara[21] = new MySqlParameter("@SafetyLevel", ObjPL.SaftyLevel);
                _arrPara[22] = new MySqlParameter("@TakeAwayFlag", chkPSTa);
                _arrPara[23] = new MySqlParameter("@OutofStock", sAvailable);
                _arrPara[24] = new MySqlParameter("@showitem", sShowItem);
                _arrPara[25] = new MySqlParameter("@webpricecaptionid", Fetch);
                _arrPara[26] = new MySqlParameter("@Notes", txtNotes.Text);
                _arrPara[27] = new MySqlParameter("@Promo", sPromo);
                _arrPara[28] = new MySqlParameter("@TAId", cmbTakeAway.SelectedValue);
                _arrPara[29] = new MySqlParameter("@productrelationmain", sProductRelationMain);
                _arrPara[30] = new MySqlParameter("@productrelationnotinclude", sProductRelationNotInculde);
                _arrPara[31] = new MySqlParameter("@WebstockCount", txtWebstockcount.Text == "" ? 0m : Convert.ToDecimal(txtWebstockcount.Text));

                _arrPara[32] = new MySqlParameter("@InventoryID", ObjPL.InventoryId);

                K = ObjMain.ExecuteQuery(Str_spq, _arrPara);

                // This variant also ends by writing the four price flags.
                UpdatePriceFlag(BranchAlias, ObjPL.InventoryId);


            }
        }

        /// <summary>
        /// Writes the four price checkboxes as "1"/"0" strings into the item's row in the PriceFlag
        /// table of schema sdb. An UPDATE matches only rows that already exist, so if the item has
        /// no PriceFlag row nothing is written.
        /// </summary>
        public void UpdatePriceFlag(string sdb, string Inventoryid)
        {
            string price_Flag1 = string.Empty;
            string price_Flag2 = string.Empty;
            string price_Flag3 = string.Empty;
            string price_Flag4 = string.Empty;

            // Each price flag is "1" when its checkbox is checked and "0" when it is not.
            if (chkPrice1.Checked == true)
            {
                price_Flag1 = "1";
            }
            else if (chkPrice1.Checked == false)
            {
                price_Flag1 = "0";
            }

            if (chkPrice2.Checked == true)
            {
                price_Flag2 = "1";
            }
            else if (chkPrice2.Checked == false)
            {
                price_Flag2 = "0";
            }

            if (chkPrice3.Checked == true)
            {
                price_Flag3 = "1";
            }
            else if (chkPrice3.Checked == false)
            {
                price_Flag3 = "0";
            }

            if (chkPrice4.Checked == true)
            {
                price_Flag4 = "1";
            }
            else if (chkPrice4.Checked == false)
            {
                price_Flag4 = "0";
            }

            // The schema comes from sdb. The flags and the inventory id are bound as parameters.
            string sqlins = "Update  {0}.PriceFlag set Price_Flag=@Price_Flag, Price2_Flag=@Price2_Flag,Price3_Flag=@Price3_Flag,Price4_Flag=@Price4_Flag where  inventoryid=@inventoryid ;";
            string Str_spq = string.Format(sqlins, sdb);
            MySqlParameter[] _arrPara = new MySqlParameter[5];
            _arrPara[0] = new MySqlParameter("@Price_Flag", price_Flag1);
            _arrPara[1] = new MySqlParameter("@Price2_Flag", price_Flag2);
            _arrPara[2] = new MySqlParameter("@Price3_Flag", price_Flag3);
            _arrPara[3] = new MySqlParameter("@Price4_Flag", price_Flag4);
            _arrPara[4] = new MySqlParameter("@inventoryid", Inventoryid);
            // K is overwritten here, so after UpdateInventoryInfo returns it holds the PriceFlag
            // result, not the Inventory update result.
            K = ObjMain.ExecuteQuery(Str_spq, _arrPara);

        }




    }
}
