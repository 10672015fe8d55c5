/*
 * Merges the packaged ui.xml transformation into ~/Umbraco/config/create/ui.xml with a single
 * XmlMerger pass.
 */
namespace ZenvaLix.Umbraco7.Installer.InstallationSteps
{
    using ZenvaLix.Installer;

    public class MergeUiXml : IInstallationStep
    {
        public void Execute()
        {
            new XmlMerger("~/Umbraco/config/create/ui.xml", new Transformation("~/umbraco/Zenvalix/install/MergeUiXml.config")).DoMerge();
        }
    }
}
