namespace Zenvalix.Umbraco7.Installer.InstallationSteps
{
    using Zenvalix.Installer;

    public class MergeLog4net : IInstallationStep
    {
        public void Execute()
        {
            // Merges the add-on's logging setup into the site's log4net.config.
            new XmlMerger("~/Config/log4net.config", new Transformation("~/umbraco/Zenvalix/install/log4net.config")).DoMerge();
        }
    }
}
