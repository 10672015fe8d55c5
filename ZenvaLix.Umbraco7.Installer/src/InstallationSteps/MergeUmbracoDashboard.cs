/*
 * A stateless installation step whose Execute runs one XmlMerger pass, applying a single shipped
 * transformation to the site's Dashboard.config.
 */
namespace ZenvaLix.Umbraco7.Installer.InstallationSteps
{
    using ZenvaLix.Installer;

    public class MergeUmbracoDashboard : IInstallationStep
    {
        public void Execute()
        {
            // Adds the add-on's dashboard tabs to Dashboard.config.
            new XmlMerger("~/Config/Dashboard.config", new Transformation("~/umbraco/Zenvalix/install/MergeUmbracoDashboard.config")).DoMerge();
        }
    }
}
