/*
 * Merges the add-on's rewrite rules into exactly one site config file per run, choosing between
 * UrlRewriting.config and web.config as the target.
 */
using System.IO;
using System.Web;
using ZenvaLix.Installer;

namespace ZenvaLix.Umbraco7.Installer.InstallationSteps
{
    public  class MergeRewriteRules : IInstallationStep
    {
        /// <summary>
        /// The existence check builds a physical path from the application root, while XmlMerger is
        /// given app-relative "~/" paths.
        /// </summary>
        public void Execute()
        {
            // Sites that still have UrlRewriting.config get the rules there; otherwise the rules
            // go into web.config.
            if (File.Exists(HttpRuntime.AppDomainAppPath + "/Config/UrlRewriting.config"))
            {
                new XmlMerger("~/Config/UrlRewriting.config", new Transformation("~/umbraco/Zenvalix/install/MergeRewriteRules.config")).DoMerge();
            }
            else 
            {
                new XmlMerger("~/web.config", new Transformation("~/umbraco/Zenvalix/install/MergeRewriteRulesWebConfig.config")).DoMerge();
            }
            
        }
    }
}
