/*
 * These classes read a payment method query response. Root wraps a QueryResponse whose
 * PaymentMethod list holds one entry per method, with startPosition and maxResults for the
 * returned page and time stamping the response. Each entry has its name, type, Id, SyncToken and
 * MetaData times; Active reads as false if the key is missing.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace MilaLix.Model
{
    public class CQuickbookPaymenttype
    {
        public class MetaData
        {
            public DateTime CreateTime { get; set; }
            public DateTime LastUpdatedTime { get; set; }
        }

        public class PaymentMethod
        {
            public string Name { get; set; }
            public bool Active { get; set; }
            public string Type { get; set; }
            public string domain { get; set; }
            public bool sparse { get; set; }
            public string Id { get; set; }
            public string SyncToken { get; set; }
            public MetaData MetaData { get; set; }
        }

        public class QueryResponse
        {
            public List<PaymentMethod> PaymentMethod { get; set; }
            public int startPosition { get; set; }
            public int maxResults { get; set; }
        }

        public class Root
        {
            public QueryResponse QueryResponse { get; set; }
            public DateTime time { get; set; }
        }
    }
}
