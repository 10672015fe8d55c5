// Stand-in for ClientDependency.Core (ships with the Umbraco hosts; not served by a registry here): a control class
// lists the scripts and styles it needs with ClientDependency attributes; the ClientDependencyLoader on the page
// collects the attributes of every control in the page (or, outside a page, of its own child controls), resolves each
// file against its named path (AddPath) and writes one script tag per script, then one link tag per style sheet, each
// once, in the order of their priority (lower first, then as listed).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;

namespace ClientDependency.Core
{
    public enum ClientDependencyType
    {
        Javascript,
        Css
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ClientDependencyAttribute : Attribute
    {
        public ClientDependencyAttribute(ClientDependencyType dependencyType, string filePath, string pathNameAlias)
        {
            DependencyType = dependencyType;
            FilePath = filePath;
            PathNameAlias = pathNameAlias;
            Priority = 100;
        }

        public ClientDependencyType DependencyType { get; private set; }

        public string FilePath { get; private set; }

        public string PathNameAlias { get; private set; }

        public int Priority { get; set; }
    }
}

namespace ClientDependency.Core.Controls
{
    public class ClientDependencyLoader : Control
    {
        private readonly Dictionary<string, string> _paths = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public void AddPath(string pathName, string path)
        {
            _paths[pathName] = path;
        }

        /// <summary>The files the controls ask for, resolved and in the order they are written.</summary>
        private IList<KeyValuePair<ClientDependencyType, string>> Dependencies()
        {
            return Controls(Page != null ? (Control)Page : this)
                .SelectMany(x => x.GetType().GetCustomAttributes(typeof(ClientDependencyAttribute), true).Cast<ClientDependencyAttribute>())
                .Select((x, i) => new { Attribute = x, Index = i })
                .OrderBy(x => x.Attribute.DependencyType).ThenBy(x => x.Attribute.Priority).ThenBy(x => x.Index)
                .Select(x => new KeyValuePair<ClientDependencyType, string>(x.Attribute.DependencyType, Resolve(x.Attribute)))
                .Distinct().ToList();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            foreach (var dependency in Dependencies())
            {
                var url = HttpUtility.HtmlAttributeEncode(dependency.Value);
                writer.WriteLine(dependency.Key == ClientDependencyType.Javascript
                    ? "<script type=\"text/javascript\" src=\"" + url + "\"></script>"
                    : "<link href=\"" + url + "\" type=\"text/css\" rel=\"stylesheet\" />");
            }
            base.Render(writer);
        }

        /// <summary>A file under its named path; a rooted or absolute path stands as it is.</summary>
        private string Resolve(ClientDependencyAttribute attribute)
        {
            var file = attribute.FilePath;
            string path;
            if (!file.StartsWith("/") && !file.StartsWith("~/") && !file.Contains("://") && attribute.PathNameAlias != null && _paths.TryGetValue(attribute.PathNameAlias, out path))
            {
                file = path.TrimEnd('/') + "/" + file;
            }
            return file.StartsWith("~/") ? VirtualPathUtility.ToAbsolute(file) : file;
        }

        private static IEnumerable<Control> Controls(Control root)
        {
            yield return root;
            foreach (Control child in root.Controls)
            {
                foreach (var control in Controls(child))
                {
                    yield return control;
                }
            }
        }
    }
}
