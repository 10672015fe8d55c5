/*
 * Points at bin\zenvalix under a base directory. The base is the ZenvaLixAppDomainBaseDirectory
 * app setting if set, otherwise the AppDomain's base directory. The result is computed on the
 * first call and reused afterwards.
 */
using System;
using System.Configuration;
using System.IO;

namespace ZenvaLix.Infrastructure.Runtime 
{
    public class DynamicBinZenvaLixDirectoryLocator : IDirectoryLocator
    {
        private readonly AppDomain _appDomain;
        private DirectoryInfo _directory;

        public DynamicBinZenvaLixDirectoryLocator(AppDomain appDomain)
        {
            _appDomain = appDomain;
        }

        /// <summary>
        /// LocateDirectory always assigns a value, so the path is built once per instance and later
        /// calls return the cached DirectoryInfo.
        /// </summary>
        public DirectoryInfo LocateAppsDirectory()
        {
            if (_directory == null)
            {
                LocateDirectory();
            }
            return _directory;
        }

        void LocateDirectory()
        {
                string baseDirectory = GetBaseDirectory();
                // Both overridden and default base directories get bin\zenvalix appended; the
                // folder is not checked for existence here.
                _directory = new DirectoryInfo(Path.Combine(baseDirectory, @"bin\zenvalix"));
        }

        string GetBaseDirectory()
        {
                return this.LocateBaseDirectory() ?? _appDomain.BaseDirectory;
        }

        string LocateBaseDirectory()
        {
            // For example, a setting of D:\host gives D:\host\bin\zenvalix, while an empty or
            // missing setting falls back to the AppDomain base.
            var overridePath = ConfigurationManager.AppSettings["ZenvaLixAppDomainBaseDirectory"];
            if (string.IsNullOrEmpty(overridePath))
                return null;
            return overridePath;
        }
    }
}
