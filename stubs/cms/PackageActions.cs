// Stand-in for Umbraco 7's package actions (umbraco.cms.businesslogic.packager; a CMS host, not rebuilt): the host
// runs an action of a package's manifest by its alias (the IPackageAction of the site's assemblies that answers to
// it) when it installs the package, and undoes it when it uninstalls the package; with the standard actions' helper
// and the standard action that adds a back-office tree.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using umbraco.BusinessLogic;
using umbraco.interfaces;

namespace umbraco.cms.businesslogic.packager
{
    public static class PackageAction
    {
        public static bool RunPackageAction(string packageName, string actionAlias, XmlNode actionXml)
        {
            return Find(actionAlias).Execute(packageName, actionXml);
        }

        public static bool UndoPackageAction(string packageName, string actionAlias, XmlNode actionXml)
        {
            return Find(actionAlias).Undo(packageName, actionXml);
        }

        /// <summary>The package action of that alias among the site's assemblies (those in its bin folder).</summary>
        private static IPackageAction Find(string actionAlias)
        {
            var bin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.RelativeSearchPath ?? "");
            var types = Directory.GetFiles(bin, "*.dll").SelectMany(file =>
            {
                try
                {
                    var assembly = Assembly.Load(AssemblyName.GetAssemblyName(file));
                    return assembly.GetReferencedAssemblies().Any(x => x.Name == "interfaces") ? assembly.GetTypes() : Type.EmptyTypes;
                }
                catch (BadImageFormatException)
                {
                    return Type.EmptyTypes;
                }
            }).Concat(typeof(PackageAction).Assembly.GetTypes());
            var action = types.Where(x => typeof(IPackageAction).IsAssignableFrom(x) && x.IsClass && !x.IsAbstract)
                .Select(x => (IPackageAction)Activator.CreateInstance(x, true))
                .FirstOrDefault(x => x.Alias() == actionAlias);
            if (action == null)
            {
                throw new ArgumentException("No package action '" + actionAlias + "'");
            }
            return action;
        }
    }
}

namespace umbraco.cms.businesslogic.packager.standardPackageActions
{
    public static class helper
    {
        public static XmlNode parseStringToXmlNode(string value)
        {
            var document = new XmlDocument();
            document.LoadXml(value);
            return document.DocumentElement;
        }
    }

    /// <summary>
    /// Adds the tree its attributes describe (applicationAlias, treeAlias, treeTitle, iconOpened, iconClosed,
    /// treeHandlerType in assemblyName, initialize, sortOrder) to the host's trees; undo removes the tree of treeAlias.
    /// </summary>
    public class addApplicationTree : IPackageAction
    {
        public string Alias()
        {
            return "addApplicationTree";
        }

        public bool Execute(string packageName, XmlNode xmlData)
        {
            ApplicationTree.MakeNew(Attribute(xmlData, "initialize") != "false", int.Parse(Attribute(xmlData, "sortOrder") ?? "0"),
                Attribute(xmlData, "applicationAlias"), Attribute(xmlData, "treeAlias"), Attribute(xmlData, "treeTitle"),
                Attribute(xmlData, "iconClosed"), Attribute(xmlData, "iconOpened"),
                Attribute(xmlData, "treeHandlerType") + ", " + Attribute(xmlData, "assemblyName"));
            return true;
        }

        public bool Undo(string packageName, XmlNode xmlData)
        {
            var tree = ApplicationTree.getByAlias(Attribute(xmlData, "treeAlias"));
            if (tree == null)
            {
                throw new ArgumentException("No tree '" + Attribute(xmlData, "treeAlias") + "'");
            }
            tree.Delete();
            return true;
        }

        public XmlNode SampleXml()
        {
            return helper.parseStringToXmlNode("<Action runat=\"install\" alias=\"addApplicationTree\" initialize=\"true\" sortOrder=\"0\" applicationAlias=\"content\" treeAlias=\"myTree\" treeTitle=\"My tree\" iconOpened=\"folder_o.gif\" iconClosed=\"folder.gif\" assemblyName=\"MyAssembly\" treeHandlerType=\"MyNamespace.MyTree\" />");
        }

        private static string Attribute(XmlNode node, string name)
        {
            return node.Attributes[name] == null ? null : node.Attributes[name].Value;
        }
    }
}
