// Stand-in for Umbraco 7's umbraco.cms.businesslogic.language.Language (a CMS host, not rebuilt): the host's
// languages, held in memory as a host has them after install: English (United States).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace umbraco.cms.businesslogic.language
{
    public partial class Language
    {
        private static readonly List<Language> _languages = new List<Language>
        {
            new Language("en-US")
        };

        private Language(string cultureAlias)
        {
            CultureAlias = cultureAlias;
        }

        /// <summary>The culture code, such as "en-US".</summary>
        public string CultureAlias { get; private set; }

        /// <summary>The culture's display name, such as "English (United States)".</summary>
        public string FriendlyName
        {
            get { return CultureInfo.GetCultureInfo(CultureAlias).DisplayName; }
        }

        public static List<Language> GetAllAsList()
        {
            return _languages.ToList();
        }
    }
}
