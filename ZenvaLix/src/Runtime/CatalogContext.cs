/*
 * Resolves the catalog group, catalog, category chain, product and price group for the current web
 * request. Each value is looked up on first read and then cached in a field for the life of this
 * object. Names come from the URL-decoded Catalog, Category and Product request values. A value
 * that parses as an integer is treated as an id; anything else is treated as a name or SKU.
 * Lookups chain: the catalog needs the catalog group, the category needs the catalog, and the
 * price group needs the catalog plus a pricegroup cookie, so one read can trigger the lookups
 * below it. Each property has a setter that replaces the resolved value, and the price group
 * setter also writes the cookie.
 */
namespace ZenvaLix.Runtime
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Security;
    using System.Web;
    using Content;
    using EntitiesV2;
    using Extensions;
    using Infrastructure;

    /// <summary>
    /// Every property and helper method is virtual, so a subclass can replace how any one part of
    /// the context is resolved.
    /// </summary>
    public class CatalogContext : ICatalogContext
    {
        protected readonly IDomainService _domainService;
        protected readonly IRepository<ProductCatalogGroup> _productCatalogGroupRepository;
        protected readonly IRepository<ProductCatalog> _productCatalogRepository;
        protected readonly IRepository<PriceGroup> _priceGroupRepository;
        /// <summary>
        /// Cached results: null means not yet resolved, so a lookup that finds nothing is run again
        /// on the next read.
        /// </summary>
        protected ProductCatalogGroup _currentGroup;
        /// <summary>
        /// Hold the URL-decoded request values, or values set explicitly; while one is null or
        /// empty, its getter reads the request again.
        /// </summary>
        protected string _catalogName;
        protected string _catalogGroupName;
        protected string _categoryName;
        protected string _productSku;
        protected ProductCatalog _currentCatalog;
        protected Category _currentCategory;
        protected ICollection<Category> _currentCategories;
        protected Product _currentProduct;
        protected PriceGroup _currentPriceGroup;

        public CatalogContext(IDomainService domainService, IRepository<ProductCatalogGroup> productCatalogGroupRepository, IRepository<ProductCatalog> productCatalogRepository, IRepository<PriceGroup> priceGroupRepository)
        {
            _domainService = domainService;
            _productCatalogGroupRepository = productCatalogGroupRepository;
            _productCatalogRepository = productCatalogRepository;
            _priceGroupRepository = priceGroupRepository;
        }

        /// <summary>
        /// Current catalog group.
        /// </summary>
        public virtual ProductCatalogGroup CurrentCatalogGroup
        {
            get
            {
                // The base FindProductCatalogGroupForDomain throws instead of returning null, so
                // after one successful read this field stays set.
                if (_currentGroup == null)
                {
                    _currentGroup = FindProductCatalogGroupForDomain();
                }
                return _currentGroup;
            }
            set { _currentGroup = value; }
        }

        /// <summary>
        /// Current catalog.
        /// </summary>
        public virtual ProductCatalog CurrentCatalog
        {
            get
            {
                if (_currentCatalog == null)
                {
                    int id;
                    // A numeric value is passed to ProductCatalog.Get as an id, e.g. Catalog=12
                    // gives Get(12). Catalog=Shoes is matched by name among the non-deleted
                    // catalogs of CurrentCatalogGroup. With no Catalog value, the group's default
                    // catalog is used.
                    if (Int32.TryParse(CurrentCatalogName, out id))
                    {
                        _currentCatalog = ProductCatalog.Get(id);
                    }
                    else if(!string.IsNullOrEmpty(CurrentCatalogName))
                    {
                        _currentCatalog = _productCatalogRepository.SingleOrDefault(x => x.Name == CurrentCatalogName && x.ProductCatalogGroup == CurrentCatalogGroup && !x.Deleted);
                    }
                    else
                    {
                        _currentCatalog = FindDefaultProductCatalog();
                    }
                }
                return _currentCatalog;
            }
            set { _currentCatalog = value; }
        }

        /// <summary>
        /// Current category.
        /// </summary>
        public virtual Category CurrentCategory
        {
            get
            {
                if (_currentCategory == null)
                {
                    int id;
                    // There is no default category: a missing Category value does not parse as an
                    // integer, so it goes to the name match within CurrentCatalog.
                    if (Int32.TryParse(CurrentCategoryName, out id))
                    {
                        _currentCategory = Category.Get(id);
                    } 
                    else
                    {
                        _currentCategory = Category.SingleOrDefault(x=>x.Name == CurrentCategoryName && x.ProductCatalog == CurrentCatalog);
                    }
                }
                return _currentCategory;
            }
            set { _currentCategory = value; }
        }

        /// <summary>
        /// Current parent category with entire category resolution
        /// </summary>
        public virtual ICollection<Category> CurrentCategories
        {
            get
            {
                if (_currentCategories == null)
                {
                    // Walks up from the current category through ParentCategory, then reverses, so
                    // the list runs from the root down. With Trail under Running under Shoes and
                    // Trail current, the result is [Shoes, Running, Trail]. With no current
                    // category, an empty list is cached. Setting CurrentCategory later does not
                    // rebuild this cached list.
                    var currentCategories = new List<Category>();
                    var category = CurrentCategory;

                    while (category != null)
                    {
                        currentCategories.Add(category);
                        category = category.ParentCategory;
                    }
                    currentCategories.Reverse();
                    _currentCategories = currentCategories;
                }
                return _currentCategories;
            }
            set { _currentCategories = value; }
        }

        /// <summary>
        /// Current priceGroup
        /// </summary>
        public virtual PriceGroup CurrentPriceGroup
        {
            get
            {
                if (_currentPriceGroup == null)
                {
                    int currentPriceGroupId;
                    // A price group id from a cookie is used only if the current catalog lists
                    // that group in AllowedPriceGroups.
                    if (TryGetCurrentPriceGroupIdFromHttpContext(out currentPriceGroupId))
                    {
                        PriceGroup priceGroup = _priceGroupRepository.Get(currentPriceGroupId);
                        if (CurrentCatalog.AllowedPriceGroups.Contains(priceGroup))
                        {
                            _currentPriceGroup = priceGroup;
                        }
                    }
                    // Reached when there is no cookie id or the catalog does not allow it; the
                    // catalog's own price group is used instead.
                    if (_currentPriceGroup == null)
                    {
                         _currentPriceGroup = CurrentCatalog.PriceGroup; 
                    }
                }
                return _currentPriceGroup;
            }
            set
            {
                Guard.Against.NullArgument(value);
                // Applies the same allow-list rule as the getter and throws SecurityException for
                // a group the catalog does not permit. Only an accepted group is written to the
                // cookie and cached.
                if (!CurrentCatalog.AllowedPriceGroups.Contains(value))
                {
                    throw new SecurityException( ("Current catalog '{0}' does not allow price group '{1}'. If you wish to override using the price group on the catalog please change the allowed price groups on the catalog in the back-end.").FormatWith(CurrentCatalog.Name, value.Name));
                }

                PersistCurrentPriceGroupCookie(value);
                _currentPriceGroup = value;
            }
        }

        /// <summary>
        /// Extendable method to override to retrieve the current pricegroup set in cookie
        /// </summary>
        protected virtual bool TryGetCurrentPriceGroupIdFromHttpContext(out int currentPriceGroupId)
        {
            // Some POST requests will use redirects, so we need to put the new cookie on the request cookies to be able to use it subsequently
            HttpCookie newPriceGroupCookie = HttpContext.Current.Items["pricegroup"] as HttpCookie;
            // The cookie placed in HttpContext.Items by PersistCurrentPriceGroupCookie is checked
            // before the cookie the browser sent, so a group chosen earlier in this request wins.
            if (ParseCookieToInt(out currentPriceGroupId, newPriceGroupCookie))
            {
                return true;
            }

            HttpCookie cookie = HttpContext.Current.Request.Cookies["pricegroup"];
            if (ParseCookieToInt(out currentPriceGroupId, cookie))
            {
                return true;
            }

            return false;
        }

        protected virtual bool ParseCookieToInt(out int currentPriceGroupId, HttpCookie cookie)
        {
            // Returns false with an out value of 0 when the cookie is missing or its value is not
            // an integer. NumberStyles.Integer allows only surrounding whitespace, an optional
            // sign and digits, e.g. " 42 " gives 42.
            currentPriceGroupId = 0;
            if (cookie != null && int.TryParse(cookie.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out currentPriceGroupId))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Extendable method to override to change the type of cookie that is set
        /// </summary>
        protected virtual void PersistCurrentPriceGroupCookie(PriceGroup priceGroup)
        {
            // The cookie holds only the numeric PriceGroupId in invariant form, which is the form
            // ParseCookieToInt reads back.
            var cookie = new HttpCookie("pricegroup", priceGroup.PriceGroupId.ToString(CultureInfo.InvariantCulture));
            cookie.Expires = DateTime.Now.AddDays(730); // Expires in two years from the date the cookie is set

            HttpContext.Current.Response.Cookies.Add(cookie);

            // Keep the new cookie on the current request so the new price group can be read back later in the same request.
            HttpContext.Current.Items["pricegroup"] = cookie;
        }

        /// <summary>
        /// Current product.
        /// </summary>
        public virtual Product CurrentProduct
        {
            get
            {
                if (_currentProduct == null)
                {
                    int id;
                    // A numeric Product value loads by id. Otherwise the SKU is matched only among
                    // products without a ParentProduct, and the match does not depend on the
                    // current catalog.
                    if (Int32.TryParse(CurrentProductSku, out id))
                    {
                        _currentProduct = Product.Get(id);
                    } 
                    else
                    {
                        _currentProduct = Product.SingleOrDefault(x => x.Sku == CurrentProductSku && x.ParentProduct == null);
                    }
                }
                return _currentProduct;
            }
            set { _currentProduct = value; }
        }

        /// <summary>
        /// Current catalog name.
        /// </summary>
        public virtual string CurrentCatalogName
        {
            get
            {
                // HttpRequest's indexer looks in the query string, form, cookies and server
                // variables. An explicit non-empty value set earlier is kept; setting an empty
                // value makes the next read go back to the request.
                if(string.IsNullOrEmpty(_catalogName))
                {
                    _catalogName = UrlDecode(HttpContext.Current.Request["Catalog"]);
                }
                return _catalogName;
            }
            set { _catalogName = value; }
        }

        /// <summary>
        /// Current category name.
        /// </summary>
        public virtual string CurrentCategoryName
        {
            get
            {
                if(string.IsNullOrEmpty(_categoryName))
                {
                    _categoryName = UrlDecode(HttpContext.Current.Request["Category"]);
                }
                return _categoryName;
            }
            set { _categoryName = value; }
        }

        /// <summary>
        /// Current product SKU.
        /// </summary>
        public virtual string CurrentProductSku
        {
            get
            {
                if (string.IsNullOrEmpty(_productSku))
                {
                    _productSku = UrlDecode(HttpContext.Current.Request["Product"]);
                }
                return _productSku;
            }
            set { _productSku = value; }
        }

        protected virtual string UrlDecode(string value)
        {
            // Null or empty input is returned as it is; otherwise, for example, "Men%27s+Shoes"
            // decodes to "Men's Shoes".
            if(string.IsNullOrEmpty(value))
                return value;

            return HttpContext.Current.Server.UrlDecode(value);
        }

        /// <summary>
        /// Extendable method for finding product catalog group for current domain.
        /// </summary>
        protected virtual ProductCatalogGroup FindProductCatalogGroupForDomain()
        {
            ProductCatalogGroup productCatalogGroup = null;
            // Prefers a non-deleted group bound to the current domain's id. Failing that, it takes
            // a non-deleted group whose DomainId is null or empty. If several match,
            // FirstOrDefault takes the first in repository order.
            var currentDomain = _domainService.GetCurrentDomain();
            
            if (currentDomain != null) {
                productCatalogGroup = _productCatalogGroupRepository.Select().FirstOrDefault(x => x.DomainId == currentDomain.DomainId && !x.Deleted);
            }

            // if not found group with current domain, fallback on one with no domain assigned
            if (productCatalogGroup == null) {
                productCatalogGroup = _productCatalogGroupRepository.Select().FirstOrDefault(x => (x.DomainId == "" || x.DomainId == null) && !x.Deleted);
            }

            // throw exception if no catalog group found
            if (productCatalogGroup == null)
            {
                throw new InvalidOperationException(string.Format("No product catalog group supporting the url \"{0}\" found.", HttpContext.Current.Request.Url.OriginalString));
            }

            return productCatalogGroup;
        }

        /// <summary>
        /// Extendable method for finding the default product catalog for the current product catalog group.
        /// </summary>
        protected virtual ProductCatalog FindDefaultProductCatalog()
        {
            // The default is the current group's non-deleted catalog with the earliest CreatedOn;
            // the result is null if the group has none.
            return _productCatalogRepository.Select()
                .Where(x => 
                    x.ProductCatalogGroup == CurrentCatalogGroup &&
                    !x.Deleted
                )
                .OrderBy(x=>x.CreatedOn)
                .FirstOrDefault();
        }
    }
}
