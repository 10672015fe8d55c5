/*
 * Bundles the catalog, order and localization contexts passed to its constructor and exposes them
 * together. Current resolves the registered ISiteContext from ObjectFactory on each access.
 */
namespace ZenvaLix.Runtime
{
    using System.Globalization;
    using Infrastructure;
    using Infrastructure.Globalization;

    public class SiteContext : ISiteContext
    {
        private readonly ICatalogContext _catalogContext;
        private readonly IOrderContext _orderContext;
        private readonly ILocalizationContext _localizationContext;

        public ICatalogContext CatalogContext
        {
            get { return _catalogContext; }
        }

        public IOrderContext OrderContext
        {
            get { return _orderContext; }
        }

        public CultureInfo CurrentCulture
        {
            // A new CultureInfo is built from the localization context's culture code on every
            // read, so an unknown code throws here.
            get { return new CultureInfo(_localizationContext.CurrentCultureCode); }
        }

        public SiteContext(ICatalogContext catalogContext, IOrderContext orderContext, ILocalizationContext localizationContext)
        {
            _catalogContext = catalogContext;
            _orderContext = orderContext;
            _localizationContext = localizationContext;
        }

        public static ISiteContext Current
        {
            get
            {
                return ObjectFactory.Instance.Resolve<ISiteContext>();
            }
        }
    }
}
