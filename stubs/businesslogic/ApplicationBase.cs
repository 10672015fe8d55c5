// Stand-in for the Umbraco 4/6 host's businesslogic members that its integration (ZenvaLix.Umbraco) and installers (ZenvaLix.Installer, ZenvaLix.Umbraco) call
// (a CMS host, not rebuilt): the legacy start contract's base class (the host makes one of each subclass at start, see
// UmbracoApplicationBase), the host's action registry (named only), and the making of a back-office section, which
// the host keeps in config/applications.config.
using System.Linq;
using System.Xml.Linq;
using umbraco.interfaces;

namespace umbraco.BusinessLogic
{
    public abstract class ApplicationBase : IApplicationStartupHandler
    {
    }

    /// <summary>The host's registry of context-menu actions.</summary>
    public class Action
    {
    }

    public partial class Application
    {
        /// <summary>Adds the section to applications.config after the others, unless a section of that alias is there.</summary>
        public static void MakeNew(string name, string alias, string icon)
        {
            var document = HostConfig.Load(File);
            if (Find(document, alias) == null)
            {
                document.Root.Add(new XElement("add", new XAttribute("alias", alias), new XAttribute("name", name), new XAttribute("icon", icon),
                    new XAttribute("sortOrder", document.Root.Elements("add").Count())));
                HostConfig.Save(document, File);
            }
        }
    }
}
