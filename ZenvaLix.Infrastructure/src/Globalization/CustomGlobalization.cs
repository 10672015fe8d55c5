/*
 * Globalization whose culture can be pinned per instance with SetCulture. Until a culture is set,
 * or after null is set, it falls back to the base class's current culture. The culture and its
 * code both come from that same choice.
 */
using System.Globalization;

namespace ZenvaLix.Infrastructure.Globalization
{
    public class CustomGlobalization : Infrastructure.Globalization.Globalization
    {
        private CultureInfo _cultureInfoInternal;

        public CustomGlobalization()
        {
        }   
    
        public void SetCulture(CultureInfo cultureInfo)
        {
            this.CultureInfoInternal = cultureInfo;
        }

        private CultureInfo CultureInfoInternal
        {
            get { return _cultureInfoInternal ?? base.CurrentCulture; }
            set { _cultureInfoInternal = value; }
        }

        public override string CurrentCultureCode
        {
            get { return this.CultureInfoInternal.ToString(); }
        }

        public override CultureInfo CurrentCulture
        {
            get { return this.CultureInfoInternal; }
        }
    }
}
