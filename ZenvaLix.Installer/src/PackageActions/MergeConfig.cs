/*
 * Package action that merges the add-on's settings into a site's web.config and strips them out
 * again on undo. The action XML supplies three virtual paths; the documents behind them are loaded
 * lazily through the current HTTP request and cached on the instance. Execute backs up the target,
 * fills runtime values into the source, cleans then merges with ConfigInstaller, and saves; Undo
 * only cleans and saves.
 */
using System;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using umbraco.BusinessLogic;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;

namespace ZenvaLix.Installer.PackageActions
{
    public class MergeConfig : IPackageAction
    {
        private XDocument _targetModeConfig;
        private XDocument _sourceConfig;
        private XDocument _sourceIntegratedConfig;

        /// <summary>
        /// Loaded on first access and kept for the life of the instance; Initialize changes the
        /// path but does not clear the cached document.
        /// </summary>
        public XDocument TargetConfig
        {
            get
            {
                if (_targetModeConfig == null) _targetModeConfig = XDocument.Load(HttpContext.Current.Server.MapPath(TargetConfigPath));
                return _targetModeConfig;
            }
        }

        public XDocument SourceConfig
        {
            get
            {
                if (_sourceConfig == null) _sourceConfig = XDocument.Load(HttpContext.Current.Server.MapPath(SourceConfigPath));
                return _sourceConfig;
            }
        }

        public XDocument SourceIntegratedModeConfig
        {
            get
            {
                if (_sourceIntegratedConfig == null) _sourceIntegratedConfig = XDocument.Load(HttpContext.Current.Server.MapPath(SourceConfigIntegratedModePath));
                return _sourceIntegratedConfig;
            }
        }

        public string TargetConfigPath { get; set; }
        public string SourceConfigPath { get; set; }
        public string SourceConfigIntegratedModePath { get; set; }
        /// <summary>
        /// A missing attribute leaves its path as an empty string.
        /// </summary>
        public void Initialize(XmlNode xmlData)
        {
            TargetConfigPath = GetAttributeValueFromNode(xmlData,"targetConfig");
            SourceConfigPath = GetAttributeValueFromNode(xmlData, "sourceConfig");
            SourceConfigIntegratedModePath = GetAttributeValueFromNode(xmlData, "sourceConfigIntegratedMode");
        }

        #region IPackageAction Members

        public bool Execute(string packageName, XmlNode xmlData)
        {
            try
            {
                Initialize(xmlData);
                ConfigInstaller installer = new ConfigInstaller();
                // The backup name ends in the tick count, e.g.
                // ~/web.config.638000000000000000.backup, so repeated runs write separate files.
                TargetConfig.Save(HttpContext.Current.Server.MapPath(string.Format("~/web.config.{0}.backup", DateTime.Now.Ticks)));
                // Must precede the merge: it writes the components path and connection string into
                // the cached SourceConfig, which the merge then copies.
                installer.ModifyRuntimeConfig(TargetConfig, SourceConfig);
                // Cleaning first removes the add-on entries already in the target, so the merge
                // appends the source's copies instead of descending into the old ones.
                installer.CleanConfig(TargetConfig);
                installer.Merge(TargetConfig, SourceConfig);
                // Checked after the first merge, so a system.webServer element that came from the
                // source also triggers the integrated-mode merge.
                if (installer.IsIisIntegratedConfig(TargetConfig))
                    installer.Merge(TargetConfig, SourceIntegratedModeConfig);
                // Saved back to the file that targetConfig names.
                TargetConfig.Save(HttpContext.Current.Server.MapPath(TargetConfigPath));
            }
            catch (Exception ex)
            {
                Log.Add(LogTypes.Error, -1, ex.Message + "\n" + ex.TargetSite + "\n" + ex.StackTrace);
                return false;
            }
            return true;
        }

        public string Alias()
        {
            return "MergeConfig";
        }

        /// <summary>
        /// Reverses Execute only by removing what CleanConfig matches; the backup file is not
        /// restored.
        /// </summary>
        public bool Undo(string packageName, XmlNode xmlData)
        {
            try
            {
                Initialize(xmlData);
                ConfigInstaller installer = new ConfigInstaller();
                installer.CleanConfig(TargetConfig);
                TargetConfig.Save(HttpContext.Current.Server.MapPath(TargetConfigPath));
                Log.Add(LogTypes.Notify, -1, "Cleaned zenvaLix config");
                return true;
            }
            catch (Exception ex)
            {
                Log.Add(LogTypes.Error, -1, ex.Message + "\n" + ex.TargetSite + "\n" + ex.StackTrace);
                return false;
            }
        }

        public XmlNode SampleXml()
        {
            string sample = string.Format(
                "<Action runat=\"install\" undo=\"true\" alias=\"{0}\" targetConfig=\"~/web.config\" sourceConfig=\"~/umbraco/zenvalix/install/zenvaLix.config\" sourceConfigIntegratedMode=\"~/umbraco/zenvalix/install/zenvaLix.IIS7.config\"/>",
                Alias());
            return helper.parseStringToXmlNode(sample);
        }
    
        #endregion

        #region "Helper methods"
        //In case we need to access the XML-data saved in the package.xml  
        public static string GetAttributeValueFromNode(XmlNode node, string attributeName)
        {
            var value = string.Empty;
            if (node.Attributes[attributeName] != null)
            {
                value = node.Attributes[attributeName].InnerText;
            }
            return value;
        }
        #endregion
    }
}
