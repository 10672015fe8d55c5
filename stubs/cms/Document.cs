// Stand-in for the Umbraco 4/6 host's content documents and templates (umbraco.cms.businesslogic.web.Document,
// umbraco.cms.businesslogic.template.Template; a CMS host, not rebuilt): held in memory; a host has none until a package
// or an editor makes them. A document has its name (Text), its children and the id of the template it is shown with.
using System.Collections.Generic;
using System.Linq;

namespace umbraco.cms.businesslogic.web
{
    public class Document
    {
        private static readonly List<Document> _documents = new List<Document>();

        private Document()
        {
        }

        public int Id { get; private set; }

        public int ParentId { get; private set; }

        public string Text { get; set; }

        /// <summary>The id of the template the document is shown with; 0 for none.</summary>
        public int Template { get; set; }

        public Document[] Children
        {
            get
            {
                lock (_documents)
                {
                    return _documents.Where(x => x.ParentId == Id).ToArray();
                }
            }
        }

        /// <summary>A new document under the parent (-1 for the root of the content tree).</summary>
        public static Document MakeNew(string name, int parentId)
        {
            lock (_documents)
            {
                var document = new Document { Id = _documents.Count + 1000, ParentId = parentId, Text = name };
                _documents.Add(document);
                return document;
            }
        }

        public static Document[] GetRootDocuments()
        {
            lock (_documents)
            {
                return _documents.Where(x => x.ParentId == -1).ToArray();
            }
        }

        /// <summary>Documents are held in memory, so what was set on the document is already kept.</summary>
        public void Save()
        {
        }
    }
}

namespace umbraco.cms.businesslogic.template
{
    public class Template
    {
        private static readonly List<Template> _templates = new List<Template>();

        private Template()
        {
        }

        public int Id { get; private set; }

        public string Alias { get; private set; }

        public static Template MakeNew(string alias)
        {
            lock (_templates)
            {
                var template = new Template { Id = _templates.Count + 1, Alias = alias };
                _templates.Add(template);
                return template;
            }
        }

        /// <summary>The template of that alias (in any case), or null.</summary>
        public static Template GetByAlias(string alias)
        {
            lock (_templates)
            {
                return _templates.LastOrDefault(x => string.Equals(x.Alias, alias, System.StringComparison.OrdinalIgnoreCase));
            }
        }
    }
}
