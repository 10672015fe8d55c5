/*
 * Installs the admin add-on into an Umbraco site each time this control loads, in three steps.
 * InstallUi merges the add-on's entries into Umbraco's create-dialog ui.xml. InstallRewriteRules
 * then merges its rules into UrlRewriting.config. InstallDb finally runs the database migrations
 * found in the install folder. Both XML steps save the current file as a .backup copy and then
 * overwrite the original with the merged result. The steps are virtual, so they can be overridden
 * one by one.
 */
namespace PelbeRen.UI.Umbraco.ZenvaLix
{
    using System;
    using System.Configuration;
    using System.Xml.Linq;
    using global::ZenvaLix.Content;
    using global::ZenvaLix.Infrastructure.Logging;
    using global::ZenvaLix.Installer;

    public partial class Installer : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            XDocument umbracoConfig = XDocument.Load(Server.MapPath("~/web.config"));

            InstallUi();
            InstallRewriteRules();
            InstallDb(umbracoConfig);
        }

        public virtual void InstallUi()
        {
            string umbracoPath = GetUmbracoPath();
            // The ui.xml path is built under the folder named by the umbracoPath app setting, so
            // it follows wherever Umbraco is mounted.
            string currentUiConfigPath = Server.MapPath(ConcatPaths(umbracoPath, "/config/create/ui.xml"));
            XElement uiConfig = XElement.Load(currentUiConfigPath);
            XElement zenvaLixUiElement = XElement.Load(Server.MapPath("~/umbraco/zenvalix/install/zenvalixui.xml"));

            // The backup is written before the merged file replaces the original, so the
            // pre-install content can still be recovered if the merge result is wrong.
            uiConfig.Save(Server.MapPath(ConcatPaths(umbracoPath, "/config/create/ui.xml.backup")));

            XElement updatedUiConfig = new UiInstaller().Merge(uiConfig, zenvaLixUiElement);
            updatedUiConfig.Save(currentUiConfigPath);
        }

        public virtual void InstallRewriteRules()
        {
            var umbracoPath = GetUmbracoPath();
            var currentUrlRewritingConfigPath = Server.MapPath("~/config/UrlRewriting.config");
            var currentConfig = XElement.Load(currentUrlRewritingConfigPath);
            var zenvaLixRewrites = XElement.Load(Server.MapPath("~/umbraco/zenvalix/install/urlrewrites.xml"));

            // Same backup-then-overwrite order as in InstallUi.
            currentConfig.Save(Server.MapPath("~/config/UrlRewriting.config.backup"));

            var newConfig = new UrlRewriteRulesInstaller().Merge(currentConfig, zenvaLixRewrites);
            newConfig.Save(currentUrlRewritingConfigPath);
        }

        /// <summary>
        /// Joins two URL fragments with exactly one slash between them. For example, "/umbraco" and
        /// "/config/create/ui.xml" first become "/umbraco//config/create/ui.xml", and the Replace
        /// call turns that into "/umbraco/config/create/ui.xml". A null path1 throws.
        /// </summary>
        string ConcatPaths(string path1, string path2)
        {
            if (!path1.EndsWith("/"))
                path1 = path1 + '/';

            return (path1 + path2).Replace("//", "/");
        }

        string GetUmbracoPath()
        {
            // Returns null when the setting is absent, which makes ConcatPaths throw.
            return ConfigurationManager.AppSettings["umbracoPath"];
        }

        public virtual void InstallDb(XDocument umbracoConfig)
        {
            var connectionString = new ContentService().GetConnectionString();
            // Migrations are read from the same install folder that supplies the UI and rewrite
            // XML.
            var databaseMigrations = new MigrationLoader().GetDatabaseMigrations(Server.MapPath("~/umbraco/zenvalix/install/"));
            var loggingService = new LoggingService();
            new DbInstaller(connectionString, databaseMigrations, loggingService).InstallDatabase();
        }
    }
}
