/*
 * Package action that moves a file between two virtual paths using FileMover and deletes the
 * target on undo. Execute and Undo both read the target through targetFilename, so they act on the
 * same targetFile attribute.
 */
using System;
using System.IO;
using System.Xml;
using ZenvaLix.Installer;
using ZenvaLix.Installer.Extensions;
using Umbraco.Core.Logging;
using umbraco.interfaces;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using System.Web.Hosting;

namespace ZenvaLix.Umbraco7.Installer.PackageActions
{

    public class uCommMoveFile : IPackageAction
    {
        public String Alias()
        {
            return "uCommMoveFile";
        }

        public bool Execute(String packageName, XmlNode xmlData)
        {
            var sourceFilename = xmlData.GetAttributeValueFromNode("sourceFile");
            var targetFilename = this.targetFilename(xmlData);

            bool backup;
            // A missing or unparsable backupTargetFile value leaves backup false.
            bool.TryParse(xmlData.GetAttributeValueFromNode("backupTargetFile"), out backup);
            
            var sourceFile = new FileInfo(HostingEnvironment.MapPath(sourceFilename));
            var targetFile = new FileInfo(HostingEnvironment.MapPath(targetFilename));

            var mover = new FileMover(sourceFile, targetFile);

            // The result of Move is returned as is; errors handed to the callback are only logged.
            return mover.Move(backup, ex =>
            {
                LogHelper.Error<uCommMoveFile>(ex.Message, ex);
            });
        }

        public XmlNode SampleXml()
        {
            return helper.parseStringToXmlNode(String.Format(@"<Action runat=""install"" undo=""false"" alias=""{0}"" sourceFile=""~/somefile.txt"" targetFile=""~/someotherfile.txt"" />", Alias()));
        }

        public bool Undo(string packageName, XmlNode xmlData)
        {
            // File.Delete does nothing when the file is absent, so undo still reports true; other
            // failures are not caught.
            File.Delete(HostingEnvironment.MapPath(this.targetFilename(xmlData)));
            return true;
        }

        string targetFilename(XmlNode xmlData)
        {
            return xmlData.GetAttributeValueFromNode("targetFile");
        }
    }
}
