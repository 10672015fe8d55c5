using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZenvaLix.Installer {
    public class LanguageTextInstaller  {

        /// <summary>
        /// Merges the source config into the target config
        /// </summary>
        /// <param name="targetConfig">The config to merge config elements into.</param>
        /// <param name="sourceConfig">The source config.</param>
        /// <exception cref="System.Configuration.ConfigurationErrorsException">source config does not contain the &lt;language&gt; root element</exception>
        public void Merge( XDocument targetConfig, XDocument sourceConfig ) {
            // Only the source root is checked. A target without <language> makes the inner merge
            // fail.
            if ( sourceConfig.Element( "language" ) == null ) {
                throw new System.Configuration.ConfigurationErrorsException( "Source config does not contain the <language> root element" );
            }

            Merge( targetConfig.Element( "language" ), sourceConfig.Element( "language" ) );
        }

        /// <summary>
        /// Merges the source xml element into the target xml element.
        /// </summary>
        /// <param name="target">The target element.</param>
        /// <param name="source">The source element.</param>
        public void Merge( XElement target, XElement source ) {
            foreach ( XElement sourceChild in source.Elements() ) {
                var current = sourceChild;
                // Every source child and every target <area> must have an "alias" attribute;
                // otherwise the comparison throws NullReferenceException.
                var areaNodes = target.Elements( "area" ).Where( x => x.Attribute( "alias" ).Value == current.Attribute( "alias" ).Value );
                if ( !areaNodes.Any() ) {
                    // Below the root, only <area> children can match, so keys inside a matched
                    // area are always appended, not replaced.
                    target.Add( sourceChild );
                } else {
                    // The source area's children go into the first target area with the same
                    // alias.
                    Merge( areaNodes.First(), sourceChild );
                }
            }
        }

        /// <summary>
        /// Cleans the config from zenvaLix config elements.
        /// </summary>
        /// <param name="langConfFile">The language file.</param>
        public void CleanConfig( XDocument langConfFile ) {
            // Undo and reinstall can find only entries whose "type" attribute is exactly
            // "zenvaLix" (case-sensitive). Merged text must carry it to be removable.
            var nodesToRemove = from element in langConfFile.Descendants().Cast<XElement>()
                                where ( element.Attribute( "type" ) != null && element.Attribute( "type" ).Value == "zenvaLix" )
                                select element;
            nodesToRemove.Remove();
        }
    }
}
