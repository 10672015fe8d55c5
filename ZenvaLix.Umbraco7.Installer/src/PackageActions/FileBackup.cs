/*
 * Package action that backs up one file, named by the app-relative sourceFile attribute, by
 * passing it to the installer library's FileBackup class.
 */
using System;
using System.IO;
using System.Web.Hosting;
using System.Xml;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;
using ZenvaLix.Installer.Extensions;
using Umbraco.Core.Logging;

namespace ZenvaLix.Umbraco7.Installer.PackageActions
{
    public class FileBackup : IPackageAction
    {
        public string Alias()
        {
            return "FileBackup";
        }

        /// <summary>
        /// The source is the app-relative sourceFile attribute. Backup's result is returned as is,
        /// and errors passed to the callback are logged.
        /// </summary>
        public bool Execute(string packageName, XmlNode xmlData)
        {
            var sourceFile = xmlData.GetAttributeValueFromNode("sourceFile");
            // No try block surrounds this mapping, so a missing attribute or bad path throws out
            // of Execute.
            var absoluteSourceFile = HostingEnvironment.MapPath(sourceFile);

            // The full namespace is needed because this class is also named FileBackup. Without it
            // the name would bind to this package action.
            return new ZenvaLix.Installer.FileBackup(new FileInfo(absoluteSourceFile)).Backup(ex => LogHelper.Error<FileBackup>(ex.Message, ex));
        }

        public XmlNode SampleXml()
        {
            // The sample shows the sourceFile attribute that Execute reads.
            var sample = $@"<Action runat=""install"" undo=""false"" alias=""{Alias()}"" sourceFile=""~/somefile.txt"" />";
            return helper.parseStringToXmlNode(sample);
        }

        public bool Undo(string packageName, XmlNode xmlData)
        {
            throw new NotImplementedException();
        }
    }
}
