// Stand-in for System.Web.DataVisualization (the ASP.NET Chart control), which Mono does not ship.
// Only what the site calls: a Chart web control that can be created.
using System.Web.UI.WebControls;

namespace System.Web.UI.DataVisualization.Charting
{
    public class Chart : WebControl
    {
    }
}
