using System;
using System.Web;
using System.Xml;
using System.Xml.Linq;

using umbraco.BusinessLogic;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;
using System.Linq;
using ZenvaLix.Content;

namespace ZenvaLix.Installer.PackageActions {
    /// <summary>
    /// Merges configuration into existing config files with option to supply a special configuration for IIS7 Mode
    /// Tested with Umbraco v. 4.5.0. May be ok for newer version.
    /// </summary>
    public class MergeConfig : IPackageAction {

        private XDocument _targetModeConfig;
        private XDocument _sourceConfig;
        private XDocument _sourceIntegratedConfig;

        public XDocument TargetConfig {
            get {
                if (_targetModeConfig == null) {
                    // Paths stay virtual here and are mapped on each first load, so they must be
                    // application-relative (for example "~/web.config").
                    _targetModeConfig = XDocument.Load( HttpContext.Current.Server.MapPath( TargetConfigPath ) );
                }
                return _targetModeConfig;
            }
        }

        public XDocument SourceConfig {
            get {
                if (_sourceConfig == null) {
                    _sourceConfig = XDocument.Load( HttpContext.Current.Server.MapPath( SourceConfigPath ) );
                }
                return _sourceConfig;
            }
        }

        public XDocument SourceIntegratedModeConfig {
            get {
                if (_sourceIntegratedConfig == null) {
                    // This is loaded only when the target uses the integrated pipeline. If the
                    // attribute is absent, the empty path maps to the application root and loading
                    // fails.
                    _sourceIntegratedConfig = XDocument.Load( HttpContext.Current.Server.MapPath( SourceConfigIntegratedModePath ) );
                }
                return _sourceIntegratedConfig;
            }
        }

        public string TargetConfigPath { get; set; }
        public string SourceConfigPath { get; set; }
        public string SourceConfigIntegratedModePath { get; set; }

        public void Initialize(XmlNode xmlData){
            TargetConfigPath = GetAttributeValueFromNode( xmlData, "targetConfig" );
            SourceConfigPath = GetAttributeValueFromNode( xmlData, "sourceConfig" );
            SourceConfigIntegratedModePath = GetAttributeValueFromNode( xmlData, "sourceConfigIntegratedMode" );
        }

        /// <summary>
        /// This function is called when the package it is run by the packager 
        /// during package installation.
        /// </summary>
        /// <param name="packageName">Name of the pacakge being installed</param>
        /// <param name="xmlData">The XML in the packager:Action element</param>
        /// <returns>Bool indicating result/success</returns>
        public bool Execute(string packageName, XmlNode xmlData) {
            try {
                Initialize( xmlData );
                
                // Load the config files
                var installer = new ConfigInstaller();
                // The backup always goes to the web.config name in the root, whatever targetConfig
                // names, with a tick count so earlier backups are kept.
                TargetConfig.Save( HttpContext.Current.Server.MapPath( string.Format( @"~/web.config.{0}.backup", DateTime.Now.Ticks ) ) );
                // The source config is rewritten with the install path and connection string
                // before merging, so the merged entries carry the site's real values.
                installer.ModifyRuntimeConfig(TargetConfig, SourceConfig);
                // Cleaning before the merge stops reinstalls from duplicating sections. It also
                // drops any matching entries the site already had.
                installer.CleanConfig( TargetConfig );
                // The general merge runs first. The integrated-mode file is then layered on top,
                // and it can only add to or recurse into what exists at that point.
                installer.Merge( TargetConfig, SourceConfig );

                // Detect the possibility that the target file is a config file with <system.WebServer>
                // section, and that it also uses the IIS7 Integrated pipeline
                if (installer.IsIisIntegratedConfig( TargetConfig )) {
                    // Merge the config file with the supplied IIS7 config section
                    installer.Merge( TargetConfig, SourceIntegratedModeConfig );
                }

                // The result is saved back to TargetConfigPath.
                TargetConfig.Save( HttpContext.Current.Server.MapPath( TargetConfigPath ) );

            } catch (Exception ex){
                Log.Add( LogTypes.Error, -1, ex.Message + "\n" + ex.TargetSite + "\n" + ex.StackTrace );
                return false;
            }

            return true;
        }

        public string Alias() {
            return "MergeConfig";
        }

        /// <summary>
        /// This function is run when the package package is uninstalled, 
        /// which can only happen when the user refuses to complete the installation.
        /// </summary>
        /// <param name="packageName">Name of the pacakge being installed</param>
        /// <param name="xmlData">The XML in the packager:Action element</param>
        /// <returns>Bool indicating result/success</returns>
        public bool Undo( string packageName, XmlNode xmlData ) {
            try {
                Initialize( xmlData );

                // Load the config file
                var installer = new ConfigInstaller();
                // Undo strips every element matched by CleanConfig. This includes any entries with
                // those names that existed before install.
                installer.CleanConfig( TargetConfig );
                // The cleaned document is loaded from and saved back to targetConfig.
                TargetConfig.Save( HttpContext.Current.Server.MapPath( TargetConfigPath ) );

                Log.Add( LogTypes.System, -1, "Cleaned zenvaLix config" );
                return true;
            } catch (Exception ex) {
                Log.Add( LogTypes.Error, -1, ex.Message + "\n" + ex.TargetSite + "\n" + ex.StackTrace );
                return false;
            }
        }

        public XmlNode SampleXml() {
            var sample = string.Format( "<Action runat=\"install\" undo=\"true\" alias=\"{0}\" targetConfig=\"~/web.config\" sourceConfig=\"~/umbraco/zenvalix/install/zenvaLix.config\" sourceConfigIntegratedMode=\"~/umbraco/zenvalix/install/zenvaLix.IIS7.config\"/>", 
                this.Alias() );
            return helper.parseStringToXmlNode( sample );
        }

        /// <summary>
        /// Safe way to get name from xml node
        /// </summary>
        /// <param name="node">node</param>
        /// <param name="attributeName">attribute name</param>
        /// <returns>attribute inner text if attributeName is found; otherwise empty string</returns>
        public static string GetAttributeValueFromNode( XmlNode node, string attributeName ) {
            var val = string.Empty;
            if ( node.Attributes[ attributeName ] != null ) val = node.Attributes[ attributeName ].InnerText;
            return val;
        }
    }

    
}
