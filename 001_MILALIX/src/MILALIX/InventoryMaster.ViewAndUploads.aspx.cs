/*
 * Handles part of the inventory page: listing a branch's active inventory in a grid, accepting a
 * CSV inventory upload, removing an item's image through an external file service and clearing its
 * stored path, and importing master/slave barcode pairs from an Excel sheet. Each handler first
 * works out which branch database to use from the branch dropdown and session values, and stores
 * it in page fields (Cmb_BranchName, BranchAlias). Later SQL strings are built with those fields
 * as the database name. Image removal runs in a fixed order: read the current path, read the file
 * record, ask the file service to delete, then blank the row's imagepath. Barcode import loads
 * sheet rows into a DataTable kept in session, replaces any existing mapping for each slave
 * barcode, inserts the new pair and shows the sheet in a grid.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using MilaLix.Model;
using System.Data.OleDb;
using System.IO;
using AjaxControlToolkit;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Drawing.Imaging;
using System.Drawing;
using CLS_BL;
using CLS_DL;
using System.Resources;
using MySql.Data.MySqlClient;
using log4net;
using RestSharp;
using System.Web.Security;
using System.Web.Services;
using log4net.Repository.Hierarchy;
using log4net.Core;
using log4net.Appender;


namespace MILALIX
{
    public partial class InventoryMaster : System.Web.UI.Page
    {
        /// <summary>
        /// Pass null to bind rows in query order. Pass a column name to sort by it: each non-null
        /// call flips the page-wide SortDirection first, so "ASC" becomes "DESC" and any other
        /// value, null included, becomes "ASC". Repeating the same column therefore alternates the
        /// order.
        /// </summary>
        public void LoadInventoryview(string sortExpression = null)
        {

            // Only index 1 takes the HQ path, which resolves the name through ObjSel and calls
            // UPDATEBRANCH. Every other index, including 0, takes the branch path.
            if (cmbBranches.SelectedIndex == 1) // HQ
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                UPDATEBRANCH(Cmb_BranchName);
                Session["Active_Branch"] = Cmb_BranchName;
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                // Three chained lookups: the company record id from the dropdown value and branch
                // alias, then that record's portal type, then the license details for that type.
                // Each step feeds the next.
                Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + Cmb_BranchName + "';");
                RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                Session["Active_Branch"] = Cmb_BranchName;

            }

            // {0} is the branch database name. OnHandICA sums pquantity minus (CutQuantity +
            // RetailQty) over each joined cost-average row of one inventoryid. For example,
            // pquantity 10, CutQuantity 2 and RetailQty 3 give 5 per row, and two cost-average
            // rows give 10. Only rows with active not 0 are included, capped at 50000 and ordered
            // by id.
            string SqlText = "select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I " +
              "  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid " +
                "  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid " +
               "  where i.active  <> 0  group by i.inventoryid  ORDER BY I.inventoryID asc LIMIT 50000;";
            string strSql = string.Format(SqlText, Cmb_BranchName);
            DT = ObjCloudMain.GetData_DT(strSql);
            if (sortExpression != null)
            {
                DataView dv = DT.DefaultView;
                SortDirection = SortDirection == "ASC" ? "DESC" : "ASC";

                dv.Sort = sortExpression + " " + SortDirection;
                grdInventoryView.DataSource = dv;

            }
            else
            {
                grdInventoryView.DataSource = DT;
            }
            grdInventoryView.DataBind();
        }

        /// <summary>
        /// Static page method reachable from client script. It returns the session value for the
        /// key as text, and a missing key makes ToString throw a NullReferenceException.
        /// </summary>
        [WebMethod]
        public static string GetSessionValue5(string key)
        {
            return HttpContext.Current.Session[key].ToString();
        }


        /// <summary>
        /// Resolves the branch the same way LoadInventoryview does. It then accepts only a file
        /// whose extension is .csv in any letter case and passes it to Import_To_Grid with the
        /// first row treated as headers. Without such a file it logs and alerts instead.
        /// </summary>
        protected void btnUpload_Click(object sender, EventArgs e)
        {
            if (cmbBranches.SelectedIndex == 1) // HQ
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjSel.GetBranchDBNamebyFullName(Session["Branch_HQ"].ToString(), BranchFullName);
                UPDATEBRANCH(Cmb_BranchName);
                Session["Active_Branch"] = Cmb_BranchName;
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                Rcd_id = ObjMain.ExecuteScalar("select cd_id from portaldb.companydetails where cd_branchid=" + cmbBranches.SelectedItem.Value + " and cd_branchalias='" + Cmb_BranchName + "';");
                RPortalid = ObjMain.ExecuteScalar("select portaltypeid  from portaldb.invoicedetails where cd_id=" + Rcd_id + ";");
                DtLicense = ObjUserBL.GetLicenseDetails(RPortalid);
                Session["Active_Branch"] = Cmb_BranchName;

            }

            string isHDR = "Yes"; //"Yes" if the first row contains column names. 
                                  // Check if file is available before upload
            if (FileUpload1.HasFile && string.Equals(Path.GetExtension(FileUpload1.PostedFile.FileName), ".csv", StringComparison.OrdinalIgnoreCase))
            {
                // Get the server-mapped path to the old file
                string fileName = Guid.NewGuid().ToString("N") + Path.GetExtension(FileUpload1.PostedFile.FileName).ToLowerInvariant();
                // Unlike the lowercased extension in the saved name, this keeps the uploaded case.
                // "Stock.CSV" is saved as a 32-hex-digit name ending ".csv", while Extension is
                // ".CSV".
                string Extension = Path.GetExtension(FileUpload1.PostedFile.FileName);
                string FolderPath = ConfigurationManager.AppSettings["FolderPath"];

                // The folder setting and the GUID name are joined with no separator, so the
                // setting needs its trailing slash for the file to land inside that folder.
                string FilePath = Server.MapPath(FolderPath + fileName);
                FileUpload1.SaveAs(FilePath);

                // The modal-closing script is registered before the import runs, so it is queued
                // even if the import later alerts.
                ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "return CloseImportExportModal();", true);

                // Import data to Grid
                Import_To_Grid(FilePath, Extension, isHDR);

                // GetActiveSession5 is queued on both the success and the failure path.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "Javascript", "javascript:GetActiveSession5();", true);
            }
            else
            {
                // Session["Active_Branch"] was assigned just above from the resolved branch name,
                // so the log line records the database the upload was meant for.
                Log.Info(Curr_Date + ":  Porvide the Excel File to upload.Database-> " + Session["Active_Branch"].ToString());


                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "Javascript", "javascript:GetActiveSession5();", true);
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Provide Excel File To Upload ') ", true);
            }

        }

        /// <summary>
        /// Reads the ImagePath for the trimmed, escaped id in txtReadInventroyId from the database
        /// named by Cmb_BranchName, and copies it into the IsExistImagePath hidden field. It relies
        /// on Cmb_BranchName having been set earlier in the request.
        /// </summary>
        public void LoadImageOnly()
        {
            string strImgPath = "select ImagePath from  {0}.inventory where Inventoryid='{1}' ;";
            string FinStr = string.Format(strImgPath, Cmb_BranchName, MySqlHelper.EscapeString(txtReadInventroyId.Text.ToString().Trim()));
            ImageVal = ObjMain.ExecuteScalar(FinStr);
            IsExistImagePath.Value = ImageVal;
        }
        /// <summary>
        /// Sends a POST to FileServiceURL + "Delete" with the file name, bucket, store and client
        /// both in the query string and as form fields. The response content is only written to the
        /// console, so a failed delete does not stop the caller from clearing the path.
        /// </summary>
        public void DeleteImageFromS3(string filename, string bucketname, string storename, string clientname)
        {

            // Image File Delete Part

            BranchFullName = cmbBranches.SelectedItem.Text;

            // HQ is detected here by the display text "HQ", whereas the upload and listing code
            // check dropdown index 1.
            if (BranchFullName == "HQ")
            {
                BranchAlias = Session["Branch_HQ"].ToString(); ;
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;

            }
            var client = new RestClient(ConfigurationManager.AppSettings["FileServiceURL"] + "Delete?" + "fileName=" + filename + "&" + "bucketName=" + bucketname + "&" + "storeName=" + storename + "&" + "clientname=" + clientname + "");
            client.Timeout = -1;
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("clientname", clientname);
            request.AddParameter("fileName", filename);
            request.AddParameter("bucketName", bucketname);
            request.AddParameter("storeName", storename);
            IRestResponse response = client.Execute(request);
            Console.WriteLine(response.Content);

        }

        /// <summary>
        /// Blanks the imagepath of one inventory row in the BranchAlias database; a null id is
        /// treated as an empty string. The alert reports success only when at least one row was
        /// updated.
        /// </summary>
        public void UpdateImagePathWhileDelete(string inventoryid)
        {
            BranchFullName = cmbBranches.SelectedItem.Text;

            if (BranchFullName == "HQ")
            {
                BranchAlias = Session["Branch_HQ"].ToString(); ;
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;

            }

            int Count = 0;

            var sqlText1 = "Update " + BranchAlias + ".inventory set imagepath='' where inventoryid='" + MySqlHelper.EscapeString(inventoryid ?? string.Empty) + "' ;";

            Count = ObjMain.ExecuteNonQuery(sqlText1);

            if (Count > 0)
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Image Removed! '); ", true);

            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert('Image Not Removed! ') ", true);

            }

        }
        /// <summary>
        /// Deletes the image only when the id box is not empty and the item has a stored image
        /// path. If no filedetails row exists, nothing is deleted and no alert is shown. The image
        /// grid and error label are cleared in every case.
        /// </summary>
        protected void btnRemove_Click(object sender, EventArgs e)
        {


            BranchFullName = cmbBranches.SelectedItem.Text;

            if (BranchFullName == "HQ")
            {
                BranchAlias = Session["Branch_HQ"].ToString(); ;
            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                BranchAlias = Cmb_BranchName;

            }

            // In MySQL, substring starting at position 1 returns the whole string, so this yields
            // the full ImagePath.
            var sqlImgCount = "select substring( I.ImagePath,1) AS ImagePath from {0}.inventory as i  where inventoryid='{1}'; ";
            var FinalSQLImgCount = string.Format(sqlImgCount, BranchAlias, MySqlHelper.EscapeString(txtReadInventroyId.Text));

            string ExistImg = ObjCloudMain.ExecuteScalar(FinalSQLImgCount);

            if (txtReadInventroyId.Text != "" && ExistImg != "")
            {
                DataTable dt = new DataTable();
                var sqlText1 = "select * from  {0}.filedetails where inventoryid='{1}';";
                var FinalSQL1 = string.Format(sqlText1, BranchAlias, MySqlHelper.EscapeString(txtReadInventroyId.Text));
                string filename = string.Empty;
                string bucketname = string.Empty;
                string storename = string.Empty;
                string clientname = string.Empty;
                dt = ObjMain.GetData_DT(FinalSQL1);
                // Only the first filedetails row for the item is used. The service delete happens
                // before the database path is cleared.
                if (dt.Rows.Count > 0)
                {
                    filename = dt.Rows[0]["fileName"].ToString();
                    bucketname = dt.Rows[0]["BucketName"].ToString();
                    storename = dt.Rows[0]["StoreName"].ToString();
                    clientname = dt.Rows[0]["CompanyName"].ToString();

                    DeleteImageFromS3(filename, bucketname, storename, clientname);
                    UpdateImagePathWhileDelete(txtReadInventroyId.Text);
                }
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' No Image To Delete. ') ", true);
            }

            dtimg.DataSource = null;
            dtimg.DataBind();
            lblImageError.Text = string.Empty;

        }

        /// <summary>
        /// Accepts only .xls or .xlsx files. Branch resolution happens inside
        /// Import_To_GridMasterSlave, so it is not repeated here.
        /// </summary>
        protected void btnImportMSBarcode_Click(object sender, EventArgs e)
        {
            if (FileUploadMasterSlave.HasFile && IsExcelFile(FileUploadMasterSlave.PostedFile.FileName))
            {
                // Get the server-mapped path to the old file
                string fileName = Guid.NewGuid().ToString("N") + Path.GetExtension(FileUploadMasterSlave.PostedFile.FileName).ToLowerInvariant();
                string Extension = Path.GetExtension(FileUploadMasterSlave.PostedFile.FileName);
                string FolderPath = ConfigurationManager.AppSettings.Get("FolderPath");
                string FilePath = Server.MapPath(FolderPath + fileName);
                FileUploadMasterSlave.SaveAs(FilePath);
                Import_To_GridMasterSlave(FilePath, Extension, "Yes");
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Provide Excel File To Upload ') ", true);
            }
        }

        private void Import_To_GridMasterSlave(string FilePath, string Extension, string isHDR)
        {
            // When the dropdown is hidden, the HQ database from session is used without reading
            // the selection.
            if (cmbBranches.Visible == false)
            {
                BranchAlias = Session["Branch_HQ"].ToString(); ;

            }
            else
            {
                BranchFullName = cmbBranches.SelectedItem.Text;

                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString(); ;
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;

                }


            }



            //Read Data from First Sheet (.xls / .xlsx; no OLE DB Excel provider on this host: ExcelDataReader)
            DataTable dt = new DataTable();
            // With the header flag "Yes", the first sheet row supplies the column names and every
            // later cell is stored as text. Cells beyond the header's column count are dropped.
            // The sheet must have masterbarcode and slavebarcode headers, or the DataRow lookups
            // below throw ArgumentException.
            using (var stream = File.Open(FilePath, FileMode.Open, FileAccess.Read))
            using (var reader = ExcelDataReader.ExcelReaderFactory.CreateReader(stream))
            {
                bool header = isHDR == "Yes";
                while (reader.Read())
                {
                    if (header) { for (int c = 0; c < reader.FieldCount; c++) dt.Columns.Add(Convert.ToString(reader.GetValue(c))); header = false; continue; }
                    DataRow row = dt.NewRow();
                    for (int c = 0; c < reader.FieldCount && c < dt.Columns.Count; c++) row[c] = Convert.ToString(reader.GetValue(c));
                    dt.Rows.Add(row);
                }
            }

            // The whole imported table is kept in session under "dt" before any database writes.
            Session["dt"] = dt;

            foreach (DataRow dr in dt.Rows)
            {
                string PMasterBarcode = dr["masterbarcode"].ToString();
                string PSlaveBarcode = dr["slavebarcode"].ToString();



                // Rows with an empty master barcode are skipped; the slave barcode is not checked.
                // Example: slave B2 is mapped to A0 and the row says A1/B2, so the B2 rows are
                // deleted and A1/B2 is inserted. If B2 appears twice in the sheet, the later row
                // replaces the earlier one, leaving each slave with one master.
                if (PMasterBarcode != "")
                {


                    if (CheckSlaveBarcode(BranchAlias, PSlaveBarcode) == "True")
                    {
                        var sqlText = "Delete from {0}.Inventorymulticode where slavebarcode ='{1}';";
                        var FinalSQL = string.Format(sqlText, BranchAlias, MySqlHelper.EscapeString(PSlaveBarcode));
                        DeleteMSBarcode = ObjCloudMain.ExecuteNonQuery(FinalSQL);
                    }

                    // The database name is formatted into the text, while both barcode values go
                    // in as MySQL parameters.
                    string varname1 = "insert into {0}.inventorymulticode(masterbarcode,slavebarcode)values(@masterbarcode,@slavebarcode)";
                    string mycon1 = string.Format(varname1, BranchAlias);

                    MySqlParameter[] param = { new MySqlParameter("@masterbarcode", PMasterBarcode),
                                           new MySqlParameter("@slavebarcode", PSlaveBarcode)};

                    ImportMSBarcode = ObjMain.ExecuteQuery(mycon1, param);
                }
            }

            // The caption uses the original uploaded file name, not the GUID name it was saved
            // under.
            GridView1.Caption = Path.GetFileName(FileUploadMasterSlave.PostedFile.FileName);
            GridView1.DataSource = dt;
            GridView1.DataBind();

            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg", "alert(' Master and Slave Imported  Successfully ') ", true);


        }

        /// <summary>
        /// A null name becomes an empty extension and returns false. The comparison ignores letter
        /// case.
        /// </summary>
        private static bool IsExcelFile(string name)
        {
            string ext = Path.GetExtension(name ?? string.Empty);
            return string.Equals(ext, ".xls", StringComparison.OrdinalIgnoreCase)
                || string.Equals(ext, ".xlsx", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the strings "True" or "False" rather than a bool, and callers compare against
        /// "True". A null barcode is searched as an empty string.
        /// </summary>
        public string CheckSlaveBarcode(string sDB, string sBarcode)
        {
            string blncheck = string.Empty;

            var Sqltext1 = "Select * from {0}.inventorymulticode where SlaveBarcode = '{1}' ;";
            var FinalsqlText1 = string.Format(Sqltext1, sDB, MySqlHelper.EscapeString(sBarcode ?? string.Empty));

            DataTable DT = new DataTable();
            DT = ObjMain.GetData_DT(FinalsqlText1);
            if (DT.Rows.Count == 0)
            {
                return "False";
            }
            else
            {
                return "True";
            }

        }
    }
}
