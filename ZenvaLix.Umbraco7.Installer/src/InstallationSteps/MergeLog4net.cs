/*
 * Merges the packaged log4net settings into ~/Config/log4net.config with a single XmlMerger pass.
 */
namespace ZenvaLix.Umbraco7.Installer.InstallationSteps
{
    using ZenvaLix.Installer;

    public class MergeLog4net : IInstallationStep
    {
        public void Execute()
        {
            new XmlMerger("~/Config/log4net.config", new Transformation("~/umbraco/Zenvalix/install/log4net.config")).DoMerge();
        }
    }
}
