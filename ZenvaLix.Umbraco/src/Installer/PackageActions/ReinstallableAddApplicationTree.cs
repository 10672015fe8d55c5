using System.Xml;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Installer.PackageActions
{

    /// <summary>
    /// To avoid that the same tabs is added twice if the user has uninstalled and installed with no restart in between.
    /// </summary>
    public class ReinstallableAddApplicationTree : IPackageAction
    {
        readonly addApplicationTree _addApplicationTree = new addApplicationTree();

        /// <summary>
        /// Removes any leftover tree first so that an uninstall followed by a reinstall without a
        /// restart does not register it twice.
        /// </summary>
        public bool Execute(string packageName, XmlNode xmlData)
        {
            // Do the best effort to remove the tree. Only if the tree is previously installed and is not removed with an undo.
            try
            {
                _addApplicationTree.Undo(packageName, xmlData);
            }
            catch
            {
                // If an exception is thrown it means the application tree does not exist and we can install as usual.
            }

            // Add the tree.
            return _addApplicationTree.Execute(packageName, xmlData);
        }

        public string Alias()
        {
            return "reinstallableAddApplicationTree";
        }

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
