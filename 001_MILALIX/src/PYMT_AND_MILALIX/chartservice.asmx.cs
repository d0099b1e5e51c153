/*
 * Script-callable ASMX web service whose GetTotAmtByMonth method turns a DataTable kept in the
 * session under "DtResult" into a list of ChartEntity items, one per row in table order. Each item
 * carries the month label, the sales total as a whole number and a drilldown flag set to true.
 * Something earlier in the same session must store that table, because this class only reads it.
 * The other fields are set up whenever an instance is constructed, including connection strings
 * read from configuration and date strings taken from the server clock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Web;
using System.Web.Services;



namespace MILALIX.Services
{
    /// <summary>
    /// ScriptService lets client-side script call the web methods and get their results back as
    /// serialized objects.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class chartservice : System.Web.Services.WebService
    {
        /// <summary>
        /// new DateTime() equals DateTime.MinValue until something assigns this field.
        /// </summary>
        DateTime MonthstartDt = new DateTime();
        decimal GotSaleAmt = 0;
        decimal JanAmt = 0;
        decimal JanGTot = 0; // Jan Gross Total
        decimal FebAmt = 0;
        decimal FebGTot = 0; // Feb Gross Total
        decimal MarAmt = 0;  
        decimal MarGTot = 0; // MAR Gross Total
        decimal AprAmt = 0; 
        decimal AprGTot = 0; // Apr Gross Total
        decimal MayAmt = 0;
        decimal MayGTot = 0;// May Gross Total
        decimal JuneAmt = 0;
        decimal JunGTot = 0;// Jun Gross Total
        decimal JulAmt = 0;
        decimal JulGTot = 0;// Jul Gross Total
        decimal AugAmt = 0;
        decimal AugGTot = 0;// Aug Gross Total
        decimal SepAmt = 0;
        decimal SepGTot = 0;// Sep Gross Total
        decimal OctAmt = 0;
        decimal OctGTot = 0;// Oct Gross Total
        decimal NovAmt = 0;
        decimal NovGTot = 0;// Nov Gross Total
        decimal DecAmt = 0;
        decimal DecGTot = 0;// Dec Gross Total
        string MonthName ;
        decimal TotMonthlyAmt = 0;
        decimal TotaCurrAmt = 0;


        /// <summary>
        /// EnableSession must stay true because the method reads Session, which is null in an ASMX
        /// method without it.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public List<ChartEntity> GetTotAmtByMonth()
        {
           
            List<ChartEntity> listitems = new List<ChartEntity>();
            DataSet Ds = new DataSet();
            DataTable Dt = new DataTable();

            // A missing entry gives null and so an empty list, while a stored object that is not a
            // DataTable makes this cast throw InvalidCastException.
            Dt = (DataTable)Session["DtResult"]; 
            if (Dt != null)
            {
                if (Dt.Rows.Count > 0)
                {
                    if (Dt.Rows.Count > 0)
                    {
                        
                        // Each row needs "Month" and "TotalsalesAmt" columns, or the indexer
                        // throws ArgumentException.
                        foreach (DataRow row in Dt.Rows)
                        {
                            // Convert.ToInt32 rounds a decimal total to the nearest even integer,
                            // so 1250.5 becomes 1250 and 1251.5 becomes 1252. A DBNull total
                            // throws InvalidCastException, and a value beyond int range throws
                            // OverflowException.
                            listitems.Add(new ChartEntity
                            {

                                Month = row["Month"].ToString(),
                                amount = Convert.ToInt32(row["TotalsalesAmt"]),
                                drilldown = true,

                            });
                        }
                    }
                }

            }
            // The caller gets an empty list, not null, when there is no table or it has no rows.
            return listitems;
        }


        /// <summary>
        /// The property names are serialized as written, so the client reads Month, amount and
        /// drilldown in exactly that casing.
        /// </summary>
        public class ChartEntity
        {
            public string Month { get; set; }
            public int amount { get; set; }
            public bool drilldown { get; set; }
        }


        CLS_BL.BL_SELECT ObjSel = new CLS_BL.BL_SELECT();
        CLS_BL.BLCompany ObjBL = new CLS_BL.BLCompany();
        CLS_PL.PLCOMMON ObjPL = new CLS_PL.PLCOMMON();
        CLS_BL.BL_USER ObjUserBL = new CLS_BL.BL_USER();
        CLS_PL.PLCUSTOMER ObjCustPL = new CLS_PL.PLCUSTOMER();

        int K = 0;
        int L = 0;
        /// <summary>
        /// An indexer lookup for a missing connection-string name returns null, so construction
        /// fails with NullReferenceException if either entry is absent.
        /// </summary>
        string ConStr = System.Configuration.ConfigurationManager.ConnectionStrings["ConMysql"].ConnectionString;
        string ConStr_Rds = System.Configuration.ConfigurationManager.ConnectionStrings["ConRDS"].ConnectionString;
        /// <summary>
        /// These strings use the server's local time at the moment the instance is constructed,
        /// with a four-digit year and a 24-hour clock.
        /// </summary>
        string Curr_Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string Curr_DateOnly = System.DateTime.Now.ToString("yyyy-MM-dd");
        string YearAlone = System.DateTime.Now.Year.ToString();
        /// <summary>
        /// Monthid has no zero padding, so March gives "3" while Curr_DateOnly shows "03".
        /// </summary>
        string Monthid = System.DateTime.Now.Month.ToString();
        
        CLS_DL.MYSQLDB ObjMain = new CLS_DL.MYSQLDB();
        DataTable DT = new DataTable();
        DataTable Dt2 = new DataTable();
        DataTable DtLicense = new DataTable();
        DataTable Dtt = new DataTable();
        DataTable DtLinechart = new DataTable();
        DataTable ReadResult = new DataTable();

            
        string UserId = string.Empty;
        string UserName = string.Empty;
        string PortalTypeId = string.Empty;
        string cd_Id = string.Empty;
        string Datapath = string.Empty;
        string cd_BranchAlias = string.Empty;
        string IsMultiBranch = string.Empty;
        string IsSuperAdmin = string.Empty;
        string Cd_BranchName = string.Empty;
        string Rcd_id = string.Empty;
        string RPortalid = string.Empty;
        string PID = string.Empty;
        string Page_Acess = string.Empty;
        string Read_Acess = string.Empty;
        string Write_Acess = string.Empty;
        string Isdowld_Acess = string.Empty;
        DataTable DtCSun = new DataTable();
       string RBranchid = string.Empty;
       string RBranchNam = string.Empty;
       string RData_Constring = string.Empty;
      DataTable DTFinalSalesData = new DataTable();
      DataTable DTFinalSalesAmt = new DataTable();
        DataTable DtResult = new DataTable();
        DataTable Dtadd = new DataTable();

    }
}
