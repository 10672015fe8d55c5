using System.IO;
using System.Xml;
using umbraco.IO;

namespace ZenvaLix.BelvoTra.Reporting.Helpers
{
    /// <summary>
    /// The file work of the install: where a file of the site lies, its backup before it is changed, and its reading as XML.
    /// </summary>
    public class PackageActionsHelpers
    {
        /// <summary>
        /// The place on disk of a path of the site, such as "~/web.config".
        /// </summary>
        public static string GetLocalPath(string path)
        {
            return IOHelper.MapPath(path);
        }

        /// <summary>
        /// Copies the file, when there is one, to a backup beside it: web.config to web.backup.config.
        /// </summary>
        public static void BackupExistingXmlConfig(string path)
        {
            if (File.Exists(path))
            {
                File.Copy(path, Path.ChangeExtension(path, "backup" + Path.GetExtension(path)), true);
            }
        }

        /// <summary>
        /// The file as an XML document; a file that holds no well-formed XML throws.
        /// </summary>
        public static XmlDocument loadTargetConfigAsXml(string path)
        {
            var document = new XmlDocument();
            document.Load(path);
            return document;
        }
    }
}
