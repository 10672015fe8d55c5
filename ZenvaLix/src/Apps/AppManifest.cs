/*
 * Plain holder for the details AppsService reads from an app's .nuspec manifest, plus the app
 * folder name and documentation path that the service fills in itself.
 */
using System.Collections.Generic;

namespace ZenvaLix.Apps
{
    public class AppManifest
    {
        public string Version { get; set; }
        public string Id { get; set; }
        public string Title { get; set; }
        public string Authors { get; set; }
        public string Owners { get; set; }
        public string IconUrl { get; set; }
        public string Description { get; set; }
        public string AppFileName { get; set; }
        public IList<string> ReleaseNotes { get; set; }
        public string DocumentationUrl { get; set; }
    }
}
