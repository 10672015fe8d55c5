// Stand-in for Umbraco 7's section service (Umbraco.Core.Services.ISectionService; a CMS host, not rebuilt): the
// back-office sections as the host keeps them, in the site's config/applications.config.
using System.Linq;
using System.Web.Hosting;
using System.Xml.Linq;

namespace Umbraco.Core.Services
{
    public interface ISectionService
    {
        void MakeNew(string name, string alias, string icon);
    }

    public partial class ServiceContext
    {
        public ISectionService SectionService
        {
            get { return new SectionService(); }
        }
    }

    internal class SectionService : ISectionService
    {
        /// <summary>Adds the section to applications.config after the others, unless it is there.</summary>
        public void MakeNew(string name, string alias, string icon)
        {
            var path = HostingEnvironment.MapPath("~/config/applications.config");
            var document = XDocument.Load(path);
            if (document.Root.Elements("add").Any(x => (string)x.Attribute("alias") == alias))
            {
                return;
            }
            document.Root.Add(new XElement("add", new XAttribute("alias", alias), new XAttribute("name", name), new XAttribute("icon", icon),
                new XAttribute("sortOrder", document.Root.Elements("add").Count())));
            document.Save(path);
        }
    }
}
