/*
 * Package action that merges the add-on's texts into a language file and removes them on undo,
 * using LanguageTextInstaller. Initialize turns the targetConfig and sourceConfig attributes into
 * physical paths and drops any cached documents, so the lazily loaded TargetConfig and
 * SourceConfig reflect the paths of the current call.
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
    public class MergeLanguageText : IPackageAction
    {
        private XDocument _sourceConfig;
        private XDocument _targetModeConfig;

        /// <summary>
        /// Needs TargetConfigPath set by Initialize first; the load happens on first access.
        /// </summary>
        public XDocument TargetConfig
        {
            get
            {
                if (_targetModeConfig == null) _targetModeConfig = XDocument.Load(TargetConfigPath);
                return _targetModeConfig;
            }
        }

        public XDocument SourceConfig
        {
            get
            {
                if (_sourceConfig == null) _sourceConfig = XDocument.Load(SourceConfigPath);
                return _sourceConfig;
            }
        }

        public string TargetConfigPath { get; set; }
        public string SourceConfigPath { get; set; }

        #region IPackageAction Members

        public bool Execute(string packageName, XmlNode xmlData)
        {
            try
            {
                Initialize(xmlData);
                LanguageTextInstaller installer = new LanguageTextInstaller();
                // Writes a copy next to the target with the tick count appended, e.g.
                // en.xml.638000000000000000.backup, before any change.
                TargetConfig.Save(string.Format("{0}.{1}.backup", TargetConfigPath, DateTime.Now.Ticks));
                // Cleaning first drops texts an earlier run left with type="zenvaLix", so the
                // merge does not add a second copy of them.
                installer.CleanConfig(TargetConfig);
                installer.Merge(TargetConfig, SourceConfig);
                TargetConfig.Save(TargetConfigPath);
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
            return "MergeLanguageText";
        }

        public bool Undo(string packageName, XmlNode xmlData)
        {
            try
            {
                Initialize(xmlData);
                LanguageTextInstaller installer = new LanguageTextInstaller();
                installer.CleanConfig(TargetConfig);
                TargetConfig.Save(TargetConfigPath);
                Log.Add(LogTypes.Notify, -1, "Cleaned zenvaLix languagetext");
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
                "<Action runat=\"install\" alias=\"{0}\" targetConfig=\"~/umbraco/config/lang/en.xml\" sourceConfig=\"~/umbraco/zenvalix/install/languagetext/en.xml\"/>",
                Alias());
            return helper.parseStringToXmlNode(sample);
        }

        #endregion

        public void Initialize(XmlNode xmlData)
        {
            // MapPath needs a current HTTP request; a missing attribute gives an empty string,
            // which is passed to MapPath as is.
            this.TargetConfigPath = HttpContext.Current.Server.MapPath(GetAttributeValueFromNode(xmlData, "targetConfig"));
            this.SourceConfigPath = HttpContext.Current.Server.MapPath(GetAttributeValueFromNode(xmlData, "sourceConfig"));
            // Clearing the caches makes the next property access reload from the new paths instead
            // of reusing documents from an earlier call.
            _sourceConfig = null;
            _targetModeConfig = null;
        }

        /// <summary>
        /// Returns the attribute's InnerText, or an empty string when the node lacks that
        /// attribute.
        /// </summary>
        public static string GetAttributeValueFromNode(XmlNode node, string attributeName)
        {
            var value = string.Empty;
            if (node.Attributes[attributeName] != null)
            {
                value = node.Attributes[attributeName].InnerText;
            }
            return value;
        }
    }
}
