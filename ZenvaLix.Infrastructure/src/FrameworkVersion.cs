using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZenvaLix.Infrastructure
{
    /// <summary>
    /// FrameworkVersion helper class, extracts a version (or tries to) from a string.
    /// </summary>
    public class FrameworkVersion : IComparable
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the FrameworkVersion class, given the major, major revision,
        /// and minor number of the version.
        /// </summary>
        protected FrameworkVersion(int major, int majorRevision, int minor)
        {
            this.Major = major;
            this.MajorRevision = majorRevision;
            this.Minor = minor;
        }

        #endregion

        /// <summary>
        /// Gets a FrameworkVersion instance from a directory (e.g c:\Windows\Microsoft.Net\Framework\net10)
        /// </summary>
        /// <param name="directory">The directory representing a framework version</param>
        /// <returns>FrameworkVersion object</returns>
        public static FrameworkVersion FromDirectory(string directory)
        {
            // Both separators are checked in turn, so a mixed path such as "a/b\net20" ends up
            // with the last backslash segment.
            string directoryName = directory;

            // Handle both Windows and Unix based paths.
            if (directory.Contains('/'))
            {
                directoryName = directory.Split('/').Last();
            }

            if (directory.Contains(@"\"))
            {
                directoryName = directory.Split('\\').Last();
            }
            // Letters are stripped, so "v2.0.50727" becomes "2.0.50727" and "net10" becomes "10".
            var removeLettersRegExp = new Regex(@"[a-zA-Z]");
            var directoryVersion = removeLettersRegExp.Replace(directoryName, "");

            if (directoryVersion.Contains("."))
            {
                return FrameworkVersion.FromStringWithDots(directoryVersion);
            }

            return FrameworkVersion.FromString(directoryVersion);
        }

        /// <summary>
        /// Gets a FrameworkVersion instance from a string representing a version (e.g. v1.0.3705 or v2.0.50727)
        /// </summary>
        /// <param name="versionCandidate">A string representation of the version</param>
        /// <returns>FrameworkVersion object</returns>
        public static FrameworkVersion FromString(string versionCandidate)
        {
            // Each character is read as one digit, so "40" gives 4, 0, 0. A non-digit character
            // makes Convert.ToInt32 throw FormatException.
            var versionParts = from x in versionCandidate.ToCharArray()
                               select Convert.ToInt32(x.ToString());

            int[] array = versionParts.ToArray();

            // Missing positions default to zero; characters past the third are ignored.
            return new FrameworkVersion(
                versionParts.Count() < 1 ? 0 : array[0],
                versionParts.Count() < 2 ? 0 : array[1],
                versionParts.Count() < 3 ? 0 : array[2]);
        }

        public static FrameworkVersion FromStringWithDots(string stringWithDots)
        {
            // Each dotted part becomes one number, so "2.0.50727" gives 2, 0, 50727. An empty
            // part, as in "4.", throws FormatException.
            var versionParts = from x in stringWithDots.Split('.')
                               select Convert.ToInt32(x);

            int[] array = versionParts.ToArray();

            return new FrameworkVersion(
                versionParts.Count() < 1 ? 0 : array[0],
                versionParts.Count() < 2 ? 0 : array[1],
                versionParts.Count() < 3 ? 0 : array[2]);
        }

        #region IComparable Members

        /// <summary>
        /// Compares the current version to another object
        /// </summary>
        /// <param name="obj">The object to check against for comparison</param>
        /// <returns>Integer representing a value of the comparison</returns>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            FrameworkVersion frameworkVersion = obj as FrameworkVersion;

            if (frameworkVersion == null)
            {
                throw new ArgumentException(string.Format("Object is not a {0}", this.GetType()));
            }

            // Compares Major first, then MajorRevision, then Minor, so 2.0.50727 sorts before
            // 3.5.0.
            int result = this.Major.CompareTo(frameworkVersion.Major);

            if (result == 0)
            {
                result = this.MajorRevision.CompareTo(frameworkVersion.MajorRevision);
            }

            if (result == 0)
            {
                result = this.Minor.CompareTo(frameworkVersion.Minor);
            }

            return result;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets Major version
        /// </summary>
        public int Major { get; set; }

        /// <summary>
        /// Gets or sets MajorRevision version
        /// </summary>
        public int MajorRevision { get; set; }

        /// <summary>
        /// Gets or sets Minor version
        /// </summary>
        public int Minor { get; set; }

        /// <summary>
        /// Gets the directory name
        /// </summary>
        public string DirectoryName { get; set; }

        #endregion

        /// <summary>
        /// Returns the exact match if there is one. Otherwise it returns the nearest lower version,
        /// or the nearest higher one when none is lower. A single candidate is returned as is.
        /// </summary>
        public FrameworkVersion FindTheBestVersionMatch(IList<FrameworkVersion> frameworkVersions)
        {

            if (frameworkVersions.Count() == 1)
            {
                return frameworkVersions.FirstOrDefault();
            }

            if (frameworkVersions.Any(x => x.CompareTo(this) == 0))
            {
                return frameworkVersions.First(x => x.CompareTo(this) == 0);
            }

            // This instance is added to a copy, so the list passed in is left as it was.
            var versions = frameworkVersions.ToList();
            versions.Add(this);

            versions.Sort();

            int thisIndex = versions.IndexOf(this);

            // When this version sorts first, thisIndex - 1 is -1, ElementAtOrDefault gives null,
            // and the next higher version is returned instead.
            if (versions.ElementAtOrDefault(thisIndex - 1) != null)
            {

                return versions.ElementAtOrDefault(thisIndex - 1);
            }

            return versions.ElementAtOrDefault(thisIndex + 1);
        }

        /// <summary>
        /// Gets the string representation of a version.
        /// </summary>
        /// <returns>A string representation of a framework version</returns>
        public override string ToString()
        {
            // No separators, so 2.0.50727 prints as "2050727" and cannot be parsed back reliably.
            return string.Format("{0}{1}{2}", this.Major, this.MajorRevision, this.Minor);
        }
    }
}
