/*
 * Backs three parts of an inventory web page against per-branch MySQL schemas: a block of nineteen
 * label-printer slots, an inventory search grid and a filtered inventory list for a given schema.
 * LoadPrinterValue reads the printer table into the slot controls, and btnPrinterLable_Click
 * writes each slot back through UpdatePrinterLable, then reloads so the page shows what was
 * stored. Which schema is used comes from the shared BranchAlias field: UpdatePrinterLable and
 * btnSearch_Click set it from the branch drop-down or the session, and LoadPrinterValue only reads
 * it. Search text is always passed as a parameter, while the schema name is put into the SQL by
 * string.Format.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Linq;
using CsvHelper.Configuration.Attributes;
using CsvHelper;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Web.Services;
using System.Linq;
using System.Data.SqlTypes;
using Renci;
using Renci.SshNet.Sftp;
using Renci.SshNet;
using System.IO.Compression;
using System.Data.SqlClient;
using System.Data;
using System.Data.SqlClient;
using System.Data;
using ExcelDataReader;
using MySql.Data.MySqlClient;
using OfficeOpenXml;
using System.ComponentModel;
using System.Data.OleDb;
using RestSharp;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using OfficeOpenXml.Style;
using OfficeOpenXml.Table.PivotTable;
using OfficeOpenXml.Drawing.Chart;
using OfficeOpenXml.Drawing;
using OfficeOpenXml.Table;
using AjaxControlToolkit;
using System.Web.Script.Services;
using System.ComponentModel;
using System.Data;
using System.Net.NetworkInformation;
using System.Data.SqlClient;
using System.Web.UI.WebControls.WebParts;
using OfficeOpenXml;


namespace MILALIX
{
    public partial class InventoryMaster : System.Web.UI.Page
    {
        /// <summary>
        /// Fills printer slots 19 down to 1 from the rows of the printer table, in reverse: row 0
        /// goes to slot 19 and row 18 goes to slot 1. Each slot gets the same treatment: its id
        /// goes into a hidden field, its number and name go into text boxes, its name goes into a
        /// label, and its Visible value sets a checkbox and two visibility flags. It uses
        /// BranchAlias as it stands and does not resolve the branch itself, so a caller must set
        /// BranchAlias first.
        /// </summary>
        public void LoadPrinterValue()
        {
            // The {0} placeholder is the schema name, so for a BranchAlias of "b1" the query reads
            // from b1.PrinterLable. There is no ORDER BY, so which row lands in which slot depends
            // on the order the server returns the rows in.
            string sqlPrinterLable = "select id,PrinterNo,PrinterName,Visible " +
                               " from  {0}.PrinterLable;";
            string SqlPrinteLable = string.Format(sqlPrinterLable, BranchAlias);

            // DTPrinterList is a page field, so the loaded table is kept on the page after this
            // method returns.
            DTPrinterList = ObjCloudMain.GetData_DT(SqlPrinteLable);

            // An empty table skips the whole block and leaves every slot control unchanged. A
            // table with from 1 to 18 rows passes this check, but the first indexer past the last
            // row (for example Rows[5] when there are 5 rows) throws IndexOutOfRangeException, and
            // any slots after that point are left unfilled.
            if (DTPrinterList.Rows.Count > 0)
            {
                // ToString turns a DBNull Visible into an empty string. That value is not "0", so
                // the slot is treated as visible.
                RPrintno19 = DTPrinterList.Rows[0]["Visible"].ToString();
                Printno19 = DTPrinterList.Rows[0]["PrinterNo"].ToString();
                PrinterName19 = DTPrinterList.Rows[0]["PrinterName"].ToString();

                // The row id is kept in a hidden field so that btnPrinterLable_Click can send it
                // back as the key of the UPDATE for this slot.
                id19.Value = DTPrinterList.Rows[0]["id"].ToString();
                Printno19 = DTPrinterList.Rows[0]["PrinterNo"].ToString();
                PrinterName19 = DTPrinterList.Rows[0]["PrinterName"].ToString();
                txtPrinterNo19.Text = Printno19;
                txtPrinterName19.Text = PrinterName19;
                lblLPrinter19.Text = PrinterName19;

                // Only the exact string "0" hides a slot. Values such as "1", "2" or an empty
                // string all check the box and show the second checkbox and the name label.
                if (RPrintno19.Equals("0"))
                {
                    chkVP19.Checked = false;
                    chk2RP19.Visible = false;
                    lblLPrinter19.Visible = false;
                }
                else
                {
                    chkVP19.Checked = true;
                    chk2RP19.Visible = true;
                    lblLPrinter19.Visible = true;
                }

                // Slot 18 takes the second row, and each following block steps the row index up by
                // one while the slot number steps down.
                RPrintno18 = DTPrinterList.Rows[1]["Visible"].ToString();
                id18.Value = DTPrinterList.Rows[1]["id"].ToString();
                Printno18 = DTPrinterList.Rows[1]["PrinterNo"].ToString();
                PrinterName18 = DTPrinterList.Rows[1]["PrinterName"].ToString();
                txtPrinterNo18.Text = Printno18;
                txtPrinterName18.Text = PrinterName18;
                lblLPrinter18.Text = PrinterName18;


                if (RPrintno18.Equals("0"))
                {
                    chkVP18.Checked = false;
                    chk2RP18.Visible = false;
                    lblLPrinter18.Visible = false;
                }
                else
                {
                    chkVP18.Checked = true;
                    chk2RP18.Visible = true;
                    lblLPrinter18.Visible = true;
                }

                RPrintno17 = DTPrinterList.Rows[2]["Visible"].ToString();
                id17.Value = DTPrinterList.Rows[2]["id"].ToString();
                Printno17 = DTPrinterList.Rows[2]["PrinterNo"].ToString();
                PrinterName17 = DTPrinterList.Rows[2]["PrinterName"].ToString();
                txtPrinterNo17.Text = Printno17;
                txtPrinterName17.Text = PrinterName17;
                lblLPrinter17.Text = PrinterName17;


                if (RPrintno17.Equals("0"))
                {
                    chkVP17.Checked = false;
                    chk2RP17.Visible = false;
                    lblLPrinter17.Visible = false;
                }
                else
                {
                    chkVP17.Checked = true;
                    chk2RP17.Visible = true;
                    lblLPrinter17.Visible = true;
                }

                RPrintno16 = DTPrinterList.Rows[3]["Visible"].ToString();
                id16.Value = DTPrinterList.Rows[3]["id"].ToString();
                Printno16 = DTPrinterList.Rows[3]["PrinterNo"].ToString();
                PrinterName16 = DTPrinterList.Rows[3]["PrinterName"].ToString();
                txtPrinterNo16.Text = Printno16;
                txtPrinterName16.Text = PrinterName16;
                lblLPrinter16.Text = PrinterName16;


                if (RPrintno16.Equals("0"))
                {
                    chkVP16.Checked = false;
                    chk2RP16.Visible = false;
                    lblLPrinter16.Visible = false;
                }
                else
                {
                    chkVP16.Checked = true;
                    chk2RP16.Visible = true;
                    lblLPrinter16.Visible = true;
                }

                RPrintno15 = DTPrinterList.Rows[4]["Visible"].ToString();
                id15.Value = DTPrinterList.Rows[4]["id"].ToString();
                Printno15 = DTPrinterList.Rows[4]["PrinterNo"].ToString();
                PrinterName15 = DTPrinterList.Rows[4]["PrinterName"].ToString();
                txtPrinterNo15.Text = Printno15;
                txtPrinterName15.Text = PrinterName15;
                lblLPrinter15.Text = PrinterName15;


                if (RPrintno15.Equals("0"))
                {
                    chkVP15.Checked = false;
                    chk2RP15.Visible = false;
                    lblLPrinter15.Visible = false;
                }
                else
                {
                    chkVP15.Checked = true;
                    chk2RP15.Visible = true;
                    lblLPrinter15.Visible = true;
                }

                RPrintno14 = DTPrinterList.Rows[5]["Visible"].ToString();
                id14.Value = DTPrinterList.Rows[5]["id"].ToString();
                Printno14 = DTPrinterList.Rows[5]["PrinterNo"].ToString();
                PrinterName14 = DTPrinterList.Rows[5]["PrinterName"].ToString();
                txtPrinterNo14.Text = Printno14;
                txtPrinterName14.Text = PrinterName14;
                lblLPrinter14.Text = PrinterName14;


                if (RPrintno14.Equals("0"))
                {
                    chkVP14.Checked = false;
                    chk2RP14.Visible = false;
                    lblLPrinter14.Visible = false;
                }
                else
                {
                    chkVP14.Checked = true;
                    chk2RP14.Visible = true;
                    lblLPrinter14.Visible = true;
                }


                RPrintno13 = DTPrinterList.Rows[6]["Visible"].ToString();
                id13.Value = DTPrinterList.Rows[6]["id"].ToString();
                Printno13 = DTPrinterList.Rows[6]["PrinterNo"].ToString();
                PrinterName13 = DTPrinterList.Rows[6]["PrinterName"].ToString();
                txtPrinterNo13.Text = Printno13;
                txtPrinterName13.Text = PrinterName13;
                lblLPrinter13.Text = PrinterName13;


                if (RPrintno13.Equals("0"))
                {
                    chkVP13.Checked = false;
                    chk2RP13.Visible = false;
                    lblLPrinter13.Visible = false;
                }
                else
                {
                    chkVP13.Checked = true;
                    chk2RP13.Visible = true;
                    lblLPrinter13.Visible = true;
                }

                RPrintno12 = DTPrinterList.Rows[7]["Visible"].ToString();
                id12.Value = DTPrinterList.Rows[7]["id"].ToString();
                Printno12 = DTPrinterList.Rows[7]["PrinterNo"].ToString();
                PrinterName12 = DTPrinterList.Rows[7]["PrinterName"].ToString();
                txtPrinterNo12.Text = Printno12;
                txtPrinterName12.Text = PrinterName12;
                lblLPrinter12.Text = PrinterName12;


                if (RPrintno12.Equals("0"))
                {
                    chkVP12.Checked = false;
                    chk2RP12.Visible = false;
                    lblLPrinter12.Visible = false;
                }
                else
                {
                    chkVP12.Checked = true;
                    chk2RP12.Visible = true;
                    lblLPrinter12.Visible = true;
                }


                RPrintno11 = DTPrinterList.Rows[8]["Visible"].ToString();
                id11.Value = DTPrinterList.Rows[8]["id"].ToString();
                Printno11 = DTPrinterList.Rows[8]["PrinterNo"].ToString();
                PrinterName11 = DTPrinterList.Rows[8]["PrinterName"].ToString();
                txtPrinterNo11.Text = Printno11;
                txtPrinterName11.Text = PrinterName11;
                lblLPrinter11.Text = PrinterName11;


                if (RPrintno11.Equals("0"))
                {
                    chkVP11.Checked = false;
                    chk2RP11.Visible = false;
                    lblLPrinter11.Visible = false;
                }
                else
                {
                    chkVP11.Checked = true;
                    chk2RP11.Visible = true;
                    lblLPrinter11.Visible = true;
                }

                // Row 9 maps to slot 10. This keeps the rule that row index plus slot number
                // always equals 19.
                RPrintno10 = DTPrinterList.Rows[9]["Visible"].ToString();
                id10.Value = DTPrinterList.Rows[9]["id"].ToString();
                Printno10 = DTPrinterList.Rows[9]["PrinterNo"].ToString();
                PrinterName10 = DTPrinterList.Rows[9]["PrinterName"].ToString();
                txtPrinterNo10.Text = Printno10;
                txtPrinterName10.Text = PrinterName10;
                lblLPrinter10.Text = PrinterName10;


                if (RPrintno10.Equals("0"))
                {
                    chkVP10.Checked = false;
                    chk2RP10.Visible = false;
                    lblLPrinter10.Visible = false;
                }
                else
                {
                    chkVP10.Checked = true;
                    chk2RP10.Visible = true;
                    lblLPrinter10.Visible = true;
                }

                RPrintno9 = DTPrinterList.Rows[10]["Visible"].ToString();
                id9.Value = DTPrinterList.Rows[10]["id"].ToString();
                Printno9 = DTPrinterList.Rows[10]["PrinterNo"].ToString();
                PrinterName9 = DTPrinterList.Rows[10]["PrinterName"].ToString();
                txtPrinterNo9.Text = Printno9;
                txtPrinterName9.Text = PrinterName9;
                lblLPrinter9.Text = PrinterName9;

                if (RPrintno9.Equals("0"))
                {
                    chkVP9.Checked = false;
                    chk2RP9.Visible = false;
                    lblLPrinter9.Visible = false;
                }
                else
                {
                    chkVP9.Checked = true;
                    chk2RP9.Visible = true;
                    lblLPrinter9.Visible = true;
                }
                RPrintno8 = DTPrinterList.Rows[11]["Visible"].ToString();
                id8.Value = DTPrinterList.Rows[11]["id"].ToString();
                Printno8 = DTPrinterList.Rows[11]["PrinterNo"].ToString();
                PrinterName8 = DTPrinterList.Rows[11]["PrinterName"].ToString();
                txtPrinterNo8.Text = Printno8;
                txtPrinterName8.Text = PrinterName8;
                lblLPrinter8.Text = PrinterName8;

                if (RPrintno8.Equals("0"))
                {
                    chkVP8.Checked = false;
                    chk2RP8.Visible = false;
                    lblLPrinter8.Visible = false;
                }
                else
                {
                    chkVP8.Checked = true;
                    chk2RP8.Visible = true;
                    lblLPrinter8.Visible = true;
                }
                RPrintno7 = DTPrinterList.Rows[12]["Visible"].ToString();
                id7.Value = DTPrinterList.Rows[12]["id"].ToString();
                Printno7 = DTPrinterList.Rows[12]["PrinterNo"].ToString();
                PrinterName7 = DTPrinterList.Rows[12]["PrinterName"].ToString();
                txtPrinterNo7.Text = Printno7;
                txtPrinterName7.Text = PrinterName7;
                lblLPrinter7.Text = PrinterName7;


                if (RPrintno7.Equals("0"))
                {
                    chkVP7.Checked = false;
                    chk2RP7.Visible = false;
                    lblLPrinter7.Visible = false;
                }
                else
                {
                    chkVP7.Checked = true;
                    chk2RP7.Visible = true;
                    lblLPrinter7.Visible = true;
                }
                RPrintno6 = DTPrinterList.Rows[13]["Visible"].ToString();
                id6.Value = DTPrinterList.Rows[13]["id"].ToString();
                Printno6 = DTPrinterList.Rows[13]["PrinterNo"].ToString();
                PrinterName6 = DTPrinterList.Rows[13]["PrinterName"].ToString();
                txtPrinterNo6.Text = Printno6;
                txtPrinterName6.Text = PrinterName6;
                lblLPrinter6.Text = PrinterName6;

                if (RPrintno6.Equals("0"))
                {
                    chkVP6.Checked = false;
                    chk2RP6.Visible = false;
                    lblLPrinter6.Visible = false;
                }
                else
                {
                    chkVP6.Checked = true;
                    chk2RP6.Visible = true;
                    lblLPrinter6.Visible = true;
                }
                RPrintno5 = DTPrinterList.Rows[14]["Visible"].ToString();
                id5.Value = DTPrinterList.Rows[14]["id"].ToString();
                Printno5 = DTPrinterList.Rows[14]["PrinterNo"].ToString();
                PrinterName5 = DTPrinterList.Rows[14]["PrinterName"].ToString();
                txtPrinterNo5.Text = Printno5;
                txtPrinterName5.Text = PrinterName5;
                lblLPrinter5.Text = PrinterName5;


                if (RPrintno5.Equals("0"))
                {
                    chkVP5.Checked = false;
                    chk2RP5.Visible = false;
                    lblLPrinter5.Visible = false;
                }
                else
                {
                    chkVP5.Checked = true;
                    chk2RP5.Visible = true;
                    lblLPrinter5.Visible = true;
                }

                RPrintno4 = DTPrinterList.Rows[15]["Visible"].ToString();
                id4.Value = DTPrinterList.Rows[15]["id"].ToString();
                Printno4 = DTPrinterList.Rows[15]["PrinterNo"].ToString();
                PrinterName4 = DTPrinterList.Rows[15]["PrinterName"].ToString();
                txtPrinterNo4.Text = Printno4;
                txtPrinterName4.Text = PrinterName4;
                lblLPrinter4.Text = PrinterName4;


                if (RPrintno4.Equals("0"))
                {
                    chkVP4.Checked = false;
                    chk2RP4.Visible = false;
                    lblLPrinter4.Visible = false;
                }
                else
                {
                    chkVP4.Checked = true;
                    chk2RP4.Visible = true;
                    lblLPrinter4.Visible = true;
                }


                RPrintno3 = DTPrinterList.Rows[16]["Visible"].ToString();
                id3.Value = DTPrinterList.Rows[16]["id"].ToString();
                Printno3 = DTPrinterList.Rows[16]["PrinterNo"].ToString();
                PrinterName3 = DTPrinterList.Rows[16]["PrinterName"].ToString();
                txtPrinterNo3.Text = Printno3;
                txtPrinterName3.Text = PrinterName3;
                lblLPrinter3.Text = PrinterName3;


                if (RPrintno3.Equals("0"))
                {
                    chkVP3.Checked = false;
                    chk2RP3.Visible = false;
                    lblLPrinter3.Visible = false;
                }
                else
                {
                    chkVP3.Checked = true;
                    chk2RP3.Visible = true;
                    lblLPrinter3.Visible = true;
                }

                RPrintno2 = DTPrinterList.Rows[17]["Visible"].ToString();
                id2.Value = DTPrinterList.Rows[17]["id"].ToString();
                Printno2 = DTPrinterList.Rows[17]["PrinterNo"].ToString();
                PrinterName2 = DTPrinterList.Rows[17]["PrinterName"].ToString();
                txtPrinterNo2.Text = Printno2;
                txtPrinterName2.Text = PrinterName2;
                lblLPrinter2.Text = PrinterName2;


                if (RPrintno2.Equals("0"))
                {
                    chkVP2.Checked = false;
                    chk2RP2.Visible = false;
                    lblLPrinter2.Visible = false;
                }
                else
                {
                    chkVP2.Checked = true;
                    chk2RP2.Visible = true;
                    lblLPrinter2.Visible = true;
                }

                // The last block reads Rows[18], so filling every slot needs at least nineteen
                // rows. Rows after the nineteenth are never read.
                RPrintno1 = DTPrinterList.Rows[18]["Visible"].ToString();
                id1.Value = DTPrinterList.Rows[18]["id"].ToString();
                Printno1 = DTPrinterList.Rows[18]["PrinterNo"].ToString();
                PrinterName1 = DTPrinterList.Rows[18]["PrinterName"].ToString();
                txtPrinterNo1.Text = Printno1;
                txtPrinterName1.Text = PrinterName1;
                lblLPrinter1.Text = PrinterName1;


                if (RPrintno1.Equals("0"))
                {
                    chkVP1.Checked = false;
                    chk2RP1.Visible = false;
                    lblLPrinter1.Visible = false;
                }
                else
                {
                    chkVP1.Checked = true;
                    chk2RP1.Visible = true;
                    lblLPrinter1.Visible = true;
                }
            }
        }

        /// <summary>
        /// Saves all nineteen printer slots in one postback. It turns each visibility checkbox into
        /// "1" or "0", sends each slot's id, visibility and edited name to UpdatePrinterLable,
        /// reloads the slots from the database, and then shows an alert and reopens the printer
        /// modal. Only the name and visibility are written. The printer number text boxes are not
        /// sent.
        /// </summary>
        protected void btnPrinterLable_Click(object sender, EventArgs e)
        {
            // A checked box becomes "1" and an unchecked box becomes "0". These are the only two
            // values this handler stores. On reload, "0" hides the slot and "1" shows it.
            string Visible19;
            if (chkVP19.Checked)
            {
                Visible19 = "1";
            }
            else
            {
                Visible19 = "0";
            }


            string Visible18;
            if (chkVP18.Checked)
            {
                Visible18 = "1";
            }
            else
            {
                Visible18 = "0";
            }


            string Visible17;
            if (chkVP17.Checked)
            {
                Visible17 = "1";
            }
            else
            {
                Visible17 = "0";
            }


            string Visible16;
            if (chkVP16.Checked)
            {
                Visible16 = "1";
            }
            else
            {
                Visible16 = "0";
            }


            string Visible15;
            if (chkVP15.Checked)
            {
                Visible15 = "1";
            }
            else
            {
                Visible15 = "0";
            }

            string Visible14;
            if (chkVP14.Checked)
            {
                Visible14 = "1";
            }
            else
            {
                Visible14 = "0";
            }



            string Visible13;
            if (chkVP13.Checked)
            {
                Visible13 = "1";
            }
            else
            {
                Visible13 = "0";
            }

            string Visible12;
            if (chkVP12.Checked)
            {
                Visible12 = "1";
            }
            else
            {
                Visible12 = "0";
            }



            string Visible11;
            if (chkVP11.Checked)
            {
                Visible11 = "1";
            }
            else
            {
                Visible11 = "0";
            }



            string Visible10;
            if (chkVP10.Checked)
            {
                Visible10 = "1";
            }
            else
            {
                Visible10 = "0";
            }




            string Visible9;
            if (chkVP9.Checked)
            {
                Visible9 = "1";
            }
            else
            {
                Visible9 = "0";
            }



            string Visible8;
            if (chkVP8.Checked)
            {
                Visible8 = "1";
            }
            else
            {
                Visible8 = "0";
            }


            string Visible7;
            if (chkVP7.Checked)
            {
                Visible7 = "1";
            }
            else
            {
                Visible7 = "0";
            }




            string Visible6;
            if (chkVP6.Checked)
            {
                Visible6 = "1";
            }
            else
            {
                Visible6 = "0";
            }




            string Visible5;
            if (chkVP5.Checked)
            {
                Visible5 = "1";
            }
            else
            {
                Visible5 = "0";
            }



            string Visible4;
            if (chkVP4.Checked)
            {
                Visible4 = "1";
            }
            else
            {
                Visible4 = "0";
            }



            string Visible3;
            if (chkVP3.Checked)
            {
                Visible3 = "1";
            }
            else
            {
                Visible3 = "0";
            }



            string Visible2;
            if (chkVP2.Checked)
            {
                Visible2 = "1";
            }
            else
            {
                Visible2 = "0";
            }



            string Visible1;
            if (chkVP1.Checked)
            {
                Visible1 = "1";
            }
            else
            {
                Visible1 = "0";
            }

            // Each call resolves the branch again and runs its own UPDATE. The nineteen updates
            // run in order from slot 19 to slot 1, with no transaction around them. If one call
            // throws, the earlier slots stay saved and the later slots are not sent.
            UpdatePrinterLable(id19.Value, Visible19, txtPrinterName19.Text);

            UpdatePrinterLable(id18.Value, Visible18, txtPrinterName18.Text);
             
            UpdatePrinterLable(id17.Value, Visible17, txtPrinterName17.Text);

            UpdatePrinterLable(id16.Value, Visible16, txtPrinterName16.Text);

            UpdatePrinterLable(id15.Value, Visible15, txtPrinterName15.Text);

            UpdatePrinterLable(id14.Value, Visible14, txtPrinterName14.Text);

            UpdatePrinterLable(id13.Value, Visible13, txtPrinterName13.Text);

            UpdatePrinterLable(id12.Value, Visible12, txtPrinterName12.Text);


            UpdatePrinterLable(id11.Value, Visible11, txtPrinterName11.Text);

            UpdatePrinterLable(id10.Value, Visible10, txtPrinterName10.Text);

            UpdatePrinterLable(id9.Value, Visible9, txtPrinterName9.Text);

            UpdatePrinterLable(id8.Value, Visible8, txtPrinterName8.Text);

            UpdatePrinterLable(id7.Value, Visible7, txtPrinterName7.Text);

            UpdatePrinterLable(id6.Value, Visible6, txtPrinterName6.Text);

            UpdatePrinterLable(id5.Value, Visible5, txtPrinterName5.Text);

            UpdatePrinterLable(id4.Value, Visible4, txtPrinterName4.Text);

            UpdatePrinterLable(id3.Value, Visible3, txtPrinterName3.Text);

            UpdatePrinterLable(id2.Value, Visible2, txtPrinterName2.Text);

            UpdatePrinterLable(id1.Value, Visible1, txtPrinterName1.Text);

            // The reload uses the BranchAlias that the last UpdatePrinterLable call set, so the
            // slots are read back from the same schema that was just written.
            LoadPrinterValue();


            // The success alert is registered whatever the updates returned, because
            // UpdatePrinterLable gives no result back to this handler.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "err_msg",
               "alert(' PrinterLable  Updated Successfully '); ", true);

            // The modal is reopened by script because the postback would otherwise leave the
            // printer list closed.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalPrinterList();", true);

        }

        /// <summary>
        /// Writes one printer row. It first picks the schema into BranchAlias, then updates
        /// PrinterName and Visible for the row whose id matches, with all three values passed as
        /// parameters. An id that matches no row updates nothing and raises no error here.
        /// </summary>
        public void UpdatePrinterLable(string id, string Visible_Value, string PrinterName)
        {

            // When the branch drop-down is hidden, the session's HQ branch is always used. When it
            // is shown, the selected text decides the schema.
            if (cmbBranches.Visible)
            {
                BranchFullName = cmbBranches.SelectedItem.Text;
                // The text "HQ" is matched exactly and case-sensitively. Any other text is turned
                // into a schema name by GetBranchRealValue, which is given the HQ branch and the
                // user id from the session.
                if (BranchFullName == "HQ")
                {
                    BranchAlias = Session["Branch_HQ"].ToString();
                }
                else
                {
                    BranchFullName = cmbBranches.SelectedItem.Text;
                    // Session["Branch_HQ"] and Session["UserId"] must be present. Calling ToString
                    // on a missing session value throws NullReferenceException.
                    Cmb_BranchName = ObjUserBL.GetBranchRealValue(Session["Branch_HQ"].ToString(), Session["UserId"].ToString(), BranchFullName);
                    BranchAlias = Cmb_BranchName;

                }

            }
            else
            {
                BranchAlias = Session["Branch_HQ"].ToString();
            }

            // Only the schema comes from string.Format. The new values and the key are bound as
            // MySQL parameters.
            string str = "Update {0}.PrinterLable  set  PrinterName=@PrinterName,Visible=@Visible  where id=@id ;";
            string query = string.Format(str, BranchAlias);

            MySqlParameter[] pm = new MySqlParameter[] {
                    new MySqlParameter("@PrinterName", PrinterName),
                     new MySqlParameter("@Visible", Visible_Value),
                         new MySqlParameter("@id", id),
                    };

            int isupdate = 0;
            // The count of affected rows is stored in a local variable and not returned, so
            // callers cannot tell an update that changed nothing from one that succeeded.
            isupdate = ObjMain.ExecuteQuery(query, pm);

        }
      

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            string filter = string.Empty;
            // Resets the search box to the plain form-control class on every search, which clears
            // any other class the box had.
            txtSearchVal.CssClass = "form-control";

            // Both scripts are registered before any query runs. The page therefore jumps to the
            // inventory anchor and opens the inventory modal even when no branch below matches.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "hash", "location.hash = '#Inventoryx';", true);
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Pop", "ShowModalInventoryList();", true);
            // Resolves the branch the same way UpdatePrinterLable does, so BranchAlias here
            // follows the same HQ and session rules.
            if (cmbBranches.Visible)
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
                BranchAlias = Session["Branch_HQ"].ToString();
            }
            // Index 0 does nothing, so the grid keeps whatever it was last bound to.
            if (cmbSearch.SelectedIndex == 0)
            {

            }
            else if (cmbSearch.SelectedIndex == 1)
            {

                // A checked box keeps only rows where active is not 0. An unchecked box keeps only
                // rows where active is 0, so it shows inactive items only and does not show all
                // items.
                if (chkActiveonly.Checked)
                {
                    filter = " and I.active <> 0";
                }
                else
                {
                    filter = " and I.active = 0";
                }


                // Index 1 matches the inventory id exactly. The trimmed text is sent as a string
                // parameter and MySQL compares it to the id column.
                string strQ = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where I.Inventoryid=@SearchVal   " + filter;

                string strQ1 = string.Format(strQ, BranchAlias);
                MySqlParameter[] couponCode = new MySqlParameter[]{
                        new MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim())
                    };

                // DT is a page field, so the last search result stays on the page after the grid
                // is bound.
                DT = ObjMain.NewGetData_DT(strQ1, couponCode);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            else if (cmbSearch.SelectedIndex == 2)
            {
                if (chkActiveonly.Checked)
                {
                    filter = " and I.active <> 0";
                }
                else
                {
                    filter = " and I.active = 0";
                }


                // Index 2 is a substring match on the barcode. For the text "123", CONCAT gives
                // '%123%', which matches "A1234". Empty text gives '%%', which matches every
                // barcode that is not null. A % or _ typed by the user also acts as a wildcard.
                string strQ = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.barcode like CONCAT('%', @SearchVal, '%')  " + filter;
                MySqlParameter[] couponCode = new MySqlParameter[]{
                        new MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim())
                    };
                string strQ1 = string.Format(strQ, BranchAlias);

                DT = ObjMain.NewGetData_DT(strQ1, couponCode);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            else if (cmbSearch.SelectedIndex == 3)
            {
                if (chkActiveonly.Checked)
                {
                    filter = " and I.active <> 0";
                }
                else
                {
                    filter = " and I.active = 0";
                }


                // Index 3 is a substring match on the inventory name, using the same CONCAT
                // pattern as the barcode search.
                string strQ = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.InventoryName like CONCAT('%', @SearchVal, '%') " + filter;
                MySqlParameter[] couponCode = new MySqlParameter[]{
                        new MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim())
                    };

                string strQ1 = string.Format(strQ, BranchAlias);
                DT = ObjMain.NewGetData_DT(strQ1, couponCode);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            else if (cmbSearch.SelectedIndex == 4)
            {
                if (chkActiveonly.Checked)
                {
                    filter = " and I.active <> 0";
                }
                else
                {
                    filter = " and I.active = 0";
                }


                // Index 4 is a substring match on the description column.
                string strQ = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.Description like CONCAT('%', @SearchVal, '%') " + filter;

                MySqlParameter[] couponCode = new MySqlParameter[]{
                        new MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim())
                    };
                string strQ1 = string.Format(strQ, BranchAlias);

                DT = ObjMain.NewGetData_DT(strQ1, couponCode);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();


            }
            else if (cmbSearch.SelectedIndex == 5)
            {
                if (chkActiveonly.Checked)
                {
                    filter = " and I.active <> 0";
                }
                else
                {
                    filter = " and I.active = 0";
                }



                // Index 5 is an exact match on any of four price columns. The text is compared to
                // each column, so "2.50" finds an item whose Price is 2.50 or whose price3 is
                // 2.50. The whole OR group is in parentheses so that the active filter applies to
                // all four comparisons.
                string strQ1 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where (Price =@SearchVal  OR price2 =@SearchVal OR price3 =@SearchVal OR  price4 =@SearchVal) " + filter;

                string strQ = string.Format(strQ1, BranchAlias);
                MySqlParameter[] couponCode = new MySqlParameter[]{
                        new MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim())
                    };
                DT = ObjMain.NewGetData_DT(strQ, couponCode);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            else if (cmbSearch.SelectedIndex == 6)
            {

                // This branch builds its own filter1 variable, but it uses the same active rule as
                // the other branches.
                string filter1 = string.Empty;
                if (chkActiveonly.Checked)
                {
                    filter1 = " and I.active <> 0";
                }
                else
                {
                    filter1 = " and I.active = 0";
                }


                // Index 6 matches the category name and adds an on-hand figure. The inner join
                // keeps only items that have rows in inventorycostaverage, and GROUP BY folds
                // those rows into one result per item. OnHandICA sums pquantity minus CutQuantity
                // plus RetailQty over the item's rows. For example, rows (10, 2, 3) and (8, 1, 1)
                // give 5 + 6 = 11.
                string strQ = "Select *,sum(pquantity-(CutQuantity+RetailQty))as OnHandICA from {0}.inventory as I  join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  join {0}.inventorycostaverage ic on ic.inventoryid=i.inventoryid where c.categoryname like CONCAT('%', @SearchVal, '%')   " + filter1 + "    group by I.inventoryid";
                string strQ1 = string.Format(strQ, BranchAlias);
                MySqlParameter[] couponCode = new MySqlParameter[]{
                        new MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim())
                    };
                DT = ObjMain.NewGetData_DT(strQ1, couponCode);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
            else if (cmbSearch.SelectedIndex == 7)
            {
                if (chkActiveonly.Checked)
                {
                    filter = " and I.active <> 0";
                }
                else
                {
                    filter = " and I.active = 0";
                }


                // Index 7 is limited to items whose Class is '10', and then matches the barcode by
                // substring in the same way as index 2.
                string strQ = "Select * from {0}.inventory as I join {0}.inventorycategories as B on I.CategoryID = B.CategoryID Where Class = '10' and BarCode like CONCAT('%', @SearchVal, '%') " + filter;
                string strQ1 = string.Format(strQ, BranchAlias);
                MySqlParameter[] couponCode = new MySqlParameter[]{
                        new MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim())
                    };

                DT = ObjMain.NewGetData_DT(strQ1, couponCode);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }



            // This second chain is separate from the first one, but its indexes do not overlap
            // with it, so at most one query branch runs per click.
            if (cmbSearch.SelectedIndex == 8)
            {
                string gname = "group1";
                // Indexes 8 to 12 pass "group1" to "group5" along with the trimmed search text to
                // LoadGroupDetail. This method does not bind grdInventoryView itself for these
                // indexes.
                LoadGroupDetail(gname, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 9)
            {
                string gname = "group2";
                LoadGroupDetail(gname, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 10)
            {
                string gname = "group3";
                LoadGroupDetail(gname, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 11)
            {
                string gname = "group4";
                LoadGroupDetail(gname, txtSearchVal.Text.ToString().Trim());
            }
            else if (cmbSearch.SelectedIndex == 12)
            {
                string gname = "group5";
                LoadGroupDetail(gname, txtSearchVal.Text.ToString().Trim());
            }

            else if (cmbSearch.SelectedIndex == 14)
            {
                if (chkActiveonly.Checked)
                {
                    filter = " and I.active <> 0";
                }
                else
                {
                    filter = " and I.active = 0";
                }


                // Index 14 joins items to Webtakeawaychargeonly through I.Taid and matches the
                // takeaway caption by substring. Because the join is an inner join, items with no
                // matching Taid are left out.
                string strQ1 = "select * from {0}.inventory as I  join  {0}.Webtakeawaychargeonly as TA ON I.Taid=TA.id join {0}.inventorycategories  as c ON I.Categoryid=c.categoryid  where TA.Takeawaycaption  like CONCAT('%', @SearchVal, '%') " + filter;

                string strQ = string.Format(strQ1, BranchAlias);
                MySqlParameter[] couponCode = new MySqlParameter[]{
                        new MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim())
                    };
                DT = ObjMain.NewGetData_DT(strQ, couponCode);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();


            }

            else if (cmbSearch.SelectedIndex == 15)
            {
                if (chkActiveonly.Checked)
                {
                    filter = " and I.active <> 0";
                }
                else
                {
                    filter = " and I.active = 0";
                }

                // Index 15 is a substring match on StockCode.
                string strQ1 = "select * from {0}.inventory as I join  {0}.inventorycategories  as c ON I.Categoryid=c.categoryid where  I.StockCode like CONCAT('%', @SearchVal, '%') " + filter;
                MySqlParameter[] couponCode = new MySqlParameter[]{
                        new MySqlParameter("@SearchVal", txtSearchVal.Text.ToString().Trim())
                    };
                string strQ = string.Format(strQ1, BranchAlias);

                DT = ObjMain.NewGetData_DT(strQ, couponCode);
                grdInventoryView.DataSource = DT;
                grdInventoryView.DataBind();

            }
        }



        private void UploadToIOrderla()
        {


        }


        /// <summary>
        /// Lists items with Class 11 from the schema named by sDB, leaving out the row whose
        /// barcode is 'Round'. The result is bound to GrdMasterSlaveInventory. The search text
        /// comes from txtSearch, not from txtSearchVal.
        /// </summary>
        private void GetSlaveInventory(string sDB)
        {
            string Filter = string.Empty;
            // When cmbSSearch shows "All", or a value other than Barcode, Name or Description, no
            // filter is added and every row that passes the base conditions is returned.
            if (cmbSSearch.Text != "All")
            {
                if (cmbSSearch.Text == "Barcode")
                {
                    Filter = " and Barcode like CONCAT('%',@SearchText,'%') ";
                }
                else if (cmbSSearch.Text == "Name")
                {
                    Filter = " and InventoryName like CONCAT('%',@SearchText,'%') ";
                }
                else if (cmbSSearch.Text == "Description")
                {
                    Filter = " and Description like CONCAT('%',@SearchText,'%') ";
                }
            }

            // The filter is added after the fixed conditions with a leading "and". For "Name" with
            // the text "cola", the query adds "and InventoryName like '%cola%'".
            string strQ = "Select InventoryID,Barcode,InventoryName,Description from {0}.Inventory where Barcode <> 'Round' and Class = 11 " + Filter + "";
            // This local DT hides the page field of the same name, so this list does not replace
            // the main search result.
            DataTable DT = new DataTable();
            string strQ1 = string.Format(strQ, sDB);
            // The @SearchText parameter is always bound, even when no filter uses it. An unused
            // parameter has no effect on the query.
            MySqlParameter[] couponCode = new MySqlParameter[]{
                        new MySqlParameter("@SearchText", txtSearch.Text.Trim())
                    };
            DT = ObjMain.NewGetData_DT(strQ1, couponCode);

            GrdMasterSlaveInventory.DataSource = DT;
            GrdMasterSlaveInventory.DataBind();
        }
    }

}
