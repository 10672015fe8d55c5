/*
 * Package action that merges add-on language texts into a back-office language file and removes
 * them on undo. Initialize maps the two paths and clears the cached documents. The lazy
 * SourceConfig and TargetConfig properties then load those documents on first use. Execute writes
 * a backup and hands both documents to LanguageTextInstaller. All exceptions are logged and turned
 * into false.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Web;
using umbraco.interfaces;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using Umbraco.Core.Logging;
using umbraco.BusinessLogic;
using Umbraco.Core;
using ZenvaLix.Installer.Extensions;

namespace ZenvaLix.Umbraco7.Installer.PackageActions
{
    public class MergeLanguageText : IPackageAction
    {
        private XDocument _sourceConfig;
        private XDocument _targetModeConfig;

        public string SourceConfigPath { get; set; }
        public string TargetConfigPath { get; set; }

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

        /// <summary>
        /// Loaded once per Initialize; later reads in the same Execute or Undo share this instance,
        /// so edits made by CleanConfig are seen by Merge and by Save.
        /// </summary>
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

        public String Alias()
        {
            return "MergeLanguageText";
        }

        public bool Execute(String packageName, XmlNode xmlData)
        {
            try
            {
                Initialize(xmlData);

                var merger = new LanguageTextInstaller();
                // The backup is written before cleaning, so it holds the file exactly as found.
                // The ticks make each name unique, e.g. en.xml.<ticks>.backup beside en.xml.
                TargetConfig.Save(string.Format("{0}.{1}.backup", TargetConfigPath, DateTime.Now.Ticks));
                // Entries marked type "Zenvalix" are removed before merging, so a rerun starts
                // from the file without them.
                merger.CleanConfig(TargetConfig);
                // Merge adds source areas the target lacks and descends into those it has. If the
                // source has no language root, Merge throws and the cleaned document is not saved,
                // though the backup already exists.
                merger.Merge(TargetConfig, SourceConfig);
                TargetConfig.Save(TargetConfigPath);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error<MergeLanguageText>(ex.Message, ex);
                return false;
            }
        }

        public void Initialize(XmlNode xmlData)
        {
            // Paths are resolved through HttpContext.Current, so this needs a request in progress.
            TargetConfigPath = HttpContext.Current.Server.MapPath(xmlData.GetAttributeValueFromNode("targetConfig"));
            SourceConfigPath = HttpContext.Current.Server.MapPath(xmlData.GetAttributeValueFromNode("sourceConfig"));

            //Since this action could be installed ones for install and one for UI we need to clear the configs
            _sourceConfig = null;
            _targetModeConfig = null;
        }

        public XmlNode SampleXml()
        {
            return helper.parseStringToXmlNode(
                String.Format(
                    @"<Action runat=""install"" alias=""{0}"" targetConfig=""~/umbraco/config/lang/en.xml"" sourceConfig=""~/umbraco/Zenvalix/install/languagetext/en.xml""/>", Alias()));
        }

        public bool Undo(string packageName, XmlNode xmlData)
        {
            try
            {
                Initialize(xmlData);

                var merger = new LanguageTextInstaller();
                // Undo makes no backup and only strips entries whose type is "Zenvalix"; the
                // source file is never loaded.
                merger.CleanConfig(TargetConfig);
                TargetConfig.Save(TargetConfigPath);
                Log.Add(LogTypes.Notify, -1, "Cleaned Zenvalix languagetext");
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error<MergeLanguageText>(ex.Message, ex);
                return false;
            }
        }
    }
}
