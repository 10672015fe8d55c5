/*
 * Supplies culture information for localization. The current culture is the current thread's UI
 * culture, read again on each access, while the default culture is built from a configured code.
 */
using System.Globalization;
using System.Threading;
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.Infrastructure.Globalization
{
    /// <summary>
    /// Gets the current culture code
    /// </summary>
    public class Globalization : ILocalizationContext
    {              
        /// <summary>
        /// Mandatory makes the container treat this property dependency as required rather than
        /// optional.
        /// </summary>
        [Mandatory]
        public string DefaultCultureCode { get; set; }
            
        public Globalization()
        {
        }

        /// <summary>
        /// Obsolete: Use instance property CurrentCultureCode instead.
        /// </summary>
        [System.Obsolete("Use instance property CurrentCultureCode instead.")]
        public static string CultureCode
        {
            // Reads the thread's UI culture directly and ignores any override made in a subclass.
            get { return Thread.CurrentThread.CurrentUICulture.ToString(); }
        }

        public virtual string CurrentCultureCode
        {
            get { return CurrentCulture.ToString(); }
        }

        public virtual CultureInfo CurrentCulture
        {
            get { return Thread.CurrentThread.CurrentUICulture; }
        }
        
        public virtual CultureInfo DefaultCulture
        {
            // Creates a new CultureInfo on every access; a null or unknown code makes the
            // constructor throw.
            get { return new CultureInfo(DefaultCultureCode); }
        }
    }
}
