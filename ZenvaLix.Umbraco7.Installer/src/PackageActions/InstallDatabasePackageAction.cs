/*
 * Package action that brings the ZenvaLix database schema up to date when the package is
 * installed. Execute loads the folder's migration scripts and passes them, with a connection
 * string locator and logger, to DbInstallerCore.
 */
using System;
using System.IO;
using System.Web.Hosting;
using System.Xml;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;
using ZenvaLix.Installer;
using Umbraco.Core.Logging;

namespace ZenvaLix.Umbraco7.Installer.PackageActions
{
    public class InstallDatabasePackageAction : IPackageAction
    {
        public string Alias()
        {
            return "InstallDatabase";
        }

        /// <summary>
        /// Runs the migrations found under ~/umbraco/Zenvalix/install/ against umbracoDbDSN. Any
        /// failure, including a missing connection string, is logged and returns false.
        /// </summary>
        public bool Execute(string packageName, XmlNode xmlData)
        {
            try
            {
                var directoryInfo = new DirectoryInfo(HostingEnvironment.MapPath("~/umbraco/Zenvalix/install/"));
                // Only top-level *.sql files whose names start with a number are loaded, ordered
                // by that number; "3.tables.sql" becomes schema version 3.
                var migrationLoader = new MigrationLoader().GetDatabaseMigrations(directoryInfo);
                var connectionStringLocator = new UmbracoInstallationConnectionStringLocator();
                var loggingService = new UmbracoInstallerLoggingService();

                // A database whose stored MAX(SchemaVersion) is 2 skips scripts 1 and 2 and runs
                // 3; without zenvaLix_SystemVersion every script runs.
                new DbInstallerCore(connectionStringLocator, migrationLoader, loggingService).InstallDatabase();
            }
            catch (Exception exception)
            {
                LogHelper.Error<InstallDatabasePackageAction>(exception.Message, exception);
                return false;
            }

            return true;
        }

        public XmlNode SampleXml()
        {
            return helper.parseStringToXmlNode(string.Format(@"<Action runat=""install"" undo=""false"" alias=""{0}"" />", Alias()));
        }

        public bool Undo(string packageName, XmlNode xmlData)
        {
            throw new System.NotImplementedException();
        }
    }
}
