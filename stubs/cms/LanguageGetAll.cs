// Stand-in for Umbraco 7's umbraco.cms.businesslogic.language.Language (a CMS host, not rebuilt): every language of the
// host, as the older back-office pages of the presentation layer (ZenvaLix.Presentation) read them.
using System.Collections.Generic;

namespace umbraco.cms.businesslogic.language
{
    public partial class Language
    {
        public static IEnumerable<Language> getAll
        {
            get { return GetAllAsList(); }
        }
    }
}
