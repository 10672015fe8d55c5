using System;
using System.Configuration;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Http;
using System.Web.Security;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.Initialization;

namespace ZenvaLix.Web.UI
{
    public class InitializeAppsModule : IHttpModule
    {
        private static readonly object Lock = new object();
        private static readonly object Lock2 = new object();
        private static bool HasBeenInitialized { get; set; }
        private static bool HasBeenInitialized2 { get; set; }
         
        private static string PublicKey =
            @"<RSAKeyValue><Modulus>ws3qoEWe0V2sIwtIujUi00EoqIHi6hajiEjUgC44+3XgHWXkV3rZKTUXrSL2+lJcxLY2nkfYy0RtArjr1D2JXfW3zcQiQ3db6hHXwLhZjemFZoo2QEoxWLIZuDGI19q9Vk/+X0W/C0vHXmfGEX+6AaIbPCVW6dRlyUMUxTkZUg/Qcm1+C1a2blu9gda32tFkemOIfkJurLPOHP+hlMPrN87Whpk4SKmgmbCL14nYv7soqoU6r47iI7nhKtKtbbnTNKDV56lR4miMMbXh8+ExsSvEpPHtBnkj43++uCqt5fepyQ5WS51nYViICmeZIGTTp3CVEpAFl5skvADQW4mJLQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// ASP.NET calls Init once per pooled HttpApplication instance, so the one-time work below
        /// is guarded by static flags shared across instances.
        /// </summary>
        public void Init(HttpApplication context)
        {
            context.BeginRequest += OnBeginRequest;

            InitializeWebAPI();
            
        }

