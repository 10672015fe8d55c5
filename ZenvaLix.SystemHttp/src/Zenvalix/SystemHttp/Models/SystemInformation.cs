using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// What the back office shows about the installation: the host CMS and its version, the
    /// signed-in user, the languages and the product's version.
    /// </summary>
    [DataContract]
    public class SystemInformation
    {
        public SystemInformation()
        {
            Languages = new List<Language>();
        }

        [DataMember(Name = "cms")]
        public string CMS { get; set; }

        [DataMember(Name = "cmsVersion")]
        public string CMSVersion { get; set; }

        [DataMember(Name = "currentUserFirstname")]
        public string CurrentUserFirstname { get; set; }

        [DataMember(Name = "currentCultureCode")]
        public string CurrentCultureCode { get; set; }

        [DataMember(Name = "zenvalixVersion")]
        public string ZenvalixVersion { get; set; }

        [DataMember(Name = "languages")]
        public IList<Language> Languages { get; set; }

        /// <summary>
        /// A language by display name and culture code.
        /// </summary>
        [DataContract]
        public class Language
        {
            [DataMember(Name = "name")]
            public string Name { get; set; }

            [DataMember(Name = "cultureCode")]
            public string CultureCode { get; set; }
        }
    }
}
