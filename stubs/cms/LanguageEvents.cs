// Stand-in for Umbraco 7's language events (umbraco.cms.businesslogic.language.Language; a CMS host, not rebuilt): the
// host raises New when a language is made, AfterSave when one is saved and AfterDelete when one is deleted, as its
// back office does when a user adds, saves or deletes a language (the same API in Umbraco 4/6).
using System.Linq;

namespace umbraco.cms.businesslogic.language
{
    public partial class Language
    {
        public delegate void NewEventHandler(Language sender, NewEventArgs e);

        public delegate void SaveEventHandler(Language sender, SaveEventArgs e);

        public delegate void DeleteEventHandler(Language sender, DeleteEventArgs e);

        public static event NewEventHandler New;

        public static event SaveEventHandler AfterSave;

        public static event DeleteEventHandler AfterDelete;

        public static Language MakeNew(string cultureCode)
        {
            var language = new Language(cultureCode);
            lock (_languages)
            {
                _languages.Add(language);
            }
            New?.Invoke(language, new NewEventArgs());
            return language;
        }

        public void Save()
        {
            AfterSave?.Invoke(this, new SaveEventArgs());
        }

        public void Delete()
        {
            lock (_languages)
            {
                _languages.RemoveAll(x => x.CultureAlias == CultureAlias);
            }
            AfterDelete?.Invoke(this, new DeleteEventArgs());
        }
    }
}
