/*
 * Package action that merges an add-on language file into a site language file and, on undo,
 * strips the add-on's entries out again. Initialize resolves both paths from the action XML and
 * clears the cached documents. TargetConfig and SourceConfig then load lazily on first access, so
 * Initialize must run before either property is read. Execute backs up the target, cleans it,
 * merges through LanguageTextInstaller and saves; Undo only cleans and saves.
 */
using System;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using umbraco.BusinessLogic;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;
using ZenvaLix.Extensions;
using ZenvaLix.Installer;
using ZenvaLix.Runtime;

namespace ZenvaLix.Umbraco.Installer.PackageActions
{
    public class MergeLanguageText : IPackageAction
    {
        /// <summary>
        /// Cached documents; null means the next access loads from the current path.
        /// </summary>
        private XDocument _sourceConfig;
        private XDocument _targetModeConfig;

        public XDocument TargetConfig
        {
            get
            {
                if (_targetModeConfig == null)
                {
                    _targetModeConfig = XDocument.Load(TargetConfigPath);
                }
                return _targetModeConfig;
            }
        }

        public XDocument SourceConfig
        {
            get
            {
                if (_sourceConfig == null)
                {
                    _sourceConfig = XDocument.Load(SourceConfigPath);
                }
                return _sourceConfig;
            }
        }

        public string TargetConfigPath { get; set; }

        public string SourceConfigPath { get; set; }

        public bool Execute(string packageName, XmlNode xmlData)
        {
            try
            {
                Initialize(xmlData);

                var installer = new LanguageTextInstaller();

                // The backup name appends the current tick count, for example
                // en.xml.638000000000000000.backup, so each run writes a separate backup.
                TargetConfig.Save(string.Format("{0}.{1}.backup", TargetConfigPath, DateTime.Now.Ticks));

                // Cleaning first removes type="zenvaLix" elements left by an earlier run, so
                // reinstalling does not add marked elements twice.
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

        /// <summary>
        /// Undo does not restore the backup; it only removes the marked elements and saves.
        /// </summary>
        public bool Undo(string packageName, XmlNode xmlData)
        {
            try
            {
                Initialize(xmlData);

                var installer = new LanguageTextInstaller();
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
            string sample = string.Format("<Action runat=\"install\" alias=\"{0}\" targetConfig=\"~/umbraco/config/lang/en.xml\" sourceConfig=\"~/umbraco/zenvalix/install/languagetext/en.xml\"/>", Alias());
            return helper.parseStringToXmlNode(sample);
        }

        public void Initialize(XmlNode xmlData)
        {
            // Paths are mapped through HttpContext.Current, so this needs a live request; outside
            // one, the exception is caught by Execute or Undo, which then return false. A missing
            // attribute gives an empty virtual path.
            TargetConfigPath = HttpContext.Current.Server.MapPath(GetAttributeValueFromNode(xmlData, "targetConfig"));
            SourceConfigPath = HttpContext.Current.Server.MapPath(GetAttributeValueFromNode(xmlData, "sourceConfig"));

            _sourceConfig = null;
            _targetModeConfig = null;
        }

        public static string GetAttributeValueFromNode(XmlNode node, string attributeName)
        {
            string value = String.Empty;
            if (node.Attributes[attributeName] != null)
            {
                value = node.Attributes[attributeName].InnerText;
            }

            return value;
        } 

    }
}
