using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace ZenvaLix.BelvoTra.Reporting.Helpers
{
    /// <summary>
    /// A config file of the site as an XML document: merged with another file's elements, its values replaced by XPath,
    /// and saved.
    /// </summary>
    public class ConfigFileManager
    {
        private static readonly Regex Step = new Regex(@"^(@?[\w.:-]+)(?:\[@([\w.:-]+)='([^']*)'\])?$");

        private readonly XmlDocument _document = new XmlDocument { PreserveWhitespace = true };
        private readonly string _savePath;

        /// <summary>
        /// The file at configPath; a file that is not there is an empty document, saved there.
        /// </summary>
        public ConfigFileManager(string configPath)
            : this(configPath, string.Empty, false, string.Empty)
        {
        }

        /// <summary>
        /// The file at configPath with the elements of the file at mergeFromPath (when it is there) that it lacks, or with
        /// replaceExisting, the file at mergeFromPath in its place. The document is saved to savePath, or when that is
        /// empty to configPath.
        /// </summary>
        public ConfigFileManager(string configPath, string mergeFromPath, bool replaceExisting, string savePath)
        {
            _savePath = string.IsNullOrEmpty(savePath) ? configPath : savePath;
            if (File.Exists(configPath))
            {
                _document.Load(configPath);
            }
            if (!string.IsNullOrEmpty(mergeFromPath) && File.Exists(mergeFromPath))
            {
                var mergeFrom = new XmlDocument { PreserveWhitespace = true };
                mergeFrom.Load(mergeFromPath);
                if (_document.DocumentElement == null || replaceExisting)
                {
                    _document.RemoveAll();
                    _document.AppendChild(_document.ImportNode(mergeFrom.DocumentElement, true));
                }
                else
                {
                    Merge(mergeFrom.DocumentElement, _document.DocumentElement);
                }
            }
        }

        /// <summary>
        /// Sets the value of every node the XPath selects. When it selects none, the nodes it names are made: each step
        /// an element, with the attribute its [@name='value'] gives, and a last step @name an attribute.
        /// </summary>
        public void ReplaceXPathValues(string xPath, string value)
        {
            var nodes = _document.SelectNodes(xPath).Cast<XmlNode>().ToList();
            if (nodes.Count == 0)
            {
                var made = Make(xPath);
                if (made != null)
                {
                    nodes.Add(made);
                }
            }
            foreach (var node in nodes)
            {
                if (node is XmlElement)
                {
                    node.InnerText = value ?? string.Empty;
                }
                else
                {
                    node.Value = value ?? string.Empty;
                }
            }
        }

        public void Save()
        {
            if (_document.DocumentElement != null)
            {
                _document.Save(_savePath);
            }
        }

        private XmlNode Make(string xPath)
        {
            XmlNode parent = _document;
            foreach (var step in xPath.Trim('/').Split('/'))
            {
                var match = Step.Match(step);
                if (!match.Success)
                {
                    return null;
                }
                var name = match.Groups[1].Value;
                if (name.StartsWith("@"))
                {
                    var element = (XmlElement)parent;
                    element.SetAttribute(name.Substring(1), string.Empty);
                    return element.GetAttributeNode(name.Substring(1));
                }
                var child = parent.SelectSingleNode(step);
                if (child == null)
                {
                    if (parent == _document && _document.DocumentElement != null)
                    {
                        return null;
                    }
                    var made = _document.CreateElement(name);
                    if (match.Groups[2].Success)
                    {
                        made.SetAttribute(match.Groups[2].Value, match.Groups[3].Value);
                    }
                    child = parent.AppendChild(made);
                }
                parent = child;
            }
            return parent;
        }

        /// <summary>
        /// Adds to target each child element of source that target has no element of the same name and attributes for,
        /// and merges the others' children the same way.
        /// </summary>
        private void Merge(XmlElement source, XmlElement target)
        {
            foreach (var element in source.ChildNodes.OfType<XmlElement>())
            {
                var same = target.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.Name == element.Name &&
                    x.Attributes.Count == element.Attributes.Count && element.Attributes.Cast<XmlAttribute>().All(a => x.GetAttribute(a.Name) == a.Value));
                if (same == null)
                {
                    target.AppendChild(_document.ImportNode(element, true));
                }
                else
                {
                    Merge(element, same);
                }
            }
        }
    }
}
