/*
 * Package action that runs ObjectFactoryInitializer's setup once during install. It reads nothing
 * from its XML.
 */
using System.Xml;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;
using ZenvaLix.Installer;

namespace ZenvaLix.Umbraco7.Installer.PackageActions
{
    public class InitializeObjectFactory : IPackageAction
    {
        /// <summary>
        /// Success is always reported, and an exception from the initializer is not caught here.
        /// </summary>
        public bool Execute(string packageName, XmlNode xmlData)
        {
            new ObjectFactoryInitializer().InitializeObjectFactory();
            return true;
        }

        public string Alias()
        {
            return "InitializeObjectFactory";
        }

        public bool Undo(string packageName, XmlNode xmlData)
        {
            throw new System.NotImplementedException();
        }

        public XmlNode SampleXml()
        {
            // The sample carries only the alias, because Execute reads no attributes.
            return umbraco.cms.businesslogic.packager.standardPackageActions.helper.parseStringToXmlNode(string.Format(@"<Action runat=""install"" undo=""false"" alias=""{0}"" />", Alias()));
        }
    }
}
