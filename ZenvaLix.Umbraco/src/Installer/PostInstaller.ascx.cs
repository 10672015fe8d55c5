/*
 * Runs the add-on's post-install steps when the control loads: merging create-UI entries, merging
 * URL rewrite rules, installing the database, and granting roles to the current user. Each config
 * merge first writes a .backup copy, then saves the merged result over the original. The database
 * step picks a connection string through a fallback chain that starts in the web.config loaded in
 * Page_Load. Nothing is caught, so an exception in one step stops every step after it.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Installer;
using ZenvaLix.Security;
using ZenvaLix.Runtime;
using ZenvaLix.Extensions;
using ZenvaLix.Umbraco.Installer.PackageActions;

namespace ZenvaLix.Umbraco.Installer
{
	public partial class PostInstaller : System.Web.UI.UserControl
	{
		protected void Page_Load(object sender, EventArgs e)
		{
            // Loaded from disk only so InstallDb can look up an existing commerce runtime
            // connection string.
            XDocument umbracoConfig = XDocument.Load(Server.MapPath("~/web.config"));
				
			InstallUi();
			InstallRewriteRules();
			InstallDb(umbracoConfig);
			InstallPermissionSet();
		}

		public virtual void InstallUi()
		{
		    var zenvaLixUmbracoPath = GetUmbracoPath();

            var pathToUiConfigInUmbraco = Server.MapPath(ConcatPaths(zenvaLixUmbracoPath, "/config/create/ui.xml"));
			var uiInUmbraco = XElement.Load(pathToUiConfigInUmbraco);
            var zenvaLixUiSource = XElement.Load(Server.MapPath("~/umbraco/zenvalix/install/zenvalixui.xml"));

            // The backup is overwritten on every run, so after two installs it holds the
            // already-merged file.
            uiInUmbraco.Save(Server.MapPath(ConcatPaths(zenvaLixUmbracoPath, "/config/create/ui.xml.backup")));
            
            var mergedUi = new UiInstaller().Merge(uiInUmbraco, zenvaLixUiSource);

            mergedUi.Save(pathToUiConfigInUmbraco);
		}

		public virtual void InstallRewriteRules()
		{
		    GetUmbracoPath();
		    var pathToUrlRewritingConfig = Server.MapPath("~/config/UrlRewriting.config");
			var urlRewriteInUmbraco = XElement.Load(pathToUrlRewritingConfig);
            var zenvaLixUrlRewrites = XElement.Load(Server.MapPath("~/umbraco/zenvalix/install/urlrewrites.xml"));
            
            urlRewriteInUmbraco.Save(Server.MapPath("~/config/UrlRewriting.config.backup"));

            var mergedUrlRewrites = new UrlRewriteRulesInstaller().Merge(urlRewriteInUmbraco, zenvaLixUrlRewrites);
            
            mergedUrlRewrites.Save(pathToUrlRewritingConfig);
		}

		public virtual void InstallPermissionSet()
		{
			// Roles are only granted when none exist yet, and then the current user is added to
			// every role the role service returns.
			if (Role.All().Count() > 0)
				return;

			var roleService = ObjectFactory.Instance.Resolve<IRoleService>();
			var userService = ObjectFactory.Instance.Resolve<IUserService>();

			roleService.AddUserToRoles(userService.GetCurrentUser(), roleService.GetAllRoles());
		}

        private string ConcatPaths(string path1, string path2)
        {
            // Joins with a single slash: "~/umbraco" and "/config/create/ui.xml" become
            // "~/umbraco//config/create/ui.xml", then "~/umbraco/config/create/ui.xml" after the
            // replace.
            if (!path1.EndsWith("/"))
            {
                path1 = path1 + "/";
            }
            return (path1 + path2).Replace("//", "/");
        }

        private string GetUmbracoPath()
        {
            return ConfigurationManager.AppSettings["umbracoPath"];
        }

        public virtual void InstallDb(XDocument umbracoConfig)
        {
			var migrationLoader = new MigrationLoader();
            var existingUmbracoConnectionString = GetExistingZenvaLixConnectionString(umbracoConfig);
            var connectionString = existingUmbracoConnectionString;
            // The fallback order is an explicit commerce runtimeConfiguration connection string,
            // then appSettings umbracoDbDSN, then connectionStrings umbracoDbDSN, then the first
            // configured connection string.
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                connectionString = ConfigurationManager.AppSettings["umbracoDbDSN"];
            }
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                var umbracoDbDsnConnectionStringFound = ConfigurationManager.ConnectionStrings["umbracoDbDSN"];
                if (umbracoDbDsnConnectionStringFound != null)
                {
                    connectionString = umbracoDbDsnConnectionStringFound.ConnectionString;
                }
            }

            if (string.IsNullOrWhiteSpace(connectionString))
            {
                var defaultConnectionString = ConfigurationManager.ConnectionStrings[0];
                if (defaultConnectionString != null)
                {
                    connectionString = defaultConnectionString.ConnectionString;
                }
            }

            var databaseMigrations = migrationLoader.GetDatabaseMigrations(Server.MapPath("~/umbraco/zenvalix/install/"));

		    var loggingService = ObjectFactory.Instance.Resolve<ILoggingService>();

            new DbInstaller(RemoveDatalayerPartIfPresent(connectionString), databaseMigrations, loggingService).InstallDatabase();
		}

        private string GetExistingZenvaLixConnectionString(XDocument umbracoConfig)
        {
            var runtimeConfigurationNode = umbracoConfig.Descendants().FirstOrDefault(x => x.Name == "runtimeConfiguration" && x.Parent != null && x.Parent.Name == "commerce");

            if (runtimeConfigurationNode == null)
            {
                return null;
            }

            var existingConnectionString = runtimeConfigurationNode.Attribute("connectionString");

            if (existingConnectionString == null)
            {
                return null;
            }

            // The value (auto), in any letter case, counts as no explicit connection string, so
            // the fallbacks apply.
            if (existingConnectionString.Value.ToLower() == "(auto)")
            {
                return null;
            }

            return existingConnectionString.Value;
        }

        private string RemoveDatalayerPartIfPresent(string connectionString)
        {
            // The builder parses key=value pairs so the datalayer key can be dropped. For example,
            // server=.;database=db;datalayer=x becomes server=.;database=db, and a string without
            // datalayer comes back unchanged apart from the builder's own formatting.
            var connectionStringBuilder = new DbConnectionStringBuilder
            {
                ConnectionString = connectionString
            };

            connectionStringBuilder.Remove("datalayer");

            return connectionStringBuilder.ConnectionString;
        }

	}
}

namespace ZenvaLix.Web.UI.ZenvaLix.Install
{
    /// <summary>
    /// The page's own load handler does nothing; the install work runs in the PostInstaller control
    /// held by the installer field.
    /// </summary>
    public class InstallPage : System.Web.UI.Page
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::ZenvaLix.Umbraco.Installer.PostInstaller installer;
        protected void Page_Load(object sender, EventArgs e)
        {

        }

    }
}
