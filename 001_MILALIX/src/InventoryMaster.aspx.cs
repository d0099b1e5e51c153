/*
 * Code-behind for an inventory page that links "slave" barcodes to a "master" barcode in the
 * inventorymulticode table, edits the four price captions, records image file details in
 * filedetails and links them to inventory rows, and backfills PriceFlag and WebstockPreset rows
 * for inventory items. Most handlers first resolve the selected branch into a database schema
 * name, using the combo box text and the Branch_HQ and UserId session values. That name is then
 * formatted into every SQL statement as the schema prefix. Page fields such as Cmb_BranchName,
 * BranchAlias, Q and DtRead carry values from a handler into the helpers it calls during the same
 * request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System.Data.Odbc;
using CLS_BL;
using CLS_DL;

namespace MILALIX
{
    public partial class InventoryMaster : Page
    {
        /// <summary>
        /// Loads the inventory items linked as slaves to one master barcode in schema sDB and binds
        /// them to GrdSlaveListUnderMaster. When no links exist, the grid is bound to an empty
        /// table.
        /// </summary>
        private void ShowSlaveListUnderMaster(string sDB,string sMBarcode)
        {
            // {0} is the schema name and {1} the master barcode. The join keeps only inventory
            // rows of class '11' whose barcode appears as SlaveBarcode for that master.
            string sqry = "Select InventoryID,Barcode,InventoryName,Description from {0}.inventory A " +
                         " join {0}.inventorymulticode b on A.Barcode = B.Slavebarcode where A.Class = '11' and B.MasterBarcode ='{1}';";

            // EscapeString escapes quote characters so the barcode can sit inside the
            // single-quoted literal. A null barcode becomes an empty string, which matches no
            // master.
            string sqrystmt = string.Format(sqry, sDB, MySqlHelper.EscapeString(sMBarcode ?? string.Empty));
           
            DataTable DTmaster = new DataTable();

            DTmaster = ObjMain.GetData_DT(sqrystmt);
            

            // Rebinding replaces whatever rows the grid showed before with the current links.
            GrdSlaveListUnderMaster.DataSource = DTmaster;
            GrdSlaveListUnderMaster.DataBind();
        }

        /// <summary>
        /// Checks that the typed master barcode exists as a class 10 inventory item in the resolved
        /// branch schema. If it does, it loads the slave candidates through GetSlaveInventory;
        /// otherwise it alerts and clears the candidate grid. Either way it leaves the Misc tab
        /// active and hides the update and delete buttons.
        /// </summary>
        protected void btnSearchSlave_Click(object sender, EventArgs e)
        {
            
            
            string sqry = String.Empty;
            DataTable DTmaster = new DataTable();

            // Branch resolution: the display text "HQ" takes the schema alias straight from
            // Session["Branch_HQ"]. Any other branch name is translated by GetBranchRealValue,
            // using the HQ alias, the user id and the display name. Both session values must be
            // present, or ToString on a missing entry throws.
            BranchFullName = cmbBranches.SelectedItem.Text;
            if (BranchFullName == "HQ")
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

                    // Cmb_BranchName holds the translated schema name that the queries below
                    // format into their SQL.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;
                }
            }

            // An empty barcode box skips the lookup and goes to the "Please Select Master Barcode"
            // alert in the else branch.
            if (txtBarcode.Text != "")
            {
                // Only inventory rows with class 10 count as valid master barcodes here. The typed
                // text is trimmed before it is escaped.
                string qry = "Select Barcode from {0}.Inventory where barcode ='{1}' and class = 10";
                string stmt = string.Format(qry, Cmb_BranchName, MySqlHelper.EscapeString(txtBarcode.Text.ToString().Trim()));
                DataTable DTmasterbarcode = new DataTable();

                DTmasterbarcode = ObjMain.GetData_DT(stmt);
                // Any matching row accepts the barcode. The lookup result is only counted and
                // never read.
                if (DTmasterbarcode.Rows.Count > 0)
                {
                    GetSlaveInventory(Cmb_BranchName);
                }
                else
                {                    
                    // ScriptManager registers the alert so it also runs after partial-page
                    // postbacks. Binding null empties the candidate grid, so no stale slaves
                    // remain selectable.
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Invalid Master Barcode')", true);
                    GrdMasterSlaveInventory.DataSource = null;
                    GrdMasterSlaveInventory.DataBind();
                }

                // Swapping these classes moves the active tab from Basic to Misc, so the user
                // lands back on the slave-barcode tab after the postback.
                aBasic.Attributes.Add("class", "nav-link");
                home.Attributes.Add("class", "tab-pane fade");

                aMisc.Attributes.Add("class", "nav-link active border-left-0");
                Misc.Attributes.Add("class", "tab-pane fade show active");
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Please Select Master Barcode')", true);
                GrdMasterSlaveInventory.DataSource = null;
                GrdMasterSlaveInventory.DataBind();

                aBasic.Attributes.Add("class", "nav-link");
                home.Attributes.Add("class", "tab-pane fade");

                aMisc.Attributes.Add("class", "nav-link active border-left-0");
                Misc.Attributes.Add("class", "tab-pane fade show active");
            }
            

            // The item update and delete buttons are hidden while the page is in master/slave
            // mode.
            btnUpdateInv.Visible = false;
            btnDelete.Visible = false;
        }


        /// <summary>
        /// Links every checked row of GrdMasterSlaveInventory as a slave of the master barcode in
        /// TxtMBarcode. Then it refreshes the slave list and re-runs the search so the candidate
        /// grid and tab state are rebuilt.
        /// </summary>
        protected void btnAddSlave_Click(object sender, EventArgs e)
        {

            // confirm_value is read from the posted form. Only the exact value "Yes" continues;
            // anything else, including a missing field, shows an alert and stops before any
            // database change.
            string confirmValue = Request.Form["confirm_value"];
            if (confirmValue == "Yes")
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "alert", "alert('You clicked YES!')", true);
                

            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "alert", "alert('You clicked NO!')", true);
                return;
            }

            // Same branch resolution as in btnSearchSlave_Click. InsertSlaveBarcode and the list
            // refresh below use Cmb_BranchName as the schema.
            BranchFullName = cmbBranches.SelectedItem.Text;
            if (BranchFullName == "HQ")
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

            DataTable dt = new DataTable();
            dt.Columns.AddRange(new DataColumn[3] { new DataColumn("Id", typeof(int)),
                                new DataColumn("Barcode", typeof(string)),
                                new DataColumn("Name", typeof(string)) });

            // Each checked row produces one delete-then-insert pair in InsertSlaveBarcode. With
            // three rows checked, three slaves are linked to the same master, each in its own
            // statements.
            foreach (GridViewRow row in GrdMasterSlaveInventory.Rows)
            {
                if ((row.FindControl("chkRow") as CheckBox).Checked)
                {
                    // The slave barcode comes from the lblBarcode label in the row's second cell.
                    // The label is cast with "as", so a row without that label makes .Text throw.
                    string id = (row.Cells[1].FindControl("lblBarcode") as Label).Text;


                    string barcd = row.Cells[1].Text;
                    // The master barcode is taken from TxtMBarcode, trimmed, and is the same for
                    // every checked row.
                    InsertSlaveBarcode(Cmb_BranchName, TxtMBarcode.Text.Trim(), id);

                }

            }
            ShowSlaveListUnderMaster(Cmb_BranchName, TxtMBarcode.Text.Trim());

            // Calling the search handler directly repeats its master-barcode check, rebinds
            // GrdMasterSlaveInventory, sets the Misc tab active and hides the update/delete
            // buttons. The "Info_msg" key differs from the search handler's "err_msg" key, so both
            // alerts can be registered in the same response.
            btnSearchSlave_Click(btnSearchSlave, EventArgs.Empty);
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "Info_msg", "alert('Slave barcode successfully added.')", true);


            this.ShowSlaveListUnderMaster(Cmb_BranchName, TxtMBarcode.Text.Trim());
        }

        /// <summary>
        /// Makes sSBarcode a slave of sMBarcode in schema sDB. It first deletes every existing link
        /// for that slave, then inserts the new pair. Example: slave S linked to M1 and reassigned
        /// to M2 loses the (M1,S) row and gains (M2,S), so this path leaves each slave under at
        /// most one master.
        /// </summary>
        private void InsertSlaveBarcode(string sDB,string sMBarcode, string sSBarcode)
        {
            // The delete matches on SlaveBarcode only, so it removes the slave's links under any
            // master. It runs through ObjCloudMain, while the insert below runs through ObjMain.
            string delqry = "Delete from {0}.inventorymulticode where Slavebarcode ='{1}' ";
            string delstmt = string.Format(delqry, sDB, MySqlHelper.EscapeString(sSBarcode ?? string.Empty));
            DeleteExistingSlave = ObjCloudMain.ExecuteNonQuery(delstmt);

            // Only the schema is formatted into the text. Both barcodes go in as MySQL parameters.
            string sqry = "Insert into {0}.inventorymulticode(`MasterBarcode`,`SlaveBarcode`)values(@MasterBarcode,@SlaveBarcode)";
            
            string sqrystmt = string.Format(sqry, sDB);
            MySqlParameter[] para = { new MySqlParameter("@MasterBarcode", sMBarcode),
                                     new MySqlParameter("@SlaveBarcode", sSBarcode) };
            // InsertMultiBarcode receives the result of ExecuteQuery. Nothing in this method
            // checks it.
            InsertMultiBarcode = ObjMain.ExecuteQuery(sqrystmt, para);
        }


        /// <summary>
        /// Selecting a row in the slave list removes that slave's link rows, then reloads the list
        /// for the current master and keeps the Misc tab active.
        /// </summary>
        protected void GrdSlaveListUnderMaster_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
            if (BranchFullName == "HQ")
            {

                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                
                // Here any non-"HQ" branch is translated directly, without the nested HQ re-check
                // used in the button handlers.
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
                
            }
            // The slave barcode is read from the selected row's lblBarCode label. SelectedRow is
            // the row whose select command raised this event.
            string sMybarcode = (GrdSlaveListUnderMaster.SelectedRow.FindControl("lblBarCode") as Label).Text;

            // Deletes by SlaveBarcode alone, so links to every master for this slave are removed,
            // not just the master shown in TxtMBarcode.
            string sdelqry = "Delete from {0}.Inventorymulticode where Slavebarcode = '{1}' ";
            string sdelstmt = string.Format(sdelqry, Cmb_BranchName, MySqlHelper.EscapeString(sMybarcode ?? string.Empty));
            DeleteSlave = ObjCloudMain.ExecuteNonQuery(sdelstmt);

            // The alert is registered whatever the delete reports in DeleteSlave.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "Info_msg", "alert('Slave barcode already deleted.')", true);
            ShowSlaveListUnderMaster(Cmb_BranchName, TxtMBarcode.Text.Trim());

            // Keeps the Misc tab active after the postback, as the search handler does.
            aBasic.Attributes.Add("class", "nav-link");
            home.Attributes.Add("class", "tab-pane fade");

            aMisc.Attributes.Add("class", "nav-link active border-left-0");
            Misc.Attributes.Add("class", "tab-pane fade show active");


        }

        /// <summary>
        /// Only resolves the branch into BranchAlias, and for non-HQ branches into Cmb_BranchName.
        /// It reads no grid row and runs no query.
        /// </summary>
        protected void GrdPackagedItems_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;
            if (BranchFullName == "HQ")
            {

                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                BranchFullName = cmbBranches.SelectedItem.Text;

                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }
        }

       

        /// <summary>
        /// Saves the four price-type captions from txtCaptionPrice1 to txtCaptionPrice4 into the
        /// PriceCaption table of the resolved branch. Then it reloads the page through client
        /// script.
        /// </summary>
        protected void btnPriceCaption_Click(object sender, EventArgs e)
        {

            BranchFullName = cmbBranches.SelectedItem.Text;
            if (BranchFullName == "HQ")
            {

                BranchAlias = Session["Branch_HQ"].ToString();
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                BranchFullName = cmbBranches.SelectedItem.Text;

                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;
            }

            // The loop runs for iPriceType 1, 2, 3 and 4. Each pass updates the PriceCaption row
            // whose id equals that number with the matching text box. A box left empty stores an
            // empty caption.
            for (int iPriceType = 1; iPriceType < 5; iPriceType++)
            {

                
                if (iPriceType == 1)
                {
                    UpdatePriceTypeCaption(Cmb_BranchName, iPriceType,txtCaptionPrice1.Text);
                }
                else if (iPriceType == 2)
                {
                    UpdatePriceTypeCaption(Cmb_BranchName, 2, txtCaptionPrice2.Text );
                    
                }
                else if (iPriceType == 3)
                {
                    UpdatePriceTypeCaption(Cmb_BranchName, 3, txtCaptionPrice3.Text);
                   
                }
                else if (iPriceType == 4)
                {
                    UpdatePriceTypeCaption(Cmb_BranchName, 4, txtCaptionPrice4.Text);
                    
                }
            }
            

            // After the alert, setting location.href reloads InventoryMaster.aspx in a fresh GET,
            // so the page rebuilds from the saved captions.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "success_msg", "alert('Price caption successfully updated');location.href='InventoryMaster.aspx' ", true);


        }

        /// <summary>
        /// Sets PriceCaption for the row with id iPriceType in schema sDB. If no row has that id,
        /// the update changes nothing and no row is added.
        /// </summary>
        private void UpdatePriceTypeCaption(string sDB, int iPriceType , string sPriceCaption)
        {
            

            // Caption and id are bound as parameters, so caption text with quotes is stored as
            // typed.
            string sqry = "Update {0}.PriceCaption set PriceCaption =@PriceCaption where id =@id";
            string sqrystmt = string.Format(sqry, sDB );
                MySqlParameter[] para = { new MySqlParameter("@PriceCaption", sPriceCaption),
                                    new MySqlParameter("@id", iPriceType) };
                iUpdatePriceCaption = ObjMain.ExecuteQuery(sqrystmt, para);

        }

        /// <summary>
        /// Reads a JSON object from the hidden field hdnPath and takes its dbPath. It writes or
        /// updates the filedetails row for Inventoryid in schema branchalias and stores the
        /// resulting fileid in hdnfileid. Finally it loads the item's ImagePath into DTImageResult.
        /// An empty hdnPath does nothing.
        /// </summary>
        public void SaveImagedetailstoS3(string branchalias,string Inventoryid)
        {
            if (hdnPath.Value != "")
            {
                string jresult=  hdnPath.Value;

                // The JSON must deserialize to Root with a dbPath string. The path is also copied
                // into hdnurl so it survives to the browser.
                Root url = JsonConvert.DeserializeObject<Root>(jresult);
                String dbPath = url.dbPath;

                hdnurl.Value = dbPath;

                // dbPath must have at least seven '/'-separated segments, or indexing throws.
                // Segment 3 is saved as the company, segment 4 as the store and segment 6 as the
                // file name. Example: "a/b/c/comp/store/42/x.png" gives comp "comp", store
                // "store", file name "x.png" and Extention "42".
                string[] jvalues = dbPath.Split('/');
                string ins = jvalues[0];
                string Env = jvalues[1];
                string country = jvalues[2];
                string comp = jvalues[3];
                string store = jvalues[4];
                string invid = jvalues[5];
                string filename = jvalues[6];

                string fileName = filename.ToString().Trim();
                string bucketName = "example-images-bucket";
                string storeName = store.ToString().Trim();
                string Url = dbPath.ToString().Trim();
                // Extention is filled from the sixth path segment (index 5), not from the file
                // name's suffix.
                string Extention = invid.ToString().Trim();
                int Q = 0;
                string ExistingID = string.Empty;
                string sqry2 = " Select Inventoryid from  {0}.filedetails where Inventoryid=@Inventoryid; ";
                string sqryrstmt2 = string.Format(sqry2, branchalias);
                MySqlParameter[] para2 = { new MySqlParameter("@Inventoryid", Inventoryid) };
                // NewExecuteScalar returns a string. An empty result is treated as no filedetails
                // row for this item, and the insert branch runs.
                ExistingID = ObjMain.NewExecuteScalar(sqryrstmt2, para2);


                // The update branch rewrites the file fields and ModifiedDate, taken from the
                // page's Curr_Date. It matches on Inventoryid only.
                if (ExistingID != "")
                {

                    string sqry = "UPDATE {0}.filedetails SET fileName=@fileName, BucketName=@BucketName,Url=@Url,Extention=@Extention ,ModifiedDate=@ModifiedDate  where Inventoryid=@Inventoryid ; ";
                    string sqryrstmt = string.Format(sqry, branchalias);
                    MySqlParameter[] para ={    new MySqlParameter("@fileName", fileName),
                                    new MySqlParameter("@BucketName", bucketName),
                                    new MySqlParameter("@Url",  Url),
                                    new MySqlParameter("@Extention", Extention),
                                    new MySqlParameter("@ModifiedDate", Curr_Date),
                                    new MySqlParameter("@Inventoryid", Inventoryid),
                                    new MySqlParameter("@CompanyName", comp),
                                    new MySqlParameter("@StoreName", storeName) };
                    Q = ObjMain.ExecuteQuery(sqryrstmt, para);


                    // The fileid is re-read after the write, so hdnfileid reflects the row now
                    // linked to the item.
                    string sqry1 = "select fileid from {0}.filedetails  where inventoryid=@Inventoryid ; ";
                    string sqryrstmt1 = string.Format(sqry1, branchalias);
                    MySqlParameter[] para1 = { new MySqlParameter("@Inventoryid", Inventoryid) };
                    FileID = ObjMain.NewExecuteScalar(sqryrstmt1, para1);
                    hdnfileid.Value = FileID;

                }
                else
                {

                    // The insert branch sets company and store as well. ModifiedDate is not part
                    // of this insert.
                    string sqry = " INSERT INTO  {0}.filedetails(fileName,BucketName,CompanyName,StoreName, Url, Extention,Inventoryid) " +
                                  " values(@fileName,@BucketName,@CompanyName,@StoreName,@Url,@Extention,@Inventoryid )";
                    string sqryrstmt = string.Format(sqry, branchalias);
                    MySqlParameter[] para ={    new MySqlParameter("@fileName", fileName),
                                    new MySqlParameter("@BucketName", bucketName),
                                    new MySqlParameter("@CompanyName", comp),
                                    new MySqlParameter("@StoreName", storeName),
                                    new MySqlParameter("@Url",  Url),
                                    new MySqlParameter("@Extention", Extention),
                                    new MySqlParameter("@Inventoryid", Inventoryid) };
                    Q = ObjMain.ExecuteQuery(sqryrstmt, para);

                    string sqry1 = "select fileid from {0}.filedetails  where inventoryid=@Inventoryid; ";
                    string sqryrstmt1 = string.Format(sqry1, branchalias);
                    MySqlParameter[] para1 = { new MySqlParameter("@Inventoryid", Inventoryid) };
                    FileID = ObjMain.NewExecuteScalar(sqryrstmt1, para1);

                    hdnfileid.Value = FileID;
                }

                // Runs against BranchAlias and the page field GInventoryID rather than the
                // method's parameters. SUBSTRING from position 1 returns the whole ImagePath
                // value.
                string sqry3 = "select substring( I.ImagePath,1) AS ImagePath from {0}.inventory as i  where inventoryid='{1}'";
                string sqryrstmt3 = string.Format(sqry3, BranchAlias, MySqlHelper.EscapeString(GInventoryID ?? string.Empty));
                DTImageResult = ObjCloudMain.GetData_DT(sqryrstmt3);
            }
            else { }
        }


        /// <summary>
        /// Page method callable from client script, with session access. It takes a stored image
        /// path in data and finds the inventory item whose barcode is the file name without its
        /// extension. It upserts that item's filedetails row, then writes the path and fileid back
        /// onto the inventory row. It returns the filedetails write result in Q, or 0 when nothing
        /// was written.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static int SaveImagetoS3(string branchalias,string Barcode, string data)
        {
            // A caller that is not signed in gets 0 before anything else runs.
            if (!BL_USER.IsSignedIn()) return 0;
            // The schema name passes through BL_USER.QuoteIdent before being formatted into every
            // statement below.
            branchalias = BL_USER.QuoteIdent(branchalias);
                    DataTable DtJsonResult = new DataTable();
            MYSQLDB ObjMain = new MYSQLDB();
            string FileID = string.Empty;
            string sCurr_Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            int Q = 0;
            int z = 0;
            if (data != "")
            {
                string dbPath = data;
                // The barcode argument is stored in Session["LastValue"]. The lookup below uses
                // the file name, not this argument.
                HttpContext.Current.Session["LastValue"] = Barcode;
                string jresult = dbPath;
                // Same seven-segment layout as in SaveImagedetailstoS3. A shorter path throws an
                // IndexOutOfRangeException here.
                string[] jvalues = jresult.Split('/');
                string ins = jvalues[0];
                string Env = jvalues[1];
                string country = jvalues[2];
                string comp = jvalues[3];
                string store = jvalues[4];
                string invid = jvalues[5];
                string filname = jvalues[6];

                string fileName = filname.ToString().Trim();
                string bucketName = "example-images-bucket";
                string storeName = store.ToString().Trim();
                string Url = jresult.ToString().Trim();
                string Extention = invid.ToString().Trim();

                // The barcode is the file name up to its first dot. Example: "12345.jpg" gives
                // "12345", and "12345.v2.jpg" also gives "12345".
                string[] Barcd = fileName.Split('.');
                string barcd = Barcd[0];

                string FileView_query = string.Empty;
                string sqry = " Select Inventoryid from  {0}.inventory where Barcode='{1}' ";
                string sqryrstmt = string.Format(sqry, branchalias, MySqlHelper.EscapeString(barcd));
                // An empty result means no inventory row has that barcode. Then nothing is
                // written, Q stays 0 and 0 is returned.
                string Inventoryid = ObjMain.ExecuteScalar(sqryrstmt);

                if (Inventoryid != "")
                {

                    // This existence check matches on Inventoryid only. The update below also
                    // requires matching CompanyName and StoreName.
                    string sqry1 = " Select Inventoryid from  {0}.filedetails where Inventoryid={1}  ";
                    string sqryrstmt1 = string.Format(sqry1, branchalias, Inventoryid);
                    FileID = ObjMain.ExecuteScalar(sqryrstmt1);
                    if (FileID != "")
                    {
                        // The update needs the existing row's company and store to match the
                        // path's segments. If they differ, no row changes, but the fileid lookup
                        // and inventory update still run.
                        string sqry2 = "UPDATE {0}.filedetails SET fileName=@fileName, BucketName=@BucketName,Url=@Url,Extention=@Extention ,ModifiedDate=@ModifiedDate where Inventoryid=@Inventoryid AND CompanyName=@CompanyName AND StoreName=@StoreName; ";
                        string sqryrstmt2 = string.Format(sqry2, branchalias);
                                MySqlParameter[] para ={    new MySqlParameter("@fileName", fileName),
                                new MySqlParameter("@BucketName", bucketName),
                                new MySqlParameter("@Url", Url),
                                new MySqlParameter("@Extention", Extention),
                                new MySqlParameter("@ModifiedDate", sCurr_Date),
                                new MySqlParameter("@Inventoryid", Inventoryid), 
                                new MySqlParameter("@CompanyName", comp),
                                new MySqlParameter("@StoreName", storeName) };
                        Q = ObjMain.ExecuteQuery(sqryrstmt2, para);

                        // The fileid is looked up by item, company and store together. The
                        // inventory row then points at the filedetails row for this path's company
                        // and store.
                        string sqry3 = "select fileid from {0}.filedetails  where inventoryid=@inventoryid and companyname=@companyname and StoreName=@StoreName ;";
                        string sqryrstmt3 = string.Format(sqry3, branchalias);
                        MySqlParameter[] para3 = { new MySqlParameter("@Inventoryid", Inventoryid),
                                               new MySqlParameter("@CompanyName", comp),
                                               new MySqlParameter("@StoreName", storeName) };
                        FileID = ObjMain.NewExecuteScalar(sqryrstmt3, para3);

                        // Writes the full path string and the fileid onto the inventory row. The
                        // result goes to z, which is not returned.
                        string sqry4 = "update  {0}.Inventory set imagepath=@imagepath, fileid=@fileid where Inventoryid=@Inventoryid ; ";
                        string sqryrstmt4 = string.Format(sqry4, branchalias);
                        MySqlParameter[] para4 = { new MySqlParameter("@imagepath", jresult),
                                                   new MySqlParameter("@fileid", FileID),
                                                   new MySqlParameter("@Inventoryid", Inventoryid) };
                        z = ObjMain.ExecuteQuery(sqryrstmt4, para4);

                    }
                    else
                    {
                        // Insert branch: a new filedetails row is created, and its fileid is read
                        // back by item, company and store before the inventory row is updated the
                        // same way.
                        string sqry5 = " INSERT INTO  {0}.filedetails(fileName,BucketName,CompanyName,StoreName, Url, Extention,Inventoryid)" +
                                      "values(@fileName,@BucketName,@CompanyName,@StoreName,@Url,@Extention,@Inventoryid)";
                        string sqryrstmt5 = string.Format(sqry5, branchalias);
                                MySqlParameter[] para ={    new MySqlParameter("@fileName", fileName),
                                new MySqlParameter("@BucketName", bucketName),
                                new MySqlParameter("@CompanyName", comp),
                                new MySqlParameter("@StoreName", storeName),
                                new MySqlParameter("@Url", Url),
                                new MySqlParameter("@Extention", Extention),
                                new MySqlParameter("@Inventoryid", Inventoryid) };
                        Q = ObjMain.ExecuteQuery(sqryrstmt5, para);
                        

                        string sqry6 = "select fileid from {0}.filedetails  where inventoryid=@inventoryid and companyname=@companyname and StoreName=@StoreName ;";
                        string sqryrstmt6 = string.Format(sqry6, branchalias);
                        MySqlParameter[] para7 = { new MySqlParameter("@Inventoryid", Inventoryid),
                                                   new MySqlParameter("@CompanyName", comp.ToString().Trim()),
                                                   new MySqlParameter("@StoreName", storeName) };
                        FileID = ObjMain.NewExecuteScalar(sqryrstmt6, para7);

                        string sqry7 = "update  {0}.Inventory set imagepath=@imagepath,fileid=@fileid where Inventoryid=@Inventoryid  ; ";
                        string sqryrstmt7 = string.Format(sqry7, branchalias);
                        MySqlParameter[] para8 = { new MySqlParameter("@imagepath", jresult),
                                                   new MySqlParameter("@fileid", FileID),
                                                   new MySqlParameter("@Inventoryid", Inventoryid) };
                        z = ObjMain.ExecuteQuery(sqryrstmt7, para8);
                    }
                }
                else { }
            }
            else { }
            // Runs whether or not anything was written, but only after the sign-in check has
            // passed.
            ClearCacheItems();

            // Q holds the result of the filedetails update or insert, not of the inventory update.
            return Q;
        }
        /// <summary>
        /// Makes sure every inventory item in schema sdb has a PriceFlag row with all four flags
        /// "0". When PriceFlag is empty, it inserts one row per item. When PriceFlag has fewer rows
        /// than Inventory, it checks each item and inserts only the missing ones. Otherwise it does
        /// nothing.
        /// </summary>
        public void INS_PriceFlage(string sdb)
        {

            string InventoryID = string.Empty;
            string Barcode = string.Empty;


            // Both tables are loaded in full only to compare their row counts. Example: 120
            // inventory rows against 100 PriceFlag rows takes the per-item branch.
            string queryPR = "select * from {0}.PriceFlag;";
            string stmtPR = string.Format(queryPR, sdb);
            DtPriceFlag = ObjMain.GetData_DT(stmtPR);


            string queryInvC = "select * from {0}.Inventory; ";
            string stmtInvC = string.Format(queryInvC, sdb);
            DtinventoryCnt = ObjMain.GetData_DT(stmtInvC);


            // Empty PriceFlag: every inventory row, in Inventoryid order, is inserted without a
            // per-item check.
            if (DtPriceFlag.Rows.Count == 0)

            {

                string query = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                string stmt = string.Format(query, sdb);
                DtRead = ObjMain.GetData_DT(stmt);



                for (int j = 0; j < DtRead.Rows.Count; j++)
                {
                    DataRow DtR = DtRead.Rows[j];
                    InventoryID = DtR["Inventoryid"].ToString();
                    Barcode = DtR["BarCode"].ToString();

                    // New rows start with Price_Flag through Price4_Flag all set to "0", bound as
                    // parameters.
                    string sqry = " insert into {0}.PriceFlag (Inventoryid,Barcode,Price_Flag,Price2_Flag,Price3_Flag,Price4_Flag) values " +
                                    " (@Inventoryid,@Barcode,@Price_Flag,@Price2_Flag,@Price3_Flag,@Price4_Flag);";
                    string sqryrstmt = string.Format(sqry, sdb);
                    MySqlParameter[] para ={ new MySqlParameter("@Inventoryid", InventoryID),
                                                    new MySqlParameter("@Barcode",Barcode),
                                                    new MySqlParameter("@Price_Flag", "0"),
                                                    new MySqlParameter("@Price2_Flag", "0"),
                                                    new MySqlParameter("@Price3_Flag", "0"),
                                                    new MySqlParameter("@Price4_Flag", "0") };
                    Q = ObjMain.ExecuteQuery(sqryrstmt, para);
                }
            }


            else if (DtPriceFlag.Rows.Count < DtinventoryCnt.Rows.Count)
            {
                // Per-item branch: one lookup query per inventory row. An empty result from
                // NewExecuteScalar means the item has no PriceFlag row yet.
                string IDinv = string.Empty;

                string query = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                string stmt = string.Format(query, sdb);
                DtRead = ObjMain.GetData_DT(stmt);
                for (int i = 0; i < DtRead.Rows.Count; i++)
                {
                    DataRow DtR = DtRead.Rows[i];
                    InventoryID = DtR["Inventoryid"].ToString();
                    Barcode = DtR["BarCode"].ToString();

                    string queryinvent = "select Inventoryid from {0}.PriceFlag where  Inventoryid=@Inventoryid ; ";
                    string stmtinvent = string.Format(queryinvent, sdb);
                    MySqlParameter[] paraInvent ={ new MySqlParameter("@Inventoryid", InventoryID) };
                 IDinv = ObjMain.NewExecuteScalar(stmtinvent, paraInvent);

                    // Items that already have a row are left unchanged; only the else branch
                    // inserts.
                    if (IDinv != "")
                    {

                    }
                    else
                    {

                        string sqry = " insert into {0}.PriceFlag (Inventoryid,Barcode,Price_Flag,Price2_Flag,Price3_Flag,Price4_Flag) values " +
                                       " (@Inventoryid,@Barcode,@Price_Flag,@Price2_Flag,@Price3_Flag,@Price4_Flag);";
                        string sqryrstmt = string.Format(sqry, sdb);

                        MySqlParameter[] para ={ new MySqlParameter("@Inventoryid", InventoryID),
                                                    new MySqlParameter("@Barcode", Barcode),
                                                    new MySqlParameter("@Price_Flag","0"),
                                                    new MySqlParameter("@Price2_Flag", "0"),
                                                    new MySqlParameter("@Price3_Flag", "0"),
                                                    new MySqlParameter("@Price4_Flag", "0") };
                            Q = ObjMain.ExecuteQuery(sqryrstmt, para);

                    }
                }
            }

            else { }
        }





        /// <summary>
        /// Same backfill pattern as INS_PriceFlage, for WebstockPreset in schema sdb. An empty
        /// table gets a row for every item. A table with fewer rows than Inventory gets rows only
        /// for the items it lacks. Otherwise nothing is inserted.
        /// </summary>
        public void INS_WebStock(string sdb)
        {

            string InventoryID = string.Empty;
            string Barcode = string.Empty;
            DataTable DTCnt = new DataTable();
            // The table name is backquoted, and the full result is used only for its row count.
            string queryWTK = " select * from {0}.`WebstockPreset`";
            string stmtWTK = string.Format(queryWTK, sdb);
            DTCnt = ObjMain.GetData_DT(stmtWTK);


            string queryInvC = "select * from {0}.Inventory; ";
            string stmtInvC = string.Format(queryInvC, sdb);
            DtinventoryCnt = ObjMain.GetData_DT(stmtInvC);



            // Empty WebstockPreset: one row per inventory item, in Inventoryid order.
            if (DTCnt.Rows.Count == 0)

            {

                string query = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                string stmt = string.Format(query, sdb);
                DtRead = ObjMain.GetData_DT(stmt);



                for (int j = 0; j < DtRead.Rows.Count; j++)
                {
                    DataRow DtR = DtRead.Rows[j];
                    InventoryID = DtR["Inventoryid"].ToString();
                    Barcode = DtR["BarCode"].ToString();



                    // PresetTime is midnight tomorrow and TriggerDate is midnight today, both from
                    // DateTime.Today in the server's local time. PreSetValue is bound as the
                    // string "1000".
                    string sqry = " insert into {0}.WebstockPreset (Inventoryid,Barcode,PreSetValue,PresetTime,TriggerDate) values  (@Inventoryid,@Barcode,@PreSetValue,@PresetTime,@TriggerDate);";
                    string sqryrstmt = string.Format(sqry, sdb);

                    MySqlParameter[] para ={ new MySqlParameter("@Inventoryid", InventoryID),
                                                    new MySqlParameter("@Barcode",Barcode),
                                                    new MySqlParameter("@PreSetValue", "1000"),
                                                    new MySqlParameter("@PresetTime", DateTime.Today.AddDays(1)),
                                                    new MySqlParameter("@TriggerDate", DateTime.Today) };
                    Q = ObjMain.ExecuteQuery(sqryrstmt, para);



                }
            }


            else if (DTCnt.Rows.Count < DtinventoryCnt.Rows.Count)
            {
                // Per-item branch: each inventory id is looked up in WebstockPreset, and a row is
                // inserted only when the lookup returns an empty string.
                string IDinv = string.Empty;

                string query = "select Inventoryid,Barcode from {0}.inventory order by Inventoryid; ";
                string stmt = string.Format(query, sdb);
                DtRead = ObjMain.GetData_DT(stmt);
                for (int i = 0; i < DtRead.Rows.Count; i++)
                {
                    DataRow DtR = DtRead.Rows[i];
                    InventoryID = DtR["Inventoryid"].ToString();
                    Barcode = DtR["BarCode"].ToString();



                    string queryinvent = "select Inventoryid from {0}.WebstockPreset where  Inventoryid=@Inventoryid ; ";
                    string stmtinvent = string.Format(queryinvent, sdb);
                    MySqlParameter[] paraInvent ={ new MySqlParameter("@Inventoryid", InventoryID) };
                    // The row that is inserted on a miss binds PreSetValue as the integer 100,
                    // with the same PresetTime and TriggerDate rule as above.
                    IDinv = ObjMain.NewExecuteScalar(stmtinvent, paraInvent);

                    if (IDinv != "")
                    {

                    }
                    else
                    {

                        string sqry = " insert into {0}.WebstockPreset (Inventoryid,Barcode,PreSetValue,PresetTime,TriggerDate) values  (@Inventoryid,@Barcode,@PreSetValue,@PresetTime,@TriggerDate);";
                        string sqryrstmt = string.Format(sqry, sdb);

                        MySqlParameter[] para ={ new MySqlParameter("@Inventoryid", InventoryID),
                                                    new MySqlParameter("@Barcode", Barcode),
                                                    new MySqlParameter("@PreSetValue",100),
                                                    new MySqlParameter("@PresetTime",DateTime.Today.AddDays(1)),
                                                    new MySqlParameter("@TriggerDate", DateTime.Today) };
                        Q = ObjMain.ExecuteQuery(sqryrstmt, para);
                    }
                }
            }

            else { }
        }


    }
    }
