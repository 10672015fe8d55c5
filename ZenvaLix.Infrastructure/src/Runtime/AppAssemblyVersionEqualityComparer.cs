using System;
using System.Collections.Generic;
using System.Reflection;

namespace ZenvaLix.Infrastructure.Runtime 
{
    internal class AppAssemblyVersionEqualityComparer : IEqualityComparer<AssemblyName>
    {
        //string comparer
        static readonly IEqualityComparer<string> _cmp = StringComparer.OrdinalIgnoreCase;
        public bool Equals(AssemblyName x, AssemblyName y)
        {
            return _cmp.Equals(x.Name, y.Name) && x.Version.Equals(y.Version);
        }

        public int GetHashCode(AssemblyName obj)
        {
            int nameHash = 0;
            if (obj.Name != null)
                nameHash = _cmp.GetHashCode(obj.Name);

            // Scaling the name hash by 397 before the XOR keeps the name and version contributions
            // from cancelling out. A null name or version contributes 0.
            nameHash *= 397;
            int versionHash = 0;
            if (obj.Version != null)
                versionHash = obj.Version.GetHashCode();
            return nameHash ^ versionHash;
        }
    }
}
