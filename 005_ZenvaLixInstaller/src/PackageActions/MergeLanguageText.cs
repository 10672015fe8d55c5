using System;
using System.Web;
using System.Xml;
using System.Xml.Linq;

using umbraco.BusinessLogic;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;
using System.Linq;

namespace ZenvaLix.Installer.PackageActions {
    /// <summary>
    /// Merges language text into existing language files.
    /// Tested with Umbraco v. 4.5.0. May be ok for newer version.
    /// </summary>
    public class MergeLanguageText : IPackageAction {

        private XDocument _sourceConfig;

        private XDocument _targetModeConfig;

        public XDocument TargetConfig {
            get {
                if (_targetModeConfig == null) {
                    _targetModeConfig = XDocument.Load( TargetConfigPath );
                }
                return _targetModeConfig;
            }
        }

        public XDocument SourceConfig {
            get {
                if (_sourceConfig == null) {
                    _sourceConfig = XDocument.Load( SourceConfigPath );
                }
                return _sourceConfig;
            }
        }

        public string TargetConfigPath { get; set; }
        public string SourceConfigPath { get; set; }

        /// <summary>
        /// This function is called when the package it is run by the packager 
        /// during package installation.
        /// </summary>
        /// <param name="packageName">Name of the pacakge being installed</param>
        /// <param name="xmlData">The XML in the packager:Action element</param>
        /// <returns>Bool indicating result/success</returns>
        public bool Execute( string packageName, XmlNode xmlData ) {
            try {
                Initialize( xmlData );
                var installer = new LanguageTextInstaller();
                // The backup is written before any change, and its name carries the current tick
                // count, so each run keeps its own copy and never overwrites an earlier backup.
                TargetConfig.Save( string.Format( "{0}.{1}.backup", TargetConfigPath, DateTime.Now.Ticks ) );
                // Existing add-on entries are removed first, so installing again replaces them
                // instead of adding a second copy of each area or key.
                installer.CleanConfig( TargetConfig );
                installer.Merge( TargetConfig, SourceConfig );

                // The merged result replaces the original file; it is only reached when the clean
                // and merge steps did not throw.
                TargetConfig.Save( TargetConfigPath );

            } catch ( Exception ex ) {
                // Any failure is logged and reported as false to the packager; the target file is
                // only rewritten if the failure came after the final save.
                Log.Add( LogTypes.Error, -1, ex.Message + "\n" + ex.TargetSite + "\n" + ex.StackTrace );
                return false;
            }

            return true;
        }

        public string Alias() {
            return "MergeLanguageText";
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
                // Undo reads the same attributes as install, so the action element must still name
                // the same target file.
                Initialize( xmlData );

                var installer = new LanguageTextInstaller();
                // Undo removes only entries marked as the add-on's own; the backup from install is
                // not restored.
                installer.CleanConfig( TargetConfig );
                TargetConfig.Save( TargetConfigPath );

                Log.Add( LogTypes.System, -1, "Cleaned zenvaLix languagetext" );
                return true;
            } catch ( Exception ex ) {
                Log.Add( LogTypes.Error, -1, ex.Message + "\n" + ex.TargetSite + "\n" + ex.StackTrace );
                return false;
            }
        }

        public XmlNode SampleXml() {
            var sample = string.Format( "<Action runat=\"install\" alias=\"{0}\" targetConfig=\"~/umbraco/config/lang/en.xml\" sourceConfig=\"~/umbraco/zenvalix/install/languagetext/en.xml\"/>",
                this.Alias() );
            return helper.parseStringToXmlNode( sample );
        }

        public void Initialize( XmlNode xmlData ) {
            // The paths are resolved to physical paths here, so the lazy loaders receive file
            // system paths. This needs an active HTTP context.
            TargetConfigPath = HttpContext.Current.Server.MapPath( GetAttributeValueFromNode( xmlData, "targetConfig" ) );
            SourceConfigPath = HttpContext.Current.Server.MapPath( GetAttributeValueFromNode( xmlData, "sourceConfig" ) );

            // Clearing the cached documents makes every Execute or Undo reload both files from
            // disk.
            _sourceConfig = null;
            _targetModeConfig = null;
        }

        /// <summary>
        /// Safe way to get name from xml node
        /// </summary>
        /// <param name="node">node</param>
        /// <param name="attributeName">attribute name</param>
        /// <returns>attribute inner text if attributeName is found; otherwise empty string</returns>
        public static string GetAttributeValueFromNode( XmlNode node, string attributeName ) {
            var val = string.Empty;
            // A missing attribute gives an empty string, which MapPath then resolves to the
            // application root.
            if ( node.Attributes[ attributeName ] != null ) val = node.Attributes[ attributeName ].InnerText;
            return val;
        }
    }

    
}
