/*
 * Merges the add-on's section definition into the site's applications.config by running XmlMerger
 * with a single Transformation whose flag argument is false.
 */
using ZenvaLix.Installer;

namespace ZenvaLix.Umbraco7.Installer.InstallationSteps
{
    public class AddZenvalixApplicationSection : IInstallationStep
    {
        public void Execute()
        {
            var addZenvalixApplicationSection = new XmlMerger("~/config/applications.config",
                                                     new Transformation("~/umbraco/Zenvalix/install/MergeUmbracoSection.config", false));

            addZenvalixApplicationSection.DoMerge();
        }
    }
}
