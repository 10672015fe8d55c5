/*
 * Declares one parameterless operation that returns an IList of AppManifest values.
 */
using System.Collections.Generic;

namespace ZenvaLix.Apps
{
    public interface IAppsService
    {
        IList<AppManifest> GetInstalledAppManifests();
    }
}
