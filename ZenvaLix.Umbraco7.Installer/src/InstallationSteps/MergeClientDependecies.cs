/*
 * Merges the packaged ClientDependency transformation into the site's
 * ~/config/ClientDependency.config in one XmlMerger pass.
 */
namespace ZenvaLix.Umbraco7.Installer.InstallationSteps
{
    using ZenvaLix.Installer;

    public class MergeClientDependecies : IInstallationStep
    {
        public void Execute()
        {
            new XmlMerger("~/config/ClientDependency.config", new Transformation("~/umbraco/Zenvalix/install/ClientDependency.Umbraco.config")).DoMerge();
        }
    }
}
