/*
 * Package action that deletes a directory under the web application, named by an app-relative
 * "file" attribute in the action XML. Execute maps the path with HostingEnvironment.MapPath, wraps
 * it in a DirectoryInfo and hands it to DirectoryDeleter. All logging goes through Umbraco's
 * LogHelper.
 */
using System;
using System.IO;
using System.Web.Hosting;
using System.Xml;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;
using ZenvaLix.Installer;
using ZenvaLix.Installer.Extensions;
using Umbraco.Core.Logging;

namespace ZenvaLix.Umbraco7.Installer.PackageActions
{
    public class DeleteDirectory : IPackageAction
    {
        public string Alias()
        {
            return "DeleteDirectory";
        }

        /// <summary>
        /// The app-relative "file" attribute names the directory to delete. Errors passed to the
        /// callback are logged, and an exception thrown out of the block returns false.
        /// </summary>
        public bool Execute(string packageName, XmlNode xmlData)
        {
            try
            {
                // A missing attribute or a path MapPath cannot resolve throws here, and the catch
                // below turns it into a false result.
                var directoryInfo =
                    new DirectoryInfo(HostingEnvironment.MapPath(xmlData.GetAttributeValueFromNode("file")));

                // The lambda sends each error DirectoryDeleter reports to the log, so those errors
                // alone do not make Execute return false.
                new DirectoryDeleter(directoryInfo).Delete(ex => LogHelper.Error<DeleteDirectory>(ex.Message, ex));
            }
            catch (Exception exception)
            {
                LogHelper.Error<DeleteDirectory>(exception.Message, exception);
                return false;
            }

            return true;
        }

        public XmlNode SampleXml()
        {
            // The sample uses the same "file" attribute that Execute reads.
            var sample = $@"<Action runat=""install"" undo=""false"" alias=""{Alias()}"" file=""~/somefile.txt"" />";
            return helper.parseStringToXmlNode(sample);
        }

        public bool Undo(string packageName, XmlNode xmlData)
        {
            throw new System.NotImplementedException();
        }
    }
}
