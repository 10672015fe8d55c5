using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZenvaLix.Content;

namespace ZenvaLix.Installer {
    public class ConfigInstaller  {

        /// <summary>
        /// The IIS integrated pipeline is detected only by a &lt;system.webServer&gt; element
        /// anywhere in the document.
        /// </summary>
        public bool IsIisIntegratedConfig(XDocument config) {
            return config.Descendants("system.webServer").Any();
        }

        /// <summary>
        /// Merges the source config into the target config
        /// </summary>
        /// <param name="targetConfig">The config to merge config elements into.</param>
        /// <param name="sourceConfig">The source config.</param>
        /// <exception cref="System.Configuration.ConfigurationErrorsException">source config does not contain the &lt;configuration&gt; root element</exception>
        public void Merge( XDocument targetConfig, XDocument sourceConfig ) {
            // Only the source root is checked. A target without <configuration> passes null to the
            // element overload.
            if ( sourceConfig.Element( "configuration" ) == null ) {
                throw new System.Configuration.ConfigurationErrorsException( "Source config does not contain the <configuration> root element. Is it a valid .NET configuration files?" );
            }

            Merge( targetConfig.Element( "configuration" ), sourceConfig.Element( "configuration" ) );
        }


        /// <summary>
        /// Merges the source xml element into the target xml element.
        /// </summary>
        /// <param name="target">The target element.</param>
        /// <param name="source">The source element.</param>
        public void Merge( XElement target, XElement source ) {
            ElementEqualityComparer c = new ElementEqualityComparer();

            // Children that match a target child by name and attributes are merged recursively.
            // All others are added. Adding an element that already has a parent adds a copy, so
            // the source document is left intact.
            foreach ( var sourceChild in source.Elements() ) {
                if ( !target.Elements().Contains( sourceChild, c ) ) {
                    target.Add( sourceChild );
                } else {
                    // The recursion uses the target child that matched on name and attributes.
                    Merge( target.Elements().First( e => c.Equals( e, sourceChild ) ), sourceChild );
                }
            }
        }

        /// <summary>
        /// Cleans the config from ZenvaLix config elements.
        /// </summary>
        /// <param name="webConfig">The web config.</param>
        public void CleanConfig( XDocument webConfig ) {
            // An element is removed when its "name" attribute equals one of the listed values,
            // ignoring case, or its "tagPrefix" is "commerce", or its own name contains "commerce"
            // or "subsonicservice". Removing an element also removes its whole subtree.
            var nodesToRemove = from element in webConfig.Descendants().Cast<XElement>()
                                where ( ( element.Attribute( "name" ) != null && 
                                ( element.Attribute( "name" ).Value.ToLower() == "commerce".ToLower() 
                                || element.Attribute( "name" ).Value.ToLower() == "SubsonicService".ToLower() 
                                || element.Attribute( "name" ).Value.ToLower() == "PerRequestLifestyle".ToLower() 
                                || element.Attribute( "name" ).Value.ToLower() == "PaymentRequest".ToLower() 
                                || element.Attribute( "name" ).Value.ToLower() == "PaymentProcessor".ToLower()
                                || element.Attribute( "name" ).Value.ToLower() == "ZenvaLixShop".ToLower() 
                                || element.Attribute( "name" ).Value.ToLower() == "ZenvaLix".ToLower() ) ) ||
                                      ( element.Attribute( "tagPrefix" ) != null && element.Attribute( "tagPrefix" ).Value.ToLower() == "commerce".ToLower() ) ||
                                        ( element.Name.ToString().ToLower().Contains( "commerce" ) || element.Name.ToString().ToLower().Contains( "subsonicservice" ) 
                                  ) )
                                select element;
            // Remove() collects the matches before detaching them, so removing elements does not
            // disturb the query.
            nodesToRemove.Remove();
        }

        /// <summary>
        /// The runtime configuration of zenvaLix needs to be modified to point to the path where it is installed.
        /// </summary>
        /// <param name="webConfig">The web config.</param>
        /// <param name="zenvaLixConfig">The zenvaLix runtimeconfig (runtime.config).</param>
        public virtual XDocument ModifyRuntimeConfig(XDocument webConfig, XDocument zenvaLixConfig){
            // The argument that is rewritten and returned is zenvaLixConfig; webConfig is not
            // read.
            var nodeComponentsConfigurationFileAttribute = from element in zenvaLixConfig.Descendants().Cast<XElement>()
                                where ( element.Attribute( "componentsConfigurationFile" ) != null )
                                select element;
            if (nodeComponentsConfigurationFileAttribute.FirstOrDefault() == null) {
                throw new System.Configuration.ConfigurationErrorsException( "componentsConfigurationFile attribute not found in configuration. Is it a valid zenvaLix configuration file?" );
            }
            // Only the first element with this attribute is changed, and it always gets this fixed
            // relative path.
            nodeComponentsConfigurationFileAttribute.First().Attribute("componentsConfigurationFile").Value = @".\umbraco\zenvalix\configuration\Components.config";

            var node = from element in zenvaLixConfig.Descendants().Cast<XElement>()
                       where (element.Attribute( "name" ) != null && element.Attribute( "name" ).Value.ToLower() == "ZenvaLix".ToLower() && element.Attribute("connectionString") != null)
                       select element;
            // Throws InvalidOperationException when no element named "ZenvaLix" with a
            // connectionString exists. The value is replaced with the site's own connection
            // string.
            node.First().Attribute("connectionString").Value = new ContentService().GetConnectionString();

            return zenvaLixConfig;
        }
    }
}
