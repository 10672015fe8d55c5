/*
 * Holds the inputs for campaign targeting: login state, member id, the current content page, lists
 * of catalog groups, catalogs, categories, products and price groups, and a keyed bag of extra
 * values. Every collection starts empty, so a fresh instance can be read and added to without null
 * checks.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Marketing
{
    public class TargetingContext
    {
        public bool IsLoggedIn { get; set; }
        public string MemberId { get; set; }
        public ContentPage ContentPage { get; set; }
        private IList<ProductCatalogGroup> _productCatalogGroups = new List<ProductCatalogGroup>();
        public IList<ProductCatalogGroup> ProductCatalogGroups
        {
            get { return _productCatalogGroups; }
            set { _productCatalogGroups = value; }
        }

        private IList<ProductCatalog> _productCatalogs = new List<ProductCatalog>();
        public IList<ProductCatalog> ProductCatalogs
        {
            get { return _productCatalogs; }
            set { _productCatalogs = value; }
        }

        private IList<Category> _categories = new List<Category>();
        public IList<Category> Categories
        {
            get { return _categories; }
            set { _categories = value; }
        }

        private IList<Product> _products = new List<Product>();
        public IList<Product> Products
        {
            get { return _products; }
            set { _products = value; }
        }

        private IList<PriceGroup> _priceGroups = new List<PriceGroup>();
        public IList<PriceGroup> PriceGroups
        {
            get { return _priceGroups; }
            set { _priceGroups = value; }
        }

        /// <summary>
        /// Holds extra values by string key; the setter replaces the whole dictionary, so assigning
        /// null makes the getter return null.
        /// </summary>
        private IDictionary<string, object> _contextItems = new Dictionary<string, object>();
        public IDictionary<string, object> ContextItems
        {
            get { return _contextItems; }
            set { _contextItems = value; }
        }
    }
}
