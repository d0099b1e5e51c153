/*
 * Builds Google Charts script for a combo chart from one hard-coded data row and puts it in the
 * ltScripts literal on the first request; the script draws into the element chart_div once the
 * library loads.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CLS_DL;
using CLS_BL;
using System.Text;

namespace MILALIX
{
    public partial class Testchart : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindChart();
            }
        }

        private void BindChart()
        {
            DataTable dt = new DataTable();
            

            StringBuilder sb = new StringBuilder();
            try
            {

                sb.Append("<script type='text/javascript'>  \r\n                    google.load('visualization', '1', {packages: ['corechart']});</script>  \r\n  \r\n                    <script type='text/javascript'>  \r\n                    function drawVisualization() {         \r\n                    var data = google.visualization.arrayToDataTable([  \r\n                    ['Month', 'Bolivia', 'Ecuador', 'Madagascar', 'Average'],");
                // Each data row is written with a trailing comma, so several rows could be
                // appended in the same form.
                sb.Append("['Jan'," + 50 + "," + 60 + "," + 80 + "," + 30 + "],");

                // Drops the last row's trailing comma before the array closes, so "...,30],"
                // becomes "...,30]".
                sb.Remove(sb.Length - 1, 1);

                sb.Append("]);");
                // Series 3 is zero-based, so it is the fourth column, Average, and it is drawn as
                // an area while the other series are drawn as bars.
                sb.Append("var options = { title : 'Monthly Coffee Production by Country', vAxis: {title: 'Cups'},  hAxis: {title: 'Month'}, seriesType: 'bars', series: {3: {type: 'area'}} };");
                sb.Append(" var chart = new google.visualization.ComboChart(document.getElementById('chart_div'));  chart.draw(data, options); } google.setOnLoadCallback(drawVisualization);");
                sb.Append(" </script>");
                ltScripts.Text = sb.ToString();
            }
            catch
            {

            }
            finally
            {
                // ToString has already copied the script into the literal, so clearing the builder
                // does not affect the page.
                sb.Clear();
            }
        }
    }
}
