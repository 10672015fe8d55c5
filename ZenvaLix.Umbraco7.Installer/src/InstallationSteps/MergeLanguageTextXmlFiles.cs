/*
 * Applies one packaged XDT file per language to the matching Umbraco language file, for the en,
 * da, de, nl and sv files.
 */
namespace ZenvaLix.Umbraco7.Installer.InstallationSteps
{
    using ZenvaLix.Installer;

    public class MergeLanguageTextXmlFiles : IInstallationStep
    {
        public void Execute()
        {
            // Each pair gets its own merge, run in this order, and each call builds a fresh
            // XmlMerger, so nothing carries over from one language to the next.
            MergeInternally("~/umbraco/config/lang/en.xml", "~/umbraco/Zenvalix/install/languagetext/Xdt/en.xml");
            MergeInternally("~/umbraco/config/lang/da.xml", "~/umbraco/Zenvalix/install/languagetext/Xdt/da.xml");
            MergeInternally("~/umbraco/config/lang/de.xml", "~/umbraco/Zenvalix/install/languagetext/Xdt/de.xml");
            MergeInternally("~/umbraco/config/lang/nl.xml", "~/umbraco/Zenvalix/install/languagetext/Xdt/nl.xml");
            MergeInternally("~/umbraco/config/lang/sv.xml", "~/umbraco/Zenvalix/install/languagetext/Xdt/sv.xml");
        }

        private void MergeInternally(string targetFile, string transformation)
        {
            new XmlMerger(targetFile, new Transformation(transformation)).DoMerge();
        }
    }
}
