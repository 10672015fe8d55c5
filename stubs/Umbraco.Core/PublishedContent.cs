// Stand-in for the Umbraco 7 host's published content (a CMS host, not rebuilt): the host keeps its published pages in an
// XML file (the app setting umbracoContentXML, by default ~/App_Data/umbraco.config), one element with an isDoc attribute
// per page, nested under its parent. The content service holds the pages of that file, so the pages a site's editors
// published (a shop's e-mail templates among them) are found by their ids; without the file it holds none.
using System;
using System.IO;
using System.Linq;
using System.Web.Configuration;
using System.Xml.Linq;
using Umbraco.Core.Models;

namespace Umbraco.Core.Services
{
    internal partial class ContentService
    {
        public ContentService()
        {
            var file = WebConfigurationManager.AppSettings["umbracoContentXML"] ?? "~/App_Data/umbraco.config";
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file.TrimStart('~', '/'));
            if (File.Exists(path))
            {
                _content.AddRange(XDocument.Load(path).Descendants().Where(x => x.Attribute("isDoc") != null).Select(x => new PublishedContent(x)));
            }
        }
    }
}

namespace Umbraco.Core.Models
{
    internal class PublishedContent : IContent, IContentType
    {
        public PublishedContent(XElement page)
        {
            Id = (int)page.Attribute("id");
            ParentId = (int)page.Attribute("parentID");
            Name = (string)page.Attribute("nodeName");
            SortOrder = (int?)page.Attribute("sortOrder") ?? 0;
            Alias = page.Name.LocalName;
            Properties = new PropertyCollection(page.Elements().Where(x => x.Attribute("isDoc") == null).Select(x => new Property(x.Name.LocalName, x.Value)));
        }

        public int Id { get; }
        public int ParentId { get; }
        public string Name { get; }
        public int SortOrder { get; }
        public PropertyCollection Properties { get; }
        public IContentType ContentType => this;
        public string Alias { get; }
        public string Icon => "icon-document";
    }
}
