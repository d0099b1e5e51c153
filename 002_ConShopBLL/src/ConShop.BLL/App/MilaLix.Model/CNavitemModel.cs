/*
 * Json.NET reads an OData collection of item rows into these classes. Item holds the context URL
 * and the lowercase "value" array. By default Json.NET matches keys case-insensitively, so this
 * casing reads the same way as Value in CNavBrand. CNAVItem.Value and CNavBrand.Value are separate
 * types and must be qualified by their outer class.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MilaLix.Model
{
    public class CNAVItem
    {
        public class Item
        {
            [JsonProperty("@odata.context")]
            public string odatacontext { get; set; }
            public List<Value> value { get; set; }
        }
        public class Value
        {
            [JsonProperty("@odata.etag")]
            public string odataetag { get; set; }
            public string item_No { get; set; }
            public string variantCode { get; set; }
            public string unitofMeasure { get; set; }
            public string referenceType { get; set; }
            public string referenceTypeNo { get; set; }
            public string item_CrossReferenceNo { get; set; }
            public string item_FentevanInventoryName { get; set; }
            public string item_Description { get; set; }
            public string item_GlobalDim2Code { get; set; }
            /// <summary>
            /// The price comes in as text, so callers parse it before doing arithmetic.
            /// </summary>
            public string item_SalesPriceAmount { get; set; }
            public string item_BaseUnitOfMeasure { get; set; }
        }
    }
}
