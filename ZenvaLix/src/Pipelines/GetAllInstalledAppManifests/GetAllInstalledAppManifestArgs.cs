using System.Collections.Generic;
using ZenvaLix.Apps;

namespace ZenvaLix.Pipelines.GetAllInstalledAppManifests
{
    /// <summary>
    /// The list the get-all-installed-app-manifests pipeline fills with the manifest of each
    /// installed app; the caller passes it in empty.
    /// </summary>
    public class GetAllInstalledAppManifestArgs
    {
        public List<AppManifest> AppManifests { get; set; }
    }
}
