/*
 * Master page that fills two labels on every request, one with the logged-in user's name and one
 * with the company name.
 */
using CLS_BL;
using CLS_DL;
using CLS_PL;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace MILALIX
{
    public partial class Subweb : System.Web.UI.MasterPage
    {
        BL_SELECT ObjSel = new BL_SELECT();
        BLCompany ObjBL = new BLCompany();
        PLCOMMON ObjPL = new PLCOMMON();
        BL_USER ObjUserBL = new BL_USER();
        PLCUSTOMER ObjCustPL = new PLCUSTOMER();

        string cd_ID = string.Empty;
        string cm_ID = string.Empty;
        string CompanyName = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
              lblSessionUser.Text = Session["UserName"].ToString();
            cd_ID = Session["Cd_Id"].ToString();
            // The company name takes two lookups: Session Cd_Id maps to a cm id, which then maps
            // to the name.
            cm_ID = ObjSel.GETcmid(cd_ID);
            CompanyName = ObjSel.GetComp_Name(cm_ID);
            lblCompanyName.Text = CompanyName;
        }



    }
}
