/*
 * Holds a host system's name and version as settable properties.
 */
using System;

namespace ZenvaLix.SystemInformation
{
    public class HostSystemInfo
    {
        public string Name { get; set; }
        public Version Version { get; set; }
    }
}
