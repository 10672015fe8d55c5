/*
 * Pushes one kind of unsent record through BelvoTraHelper on each request and answers with JSON.
 * The "type" query value picks customers, products or orders, and orders is the fallback. The
 * reply holds how many records were sent and how many remain unsent.
 */
using System.Web;
using System.Web.Script.Serialization;
using ZenvaLix.BelvoTra.Reporting.Helpers;


namespace ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra
{
    public class SendDataToBelvoTra : IHttpHandler
    {
        /// <summary>
        /// This field is set fresh in each ProcessRequest, and because IsReusable is false no
        /// instance serves two requests.
        /// </summary>
        private BelvoTraHelper _helper;

        public void ProcessRequest(HttpContext context)
        {
            // The request is limited to 60 seconds.
            context.Server.ScriptTimeout = 60;
            _helper = new BelvoTraHelper("", "", "", "");
            // A missing type becomes empty, so it falls to the default branch and sends orders.
            var type = context.Request.QueryString["type"] ?? string.Empty;
            var dataToReturn = HandleRequest(type);
            ReturnDataAsJson(context, dataToReturn);            
        }

        private static void ReturnDataAsJson(HttpContext context, object data)
        {
            var json = new JavaScriptSerializer();
            var dataStr = json.Serialize(data);
            context.Response.Clear();
            // The header lets a page from any origin read this JSON.
            context.Response.AddHeader("Access-Control-Allow-Origin", "*");
            context.Response.ContentType = "application/json";
            context.Response.Write(dataStr);
        }

        private object HandleRequest(string method)
        {
            // Matching ignores case, so "Customers" and "customers" both send customers; anything
            // unrecognised sends orders.
            switch (method.ToLower())
            {
                case "customers":
                    return SendCustomers();
                case "products":
                    return SendProducts();
                default:
                    return SendOrders();
            }
        }

        private object SendOrders()
        {
            // The remaining count is taken after sending, so it reflects what is still unsent once
            // this batch is done.
            var numberOfOrdersSent = _helper.SendOrdersNotAlreadySentToBelvoTra();
            var numberOfOrders = _helper.CountOrdersNotSentToBelvoTra();
            
            return new {numberSent = numberOfOrdersSent, numberRemaining = numberOfOrders};
        }

        private object SendCustomers()
        {
            var numberOfCustomersSent = _helper.SendCustomersNotYetSentToBelvoTra();
            var numberOfCustomers = _helper.CountCustomersNotSentToBelvoTra();
            
            return new { numberSent = numberOfCustomersSent, numberRemaining = numberOfCustomers };
        }

        private object SendProducts()
        {
            var numberOfProductsSent = _helper.SendProductsNotYetSentToBelvoTra();
            var numberOfProducts = _helper.CountProductsNotSentToBelvoTra();

            return new { numberSent = numberOfProductsSent, numberRemaining = numberOfProducts };
        }

        /// <summary>
        /// Returning false makes ASP.NET create a new handler instance for each request.
        /// </summary>
        public bool IsReusable
        {
            get { return false; }
        }
    }
}
