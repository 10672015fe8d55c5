/*
 * Describes an app's manifest as a serializable data contract: identity, version, title, authors,
 * owners, icon, description, release notes and a documentation link, each sent under the
 * lower-case name in its attribute.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvaLix.Web.Api.Model
{
    [DataContract]
    public class AppManifest
    {
        [DataMember(Name = "version")]
        public string Version { get;set; }

        [DataMember(Name = "id")]
        public string Id { get;set; }

        [DataMember(Name = "title")]
        public string Title { get;set; }

        [DataMember(Name = "authors")]
        public string Authors { get;set; }

        [DataMember(Name = "owners")]
        public string Owners { get;set; }

        [DataMember(Name = "iconUrl")]
        public string IconUrl { get;set; }

        [DataMember(Name = "description")]
        public string Description { get;set; }

        /// <summary>
        /// The property is named AppFileName, but it is read and written under the key "appName".
        /// </summary>
        [DataMember(Name = "appName")]
        public string AppFileName { get; set; }

        /// <summary>
        /// Each entry is one release note, and the order of the list is kept.
        /// </summary>
        [DataMember(Name = "releaseNotes")]
        public IList<string> ReleaseNotes { get; set; }

        [DataMember(Name = "documentationUrl")]
        public string DocumentationUrl { get; set; }
    }
}
