namespace Zenvalix.Umbraco7.Installer.InstallationSteps
{
    using Zenvalix.Installer;

    public class MergeUiXml : IInstallationStep
    {
        public void Execute()
        {
            // Merges the add-on's entries into the backoffice create dialog's ui.xml.
            new XmlMerger("~/Umbraco/config/create/ui.xml", new Transformation("~/umbraco/Zenvalix/install/MergeUiXml.config")).DoMerge();
        }
    }
}
