using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml;
using umbraco.BusinessLogic;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Installer.PackageActions
{
    internal class DeleteFile : IPackageAction
    {
        #region Implementation of IPackageAction

        /// <summary>
        /// Execute this custom package action
        /// </summary>
        /// <param name="packageName">The name of the package that's ruing
        /// this action</param>
        /// <param name="xmlData">The xml associated with this action,
        /// in the installer</param>
        /// <returns>True</returns>
        public bool Execute(string packageName, XmlNode xmlData)
        {
            try
            {
                // A missing "file" attribute gives an empty path; that path is mapped and checked
                // for existence rather than raising an error.
                var path = GetAttributeValueFromNode(xmlData, "file");
                var filePath = System.Web.Hosting.HostingEnvironment.MapPath(path);
                // Deleting a file that is not there counts as success, so the action can be
                // repeated.
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                Log.Add(LogTypes.Error, -1, ex.Message + "\n" + ex.TargetSite + "\n" + ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The alias to be used when calling the action from the package
        /// installer
        /// </summary>
        /// <returns>The action's alias</returns>
        public string Alias()
        {
            return "DeleteFile";
        }

        /// <summary>
        /// This function should never be called. Indicates that
        /// something is wrong if it is.
        /// </summary>
        /// <param name="packageName">This parameter is ignored</param>
        /// <param name="xmlData">This parameter is ignored</param>
        /// <returns>Never returns a value</returns>
        public bool Undo(string packageName, XmlNode xmlData)
        {
            // This action cannot be undone; a deleted file is not restored.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns a sample XML node
        /// </summary>
        /// <returns>Xml containing an 'action'-element and it's attributes.</returns>
        public XmlNode SampleXml()
        {
            string sample = string.Format("<Action runat=\"install\" undo=\"false\" alias=\"{0}\" file=\"~/somefile.txt\" />", Alias());
            return helper.parseStringToXmlNode(sample);
        }

        /// <summary>
        /// Returns an empty string, never null, when the attribute is absent.
        /// </summary>
        public static string GetAttributeValueFromNode(XmlNode node, string attributeName)
        {
            string value = String.Empty;
            if (node.Attributes[attributeName] != null)
            {
                value = node.Attributes[attributeName].InnerText;
            }

            return value;
        }

        #endregion
    }
}
