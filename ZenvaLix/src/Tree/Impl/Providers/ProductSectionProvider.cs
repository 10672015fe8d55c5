/*
 * Builds the product levels of a catalog tree. A category node expands into its products, and a
 * product node expands into its variants, each loaded from a product tree view repository through
 * a category or product query. Every product and variant node gets a delete option, a separator
 * and a refresh option, labelled in the user culture captured when the provider is built. A node
 * type gains a sellable marker when the row has a variant SKU or has no children. The builders,
 * the query helpers and the sellable test are protected virtual, so a subclass can replace any
 * step while keeping the rest of the flow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Security;
using System.Globalization;


namespace ZenvaLix.Tree.Impl.Providers
{
    public class ProductSectionProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
    {
		private readonly IUserService _userService;
        private readonly IRepository<ProductTreeView> _productTreeViewRepository;
        /// <summary>
        /// Fixed at construction, so every label from one instance uses the culture of the user
        /// current at that time.
        /// </summary>
        private readonly CultureInfo _cultureInfo;
		
		public ProductSectionProvider(IUserService userService, IRepository<ProductTreeView> productTreeViewRepository)
        {
			_userService = userService;
            _productTreeViewRepository = productTreeViewRepository;
	        _cultureInfo = _userService.GetCurrentUserCulture();
        }

        public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            switch (nodeType)
            {
                case "productCategory":
                    return BuildProductItems(int.Parse(id));
                case "product":
                    return BuildProductVariants(int.Parse(id));
                // Unlike providers that throw, an unrecognised type simply has no children here.
                default:
                    return new List<ITreeNodeContent>();
            }
        }

        protected virtual IList<ITreeNodeContent> BuildProductVariants(int productId)
        {
            var productVariants = GetVariantsForProducts(productId);
            var productVariantItems = new List<ITreeNodeContent>();

            // ToList runs the repository query once before the nodes are built, and each variant
            // records the product id as its parent.
            productVariants.ToList().ForEach(x => productVariantItems.Add(BuildVariantNodeContent(x, productId)));
            return productVariantItems;
        }

        protected virtual IList<ITreeNodeContent> BuildProductItems(int categoryId)
        {
            var categoryProducts = GetProductsForCategory(categoryId);
            var productItems = new List<ITreeNodeContent>();

            categoryProducts.ToList().ForEach(x => productItems.Add(BuildProductNodeContent(x)));
            return productItems;
        }
		
		public bool Supports(string nodeType)
        {
            return nodeType == "productCategory" || nodeType == "product";
        }

        protected virtual ITreeNodeContent BuildVariantNodeContent(ProductTreeView product, int parentId)
        {
            var content = CreateVariantNodeContent(product, parentId);

            content.Options.Add(new TreeNodeOption {DisplayName = GetLocalizedResourceText("delete_product", _cultureInfo), OptionType = "deleteproduct"});
            content.Options.Add(new TreeNodeOptionSeperator());
            content.Options.Add(new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_product", _cultureInfo) });
            
            return content;
        }

        protected virtual bool IsSellable(ProductTreeView productView)
        {
            // For example, a row with VariantSku "RED-L" is sellable, and so is a childless row
            // with a blank VariantSku; only a row with a blank VariantSku that has children is
            // not.
            if (!string.IsNullOrWhiteSpace(productView.VariantSku) || !productView.HasChildren)
            {
                return true;
            }

            return false;
        }

        protected virtual TreeNodeContent CreateVariantNodeContent(ProductTreeView product, int parentId)
        {
            TreeNodeContent content = null;
            if (IsSellable(product))
            {
                // The sellable marker is joined to the base type with a comma inside one type
                // string, for example "productVariant,sellableProduct".
                content = new TreeNodeContent("productVariant,sellableProduct", product.ProductId, parentId);
            }
            if (content == null)
            {
                content = new TreeNodeContent("productVariant", product.ProductId, parentId);
            }

            // Variants are named by variant SKU, while products below use the product SKU, so the
            // two levels show different codes before the name.
            content.Name = product.VariantSku + " - " + product.Name;
            content.ItemGuid = product.Guid;
            content.Icon = "tag_green.png";
            content.HasChildren = product.HasChildren;
            
            return content;
        }

        protected virtual ITreeNodeContent BuildProductNodeContent(ProductTreeView product)
        {
            var content = CreateProductNodeContent(product);

            content.Options.Add(new TreeNodeOption { DisplayName = GetLocalizedResourceText("delete_product", _cultureInfo), OptionType = "deleteproduct" });
            content.Options.Add(new TreeNodeOptionSeperator());
            content.Options.Add(new TreeNodeOptionRefresh {DisplayName = GetLocalizedResourceText("refresh_product", _cultureInfo)});
            
            return content;
        }

        protected virtual TreeNodeContent CreateProductNodeContent(ProductTreeView product)
        {
            TreeNodeContent content = null;
            if (IsSellable(product))
            {
                // Products are built with parent id -1, whereas variants carry their product id.
                content = new TreeNodeContent("product,sellableProduct", product.ProductId, -1);
            }
            if (content == null)
            {
                content = new TreeNodeContent("product", product.ProductId, -1);
            }

            content.Name = product.Sku + " - " + product.Name;
            content.ItemGuid = product.Guid;
            content.Icon = "tag_green.png";
            content.HasChildren = product.HasChildren;
            
            return content;
        }

        /// <summary>
        /// Each call runs a new query, so the children reflect the repository state at the moment
        /// of expansion.
        /// </summary>
        protected virtual IEnumerable<ProductTreeView> GetProductsForCategory(int categoryId)
        {
            return _productTreeViewRepository.Select(new ProductTreeViewQuery(categoryId));
        }

        protected virtual IEnumerable<ProductTreeView> GetVariantsForProducts(int productId)
        {
            return _productTreeViewRepository.Select(new ProductVariantTreeViewQuery(productId));
        }
    }
}
