/*
 * A package action that merges the add-on's settings into the site's web.config on install and
 * strips them out on uninstall. Initialize reads three paths from the action's XML, and the
 * document properties load each file through the current request's MapPath the first time they are
 * read. Execute backs up the target, saves the add-on's connection string, cleans, merges the
 * source config and then the integrated-mode config, restores the connection string and saves.
 * Execute and Undo log any exception to the host's log and return false rather than throwing.
 */
using System;
using System.Linq;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using umbraco.BusinessLogic;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;
using ZenvaLix.Installer;

namespace ZenvaLix.Umbraco.Installer.PackageActions
{
    public class MergeConfig : IPackageAction
    {
        /// <summary>
        /// Initialize does not clear these caches, so after the first load a new path on the same
        /// instance still uses the document already in memory.
        /// </summary>
        private XDocument _targetModeConfig;
        private XDocument _sourceConfig;
        private XDocument _sourceIntegratedConfig;

        /// <summary>
        /// Loaded lazily and cached for this instance, so every step of Execute works on the same
        /// document in memory.
        /// </summary>
        public XDocument TargetConfig
        {
            get
            {
                if (_targetModeConfig == null)
                {
                    // HttpContext.Current is only set during a request; reading this property
                    // outside one throws, which Execute and Undo catch and log.
                    _targetModeConfig = XDocument.Load(HttpContext.Current.Server.MapPath(TargetConfigPath));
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
                    _sourceConfig = XDocument.Load(HttpContext.Current.Server.MapPath(SourceConfigPath));
                }
                return _sourceConfig;
            }
        }

        public XDocument SourceIntegratedModeConfig
        {
            get
            {
                if (_sourceIntegratedConfig == null)
                {
                    _sourceIntegratedConfig = XDocument.Load(HttpContext.Current.Server.MapPath(SourceConfigIntegratedModePath));
                }
                return _sourceIntegratedConfig;
            }
        }

        public string TargetConfigPath { get; set; }

        public string SourceConfigPath{ get; set; }

        public string SourceConfigIntegratedModePath { get; set; }

        public void Initialize(XmlNode xmlData)
        {
            // A missing attribute gives an empty string here, not null, through
            // GetAttributeValueFromNode.
            TargetConfigPath = GetAttributeValueFromNode(xmlData, "targetConfig");
            SourceConfigPath = GetAttributeValueFromNode(xmlData, "sourceConfig");
            SourceConfigIntegratedModePath = GetAttributeValueFromNode(xmlData, "sourceConfigIntegratedMode");
        }

        public bool Execute(string packageName, XmlNode xmlData)
        {
            try
            {
                // The paths come from the xmlData passed to each call, so values set on the
                // properties beforehand are replaced.
                Initialize(xmlData);

                // Each backup is named with DateTime.Now.Ticks, so repeated installs keep every
                // earlier web.config instead of overwriting it.
                TargetConfig.Save(HttpContext.Current.Server.MapPath(string.Format("~/web.config.{0}.backup", DateTime.Now.Ticks)));

                var installer = new ConfigInstaller();

                // Captured before cleaning because CleanConfig deletes the commerce section, which
                // would lose a connection string the user configured.
                var existingZenvaLixConnectionString = GetExistingZenvaLixConnectionStringAttribute(TargetConfig);

                // Cleaning comes first so entries from an earlier install are removed and the
                // merge adds fresh copies instead of merging into stale ones.
                installer.CleanConfig(TargetConfig);

                // Throws ConfigurationErrorsException when the source has no configuration root;
                // the catch below then returns false, and web.config stays as it was, with only
                // the backup written.
                installer.Merge(TargetConfig, SourceConfig);

                // Always true in practice, so the integrated-mode config is always merged as well.
                if (installer.IsIisIntegratedConfig(TargetConfig))
                {
                    installer.Merge(TargetConfig, SourceIntegratedModeConfig);	
                }

                // Writes the old connection string back over the value that came from the source
                // config. The source therefore has to contain commerce/runtimeConfiguration with a
                // connectionString attribute, or this step fails on null.
                if (existingZenvaLixConnectionString != null)
                {
                    // Looked up again because the merge added a new commerce section from the
                    // source; the attribute captured earlier belongs to the removed element.
                    var attribute = GetExistingZenvaLixConnectionStringAttribute(TargetConfig);
                    attribute.Value = existingZenvaLixConnectionString.Value;
                }

                // The target is only written after every step succeeds, so a failure part way
                // leaves the file untouched.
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
        /// Uninstall only removes the add-on's entries; it does not restore a backup.
        /// </summary>
        public bool Undo(string packageName, XmlNode xmlData)
        {
            try
            {
                Initialize(xmlData);

                var installer = new ConfigInstaller();
                // Unlike Execute, no backup is written before cleaning.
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
            // The attribute names here are exactly the ones Initialize reads.
            string sample = string.Format("<Action runat=\"install\" undo=\"true\" alias=\"{0}\" targetConfig=\"~/web.config\" sourceConfig=\"~/umbraco/zenvalix/install/zenvaLix.config\" sourceConfigIntegratedMode=\"~/umbraco/zenvalix/install/zenvaLix.IIS7.config\"/>", Alias());
            return helper.parseStringToXmlNode(sample);
        }

        private XAttribute GetExistingZenvaLixConnectionStringAttribute(XDocument appConfig)
        {
            // The name test ignores namespaces because both sides are plain local names, and only
            // the first commerce/runtimeConfiguration in document order is used.
            var runtimeConfigurationNode = appConfig.Descendants().FirstOrDefault(x => x.Name == "runtimeConfiguration" && x.Parent != null && x.Parent.Name == "commerce");

            if (runtimeConfigurationNode == null)
            {
                return null;
            }

            var existingConnectionString = runtimeConfigurationNode.Attribute("connectionString");

            if (existingConnectionString == null)
            {
                return null;
            }

            // The attribute object itself is returned so the caller can set its Value in place
            // inside the document.
            return existingConnectionString;
        }

        public string GetAttributeValueFromNode(XmlNode node, string attributeName)
        {
            string value = String.Empty;
            if (node.Attributes[attributeName] != null)
            {
                // InnerText of an attribute is its value.
                value = node.Attributes[attributeName].InnerText;
            }

            return value;
        }
    }
}
