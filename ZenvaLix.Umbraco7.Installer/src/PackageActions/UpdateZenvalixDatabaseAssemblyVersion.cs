/*
 * Package action that writes the add-on's runtime assembly version into the database.
 * ExecuteUpdateDatabase builds its services directly, sharing one connection string locator
 * between the version checker and the update service. It reads the version from the checker and
 * passes its string form to UpdateService. Any exception is logged and makes Execute return false.
 */
using ZenvaLix.Installer;
using ZenvaLix.Installer.Extensions;
using Umbraco.Core;
using Umbraco.Core.Logging;
using umbraco.BusinessLogic;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;
using System;
using System.Xml;

namespace ZenvaLix.Umbraco7.Installer.PackageActions
{
    public class UpdateZenvalixDatabaseAssemblyVersion : IPackageAction
    {
        public string Alias()
        {
            return "UpdateZenvalixDatabaseAssemblyVersion";
        }

        public bool Execute(string packageName, XmlNode xmlData)
        {
            try
            {
                // The action XML is not read, so the same steps run whatever attributes the action
                // carries.
                ExecuteUpdateDatabase();
            }
            catch (Exception exp)
            {
                LogHelper.Error<UpdateZenvalixDatabaseAssemblyVersion>(exp.Message, exp);
                return false;
            }

            return true;
        }

        public XmlNode SampleXml()
        {
            return helper.parseStringToXmlNode(
                String.Format(@"<Action runat=""install"" undo=""false"" alias=""{0}"" />", Alias()));
        }

        public bool Undo(string packageName, XmlNode xmlData)
        {
            throw new NotImplementedException();
        }

        private void ExecuteUpdateDatabase()
        {
            var connectionStringLocator = new UmbracoInstallationConnectionStringLocator();
            var logger = new UmbracoInstallerLoggingService();
            var versionChecker = new RuntimeVersionChecker(connectionStringLocator, logger);

            var databaseAvailablityChecker = new UmbracoDatabaseAvailabilityService();

            var updateService = new UpdateService(connectionStringLocator, versionChecker, databaseAvailablityChecker);

            // The version is taken from the same checker instance that UpdateService received.
            updateService.UpdateAssemblyVersion(versionChecker.GetZenvalixRuntimeAssemblyVersion().ToString());
        }
    }
}
