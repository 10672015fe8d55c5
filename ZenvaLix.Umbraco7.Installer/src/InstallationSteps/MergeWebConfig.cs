/*
 * Merges four packaged transformations into ~/web.config through one XmlMerger, passed in this
 * order: config cleanup, Umbraco app settings, Zenvalix settings, and the IIS7 settings. Only the
 * last one is created with requireHttpContext set.
 */
namespace ZenvaLix.Umbraco7.Installer.InstallationSteps
{
    using ZenvaLix.Installer;

    public class MergeWebConfig : IInstallationStep
    {
        public void Execute()
        {
            new XmlMerger
                ("~/web.config",
                    new Transformation("~/umbraco/Zenvalix/install/CleanConfig.config"),
                    new Transformation("~/umbraco/Zenvalix/install/MergeUmbracoAppSettings.config"),
                    new Transformation("~/umbraco/Zenvalix/install/Zenvalix.config"),
                    new Transformation("~/umbraco/Zenvalix/install/Zenvalix.IIS7.config", requireHttpContext:true)
                ).DoMerge();
        }
    }
}
