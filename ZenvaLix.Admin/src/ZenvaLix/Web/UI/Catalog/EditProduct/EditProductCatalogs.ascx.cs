/*
 * Lets the user pick, through a multi-picker, the categories a product belongs to, and applies the
 * picked categories to the product when the product view saves. Page_Load subscribes to the view's
 * Saving and Saved events and builds the picker, and Saved rebuilds it from the product's updated
 * relations. For non-admin users, both the preselected values and any change on save are limited
 * to categories whose catalog is in the list the security service returns. On saving, the picker
 * selection is compared with the product's current relations, only the affected categories are
 * loaded, and permitted relations are removed or added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using NHibernate.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using Convert = System.Convert;

namespace ZenvaLix.Web.UI.Catalog
{
    public class EditProductCatalogs : ViewEnabledControl<IEditProductView>
    {
        protected System.Web.UI.WebControls.PlaceHolder CategoriesPlaceHolder;
        protected CustomValidator ProductCategoriesValidator;

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;
            View.Saved += View_Saved;

            SetupCategoriesPicker();
            ProductCategoriesValidator.ErrorMessage = GetLocalResourceObject("Categories.Text").ToString(); ;
        }

        void View_Saved(object sender, EntityCommandEventArgs<Product> e)
        {
            SetupCategoriesPicker();
        }

        /// <summary>
        /// Clearing first keeps exactly one picker in the placeholder, because View_Saving and
        /// OnServerValidate both read Controls[0] as the picker.
        /// </summary>
        private void SetupCategoriesPicker()
        {
            CategoriesPlaceHolder.Controls.Clear();
            CategoriesPlaceHolder.Controls.Add(new ZenvaLixMultiPicker("catalogs", PreSelectedValues(), TreeSection.Catalog, PickerType.ProductCategory));
        }
        
        /// <summary>
        /// For admins, every current category id is preselected. For other users, only categories
        /// whose catalog id is allowed are preselected. For example, with relations in catalogs 1
        /// and 3 and only catalog 1 allowed, just the catalog-1 categories come back.
        /// </summary>
        private List<string> PreSelectedValues()
        {
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            if (securityService.GetCurrentUser().IsAdmin)
            {
                return View.Product.CategoryProductRelations.Select(x => x.Category.CategoryId.ToString()).ToList();
            }

            // Passing false forces the security service lookup, because the admin case has already
            // returned.
            var catalogsAllowed = GetCatalogsAllowed(securityService, false);
            var allowedCatalogsIds = catalogsAllowed.Select(x => x.ProductCatalogId).ToList();

            var preselectedValues = View.Product.CategoryProductRelations.Where(r => allowedCatalogsIds.Contains(r.Category.ProductCatalog.ProductCatalogId))
                .Select(x => x.Category.CategoryId.ToString()).ToList();

            return preselectedValues;
        }

        /// <summary>
        /// The picker selection is compared with the current relations as two set differences. For
        /// example, previous {4,7} and selected {7,9} give removals {4} and additions {9}. An empty
        /// selection turns every previous category into a removal, subject to the permission
        /// checks.
        /// </summary>
        void View_Saving(object sender, EntityCommandEventArgs<Product> e)
        {
            
                //Update category relations.
                var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
                var categoryRepository = ObjectFactory.Instance.Resolve<IRepository<Category>>();
                var isAdministrator = securityService.GetCurrentUser().IsAdmin;

                var product = e.Entity;
                
                var selectedValues = ((ZenvaLixMultiPicker)CategoriesPlaceHolder.Controls[0]).GetSelectedValues();
                IList<int> selectedCategoryIds = new List<int>();
                if (selectedValues.Any())
                {
                    // Picker values must be integer strings, or Convert.ToInt32 throws.
                    selectedCategoryIds = selectedValues.Select(x => Convert.ToInt32(x)).ToList();
                }
                
                var previousCategoryIds = product.CategoryProductRelations.Select(x => x.Category.CategoryId).ToList();
                var categoryIdsToBeRemoved = previousCategoryIds.Except(selectedCategoryIds).ToList();
                var newRelations = selectedCategoryIds.Except(previousCategoryIds).ToList();


                // When nothing changed, the permission lookup and the category query are skipped.
                if (!categoryIdsToBeRemoved.Any() && !newRelations.Any()) return;

                // For admins this is an empty list, but the permission checks return early on
                // isAdministrator, so it is never consulted.
                var catalogsAllowed = GetCatalogsAllowed(securityService, isAdministrator);
                // A single query loads every category being removed or added, with ProductCatalog
                // fetched too, because the permission checks read category.ProductCatalog. First
                // throws if an id has no loaded category.
                var categories = categoryRepository.Select(x => categoryIdsToBeRemoved.Contains(x.CategoryId) || newRelations.Contains(x.CategoryId)).Fetch(x => x.ProductCatalog).ToList();
                    
                foreach (var removeCategoryId in categoryIdsToBeRemoved)
                {
                    var category = categories.First(x => x.CategoryId == removeCategoryId);

                    // A category in a catalog the user may not change is skipped, so its relation
                    // stays on the product.
                    if (UserCannotRemoveCategory(catalogsAllowed, category, isAdministrator)) continue;
                    product.RemoveCategory(category);
                }

                foreach (var categoryId in newRelations)
                {
                    var category = categories.First(x => x.CategoryId == categoryId);

                    if (UserCannotAddCategory(catalogsAllowed, category, isAdministrator)) continue;
                    category.AddProduct(product, int.MaxValue);
                }
                
        }

        /// <summary>
        /// Admins get an empty list, which callers must pair with the admin flag. Otherwise an
        /// empty list would deny every catalog.
        /// </summary>
        private IList<ProductCatalog> GetCatalogsAllowed(ISecurityService securityService, bool currentUserIsAdministrator)
        {
            if (currentUserIsAdministrator)
            {
                return new List<ProductCatalog>();
            }

            return securityService.GetProductCatalogs();
        }

        /// <summary>
        /// A non-admin may remove a relation only when the category's catalog is in the allowed
        /// list.
        /// </summary>
        private bool UserCannotRemoveCategory(IList<ProductCatalog> catalogsAllowed, Category category, bool isAdministrator)
        {
            if (isAdministrator) return false;
            return !catalogsAllowed.Contains(category.ProductCatalog);
        }

        /// <summary>
        /// Uses the same rule as removal: admins always pass, and other users need the category's
        /// catalog in the allowed list.
        /// </summary>
        private bool UserCannotAddCategory(IList<ProductCatalog> catalogsAllowed, Category category, bool isAdministrator)
        {
            if (isAdministrator) return false;
            return !catalogsAllowed.Contains(category.ProductCatalog);
        }

        /// <summary>
        /// A new product passes without any selection. An existing product needs at least one
        /// selected category.
        /// </summary>
        protected void OnServerValidate(object source, ServerValidateEventArgs args)
        {
            if (View.IsNew)
            {
                args.IsValid = true;
                return;
            }
            var selectedValues = ((ZenvaLixMultiPicker)CategoriesPlaceHolder.Controls[0]).GetSelectedValues();
            args.IsValid = selectedValues.Any();
        }
    }
}
