using System;
using System.IO;
using System.Linq;
using System.Xml;
using umbraco.BusinessLogic;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Installer.PackageActions
{
    public class MoveFileIfDoesntExist : IPackageAction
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

                var targetFile = GetAttributeValueFromNode(xmlData, "targetFile");
                var sourceFile = GetAttributeValueFromNode(xmlData, "sourceFile");

                targetFile = System.Web.Hosting.HostingEnvironment.MapPath(targetFile);
                sourceFile = System.Web.Hosting.HostingEnvironment.MapPath(sourceFile);
                
                // An existing target is never overwritten, which keeps changes the user made to it
                // across reinstalls.
                if (!File.Exists(targetFile))
                {
                    // The file is moved, not copied, so the source is gone afterwards; a second
                    // run with no target therefore fails and returns false.
                    System.IO.File.Move(sourceFile, targetFile);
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
            return "MoveFileIfDoesntExist";
        }

        /// <summary>
        /// Deletes the target whether it was moved in or was already there before install;
        /// exceptions are not caught here.
        /// </summary>
        public bool Undo(string packageName, XmlNode xmlData)
        {
            var targetFile = GetAttributeValueFromNode(xmlData, "targetFile");          
            targetFile = System.Web.Hosting.HostingEnvironment.MapPath(targetFile);
			
			if (File.Exists(targetFile))
			{
				System.IO.File.Delete(targetFile);
			}

            return true;
        }

        /// <summary>
        /// Returns a sample XML node
        /// </summary>
        /// <returns>Xml containing an 'action'-element and it's attributes.</returns>
        public XmlNode SampleXml()
        {
            string sample = string.Format("<Action runat=\"install\" undo=\"false\" alias=\"{0}\" targetFile=\"~/somefile.txt\" sourceFile=\"~/someotherfile.txt\" />", Alias());
            return helper.parseStringToXmlNode(sample);
        }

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
