using System.Xml;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco7.Installer.PackageActions
{
    /// <summary>
    /// Wraps the standard addApplicationTree action so repeated installs leave a single tree entry.
    /// </summary>
    public class ReinstallableAddApplicationTree : IPackageAction
    {
        /// <summary>
        /// One wrapped instance serves Execute, Undo and SampleXml.
        /// </summary>
        readonly addApplicationTree _addApplicationTree = new addApplicationTree();

        public bool Execute(string packageName, XmlNode xmlData)
        {
            //First try to remove the application tree. We do this to avoid breaking the Umbraco installation
            //if this package is installed multiple times - because multiple calls to this method
            //will result in multiple application trees of the same.

            try { _addApplicationTree.Undo(packageName, xmlData); }
            catch {} //Inside this deprecated method, we often get exceptions - and this is fine, the method is still operational.

            return _addApplicationTree.Execute(packageName, xmlData);
        }

        public string Alias()
        {
            return "reinstallableAddApplicationTree";
        }

        /// <summary>
        /// Exceptions from the wrapped Undo are not caught here.
        /// </summary>
        public bool Undo(string packageName, XmlNode xmlData)
        {
            return _addApplicationTree.Undo(packageName, xmlData);
        }

        public XmlNode SampleXml()
        {
            return _addApplicationTree.SampleXml();
        }
    }
}
