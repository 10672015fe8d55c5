/*
 * Package action that hands a directory to ConfigFileRenamer with overwriting enabled. Execute
 * resolves the directory from the targetDirectory attribute through ExtractDirectoryInfoFromNode
 * and returns false only when that fails. Rename errors go to a logging callback, and the action
 * still reports success.
 */
using System;
using System.IO;
using System.Xml;
using ZenvaLix.Installer;
using ZenvaLix.Installer.Extensions;
using umbraco.interfaces;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using System.Web;
using System.Web.Hosting;
using Umbraco.Core.Logging;

namespace ZenvaLix.Umbraco7.Installer.PackageActions
{
    public class RenameConfigDefaultFilesToConfigFiles : IPackageAction
    {
        public bool Execute(string packageName, XmlNode xmlData)
        {
            var targetDirectoryInfo = ExtractDirectoryInfoFromNode(xmlData);

            if (targetDirectoryInfo == null)
            {
                LogHelper.Warn<RenameConfigDefaultFilesToConfigFiles>("Could not find the directory referenced in " + xmlData);
                return false;
            }

            var renamer = new ConfigFileRenamer(targetDirectoryInfo);

            // Existing target files are overwritten. Exceptions passed to the handler are logged
            // in formatted form and don't change the true result.
            renamer.Rename(overwriteTargetConfigsIfExist: true, exceptionHandler: ex =>
            {
                LogHelper.Error<RenameConfigDefaultFilesToConfigFiles>(ex.FormatForLogging(), ex);
            });

            return true;
        }

        public string Alias()
        {
            return "RenameConfigDefaultFilesToConfigFiles";
        }

        public bool Undo(string packageName, XmlNode xmlData)
        {
            throw new NotImplementedException();
        }

        public XmlNode SampleXml()
        {
            return helper.parseStringToXmlNode(@"<Action runat=""install"" targetDirectory=""~/SomeDirectory"" undo=""false"" alias=""" + Alias() + @""" />");
        }

        /// <summary>
        /// Returns null, after logging a warning, when the attribute is missing or the virtual path
        /// cannot be mapped. It does not check that the directory exists.
        /// </summary>
        private DirectoryInfo ExtractDirectoryInfoFromNode(XmlNode xmlData)
        {
            var targetDirectoryPath = xmlData.GetAttributeValueFromNode("targetDirectory");

            if (targetDirectoryPath == null)
            {
                LogHelper.Warn<RenameConfigDefaultFilesToConfigFiles>("Could not read the attribute 'targetDirectory'.");
                return null;
            }

            var mappedPath = HostingEnvironment.MapPath(targetDirectoryPath);

            if (mappedPath == null)
            {
                LogHelper.Warn<RenameConfigDefaultFilesToConfigFiles>("Could not map the path '" + targetDirectoryPath + "'.");
                return null;
            }

            return new DirectoryInfo(mappedPath);
        }
    }
}
