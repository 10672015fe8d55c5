// Stand-in for Umbraco 7's back-office sections and trees in the businesslogic assembly (umbraco.BusinessLogic.Application,
// ApplicationTree; a CMS host, not rebuilt): as the host keeps them, in the site's config/applications.config and
// config/trees.config; a user's sections change in the host's memory (see User.cs).
using System.Linq;
using System.Web.Hosting;
using System.Xml.Linq;
using umbraco.DataLayer;

namespace umbraco.BusinessLogic
{
    public partial class Application
    {
        private const string File = "~/config/applications.config";

        /// <summary>The host's database.</summary>
        public static ISqlHelper SqlHelper
        {
            get { return new SqlHelper(); }
        }

        /// <summary>The section of that alias in applications.config, or null.</summary>
        public static Application getByAlias(string appAlias)
        {
            var element = Find(HostConfig.Load(File), appAlias);
            return element == null ? null : new Application((string)element.Attribute("name"), appAlias, (string)element.Attribute("icon"));
        }

        public void Delete()
        {
            var document = HostConfig.Load(File);
            Find(document, alias)?.Remove();
            HostConfig.Save(document, File);
        }

        private static XElement Find(XDocument document, string appAlias)
        {
            return document.Root.Elements("add").FirstOrDefault(x => (string)x.Attribute("alias") == appAlias);
        }
    }

    public class ApplicationTree
    {
        private const string File = "~/config/trees.config";
        private readonly string _alias;

        private ApplicationTree(string alias)
        {
            _alias = alias;
        }

        /// <summary>The trees of a section, from trees.config.</summary>
        public static ApplicationTree[] getApplicationTree(string applicationAlias)
        {
            return HostConfig.Load(File).Root.Elements("add").Where(x => (string)x.Attribute("application") == applicationAlias)
                .Select(x => new ApplicationTree((string)x.Attribute("alias"))).ToArray();
        }

        /// <summary>The tree of that alias in trees.config, or null.</summary>
        public static ApplicationTree getByAlias(string treeAlias)
        {
            return HostConfig.Load(File).Root.Elements("add").Any(x => (string)x.Attribute("alias") == treeAlias) ? new ApplicationTree(treeAlias) : null;
        }

        /// <summary>Adds the tree to trees.config.</summary>
        public static void MakeNew(bool initialize, int sortOrder, string applicationAlias, string alias, string title, string iconClosed, string iconOpen, string type)
        {
            var document = HostConfig.Load(File);
            document.Root.Add(new XElement("add", new XAttribute("initialize", initialize.ToString().ToLower()), new XAttribute("sortOrder", sortOrder),
                new XAttribute("alias", alias), new XAttribute("application", applicationAlias), new XAttribute("title", title),
                new XAttribute("iconClosed", iconClosed), new XAttribute("iconOpen", iconOpen), new XAttribute("type", type)));
            HostConfig.Save(document, File);
        }

        /// <summary>Removes every tree of this alias from trees.config.</summary>
        public void Delete()
        {
            var document = HostConfig.Load(File);
            document.Root.Elements("add").Where(x => (string)x.Attribute("alias") == _alias).Remove();
            HostConfig.Save(document, File);
        }
    }

    public partial class User
    {
        /// <summary>Gives the user the section; Save keeps it.</summary>
        public void addApplication(string appAlias)
        {
            if (!Applications.Any(x => x.alias == appAlias))
            {
                var application = Application.getByAlias(appAlias) ?? new Application(appAlias, appAlias, string.Empty);
                Applications = Applications.Concat(new[] { application }).ToArray();
            }
        }

        public void Save()
        {
            _users.First(x => x.Id == Id).Applications = Applications;
        }
    }

    /// <summary>The host's config files in the site (config/*.config).</summary>
    internal static class HostConfig
    {
        public static XDocument Load(string virtualPath)
        {
            return XDocument.Load(HostingEnvironment.MapPath(virtualPath));
        }

        public static void Save(XDocument document, string virtualPath)
        {
            document.Save(HostingEnvironment.MapPath(virtualPath));
        }
    }
}
