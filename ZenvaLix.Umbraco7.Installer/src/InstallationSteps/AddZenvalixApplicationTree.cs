/*
 * Registers the add-on's back-office tree by merging its install file into trees.config through
 * XmlMerger, with one Transformation passed false.
 */
using ZenvaLix.Installer;

namespace ZenvaLix.Umbraco7.Installer.InstallationSteps
{
    public class AddZenvalixApplicationTree : IInstallationStep
    {
        public void Execute()
        {
            var addZenvalixApplicationTree = new XmlMerger("~/config/trees.config",
                                                     new Transformation("~/umbraco/Zenvalix/install/MergeUmbracoTree.config", false));

            addZenvalixApplicationTree.DoMerge();
        }
    }
}
