using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Web;
using ZenvaLix.Content;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Search;
using ZenvaLix.Search.Models;

namespace ZenvaLix.Api
{
    /// <summary>
    /// Figures out the current catalog, catalog group, category, product etc. based on cookies and query parameters etc. on the request.
    /// </summary>
    public class CatalogContext : ICatalogContext
    {
        /// <summary>
        /// Each lazy value resolves from the current request at most once unless overridden through
        /// the matching setter. The resolvers read one another, so catalog, categories and price
        /// group all depend on the catalog group being resolvable for the domain.
        /// </summary>
        protected OverridableLazy<ProductCatalogGroup> LazyCurrentCatalogGroup;
        protected OverridableLazy<ProductCatalog> LazyCurrentCatalog;
        protected OverridableLazy<Category> LazyCurrentCategory;
        protected OverridableLazy<ICollection<Category>> LazyCurrentCategories;
        protected OverridableLazy<Product> LazyCurrentProduct;
        protected OverridableLazy<Product> LazyCurrentVariant;

        private PriceGroup _currentPriceGroup;

        [Mandatory]
        public IIndex<ProductCatalogGroup> CatalogGroupIndex { get; set; }

        [Mandatory]
        public IDomainService DomainService { get; set; }

        /// <summary>
        /// Gets or sets the current catalog group on the context.
        /// </summary>
        /// <value>
        /// The current catalog group.
        /// </value>
        public virtual ProductCatalogGroup CurrentCatalogGroup
        {
            get
            {
                return LazyCurrentCatalogGroup.Value;
            }
            set
            {
                LazyCurrentCatalogGroup.Value = value;
            }
        }
        /// <summary>
        /// Resolution order is the group bound to the current domain, then a group with no domain
        /// (null or empty DomainId). If neither exists the request cannot be served and an
        /// exception naming the URL is thrown.
        /// </summary>
        protected virtual ProductCatalogGroup FindProductCatalogGroupForDomain()
        {
            ProductCatalogGroup productCatalogGroup = null;
            var currentDomain = DomainService.GetCurrentDomain();
            if (currentDomain != null)
                productCatalogGroup = CatalogGroupIndex.Find().Where(x => x.DomainId == currentDomain.DomainId).FirstOrDefault();

            // Also reached when DomainService reports no current domain, so a store without domain
            // bindings still gets the unbound group.
            if (productCatalogGroup == null)
                productCatalogGroup = CatalogGroupIndex.Find().Where(x => x.DomainId == "" || x.DomainId == null)
                                                         .FirstOrDefault();
            if (productCatalogGroup == null)
                throw new InvalidOperationException(string.Format("No product catalog group supporting the url \"{0}\" found.",
                                                                  HttpContext.Current.Request.Url.OriginalString));

            return productCatalogGroup;
        }

        [Mandatory]
        public IIndex<ProductCatalog> CatalogIndex { get; set; }

        /// <summary>
        /// Gets or sets the current catalog on the context.
        /// </summary>
        /// <value>
        /// The current catalog.
        /// </value>
        public virtual ProductCatalog CurrentCatalog
        {
            get
            {
                return LazyCurrentCatalog.Value;
            }
            set
            {
                LazyCurrentCatalog.Value = value;
            }
        }
        /// <summary>
        /// Uses the first catalog listed on the current group. Returns null when the group lists no
        /// catalogs or the listed catalog is not in the index.
        /// </summary>
        protected virtual ProductCatalog FindDefaultProductCatalog()
        {
            var catalogGuid = CurrentCatalogGroup.ProductCatalogs.FirstOrDefault();
            return CatalogIndex.Find().Where(x => x.Guid == catalogGuid).FirstOrDefault();
        }

        [Mandatory]
        public IIndex<Category> CategoryIndex { get; set; }

