// Stand-in for Umbraco 7's umbraco.interfaces.IPackageAction (a CMS host, not rebuilt): an action of a package's
// manifest, which the host runs by its alias when it installs the package and undoes when it uninstalls it.
using System.Xml;

namespace umbraco.interfaces
{
    public interface IPackageAction
    {
        string Alias();

        bool Execute(string packageName, XmlNode xmlData);

        bool Undo(string packageName, XmlNode xmlData);

        XmlNode SampleXml();
    }
}
