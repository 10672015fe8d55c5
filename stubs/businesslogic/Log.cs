// Stand-in for Umbraco 4/6's businesslogic assembly (a CMS host, not rebuilt): the log writes its
// entries to System.Diagnostics.Trace and the global settings read the host's app settings.
using System.Configuration;
using System.Diagnostics;

namespace umbraco.BusinessLogic
{
    public enum LogTypes
    {
        Error,
        Notify,
        System
    }

    public class Log
    {
        public static void Add(LogTypes type, int nodeId, string comment)
        {
            Trace.WriteLine(string.Format("{0} ({1}): {2}", type, nodeId, comment), "umbraco");
        }
    }
}

namespace umbraco
{
    public class GlobalSettings
    {
        /// <summary>Comma-separated paths that belong to the host, from the app setting umbracoReservedPaths.</summary>
        public static string ReservedPaths
        {
            get { return ConfigurationManager.AppSettings["umbracoReservedPaths"] ?? "~/umbraco,~/install/"; }
        }

        /// <summary>The host's back-office path, from the app setting umbracoPath (such as "/umbraco").</summary>
        public static string Path
        {
            get { return System.Web.VirtualPathUtility.ToAbsolute(ConfigurationManager.AppSettings["umbracoPath"] ?? "~/umbraco"); }
        }
    }
}
