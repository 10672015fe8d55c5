/*
 * Finds the apps installed under the site's apps folder and describes each one by reading the
 * first .nuspec file in its directory. GetInstalledAppManifests scans each subdirectory once and
 * builds an AppManifest from the XML through WriteManifestDataFromPath. It then adds the folder
 * name and documentation path and caches the list in a static property shared by all instances.
 * The scan depends on HttpContext.Current, so the first call must come during a web request. Later
 * calls return the cached list without touching the disk.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml;
using System;
using ZenvaLix.Infrastructure.Runtime;

namespace ZenvaLix.Apps
{
    public class AppsService : IAppsService
    {
        private readonly IPathService _pathService;
        /// <summary>
        /// Only files whose extension equals this exactly, with case counting, are taken as
        /// manifests; Path.GetExtension keeps the leading dot, so it matches this value.
        /// </summary>
        private string manifestExtention = ".nuspec";
        /// <summary>
        /// Static, so every instance waits on the same lock during the first scan.
        /// </summary>
        protected static object _padLock = new Object();

        /// <summary>
        /// Static cache that nothing in this class clears, so apps added after the first scan are
        /// not listed for the life of the process.
        /// </summary>
        private static IList<AppManifest> AppManifests { get; set; }

        public AppsService(IPathService pathService)
        {
            _pathService = pathService;
        }

        public IList<AppManifest> GetInstalledAppManifests()
        {
            if (AppManifests == null)
            {
                lock (_padLock)
                {
                    // The second null check inside the lock stops a thread that waited on the lock
                    // from scanning again after another thread has already filled the cache.
                    if (AppManifests == null)
                    {
                        // The list is filled first and assigned only when the scan completes.
                        var manifests = new List<AppManifest>();
                        var appsDirectory = HttpContext.Current.Server.MapPath(string.Format("{0}apps\\", _pathService.GetPath()));
                        // Only the immediate subdirectories are read, and each one is treated as
                        // one app.
                        var installedAppsDirectories = Directory.GetDirectories(appsDirectory);

                        foreach (var appPath in installedAppsDirectories)
                        {
                            // If a folder holds several .nuspec files, only the first one
                            // enumerated is used; folders without one are skipped and get no
                            // entry.
                            var part = Directory.EnumerateFiles(appPath).FirstOrDefault(x => Path.GetExtension(x) == manifestExtention);

                            if (part != null)
                            {
                                AppManifest manifest = WriteManifestDataFromPath(part);
                                // The folder name, not the manifest id, becomes AppFileName.
                                manifest.AppFileName = new DirectoryInfo(appPath).Name;
                                manifest.DocumentationUrl = AppHasDocumentation(appPath);
                                manifests.Add(manifest);
                            }
                        }

                        AppManifests = manifests;
                    }
                }
            }
            
            return AppManifests;
        }

        /// <summary>
        /// Returns a relative path to the documentation start page when a Documentation subfolder
        /// exists, otherwise an empty string; whether index.html itself exists is not checked.
        /// </summary>
        private string AppHasDocumentation(string appsDirectory)
        {
            if (Directory.Exists(string.Format("{0}\\Documentation", appsDirectory)))
                return "\\Documentation\\index.html";

            return string.Empty;
        }

        /// <summary>
        /// Walks the XML node by node, and on an opening tag with a known name reads one more node
        /// and stores that node's Value. That is the element's text when the text directly follows
        /// the tag. Closing tags carry the same Name, which is why each case skips EndElement
        /// nodes. Names are compared with prefix and case, unknown elements are ignored, and a
        /// repeated tag overwrites the earlier value.
        /// </summary>
        private AppManifest WriteManifestDataFromPath(string part)
        {
            var appManifest = new AppManifest();
            var xmlTextReader = new XmlTextReader(part);
            // With no resolver the reader does not fetch external DTDs or entities referenced by
            // the manifest.
            xmlTextReader.XmlResolver = null;
            while (xmlTextReader.Read())
            {
                switch (xmlTextReader.Name)
                {
                    case "id":
                        if (xmlTextReader.NodeType == XmlNodeType.EndElement)
                            break;
                        xmlTextReader.Read();
                        appManifest.Id = ValidateValue(xmlTextReader.Value);
                        break;
                    case "title":
                        if (xmlTextReader.NodeType == XmlNodeType.EndElement)
                            break;
                        xmlTextReader.Read();
                        appManifest.Title = ValidateValue(xmlTextReader.Value);
                        break;
                    case "version":
                        if (xmlTextReader.NodeType == XmlNodeType.EndElement)
                            break;
                        xmlTextReader.Read();
                        appManifest.Version = ValidateValue(xmlTextReader.Value);
                        break;
                    case "authors":
                        if (xmlTextReader.NodeType == XmlNodeType.EndElement)
                            break;
                        xmlTextReader.Read();
                        appManifest.Authors = ValidateValue(xmlTextReader.Value);
                        break;
                    case "owners":
                        if (xmlTextReader.NodeType == XmlNodeType.EndElement)
                            break;
                        xmlTextReader.Read();
                        appManifest.Owners = ValidateValue(xmlTextReader.Value);
                        break;
                    case "iconUrl":
                        if (xmlTextReader.NodeType == XmlNodeType.EndElement)
                            break;
                        xmlTextReader.Read();
                        appManifest.IconUrl = ValidateValue(xmlTextReader.Value);
                        break;
                    case "releaseNotes":
                        if (xmlTextReader.NodeType == XmlNodeType.EndElement)
                            break;
                        xmlTextReader.Read();
                        // Release notes are stored as a list of lines rather than one string.
                        appManifest.ReleaseNotes = RefactorReleaseNotes(ValidateValue(xmlTextReader.Value));
                        break;
                    case "description":
                        if (xmlTextReader.NodeType == XmlNodeType.EndElement)
                            break;
                        xmlTextReader.Read();
                        appManifest.Description = ValidateValue(xmlTextReader.Value);
                        break;
                }
            }
            
            xmlTextReader.Close();

            return appManifest;
        }

        /// <summary>
        /// Removes tabs, splits on line feeds and drops blank lines; e.g. a tab, Fixed A, two line
        /// feeds, a tab, Added B yields the two entries Fixed A and Added B.
        /// </summary>
        private IList<string> RefactorReleaseNotes(string releaseNotes)
        {
            releaseNotes = releaseNotes.Replace("\t", "");
            return releaseNotes.Split(new string[] {"\n"}, StringSplitOptions.None).Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
        }

        /// <summary>
        /// Only a value equal to a carriage return, line feed and four spaces is mapped to an empty
        /// string; any other value, including other whitespace, passes through unchanged.
        /// </summary>
        private string ValidateValue(string value)
        {
            if (value == "\r\n    ")
                return string.Empty;
            else
                return value;
        }
    }
}
