// Stand-in for Umbraco 7's language events (umbraco.cms.businesslogic.language.Language; a CMS host, not rebuilt): the
// host raises New when a language is made, AfterSave when one is saved and AfterDelete when one is deleted, as its
// back office does when a user adds, saves or deletes a language.
using System;
using System.Linq;

namespace umbraco.cms.businesslogic.language
{
    public partial class Language
    {
        public delegate void LanguageEventHandler(Language sender, EventArgs e);

        public static event LanguageEventHandler New;

        public static event LanguageEventHandler AfterSave;

        public static event LanguageEventHandler AfterDelete;

        public static Language MakeNew(string cultureCode)
        {
            var language = new Language(cultureCode);
            lock (_languages)
            {
                _languages.Add(language);
            }
            New?.Invoke(language, EventArgs.Empty);
            return language;
        }

        public void Save()
        {
            AfterSave?.Invoke(this, EventArgs.Empty);
        }

        public void Delete()
        {
            lock (_languages)
            {
                _languages.RemoveAll(x => x.CultureAlias == CultureAlias);
            }
            AfterDelete?.Invoke(this, EventArgs.Empty);
        }
    }
}
