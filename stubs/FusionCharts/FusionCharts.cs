// Stand-in for the FusionCharts (InfoSoftGlobal) library, which no registry here serves.
// The real one embeds a Flash chart; this one draws the same chart XML as plain HTML bars.
using System;
using System.Globalization;
using System.Text;
using System.Web;
using System.Xml.Linq;

namespace InfoSoftGlobal
{
    public static class FusionCharts
    {
        public static string RenderChartHTML(string chartSWF, string strURL, string strXML, string chartId, string chartWidth, string chartHeight, bool debugMode)
        {
            var html = new StringBuilder();
            html.Append("<div id=\"" + HttpUtility.HtmlAttributeEncode(chartId) + "\" class=\"fusionchart\" style=\"width:" + chartWidth + "px\">");
            if (!string.IsNullOrEmpty(strXML))
            {
                XElement chart = Parse(strXML);
                double max = 0;
                foreach (XElement set in chart.Descendants("set"))
                    max = Math.Max(max, Value(set));
                foreach (XElement set in chart.Descendants("set"))
                {
                    string label = (string)set.Attribute("label") ?? (string)set.Attribute("name") ?? "";
                    double value = Value(set);
                    int width = max > 0 ? (int)(value * 100 / max) : 0;
                    html.Append("<div class=\"fc-row\"><span class=\"fc-label\">" + HttpUtility.HtmlEncode(label) + "</span> ");
                    html.Append("<span class=\"fc-bar\" style=\"display:inline-block;background:#4a90d9;height:12px;width:" + width + "%\"></span> ");
                    html.Append("<span class=\"fc-value\">" + value.ToString(CultureInfo.InvariantCulture) + "</span></div>");
                }
            }
            html.Append("</div>");
            return html.ToString();
        }

        // The real chart reads the XML out of an HTML attribute: &quot; in it stands for a quote there.
        private static XElement Parse(string xml)
        {
            try { return XElement.Parse(xml); }
            catch (System.Xml.XmlException) { return XElement.Parse(HttpUtility.HtmlDecode(xml)); }
        }

        private static double Value(XElement set)
        {
            double value;
            double.TryParse((string)set.Attribute("value"), NumberStyles.Any, CultureInfo.InvariantCulture, out value);
            return value;
        }
    }
}
