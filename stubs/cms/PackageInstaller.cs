// Stand-in for the Umbraco 4/6 host's package installation (umbraco.cms.businesslogic.packager.Installer; a CMS host, not
// rebuilt): from the manifest (package.xml) of a package unpacked in a folder, the host makes the package's templates
// (umbPackage/Templates/Template/Alias) and its content (the node trees of umbPackage/Documents/DocumentSet, each named
// by its nodeName), before it shows the package's own install control.
using System.IO;
using System.Xml.Linq;
using umbraco.cms.businesslogic.web;

namespace umbraco.cms.businesslogic.packager
{
    public class Installer
    {
        public void InstallBusinessLogic(int packageId, string tempDir)
        {
            var manifest = XDocument.Load(Path.Combine(tempDir, "package.xml")).Root;
            foreach (var alias in manifest.Elements("Templates").Elements("Template").Elements("Alias"))
            {
                template.Template.MakeNew(alias.Value);
            }
            foreach (var node in manifest.Elements("Documents").Elements("DocumentSet").Elements("node"))
            {
                MakeDocument(node, -1);
            }
        }

        private static void MakeDocument(XElement node, int parentId)
        {
            var document = Document.MakeNew((string)node.Attribute("nodeName"), parentId);
            foreach (var child in node.Elements("node"))
            {
                MakeDocument(child, document.Id);
            }
        }
    }
}
