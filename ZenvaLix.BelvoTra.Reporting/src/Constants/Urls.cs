using System.Configuration;

namespace ZenvaLix.BelvoTra.Reporting.Constants
{
    /// <summary>
    /// A container class for all publicly available urls that can be used by outside devs
    /// </summary>
    public class Urls
    {
        /// <summary>
        /// A container class for all local urls available in the reporting package
        /// </summary>
        public class Local
        {
            /// <summary>
            /// The BelvoTra dashboard url
            /// </summary>
            public const string Homepage = "/umbraco/zenvalix/belvotra/belvotra.aspx";
            /// <summary>
            /// The url to manually send local orders into BelvoTra via the API
            /// </summary>
            public const string BulkSendDataToBelvoTra = "/umbraco/zenvalix/belvotra/senddatatobelvotra.ashx";
            /// <summary>
            /// The url to the install page
            /// </summary>
            public const string InstallPage = "/umbraco/zenvalix/belvotra/install.aspx";
        }
        /// <summary>
        /// A container class for all remote urls available to the reporting package.
        /// </summary>
        public class Remote
        {
            /// <summary>
            /// The base url for all BelvoTra endpoints (the app setting BelvoTra.Url points it at another server)
            /// </summary>
            private static readonly string _baseUrl = ConfigurationManager.AppSettings["BelvoTra.Url"] ?? "http://www.reports-portal.example/";
            /// <summary>
            /// The base api url for the BelvoTra reporting api endpoints (the app setting BelvoTra.ApiUrl points it at another server)
            /// </summary>
            private static readonly string _apiBaseUrl = ConfigurationManager.AppSettings["BelvoTra.ApiUrl"] ?? "http://api.reports-portal.example/api/v1/";
            /// <summary>
            /// The url to where the header bar loads data from
            /// </summary>
            public static readonly string HeaderBar = _baseUrl + "mothership/zenvalix";
            /// <summary>
            /// The url a user should be redirected to if no API key is supplied
            /// </summary>
            public static readonly string NoApiKey = _baseUrl + "partner/landing/zenvalix";
            /// <summary>
            /// The url a user should be redirected to if an API key is supplied
            /// </summary>
            public static readonly string HasApiKey = _baseUrl + "mothership/zenvalixlogin";
            /// <summary>
            /// The url a user should be redirected to if the installation of the reporting package was successful
            /// </summary>
            public static readonly string InstallationSuccess = _baseUrl + "install/success/zenvalix";
            /// <summary>
            /// The BelvoTra api order endpoint url
            /// </summary>
            public static readonly string BelvoTraApiOrder = _apiBaseUrl + "orders?format=json";
            /// <summary>
            /// The BelvoTra api product endpoint url
            /// </summary>
            public static readonly string BelvoTraApiProduct = _apiBaseUrl + "products?format=json";
            /// <summary>
            /// The BelvoTra api customer endpoint url
            /// </summary>
            public static readonly string BelvoTraApiCustomer = _apiBaseUrl + "customers?format=json";
        }
    }
}