        /// <summary>
        /// Gets or sets the current category on the context.
        /// </summary>
        /// <value>
        /// The current category.
        /// </value>
        public virtual Category CurrentCategory
        {
            get
            {
                return LazyCurrentCategory.Value;
            }
            set
            {
                LazyCurrentCategory.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the list of current categories on the context.
        /// </summary>
        /// <value>
        /// The current category.
        /// </value>
        public virtual ICollection<Category> CurrentCategories
        {
            get
            {
                return LazyCurrentCategories.Value;
            }
            set
            {
                LazyCurrentCategories.Value = value;
            }
        }

        [Mandatory]
        public IIndex<Product> ProductIndex { get; set; }

        /// <summary>
        /// Gets or sets the current product on the context.
        /// </summary>
        /// <value>
        /// The current product.
        /// </value>
        public virtual Product CurrentProduct
        {
            get
            {
                return LazyCurrentProduct.Value;
            }
            set
            {
                LazyCurrentProduct.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the current variant product on the context.
        /// </summary>
        /// <value>
        /// The current product.
        /// </value>
        public virtual Product CurrentVariant
        {
            get
            {
                return LazyCurrentVariant.Value;
            }
            set
            {
                LazyCurrentVariant.Value = value;
            }
        }

        [Mandatory]
        public IIndex<PriceGroup> PriceGroupIndex { get; set; }

        public CatalogContext()
        {
            // A variant only matches when its parent is the current product, so a "variant"
            // parameter without a resolvable "product" fails on CurrentProduct being null.
            LazyCurrentVariant = new OverridableLazy<Product>(() =>
            {
                var queryParameter = HttpContext.Current.Request["variant"];
                if (queryParameter.HasValue())
                {
                    return ProductIndex.Find().Where(c => c.Slug == queryParameter && c.ParentProduct == CurrentProduct.Guid).FirstOrDefault();
                }
                return null;
            });
            // The "catalog" slug is only honoured within the current catalog group; an unknown
            // slug falls back to the group's default catalog rather than returning null.
            LazyCurrentCatalog = new OverridableLazy<ProductCatalog>(() =>
            {
                var queryParameter = HttpContext.Current.Request["catalog"];

                if (queryParameter.HasValue())
                {
                    var productCatalog = CatalogIndex.Find().Where(c => c.Slug == queryParameter && c.ProductCatalogGroup == CurrentCatalogGroup.Guid).FirstOrDefault();
                    if (productCatalog != null)
                        return productCatalog;
                }

                return FindDefaultProductCatalog();
            });
            LazyCurrentCatalogGroup = new OverridableLazy<ProductCatalogGroup>(FindProductCatalogGroupForDomain);
            // Products are matched by slug alone, across all catalogs, taking the first hit.
            LazyCurrentProduct = new OverridableLazy<Product>(() =>
            {
                var queryParameter = HttpContext.Current.Request["product"];

                if (queryParameter.HasValue())
                {
                    return ProductIndex.Find().Where(c => c.Slug == queryParameter).FirstOrDefault();
                }
                return null;
            });

            // Example: "categories=shoes/running/" gives slugs ["shoes", "running"], limited to
            // the current catalog. The single "category" parameter result is then added, nulls are
            // dropped and duplicates removed. Without a "categories" parameter the list is empty
            // even when "category" is set.
            LazyCurrentCategories = new OverridableLazy<ICollection<Category>>(() =>
            {
                var queryParameter = HttpContext.Current.Request["categories"];
                if (queryParameter.HasValue())
                {
                    List<string> slugs = queryParameter.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    return CategoryIndex.Find().Where(c => slugs.Contains(c.Slug) && c.ProductCatalog == CurrentCatalog.Guid).ToList().Union(new[] { CurrentCategory }).Compact().Distinct().ToList();
                }
                return new List<Category>();
            });
            // Matched by slug within the current catalog.
            LazyCurrentCategory = new OverridableLazy<Category>(() =>
            {
                var queryParameter = HttpContext.Current.Request["category"];
                if (queryParameter.HasValue())
                {
                    return CategoryIndex.Find().Where(c => c.Slug == queryParameter && c.ProductCatalog == CurrentCatalog.Guid).FirstOrDefault();
                }
                return null;
            });
        }

        /// <summary>
        /// Gets or sets the current price group on the context.
        /// </summary>
        /// <value>
        /// The current price group.
        /// </value>
        public virtual PriceGroup CurrentPriceGroup
        {
            // Order of preference is the cached value, then a price group cookie allowed by the
            // current catalog, then the catalog's default price group. An override that is missing
            // from the index or not allowed on the catalog is ignored silently. Single() throws
            // when the default price group is not in the index.
            get
            {
                Guid overridingPriceGroupGuid;

                // as currency can not be changed after having saved an order, 
                // we should keep the same pricegroup for the duration of this request - so we cache it on first request.
                if (_currentPriceGroup != null)
                    return _currentPriceGroup;

                // 1) is there an overriding pricegroup cookie
                if (TryGetCurrentPriceGroupGuidFromHttpContext(out overridingPriceGroupGuid))
                {
                    var overridingPriceGroup = PriceGroupIndex.Find().Where(x => x.Guid == overridingPriceGroupGuid).FirstOrDefault();

                    // use this pricegroup as current only if it is allowed on the current catalog - otherwise go look for the default pricegroup
                    if (overridingPriceGroup != null && CurrentCatalog.PriceGroups.Contains(overridingPriceGroup.Guid))
                    {
                        _currentPriceGroup = overridingPriceGroup;
                        return _currentPriceGroup;
                    }
                }

                // 2) try to look for the default on the catalog and use this.
                if (_currentPriceGroup == null && CurrentCatalog.DefaultPriceGroup != Guid.Empty)
                {
                    _currentPriceGroup = PriceGroupIndex.Find().Where(x => x.Guid == CurrentCatalog.DefaultPriceGroup).Single();
                    return _currentPriceGroup;
                }

                // 3) Fallback - just pick something... (this should never happen)
                _currentPriceGroup = PriceGroupIndex.Find().FirstOrDefault();
                return _currentPriceGroup;
            }
            set
            {
                // Setting through here enforces the catalog's allowed list and writes the cookie.
                // Setting the private field directly would skip both.
                Guard.Against.NullArgument(value);

                if (CurrentCatalog != null && !CurrentCatalog.PriceGroups.Contains(value.Guid))
                {
                    throw new SecurityException(
                        "Current catalog '{0}' does not allow price group '{1}'. If you wish to override using the price group on the catalog please change the allowed price groups on the catalog in the back-end.".
                            FormatWith(CurrentCatalog.Name, value.Name));
                }

                // check for cookie etc. setup on request and use that, if not then it's an ordinary overriding to set from here.
                // basically save a cookie with this pricegroup 
                PersistCurrentPriceGroupCookie(value);
                _currentPriceGroup = value;
            }
        }

        /// <summary>
        /// Checks to see if an updated pricegroup is set for this request - ie cookie has been provided.
        /// </summary>
        /// <param name="currentPriceGroupGuid"></param>
        /// <returns></returns>
        protected virtual bool TryGetCurrentPriceGroupGuidFromHttpContext(out Guid currentPriceGroupGuid)
        {
            //look for the cookie in the current request (for when the pricegroup has been changed in that very request)
            HttpCookie updatedPriceGroupCookie = HttpContext.Current.Items["pricegroup"] as HttpCookie;
            if (ParseCookieToGuid(out currentPriceGroupGuid, updatedPriceGroupCookie))
                return true;

            // no cookie in current request, check the normal cookies (for when the pricegroup has been changed in a previous request)
            updatedPriceGroupCookie = HttpContext.Current.Request.Cookies["pricegroup"];
            return ParseCookieToGuid(out currentPriceGroupGuid, updatedPriceGroupCookie);
        }

        /// <summary>
        /// A missing cookie or a value that is not a GUID both yield false with Guid.Empty.
        /// </summary>
        protected virtual bool ParseCookieToGuid(out Guid currentPriceGroupGuid, HttpCookie cookie)
        {
            currentPriceGroupGuid = Guid.Empty;
            return cookie != null && Guid.TryParse(cookie.Value, out currentPriceGroupGuid);
        }

        /// <summary>
        /// The cookie object is kept in HttpContext.Items so a second change in the same request
        /// updates that one instance. It is then added to the response again and lasts 730 days.
        /// </summary>
        protected virtual void PersistCurrentPriceGroupCookie(PriceGroup priceGroup)
        {
            //we do this so we can overwrite this later if need be
            HttpCookie priceGroupCookie = HttpContext.Current.Items["pricegroup"] as HttpCookie;
            if (priceGroupCookie != null)
            {
                priceGroupCookie.Value = priceGroup.Guid.ToString();
                priceGroupCookie.Expires = DateTime.Now.AddDays(730);
            }
            else
            {
                priceGroupCookie = new HttpCookie("pricegroup", priceGroup.Guid.ToString()) { Expires = DateTime.Now.AddDays(730) };
                HttpContext.Current.Items.Add("pricegroup", priceGroupCookie);
            }

            //sets the cookie to the response.
            HttpContext.Current.Response.Cookies.Add(priceGroupCookie);
        }

    }
}
