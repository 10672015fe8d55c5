using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Security;
using MySqlConnector;
using Umbraco.Web;

namespace ZenvaLix.Tests
{
    /// <summary>
    /// A fresh copy of the site, which the host runs as a site of its own: the site's config files, the host's and those
    /// of the ZenvaLix package, the built bin, and its web.config on an empty database of its own; its code runs in an
    /// application domain of its own, whose log it hands back.
    /// </summary>
    public class SiteCopy
    {
        private readonly AppDomain _domain;

        /// <summary>Mono's first domain made from a domain other than the default one may fail when another is made at the same moment.</summary>
        private static readonly object _lock = new object();

        public SiteCopy(string name)
        {
            var bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
            var connection = new MySqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["zenvaLix"].ConnectionString);
            Database = connection.Database + "_" + name;
            Root = Path.Combine(Path.GetTempPath(), Database) + "/";
            Shell("rm -rf '{0}' && mkdir -p '{0}' && cp -r '{1}/config' '{1}/umbraco' '{0}' && cd '{0}' && ln -s '{1}' bin && ln -s config Config && ln -s umbraco Umbraco && ln -s zenvalix umbraco/Zenvalix", Root, bin);
            File.WriteAllText(Root + "web.config", File.ReadAllText(bin + "/site/web.config").Replace("Database=zenvalix;", "Database=" + Database + ";"));
            Execute("DROP DATABASE IF EXISTS " + Database + "; CREATE DATABASE " + Database);
            lock (_lock) _domain = AppDomain.CreateDomain(name, null, new AppDomainSetup { ApplicationBase = Root, PrivateBinPath = "bin", ConfigurationFile = Root + "web.config" });
        }

        private SiteCopy(SiteCopy site)
        {
            Root = site.Root;
            Database = site.Database;
            lock (_lock) _domain = AppDomain.CreateDomain(site._domain.FriendlyName, null, site._domain.SetupInformation);
        }

        /// <summary>The same site started again (in a new application domain).</summary>
        public SiteCopy Restart()
        {
            return new SiteCopy(this);
        }

        public string Root { get; }

        public string Database { get; }

        /// <summary>A value handed to or from the site's domain.</summary>
        public object this[string name]
        {
            get { return _domain.GetData(name); }
            set { _domain.SetData(name, value); }
        }

        /// <summary>The value handed to or from the site's domain, seen from within it.</summary>
        public static object Data(string name)
        {
            return AppDomain.CurrentDomain.GetData(name);
        }

        /// <summary>Runs the action in the site's domain, and gives what the site logged meanwhile.</summary>
        public string Run(CrossAppDomainDelegate action)
        {
            _domain.SetData("action", action);
            _domain.DoCallBack(RunLogged);
            return (string)_domain.GetData("log");
        }

        private static void RunLogged()
        {
            using (var log = new Log())
            {
                try
                {
                    ((CrossAppDomainDelegate)AppDomain.CurrentDomain.GetData("action"))();
                }
                finally
                {
                    AppDomain.CurrentDomain.SetData("log", log.Text);
                }
            }
        }

        /// <summary>A scalar of the site's database, as text.</summary>
        public string Query(string sql)
        {
            var connection = new MySqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["zenvaLix"].ConnectionString) { Database = Database };
            using (var mySqlConnection = new MySqlConnection(connection.ConnectionString))
            using (var command = new MySqlCommand(sql, mySqlConnection))
            {
                mySqlConnection.Open();
                return Convert.ToString(command.ExecuteScalar());
            }
        }

        private void Execute(string sql)
        {
            var connection = new MySqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["zenvaLix"].ConnectionString) { Database = "" };
            using (var mySqlConnection = new MySqlConnection(connection.ConnectionString))
            using (var command = new MySqlCommand(sql, mySqlConnection))
            {
                mySqlConnection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>A back-office request of the signed-in administrator in the site's domain, as the host authenticates it.</summary>
        public static Request BackOfficeRequest(string url)
        {
            var request = new Request(url);
            var ticket = new FormsAuthenticationTicket(1, "admin", DateTime.Now, DateTime.Now.AddHours(1), false, "");
            request.Context.Request.Cookies.Add(new HttpCookie("UMB_UCONTEXT", FormsAuthentication.Encrypt(ticket)));
            typeof(UmbracoModule).GetMethod("Authenticate", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { request.Context });
            return request;
        }

        private static void Shell(string command, params object[] args)
        {
            using (var process = Process.Start(new ProcessStartInfo("/bin/sh", "-c \"" + string.Format(command, args) + "\"") { UseShellExecute = false }))
            {
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException("Could not make the site copy " + args[0]);
            }
        }
    }
}
