/*
 * Json.NET reads an OData JSON collection into these classes. Brand holds the context URL and the
 * "value" array of Value rows, and each row carries its etag and three dimension strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MilaLix.Model
{
    public  class CNavBrand
    {
        public class Brand
        {
            /// <summary>
            /// JsonProperty is needed because the key contains "@" and ".", which a C# name cannot.
            /// </summary>
            [JsonProperty("@odata.context")]
            public string odatacontext { get; set; }
            public List<Value> Value { get; set; }
        }
        public class Value
        {
            [JsonProperty("@odata.etag")]
            public string odataetag { get; set; }
            public string dimensionCode { get; set; }
            public string dimValue_Code { get; set; }
            public string dimValue_Name { get; set; }
        }
    }
}
