/*
 * Deletes one file named by the "file" attribute of a package action's XML, after mapping that
 * app-relative path to a physical path on the server. Execute reads the attribute through
 * GetAttributeValueFromNode, and turns any exception into a logged error and a false result
 * instead of throwing. Undo does nothing and returns false.
 */
using System;
using System.IO;
using System.Web.Hosting;
using System.Xml;
using umbraco.BusinessLogic;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;

namespace ZenvaLix.Installer.PackageActions
{
    class DeleteFile : IPackageAction
    {
        /// <summary>
        /// Gets the value from the "file" attribute in the XML, e.g. 
        /// &lt;Action runat="uninstall" undo="true" alias="DeleteFile" file="~/somefile.txt" /&gt;
        /// </summary>
        public bool Execute(string packageName, XmlNode xmlData)
        {
            try
            {
                string fileToRemove = GetAttributeValueFromNode(xmlData, "file");
                string fileToRemoveMappedPath = HostingEnvironment.MapPath(fileToRemove);

                // If the file is already gone, nothing is deleted and Execute still returns true.
                if (File.Exists(fileToRemoveMappedPath))
                {
                    File.Delete(fileToRemoveMappedPath);
                }
            }
            catch (Exception e)
            {
                // The log entry holds the message, the target site and the stack trace. Execute
                // then returns false so the installer sees the failure.
                Log.Add(LogTypes.Error, -1, e.Message + "\n" + e.TargetSite + "\n" + e.StackTrace);
                return false;
            }

            return true;
        }

        public string Alias()
        {
            return "DeleteFile";
        }

        public bool Undo(string packageName, XmlNode xmlData)
        {
            return false;
        }

        public XmlNode SampleXml()
        {
            // The {0} placeholder is filled with Alias(), so the sample's alias always matches
            // this action's alias.
            const string sql = "<Action runat=\"install\" undo=\"false\" alias=\"{0}\" file=\"~/somefile.txt\" />";
            string xml = string.Format(sql, Alias());

            return helper.parseStringToXmlNode(xml);
        }

        public static string GetAttributeValueFromNode(XmlNode node, string attributeName)
        {
            string attributeValue = string.Empty;

            // If the attribute is absent, this check skips the read, and the method returns an
            // empty string instead of throwing.
            if (node.Attributes[attributeName] != null)
            {
                attributeValue = node.Attributes[attributeName].InnerText;
            }

            return attributeValue;
        }
    }
}
