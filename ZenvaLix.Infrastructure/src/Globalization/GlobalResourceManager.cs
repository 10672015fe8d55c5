using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Infrastructure.Configuration;

namespace ZenvaLix.Infrastructure.Globalization
{
    /// <summary>
    /// Returns translations from files in App_GlobalResources or from resorce files stored in zenvalix schema,
    /// depending on which implementaion of GetResourceManagerInternal is used
    /// </summary>    
    public class GlobalResourceManager : IResourceManager
    {
        private readonly ILoggingService _loggingService;

        public bool Debug { get; set; }
        
        public GlobalResourceManager(ILoggingService loggingService)
        {
            _loggingService = loggingService;
        }
        
        public virtual string GetLocalizedText(string resource, string key)
        {
            return GetLocalizedText(Thread.CurrentThread.CurrentUICulture, resource, key);
        }

        public virtual string GetLocalizedText(CultureInfo culture, string resource, string key)
        {
            var stopwatch = Stopwatch.StartNew();
            var textValue = GetResourceManagerInternal(resource).GetString(key, culture);
            stopwatch.Stop();
            
            if (Debug)            
                _loggingService.Log<GlobalResourceManager>(string.Format("Getting key took: {0} ms", stopwatch.ElapsedMilliseconds));
            
            // A missing key comes back as "[key]" instead of null, so gaps show up visibly in the
            // output.
            return textValue == null ? "[" + key + "]" : textValue;
        }

        /// <summary>
        /// The icon's entry in the "Icons" resource; the name itself when that holds no such icon.
        /// </summary>
        public virtual string GetLocalizedIcon(string icon)
        {
            try
            {
                return GetResourceManagerInternal("Icons").GetString(icon, Thread.CurrentThread.CurrentUICulture) ?? icon;
            }
            catch (MissingManifestResourceException)
            {
                return icon;
            }
        }

        protected virtual ResourceManager GetResourceManagerInternal(string resource)
        {
            // The cache is a static Dictionary shared by all instances, so access to it is
            // serialised by locking on it.
            lock (ResourceManagers)
            {
            if (ResourceManagers.ContainsKey(resource))            
                return ResourceManagers[resource];
            
            var stopwatch = Stopwatch.StartNew();
           
            // We explicitly specify the assembly to look in, otherwise it wont find the resources.
            // When the resource files are placed as embedded resourcs in the dll, specify 'ZenvaLix' instead of 'App_GlobalReources'            
            ResourceManagers[resource] = new ResourceManager("Resources." + resource, Assembly.Load("App_GlobalResources")); 
            stopwatch.Stop();
            
            if (Debug)            
                _loggingService.Log<GlobalResourceManager>(string.Format("Creating resource manager took: {0} ms", stopwatch.ElapsedMilliseconds));            
            
            return ResourceManagers[resource];
            }
        }
        
        protected static IDictionary<string, ResourceManager> ResourceManagers = new Dictionary<string, ResourceManager>();
    }
}
