/*
 * Runs a dialog that sets which products belong to the category named by the query-string id. The
 * first request shows a multi-picker preselected with the category's current products, together
 * with the category's display name. On save, a custom validator first requires that every product
 * being removed still belongs to some other category. The selection is then compared with the
 * existing relations: new products are added and dropped ones removed, skipping products the user
 * cannot access. Then the category is saved, the product save pipeline runs for each added and
 * removed product, and the category's product tab is reloaded before the modal closes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.EntitiesV2.Queries.Marketing;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using static ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.Web.UI.ZenvaLix.Catalog.Dialogs
{
    public partial class SetCategoryProducts : Page
    {
        private IJavaScriptFactory JavaScriptFactory
        {
            get { return ObjectFactory.Instance.Resolve<IJavaScriptFactory>(); }
        }

        private ISecurityService SecurityService
        {
            get { return ObjectFactory.Instance.Resolve<ISecurityService>(); }
        }

        protected ITextSanitizer TextSanitizer
        {
            get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Controls added in Build are not re-created on postback; an invalid save calls Build
            // itself so the picker is shown again.
            if (IsPostBack)
            {
                return;
            }

            Build();
        }


        private void Build()
        {
            var selectedProducts = ObjectFactory.Instance.Resolve<IRepository<ProductView>>()
                                                          .Select(new ProductViewInCategoryQuery(Common.Id)).ToList();

            // The picker's field name "products" is the form key that GetSelectedProducts reads
            // back.
            var multiPicker = new ZenvaLixMultiPicker("products", selectedProducts.Select(x => x.ProductId.ToString()).ToList(),TreeSection.Product, PickerType.ProductPicker);

            multiPicker.Attributes["class"] = "multiPickerContainer-dialog";
            ProductsPlaceHolder.Controls.Add(multiPicker);

            ProductCategoriesValidator.ErrorMessage = GetLocalResourceObject("ProductMustExistInOneCategories.Text").ToString();

            var category = Category.Get(Common.Id);
            categoryName.Text = TextSanitizer.SanitizeOutput(category.GetDescription(CultureInfo.CurrentCulture.ToString()).DisplayName);
        }

        protected void SaveButton_Clicked(object sender, EventArgs e)
        {
            if (!IsValid)
            {
                Build();
                return;
            }

            var category = Category.Get(Common.Id);
            var existingRelations = category.CategoryProductRelations;

            var selectedIds = GetSelectedProducts();
            var relationsToBeRemoved = GetRelationsToBeRemoved(category, selectedIds);

            // Selected ids with no existing relation. For example, existing {1,2,3} and selected
            // {2,3,4} gives new ids {4}, and GetRelationsToBeRemoved returns the relation for 1.
            var newProductIds = selectedIds
                .Where(x => existingRelations
                    .All(y => y.Product.ProductId != x)).ToList();

            var newProducts = Product.All().Where(x => newProductIds.Contains(x.ProductId)).ToList();

            AddProducts(newProducts, category);

            RemoveExistingRelations(relationsToBeRemoved, category);

            // The category is saved after both adding and removing, and before the per-product
            // pipelines run.
            ObjectFactory.Instance.Resolve<IPipeline<Category>>("SaveCategory").Execute(category);

            CallSaveProductPipelineForAffectedProducts(newProducts, relationsToBeRemoved);

            ClientScript.RegisterClientScriptBlock(GetType(), "refresh", JavaScriptFactory.CreateJavascript(new[]
            {
                JavaScriptFactory.ContentFrameFunction(string.Format("/Catalog/EditCategory.aspx?id={0}&currenttab={1}", Common.Id, "EditCategoryProducts.ascx")),
                JavaScriptFactory.CloseModalWindowFunction(),
            }));
        }

        private static void CallSaveProductPipelineForAffectedProducts(IEnumerable<Product> productsToAdd, IEnumerable<CategoryProductRelation> relationsToRemove)
        {
            // Added products come first, then the products of removed relations; the SaveProduct
            // pipeline is resolved and run once for each.
            var products = productsToAdd.ToList();
            products.AddRange(relationsToRemove.Select(x => x.Product));
            foreach (var product in products)
            {
                ObjectFactory.Instance.Resolve<IPipeline<Product>>("SaveProduct").Execute(product);
            }
        }

        private void RemoveExistingRelations(List<CategoryProductRelation> relationsToRemove, Category category)
        {
            foreach (var productRelation in relationsToRemove)
            {
                // A relation whose product the user cannot access is left in place.
                if (!(SecurityService.CanAccessProduct(productRelation.Product)))
                {
                    continue;
                }

                category.RemoveProduct(productRelation.Product);
            }
        }

        private void AddProducts(List<Product> productsToAdd, Category category)
        {
            foreach (var product in productsToAdd)
            {
                if (!(SecurityService.CanAccessProduct(product)))
                {
                    continue;
                }

                category.AddProduct(product, int.MaxValue);
            }
        }

        private List<CategoryProductRelation> GetRelationsToBeRemoved(Category category, IList<int> selectedIds)
        {
            return category.CategoryProductRelations.Where(x => !selectedIds.Contains(x.Product.ProductId)).ToList();
        }

        private IList<int> GetSelectedProducts()
        {
            // Splits the posted comma-separated ids and drops empty entries: "5,,9" gives [5,9]
            // and an empty value gives an empty list. Convert.ToInt32 throws on a non-numeric
            // entry.
            var productIds = HttpContext.Current.Request.Form["products"].Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries).ToList();
            IList<int> selectedIds = new List<int>();
            if (productIds.Any())
            {
                selectedIds = productIds.Select(x => Convert.ToInt32(x)).ToList();
            }
            return selectedIds;
        }

        protected void OnServerValidate(object source, ServerValidateEventArgs args)
        {
            var category = Category.Get(Common.Id);
            var relations = category.CategoryProductRelations;
            var selectedIds = GetSelectedProducts();
            // Products that are in the category now but not in the new selection.
            var productIdsWeAreRemoving = relations.Where(x => !selectedIds.Contains(x.Product.ProductId)).Select(n => n.Product.ProductId).ToList();

            var productRelationsFromProductIdsWeAreRemoving = CategoryProductRelation.All().
                Where(x => productIdsWeAreRemoving.Contains(x.Product.ProductId) && x.Category != category)
                .Select(x => x.Product.ProductId).ToList();

            // Valid when each removed product has a relation to another category, and also when
            // nothing is removed, since All over an empty list is true. For example, removing
            // product 1 fails if 1 is related only to this category.
            var allRemovedNodesExistInOTherCategories = productIdsWeAreRemoving.All(s => productRelationsFromProductIdsWeAreRemoving.Contains(s));
            
            args.IsValid = allRemovedNodesExistInOTherCategories;

        }
    }
}
