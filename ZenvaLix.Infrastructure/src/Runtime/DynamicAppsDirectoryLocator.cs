/*
 * Finds the apps folder by probing fixed relative locations under a base directory, in order. The
 * base directory is the ZenvaLixAppDomainBaseDirectory app setting if set, otherwise the
 * AppDomain's base directory. The first existing location is cached for later calls; when none
 * exists, an InvalidOperationException is thrown and nothing is cached, so the next call probes
 * again.
 */
using System;
using System.Configuration;
using System.IO;

namespace ZenvaLix.Infrastructure.Runtime 
{
    public class DynamicAppsDirectoryLocator : IDirectoryLocator, IAppsDirectoryLocator
    {
        private readonly AppDomain _appDomain;
        private DirectoryInfo _directory;

        public DynamicAppsDirectoryLocator(AppDomain appDomain)
        {
            _appDomain = appDomain;
        }

        /// <summary>
        /// Lazily probes on first use; after a success the same DirectoryInfo is returned without
        /// touching the file system.
        /// </summary>
        public DirectoryInfo LocateAppsDirectory()
        {
            if (_directory == null)
            {
                LocateDirectory();
            }
            return _directory;
        }
        //use this method when assemblies may not be loaded yet. first access to this part of code is when we try to locate configuration files.
        string GetBaseDirectory()
        {
                return LocateBaseDirectory() ?? _appDomain.BaseDirectory;
        }

        void LocateDirectory()
        {
            var baseDirectory = GetBaseDirectory();

            // Order decides ties. If a base of C:\site contains both Umbraco\zenvalix\Apps and
            // zenvaLix\Apps, the first one listed is chosen.
            string[] locations = new[]
            {
                #region Umbraco
                String.Concat(@"Umbraco\zenvalix\Apps"),
                #endregion
                #region Sitecore
                 String.Concat(@"sitecore modules\Shell\zenvaLix\Apps"),
                #endregion
                String.Concat(@"zenvaLix\Apps"),
                String.Concat(@"CMSModules\ZenvaLix\Apps"),
            };

            foreach (var location in locations)
                if (Directory.Exists(Path.Combine(baseDirectory, location)))
                {
                    _directory = new DirectoryInfo(Path.Combine(baseDirectory, location));
                    return;
                }

            // Only reached when no candidate location exists under the base directory.
            if (_directory == null)
                throw new InvalidOperationException("Unable to locate Apps folder under site. Please make sure the 'Apps' folder is present under the base zenvaLix folder.");
        }

        string LocateBaseDirectory()
        {
            // An empty setting counts as unset, so the AppDomain base directory is used.
            var overridePath = ConfigurationManager.AppSettings["ZenvaLixAppDomainBaseDirectory"];
            if (string.IsNullOrEmpty(overridePath))
                return null;
            return overridePath;
        }
    }
}