        /// <summary>
        /// Double-checked lock: the Web API configuration is finalized only once per application
        /// domain, however many modules are created.
        /// </summary>
        private void InitializeWebAPI()
        {
            if (!HasBeenInitialized2)
            {
                lock (Lock2)
                {
                    if (!HasBeenInitialized2)
                    {
                        GlobalConfiguration.Configuration.EnsureInitialized();

                        HasBeenInitialized2 = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on every request; initialization keeps being retried until the database is
        /// reachable and its version matches the assembly.
        /// </summary>
        private void OnBeginRequest(object sender, EventArgs eventArgs)
        {
            if (!HasBeenInitialized)
            {
                lock (Lock)
                {
                    // The flag is set only after the pipeline succeeds, so a failed or not-ready
                    // attempt is retried on the next request.
                    if (!HasBeenInitialized && IsZenvalixReady())
                    {
                        InitializeApps();

                        HasBeenInitialized = true;
                        
                    }
                }
            }

            // Status probe failures are swallowed so they can never break the actual request.
            try
            {
                ZenvalixStatusHandler((HttpApplication)sender);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Ready only when a connection string is found and the stored system version equals the
        /// ZenvaLix assembly version exactly.
        /// </summary>
        private bool IsZenvalixReady()
        {
            return !string.IsNullOrEmpty(GetConnectionString()) && DatabaseSystemVersion() == ZenvalixAssemblyVersion();
        }

        private Version ZenvalixAssemblyVersion()
        {
            return Assembly.Load("ZenvaLix").GetName().Version;
        }

        private Version DatabaseSystemVersion()
        {
            var systemVersion = "0.0.0.00000";

            string connectionString = GetConnectionString();

            if (string.IsNullOrEmpty(connectionString))
                return new Version(systemVersion);

            var commandText = "SELECT AssemblyVersion FROM zenvaLix_SystemVersion";

            using (var connection = DbConnectionFactory.Create(connectionString))
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = commandText;
                    connection.Open();

                    try
                    {
                        systemVersion = (string)command.ExecuteScalar();
                    }
                    catch (Exception)
                    {
                        return new Version(systemVersion);
                    }
                }
            }

            return new Version(systemVersion);
        }

        /// <summary>
        /// Returns null when no integration locator is present or locating fails; callers treat
        /// null and empty as not configured.
        /// </summary>
        private string GetConnectionString()
        {
            dynamic locator = GetConnectionStringLocator();
            if (locator == null)
            {
                return null;
            }
            // The locator is told to find the connection string itself rather than being given
            // one.
            locator.ConnectionString = "(auto)";

            try
            {
                return locator.LocateConnectionString();
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Tries each integration assembly in turn and uses the first one that is loaded; null if
        /// none is.
        /// </summary>
        private object GetConnectionStringLocator()
        {
            var type = Type.GetType("ZenvaLix.Kentico.Configuration.ConnectionStringLocator, ZenvaLix.Kentico") ??
                       Type.GetType("ZenvaLix.Sitecore.Configuration.ConnectionStringLocator, ZenvaLix.Sitecore") ??
                       Type.GetType("ZenvaLix.Sitefinity.Configuration.ConnectionStringLocator, ZenvaLix.Sitefinity") ??
                       Type.GetType("ZenvaLix.Umbraco7.Configuration.ConnectionStringLocator, ZenvaLix.Umbraco7") ??
                       Type.GetType("ZenvaLix.Umbraco8.Configuration.ConnectionStringLocator, ZenvaLix.Umbraco8");

            if (type != null)
            {
                return Activator.CreateInstance(type);
            }
            return null;
        }

        /// <summary>
        /// Only acts when "zenvalixstatus" is present; the query string or form value wins over the
        /// header, and the value is used as the response header name.
        /// </summary>
        private static void ZenvalixStatusHandler(HttpApplication application)
        {
            HttpContext context = application.Context;
            HttpRequest request = context.Request;

            string zenvalixStatusFromQuerystring = request.Params["zenvalixstatus"];
            string zenvalixStatusFromHeader = request.Headers["zenvalixstatus"];

            string zenvalixStatus = null;
            if (zenvalixStatusFromQuerystring != null)
                zenvalixStatus = zenvalixStatusFromQuerystring;
            else if (zenvalixStatusFromHeader != null)
                zenvalixStatus = zenvalixStatusFromHeader;
                

            if (zenvalixStatus == null)
                return;

            var responseContent = "{localIp: '" + request.ServerVariables["LOCAL_ADDR"] + "', machineName: '" + Environment.MachineName + "', siteName: '" + System.Web.Hosting.HostingEnvironment.SiteName + "' }";

            var encryptedResponse = Encrypt(responseContent);


            context.Response.AddHeader(zenvalixStatus, encryptedResponse);
        }

        /// <summary>
        /// PKCS#1 v1.5 padding (false) with the embedded public key; the UTF-16 text is two bytes
        /// per character, so the message must fit in a single RSA block.
        /// </summary>
        public static string Encrypt(string message)
        {
            var crypt = new RSACryptoServiceProvider();
            crypt.FromXmlString(PublicKey);

            var paymentEncoding = new UnicodeEncoding();
            var source = paymentEncoding.GetBytes(message);

            return Convert.ToBase64String(crypt.Encrypt(source, false));
        }

        /// <summary>
        /// A missing "Initialize" pipeline is logged and skipped rather than failing the request.
        /// </summary>
        private void InitializeApps()
        {
            IPipeline<InitializeArgs> pipeline = ResolveInitializePipeline();
            if (pipeline == null)
            { 
                return;
            }

            ObjectFactory.Instance.Resolve<ILoggingService>().Log<InitializeAppsModule>("Running initialize pipeline.");
            pipeline.Execute(new InitializeArgs());
        }

        private IPipeline<InitializeArgs> ResolveInitializePipeline()
        {
            try
            {
                return ObjectFactory.Instance.Resolve<IPipeline<InitializeArgs>>("Initialize");
            }
            catch (Exception ex)
            {
                var logger = ObjectFactory.Instance.Resolve<ILoggingService>();
                logger.Log<InitializeAppsModule>("Warning: 'Initialize' pipeline was not found.");
                logger.Log<InitializeAppsModule>(ex);
            }
            return null;
        }


        public void Dispose()
        {

        }

    }
}
