/*
 * Package action that merges the rules from ~/umbraco/Zenvalix/install/urlrewrites.xml into
 * ~/config/UrlRewriting.config. Execute calls Install, and any exception from loading, merging or
 * saving is logged and reported as false.
 */
using System;
using System.Xml.Linq;
using System.Web.Hosting;
using System.Xml;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;
using ZenvaLix.Installer;
using Umbraco.Core.Logging;

namespace ZenvaLix.Umbraco7.Installer.PackageActions
{
    public class InstallRewriteRules : IPackageAction
    {
        public string Alias()
        {
            return "InstallRewriteRules";
        }

        public bool Execute(string packageName, XmlNode xmlData)
        {
            try
            {
                Install();
            }
            catch (Exception e)
            {
                LogHelper.Error<InstallRewriteRules>(e.Message, e);
                return false;
            }

            return true;
        }

        public XmlNode SampleXml()
        {
            return helper.parseStringToXmlNode(string.Format(@"<Action runat=""install"" undo=""false"" alias=""{0}"" />", Alias()));
        }

        public bool Undo(string packageName, XmlNode xmlData)
        {
            throw new NotImplementedException();
        }

        private void Install()
        {
            const string urlRewriteTargetPath = "~/config/UrlRewriting.config";
            // MapPath turns the app-relative config path into an absolute file path. Both the load
            // and the final save use it.
            var configFileNameAndPath = HostingEnvironment.MapPath(urlRewriteTargetPath);
            // Both files are loaded before anything is written, so a missing or malformed file
            // aborts with the config untouched.
            var existingUrlRewriteRules = XElement.Load(configFileNameAndPath);
            var rewriteRulesToMerge = XElement.Load(HostingEnvironment.MapPath("~/umbraco/Zenvalix/install/urlrewrites.xml"));

            // The current rules are saved as UrlRewriting.config.backup before the merged result
            // overwrites the original.
            existingUrlRewriteRules.Save(HostingEnvironment.MapPath("~/config/UrlRewriting.config.backup"));

            var installer = new UrlRewriteRulesInstaller();
            // Merge returns the combined element. Neither input file has been changed at this
            // point.
            var rewriteRulesMerged = installer.Merge(existingUrlRewriteRules, rewriteRulesToMerge);

            // If this save fails, the backup still holds the earlier rules. Running the action
            // again overwrites that backup with the rules already merged on the first run.
            rewriteRulesMerged.Save(configFileNameAndPath);
        }
    }
}
