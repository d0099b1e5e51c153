/*
 * These classes read an item query response. Root wraps a QueryResponse whose Item list holds the
 * rows, with startPosition and maxResults describing the returned page and time stamping the
 * response. Each Item carries naming, pricing, account references, stock fields, an Id with a
 * SyncToken, and MetaData holding its create and update times.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace MilaLix.Model
{
    public class CQuickbookItem
    {
        /// <summary>
        /// The three account reference classes share the value/name shape but are distinct types,
        /// so one cannot be assigned to another's property.
        /// </summary>
        public class AssetAccountRef
        {
            public string value { get; set; }
            public string name { get; set; }
        }

        public class ExpenseAccountRef
        {
            public string value { get; set; }
            public string name { get; set; }
        }

        public class IncomeAccountRef
        {
            public string value { get; set; }
            public string name { get; set; }
        }

        public class Item
        {
            public string Name { get; set; }
            public string Description { get; set; }
            /// <summary>
            /// Non-nullable bool and double fields read as false or 0 when the JSON omits them, so
            /// an absent value looks the same as a real false or zero.
            /// </summary>
            public bool Active { get; set; }
            public string FullyQualifiedName { get; set; }
            public bool Taxable { get; set; }
            public double UnitPrice { get; set; }
            public string Type { get; set; }
            public IncomeAccountRef IncomeAccountRef { get; set; }
            public double PurchaseCost { get; set; }
            public bool TrackQtyOnHand { get; set; }
            public string domain { get; set; }
            public bool sparse { get; set; }
            public string Id { get; set; }
            public string SyncToken { get; set; }
            public MetaData MetaData { get; set; }
            public string PurchaseDesc { get; set; }
            public ExpenseAccountRef ExpenseAccountRef { get; set; }
            public AssetAccountRef AssetAccountRef { get; set; }
            /// <summary>
            /// Among the value-type fields, only QtyOnHand, SubItem, Level and ReorderPoint are
            /// nullable, so only these stay null when missing instead of becoming 0 or false.
            /// </summary>
            public int? QtyOnHand { get; set; }
            /// <summary>
            /// This date stays text, unlike the DateTime values in MetaData.
            /// </summary>
            public string InvStartDate { get; set; }
            public string Sku { get; set; }
            public bool? SubItem { get; set; }
            public ParentRef ParentRef { get; set; }
            public int? Level { get; set; }
            public TaxClassificationRef TaxClassificationRef { get; set; }
            public int? ReorderPoint { get; set; }
        }

        public class MetaData
        {
            public DateTime CreateTime { get; set; }
            public DateTime LastUpdatedTime { get; set; }
        }

        public class ParentRef
        {
            public string value { get; set; }
            public string name { get; set; }
        }

        public class QueryResponse
        {
            public List<Item> Item { get; set; }
            public int startPosition { get; set; }
            public int maxResults { get; set; }
        }

        public class Root
        {
            public QueryResponse QueryResponse { get; set; }
            public DateTime time { get; set; }
        }

        public class TaxClassificationRef
        {
            public string value { get; set; }
            public string name { get; set; }
        }

    }
}
