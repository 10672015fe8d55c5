using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ZenvaLix.Infrastructure
{
    /// <summary>
    /// Helper class for filtering paths 
    /// </summary>
    internal class PathFilterer
    {
        #region Public Methods and Operators

        /// <summary>
        /// Filters paths based on ignored paths
        /// </summary>
        /// <param name="ignoredPaths">Ignored paths</param>
        /// <param name="possiblePaths">Possible paths</param>
        /// <returns>The filtered paths</returns>
        public IList<string> Filter(IList<string> ignoredPaths, IList<string> possiblePaths)
        {
            // Matching is by plain prefix using culture-sensitive StartsWith, so "<app>\bin" also
            // excludes "<app>\binary".
            return (from x in possiblePaths where !ignoredPaths.Any(x.StartsWith) select x).ToList();
        }
        
        public IList<string> FilterPathParts(IList<string> blackListedPathParts, IList<string> possiblePaths, string basePath)
        {
            // Path fragments are matched case-insensitively anywhere in the path, so any path
            // containing "zenvalix\apps" is dropped.
            return (from x in possiblePaths where x.Length >= basePath.Length && !blackListedPathParts.Any(y => CultureInfo.InvariantCulture.CompareInfo.IndexOf(x, y, CompareOptions.IgnoreCase) >= 0) select x).ToList();
        }

        #endregion
    }
}
