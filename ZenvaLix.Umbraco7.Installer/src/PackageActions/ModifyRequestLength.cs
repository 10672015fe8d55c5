/*
 * Package action that sets maxRequestLength on every httpRuntime element of a target config file.
 * Execute maps the targetConfig attribute and passes the path to AddRequestLengthToConfig, which
 * loads, edits and saves the XML. Any exception is logged and makes Execute return false.
 */
using System;
using System.Xml;
using ZenvaLix.Installer.Extensions;
using umbraco.interfaces;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using System.Web;
using System.Web.Hosting;
using Umbraco.Core.Logging;

namespace ZenvaLix.Umbraco7.Installer.PackageActions
{
    public class ModifyRequestLength : IPackageAction
    {
        public string Alias()
        {
            return "ModifyRequestLength";
        }

        public bool Execute(string packageName, XmlNode xmlData)
        {
            try
            {
                var filePath = HostingEnvironment.MapPath(xmlData.GetAttributeValueFromNode("targetConfig"));

                AddRequestLengthToConfig(filePath);
            }
            catch (Exception exp)
            {
                LogHelper.Error<ModifyRequestLength>(exp.Message, exp);
                return false;
            }
            return true;
        }

        public XmlNode SampleXml()
        {
            return helper.parseStringToXmlNode(
                                    String.Format(@"<Action runat=""install"" undo=""false"" alias=""{0}"" file=""~/somefile.txt"" />", Alias()));
        }

        public bool Undo(string packageName, XmlNode xmlData)
        {
            throw new NotImplementedException();
        }

        private void AddRequestLengthToConfig(string fullFilePath)
        {
            var configFile = new XmlDocument();
            configFile.Load(fullFilePath);

            // The XPath "//httpRuntime" matches at any depth, so nested copies inside other
            // elements get the value too; with no match the file is still saved unchanged.
            foreach (XmlNode node in configFile.DocumentElement.SelectNodes("//httpRuntime"))
            {
                XmlAttribute newAttribute = configFile.CreateAttribute("maxRequestLength");
                // 512000 KB is 500 × 1024. Appending an attribute whose name is already present
                // replaces the old one rather than adding a second.
                newAttribute.Value = "512000"; //Setting the size to 500 MB (the value now is in KB)
                node.Attributes.Append(newAttribute);
            }
            configFile.Save(fullFilePath);
        }
    }
}
