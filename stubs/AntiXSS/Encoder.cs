// Stand-in for the AntiXSS library (Microsoft.Security.Application), which no registry here serves.
// Only the members the site calls; the encoding is done by System.Web's own encoder.
using System.Web;

namespace Microsoft.Security.Application
{
    public static class Encoder
    {
        public static string HtmlEncode(string input)
        {
            return HttpUtility.HtmlEncode(input);
        }
    }
}
