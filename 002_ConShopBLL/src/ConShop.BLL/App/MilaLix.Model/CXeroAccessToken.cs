/*
 * Holds an OAuth 2.0 token response. Per that standard, expires_in counts seconds from when the
 * token was issued.
 */
using System.Web;

namespace MilaLix.Model
{
    public class CXeroAccessToken
    {
        public class RootToken
        {
            public string id_token { get; set; }
            public string access_token { get; set; }
            public int expires_in { get; set; }
            public string token_type { get; set; }
            public string refresh_token { get; set; }
            public string scope { get; set; }
        }
    }
}
