/*
 * Package action that deletes one file, named by an app-relative "file" attribute in the action
 * XML. Any exception is logged through LogHelper and reported as false instead of being thrown.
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
    public class DeleteFile : IPackageAction
    {
        public string Alias()
        {
            return "DeleteFile";
        }

        /// <summary>
        /// The path comes from the app-relative "file" attribute. A file that does not exist counts
        /// as success and nothing is deleted.
        /// </summary>
        public bool Execute(string packageName, XmlNode xmlData)
        {
            try
            {
                var filePath = xmlData.GetAttributeValueFromNode("file");
                // MapPath turns a path such as "~/somefile.txt" into an absolute path under the
                // application root.
                var absoluteFilePath = HostingEnvironment.MapPath(filePath);

                // File.Exists also returns false when the path names a directory, so a directory
                // is skipped and still counts as success.
                if (File.Exists(absoluteFilePath))
                {
                    File.Delete(absoluteFilePath);
                }
            }
            catch (System.Exception exception)
            {
                // The exception is logged and the installer gets false.
                LogHelper.Error<DeleteFile>(exception.Message, exception);
                return false;
            }

            return true;
        }

        public XmlNode SampleXml()
        {
            return helper.parseStringToXmlNode(string.Format(@"<Action runat=""install"" undo=""false"" alias=""{0}"" file=""~/somefile.txt"" />", Alias()));
        }

        public bool Undo(string packageName, XmlNode xmlData)
        {
            throw new NotImplementedException();
        }
    }
}
