/*
 * Sends the site's REST calls with RestSharp: the backend API at APIBaseURL, a Business Central
 * OData service at NavAPIURL, and QuickBooks, Zoho Books and Xero at URLs the caller passes in.
 * Public methods only choose the verb, route, query pairs and JSON body. CallAPI or a per-service
 * helper builds the request, and Execute sends it and returns the raw response body as a string
 * for the caller to parse. GetBarerToken and Nav_GetBarerTokenAsync fetch a new token on each
 * call, and callers pass it back in; nothing is cached. A thrown exception is logged and becomes
 * an empty string.
 */
using System;
using System.Configuration;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace CLS_BL
{
    public class BL_API
    {
        BL_ErrorLog ObjLog = new BL_ErrorLog();
        /// <summary>
        /// Read from appSettings when the instance is created. Every backend route is relative to
        /// APIBaseURL and every Nav resource to NavAPIURL.
        /// </summary>
        string APIBaseURL = ConfigurationManager.AppSettings["APIBaseURL"];
        string NavAPIURL = ConfigurationManager.AppSettings["NavAPIURL"];

        //Runs one request and gives back the response body
        private string Execute(string url, RestRequest request)
        {
            string result = string.Empty;
            try
            {
                var client = new RestClient(url);
                IRestResponse response = client.Execute(request);
                result = response.Content;
            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
                MILALIX.Log.Error(ex.Message);
            }
            return result;
        }

        //Backend API call: bearer token, query parameters as name/value pairs, JSON body when given
        private string CallAPI(Method method, string route, string token, string jsondata, params object[] query)
        {
            var request = new RestRequest(route, method);
            // The token is not checked. An empty one, as AccessToken gives after a failure, still
            // goes out as "Bearer ", and the caller gets back the server's refusal.
            request.AddHeader("Authorization", "Bearer " + token);
            // The test i + 1 < Length skips a trailing unpaired item: with 3 items, i=0 adds the
            // first pair and i=2 stops because 3 < 3 is false.
            for (int i = 0; i + 1 < query.Length; i += 2)
                request.AddQueryParameter(query[i].ToString(), Convert.ToString(query[i + 1]));
            // Only null means no body; any other string, even an empty one, is sent as an
            // application/json body.
            if (jsondata != null)
                request.AddParameter("application/json", jsondata, ParameterType.RequestBody);
            return Execute(APIBaseURL, request);
        }

        //Token request of an OAuth service (form post), Basic auth when client id and secret are given
        private string TokenRequest(string url, string route, string clientid, string secret, params string[] form)
        {
            var request = new RestRequest(route, Method.POST);
            request.AddHeader("Accept", "application/json");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            if (clientid != null)
                request.AddHeader("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(clientid + ":" + secret)));
            for (int i = 0; i + 1 < form.Length; i += 2)
                request.AddParameter(form[i], form[i + 1]);
            return Execute(url, request);
        }

        /// <summary>
        /// Reads access_token from a token reply. An empty or non-JSON reply makes Parse throw, and
        /// a missing field gives a null JToken whose ToString throws. Either way the error is
        /// logged and an empty string is returned.
        /// </summary>
        private string AccessToken(string json)
        {
            string token = string.Empty;
            try
            {
                token = JObject.Parse(json)["access_token"].ToString();
            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
                MILALIX.Log.Error(ex.Message);
            }
            return token;
        }

        #region Token / Security
        /// <summary>
        /// Password grant posted to APIBaseURL + token, with the APIUserName and APIPassword
        /// settings as form fields. Each call is a new round trip, and an empty string means no
        /// token was obtained.
        /// </summary>
        public string GetBarerToken()
        {
            return AccessToken(TokenRequest(APIBaseURL, "token", null, null, "grant_type", "password",
                "username", ConfigurationManager.AppSettings["APIUserName"], "password", ConfigurationManager.AppSettings["APIPassword"]));
        }

        //AES key of the branch database (the API answers a JSON string)
        public string Get_AESKey(string db)
        {
            string key = string.Empty;
            try
            {
                key = JsonConvert.DeserializeObject<string>(CallAPI(Method.GET, "api/Security/GetAESKey", GetBarerToken(), null, "dbname", db));
            }
            catch (Exception ex)
            {
                ObjLog.Write(ex);
                MILALIX.Log.Error(ex.Message);
            }
            return key ?? string.Empty;
        }

        /// <summary>
        /// Nothing is encrypted or decrypted here. jsondata goes out as given, with no dbname, and
        /// the reply text comes back unchanged.
        /// </summary>
        public string API_POSTCALL_GET_DECRYPTED(string token, string jsondata) { return CallAPI(Method.POST, "api/Security/PostGetDecrypted", token, jsondata); }
        #endregion

        #region Web ordering ini
        /// <summary>
        /// Every wrapper from here through the PDPA region only sets the verb, route and query
        /// pairs for CallAPI. Most send db as dbname, and all return the raw text from Execute.
        /// </summary>
        public string API_GET_INIWebOrderingIniValue(string token, string db, string iniid) { return CallAPI(Method.GET, "api/WebOrderingIni/GetINIWebOrderingIniValue", token, null, "dbname", db, "iniid", iniid); }
        #endregion

        #region Inventory
        public string GET_Inventories(string token, string db) { return CallAPI(Method.GET, "api/Inventory/GetInventories", token, null, "dbname", db); }
        public string GET_Categories(string token, string db) { return CallAPI(Method.GET, "api/Inventory/GetCategories", token, null, "dbname", db); }
        public string GET_InventoryCostAverage(string token, string db) { return CallAPI(Method.GET, "api/Inventory/GetInventoryCostAverage", token, null, "dbname", db); }
        public string PUT_InventoryCostAverage(string token, string db, string jsondata) { return CallAPI(Method.PUT, "api/Inventory/PutInventoryCostAverage", token, jsondata, "dbname", db); }
        public string GET_InventoryCostAverageDetail(string token, string db) { return CallAPI(Method.GET, "api/Inventory/GetInventoryCostAverageDetail", token, null, "dbname", db); }
        public string POST_InventoryCostAverageDetail(string token, string db, string jsondata) { return CallAPI(Method.POST, "api/Inventory/PostInventoryCostAverageDetail", token, jsondata, "dbname", db); }
        public string POST_InventoryAdjust(string token, string db, string jsondata) { return CallAPI(Method.POST, "api/Inventory/PostInventoryAdjust", token, jsondata, "dbname", db); }
        #endregion

        #region Stock adjust
        public string GET_StockAdjustGroupUnit(string token, string db) { return CallAPI(Method.GET, "api/StockAdjust/GetStockAdjustGroupUnit", token, null, "dbname", db); }
        public string GET_StockAdjustUnit(string token, string db) { return CallAPI(Method.GET, "api/StockAdjust/GetStockAdjustUnit", token, null, "dbname", db); }
        public string POST_StockAdjustGroup(string token, string db, string jsondata) { return CallAPI(Method.POST, "api/StockAdjust/PostStockAdjustGroup", token, jsondata, "dbname", db); }
        public string POST_StockAdjustUnit(string token, string db, string jsondata) { return CallAPI(Method.POST, "api/StockAdjust/PostStockAdjustUnit", token, jsondata, "dbname", db); }
        /// <summary>
        /// The by-ID PUTs take no db, so they send no dbname query parameter, only the body.
        /// </summary>
        public string PUT_StockAdjustGroupUnit_by_ID(string token, string jsondata) { return CallAPI(Method.PUT, "api/StockAdjust/PutStockAdjustGroupUnitByID", token, jsondata); }
        public string PUT_StockAdjustUnit_by_ID(string token, string jsondata) { return CallAPI(Method.PUT, "api/StockAdjust/PutStockAdjustUnitByID", token, jsondata); }
        #endregion

        #region Stock transfer / receive / return
        public string GET_TransferStockList(string token, string db) { return CallAPI(Method.GET, "api/StockTransfer/GetTransferStockList", token, null, "dbname", db); }
        public string POST_TransferStock(string token, string db, string jsondata) { return CallAPI(Method.POST, "api/StockTransfer/PostTransferStock", token, jsondata, "dbname", db); }
        public string PUT_TransferStock(string token, string jsondata) { return CallAPI(Method.PUT, "api/StockTransfer/PutTransferStock", token, jsondata); }
        public string PUT_TransferStockDetailedCost(string token, string jsondata) { return CallAPI(Method.PUT, "api/StockTransfer/PutTransferStockDetailedCost", token, jsondata); }
        public string POST_StockTransferDetailedCost(string token, string db, string jsondata) { return CallAPI(Method.POST, "api/StockTransfer/PostStockTransferDetailedCost", token, jsondata, "dbname", db); }
        /// <summary>
        /// transferid goes out as decimal text through Convert.ToString, so 17 becomes
        /// transferid=17.
        /// </summary>
        public string DELETE_StockTransferDetailedCost(string token, string db, int transferid) { return CallAPI(Method.DELETE, "api/StockTransfer/DeleteStockTransferDetailedCost", token, null, "dbname", db, "transferid", transferid); }

        public string GET_ReceiveStockList(string token, string db) { return CallAPI(Method.GET, "api/ReceiveStock/GetReceiveStockList", token, null, "dbname", db); }
        public string GET_ReceiveStockByReceiveId(string token, string db, int receiveid) { return CallAPI(Method.GET, "api/ReceiveStock/GetReceiveStockByReceiveId", token, null, "dbname", db, "receiveid", receiveid); }
        public string POST_ReceiveStock(string token, string db, string jsondata) { return CallAPI(Method.POST, "api/ReceiveStock/PostReceiveStock", token, jsondata, "dbname", db); }
        public string PUT_ReceiveStock(string token, string jsondata) { return CallAPI(Method.PUT, "api/ReceiveStock/PutReceiveStock", token, jsondata); }
        public string PUT_ReceiveStockDetailedCost(string token, string jsondata) { return CallAPI(Method.PUT, "api/ReceiveStock/PutReceiveStockDetailedCost", token, jsondata); }

        public string GET_ReturnStockDetailList(string token, string db) { return CallAPI(Method.GET, "api/ReturnStock/GetReturnStockDetailList", token, null, "dbname", db); }
        public string POST_ReturnStock(string token, string db, string jsondata) { return CallAPI(Method.POST, "api/ReturnStock/PostReturnStock", token, jsondata, "dbname", db); }
        #endregion

        #region Sales invoice
        public string GET_AllTax(string token, string db) { return CallAPI(Method.GET, "api/SalesInvoice/GetAllTax", token, null, "dbname", db); }
        public string GET_AllPaymentType(string token, string db) { return CallAPI(Method.GET, "api/SalesInvoice/GetAllPaymentType", token, null, "dbname", db); }
        public string GET_LASTSITrans(string token, string db) { return CallAPI(Method.GET, "api/SalesInvoice/GetLastSITrans", token, null, "dbname", db); }
        public string GET_LASTSITranspayment(string token, string db) { return CallAPI(Method.GET, "api/SalesInvoice/GetLastSITranspayment", token, null, "dbname", db); }
        /// <summary>
        /// Both dates are sent as yyyy-MM-dd, so the time of day is dropped and each end names a
        /// whole day.
        /// </summary>
        public string GET_SITransactionbyDateRange(string token, string db, DateTime startdate, DateTime enddate) { return CallAPI(Method.GET, "api/SalesInvoice/GetSITransactionByDateRange", token, null, "dbname", db, "startdate", startdate.ToString("yyyy-MM-dd"), "enddate", enddate.ToString("yyyy-MM-dd")); }
        public string Get_SITranspayment_By_TransID(string token, string db, int transid) { return CallAPI(Method.GET, "api/SalesInvoice/GetSITranspaymentByTransID", token, null, "dbname", db, "transid", transid); }
        public string POST_SITransaction(string token, string db, string jsondata) { return CallAPI(Method.POST, "api/SalesInvoice/PostSITransaction", token, jsondata, "dbname", db); }
        public string POST_SITranspyment(string token, string db, string jsondata) { return CallAPI(Method.POST, "api/SalesInvoice/PostSITranspayment", token, jsondata, "dbname", db); }
        public string POST_SITransDetailCosting(string token, string db, string jsondata) { return CallAPI(Method.POST, "api/SalesInvoice/PostSITransDetailCosting", token, jsondata, "dbname", db); }
        public string PUT_SITrans(string token, string db, string jsondata) { return CallAPI(Method.PUT, "api/SalesInvoice/PutSITrans", token, jsondata, "dbname", db); }
        /// <summary>
        /// The transaction, its details and its payments are deleted by three separate requests.
        /// Nothing here groups them, so a caller removing all three must cope with one request
        /// failing after another has succeeded.
        /// </summary>
        public string DELETE_SITransbyTransID(string token, string db, int transid) { return CallAPI(Method.DELETE, "api/SalesInvoice/DeleteSITransByTransID", token, null, "dbname", db, "transid", transid); }
        public string DELETE_SITransdetailbyTransID(string token, string db, int transid) { return CallAPI(Method.DELETE, "api/SalesInvoice/DeleteSITransdetailByTransID", token, null, "dbname", db, "transid", transid); }
        public string DELETE_SITranspaymentbyTransID(string token, string db, int transid) { return CallAPI(Method.DELETE, "api/SalesInvoice/DeleteSITranspaymentByTransID", token, null, "dbname", db, "transid", transid); }
        #endregion

        #region iCRM (membership, cashback, points)
        /// <summary>
        /// The iCRM_ methods take db before token, the reverse of the other wrappers. Both are
        /// strings, so swapping them still compiles but sends the token as dbname.
        /// </summary>
        public string iCRM_GetMembershipByMembershipId(string db, string token, string membershipid) { return CallAPI(Method.GET, "api/iCRM/GetMembershipByMembershipId", token, null, "dbname", db, "membershipid", membershipid); }
        public string iCRM_CashbackBalance_By_CID(string db, string token, string cid) { return CallAPI(Method.GET, "api/iCRM/GetCashbackBalanceByCID", token, null, "dbname", db, "cid", cid); }
        public string iCRM_CashbackTransactionCreate(string db, string token, string jsondata) { return CallAPI(Method.POST, "api/iCRM/PostCashbackTransactionCreate", token, jsondata, "dbname", db); }
        public string iCRM_ILoyaltyPointsDetail_Create(string db, string token, string jsondata) { return CallAPI(Method.POST, "api/iCRM/PostILoyaltyPointsDetailCreate", token, jsondata, "dbname", db); }
        public string iCRM_GetAllCustomer(string db, string token) { return CallAPI(Method.GET, "api/iCRM/GetAllCustomer", token, null, "dbname", db); }
        public string API_GET_ICurrentPoints(string token, string db, string cid) { return CallAPI(Method.GET, "api/iCRM/GetICurrentPoints", token, null, "dbname", db, "cid", cid); }
        public string API_GET_PEMonths_By_Peid(string token, string db, int peid) { return CallAPI(Method.GET, "api/iCRM/GetPEMonthsByPeid", token, null, "dbname", db, "peid", peid); }
        /// <summary>
        /// These PUTs take no db argument, so no dbname is sent.
        /// </summary>
        public string UpdateCurrentPointValue(string token, string jsondata) { return CallAPI(Method.PUT, "api/iCRM/PutCurrentPointValue", token, jsondata); }
        public string UpdateCurrentPointValueWithPointExpiryMonths(string token, string jsondata) { return CallAPI(Method.PUT, "api/iCRM/PutCurrentPointValueWithPointExpiryMonths", token, jsondata); }
        #endregion

        #region Kiosk banner / landing image / PDPA
        public string GET_AllBannerImage(string token, string db) { return CallAPI(Method.GET, "api/Kiosk/GetAllBannerImage", token, null, "dbname", db); }
        public string POST_BannerImage(string token, string db, string jsondata) { return CallAPI(Method.POST, "api/Kiosk/PostBannerImage", token, jsondata, "dbname", db); }
        public string PUT_BannerImage(string token, string jsondata) { return CallAPI(Method.PUT, "api/Kiosk/PutBannerImage", token, jsondata); }
        public string DELETE_BannerImageByID(string token, string db, int id) { return CallAPI(Method.DELETE, "api/Kiosk/DeleteBannerImageByID", token, null, "dbname", db, "id", id); }
        public string GET_AllLandingImage(string token, string db) { return CallAPI(Method.GET, "api/Kiosk/GetAllLandingImage", token, null, "dbname", db); }
        public string POST_LandingImage(string token, string db, string jsondata) { return CallAPI(Method.POST, "api/Kiosk/PostLandingImage", token, jsondata, "dbname", db); }
        public string PUT_LandingImageByID(string token, string db, string jsondata) { return CallAPI(Method.PUT, "api/Kiosk/PutLandingImageByID", token, jsondata, "dbname", db); }
        public string DELETE_LandingImageByID(string token, string db, int id) { return CallAPI(Method.DELETE, "api/Kiosk/DeleteLandingImageByID", token, null, "dbname", db, "id", id); }

        public string GET_PDPA(string token, string db) { return CallAPI(Method.GET, "api/PDPA/GetPDPA", token, null, "dbname", db); }
        public string PUTPDPAContent(string token, string jsondata) { return CallAPI(Method.PUT, "api/PDPA/PutPDPAContent", token, jsondata); }
        #endregion

        #region NAV (Business Central OData)
        /// <summary>
        /// Client-credentials grant against NavAPIURL + token, with NavClientID and NavClientSecret
        /// as form fields; clientid is null, so no Basic header is sent. It runs synchronously and,
        /// like GetBarerToken, gives an empty string on failure.
        /// </summary>
        public string Nav_GetBarerTokenAsync()
        {
            return AccessToken(TokenRequest(NavAPIURL, "token", null, null, "grant_type", "client_credentials",
                "client_id", ConfigurationManager.AppSettings["NavClientID"], "client_secret", ConfigurationManager.AppSettings["NavClientSecret"]));
        }

        /// <summary>
        /// Requests the resource Brand relative to NavAPIURL. No OData query options are added, so
        /// the reply is whatever the service returns for the whole entity set.
        /// </summary>
        public string Nav_GET_Brand(string token)
        {
            var request = new RestRequest("Brand", Method.GET);
            request.AddHeader("Authorization", "Bearer " + token);
            return Execute(NavAPIURL, request);
        }

        public string Nav_GET_Item(string token)
        {
            var request = new RestRequest("Item", Method.GET);
            request.AddHeader("Authorization", "Bearer " + token);
            return Execute(NavAPIURL, request);
        }
        #endregion

        #region QuickBooks (URLs from the branch's Quickbookauth row)
        /// <summary>
        /// Refresh-token grant posted to tokenurl itself (the route is empty), with the client id
        /// and secret in a Basic header. Unlike GetBarerToken, it returns the whole JSON reply
        /// rather than access_token alone, so the caller picks out the fields it needs.
        /// </summary>
        public string Quickbook_GetAccessToken(string refreshtoken, string tokenurl, string clientid, string secret)
        {
            return TokenRequest(tokenurl, "", clientid, secret, "grant_type", "refresh_token", "refresh_token", refreshtoken);
        }

        /// <summary>
        /// The request has no resource, so the full address is built into the client URL as
        /// baseurl/v3/company/realmid/path. TrimEnd stops a doubled slash: base x/ with realm 123
        /// and path invoice gives x/v3/company/123/invoice.
        /// </summary>
        private string QuickbookCall(Method method, string accesstoken, string realmid, string baseurl, string path, string jsondata, string query)
        {
            var request = new RestRequest(method);
            request.AddHeader("Authorization", "Bearer " + accesstoken);
            request.AddHeader("Accept", "application/json");
            // query is a query statement sent as the query parameter and URL-encoded by RestSharp.
            // Only the two GET wrappers pass one.
            if (query != null)
                request.AddQueryParameter("query", query);
            if (jsondata != null)
                request.AddParameter("application/json", jsondata, ParameterType.RequestBody);
            return Execute(baseurl.TrimEnd('/') + "/v3/company/" + realmid + "/" + path, request);
        }

        /// <summary>
        /// Both GETs call the query endpoint with a select over one entity, and no paging clause is
        /// added.
        /// </summary>
        public string Quickbook_GetPaymenttypes(string accesstoken, string realmid, string baseurl) { return QuickbookCall(Method.GET, accesstoken, realmid, baseurl, "query", null, "select * from PaymentMethod"); }
        public string Quickbook_GetItems(string accesstoken, string realmid, string baseurl) { return QuickbookCall(Method.GET, accesstoken, realmid, baseurl, "query", null, "select * from Item"); }
        public string Quickbook_CreateInvoice(string accesstoken, string realmid, string jsondata, string baseurl) { return QuickbookCall(Method.POST, accesstoken, realmid, baseurl, "invoice", jsondata, null); }
        public string Quickbook_CreatePayment(string accesstoken, string realmid, string jsondata, string baseurl) { return QuickbookCall(Method.POST, accesstoken, realmid, baseurl, "payment", jsondata, null); }
        #endregion

        #region Zoho Books (URLs from the branch's zohoAuth row)
        /// <summary>
        /// Zoho gets the client id and secret as form fields with no Basic header, unlike the
        /// QuickBooks and Xero token calls. The whole JSON reply is returned.
        /// </summary>
        public string Zoho_GetAccessToken(string refreshtoken, string tokenurl, string clientid, string secret)
        {
            return TokenRequest(tokenurl, "", null, null, "refresh_token", refreshtoken, "client_id", clientid, "client_secret", secret, "grant_type", "refresh_token");
        }

        /// <summary>
        /// Uses the Zoho-oauthtoken scheme rather than Bearer and sends organization_id on every
        /// request. jsondata is always attached as the body, and the URL is baseurl plus path with
        /// one slash between them.
        /// </summary>
        private string ZohoPost(string accesstoken, string baseurl, string path, string jsondata, string organizationid)
        {
            var request = new RestRequest(Method.POST);
            request.AddHeader("Authorization", "Zoho-oauthtoken " + accesstoken);
            request.AddQueryParameter("organization_id", organizationid);
            request.AddParameter("application/json", jsondata, ParameterType.RequestBody);
            return Execute(baseurl.TrimEnd('/') + "/" + path, request);
        }

        public string Zoho_CreateInvoice(string accesstoken, string baseurl, string jsondata, string organizationid) { return ZohoPost(accesstoken, baseurl, "invoices", jsondata, organizationid); }
        public string Zoho_CreatePayment(string accesstoken, string baseurl, string jsondata, string organizationid) { return ZohoPost(accesstoken, baseurl, "customerpayments", jsondata, organizationid); }
        #endregion

        #region Xero (URLs from the branch's XeroAuth row)
        /// <summary>
        /// apikey fills the client id slot of the Basic header. Apart from that, this is the same
        /// refresh-token post as QuickBooks, and it returns the whole reply.
        /// </summary>
        public string Xero_GetAccessToken(string refreshtoken, string tokenurl, string apikey, string secret)
        {
            return TokenRequest(tokenurl, "", apikey, secret, "grant_type", "refresh_token", "refresh_token", refreshtoken);
        }

        /// <summary>
        /// The Xero-tenant-id header selects the organisation the call acts on, and the URL is
        /// joined the same way as in ZohoPost. The method is passed in: invoices go as POST and
        /// payments as PUT.
        /// </summary>
        private string XeroCall(Method method, string accesstoken, string path, string jsondata, string tenantid, string baseurl)
        {
            var request = new RestRequest(method);
            request.AddHeader("Authorization", "Bearer " + accesstoken);
            request.AddHeader("Xero-tenant-id", tenantid);
            request.AddHeader("Accept", "application/json");
            request.AddParameter("application/json", jsondata, ParameterType.RequestBody);
            return Execute(baseurl.TrimEnd('/') + "/" + path, request);
        }

        public string Xero_CreateInvoice(string accesstoken, string jsondata, string tenantid, string baseurl) { return XeroCall(Method.POST, accesstoken, "Invoices", jsondata, tenantid, baseurl); }
        public string Xero_UpdatePaymentDetails(string accesstoken, string jsondata, string tenantid, string baseurl) { return XeroCall(Method.PUT, accesstoken, "Payments", jsondata, tenantid, baseurl); }
        #endregion
    }
}
