/*
 * Edits a category's name, its site visibility and a filtered set of its properties. Page_Load
 * subscribes to the view's Saving event; when saving, the control copies its inputs into
 * View.Category and has PropertyList write its values. It hides the properties area when the
 * filter leaves none. A server validator checks that the name is unique within its catalog when
 * configuration asks for it.
 */
namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.UI.WebControls;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.EntitiesV2.Definitions;
    using global::ZenvaLix.Infrastructure.Configuration;
    using global::ZenvaLix.Presentation.LegacySupport.Sys.Language;
    using global::ZenvaLix.Presentation.Views.Catalog;
    using global::ZenvaLix.Presentation.Web;
    using global::ZenvaLix.Runtime;
    using global::PelbeRen.UI.Umbraco.ZenvaLix.Controls;

    public class EditCategoryBaseProperties : ViewEnabledControl<IEditCategoryView>
    {
        protected TextBox NameTextBox;
        protected CustomValidator UniqueCategoryNameValidator;
        protected CheckBox DisplayOnWebSiteCheckBox;
        protected PlaceHolder PropertiesPlaceHolder;
        protected PropertyList PropertyList;

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;

            // Runs the property filter just to decide visibility; an empty result hides the
            // placeholder.
            PropertiesPlaceHolder.Visible = GetProperties().Count != 0;
        }

        private void View_Saving(object sender, EntityCommandEventArgs<Category> e)
        {
            View.Category.Name = NameTextBox.Text;
            View.Category.DisplayOnSite = DisplayOnWebSiteCheckBox.Checked;
            PropertyList.UpdateProperties();
        }

        public ICollection<IProperty> GetProperties()
        {
            // Keeps only properties whose definition field is not an upload data type, is rendered
            // in the editor, and is not multilingual.
            return View.Category.GetProperties().Where(x => x.GetDefinitionField().DataType.DataTypeId != (int)Constants.DataTypes.Upload && x.GetDefinitionField().RenderInEditor && !x.GetDefinitionField().Multilingual).ToList();
        }

        protected void UniqueNameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Precondition: a positive ProductCatalogId. Without one, the method throws instead of
            // marking the field invalid.
            if (View.ProductCatalogId <= 0)
                throw new InvalidOperationException("Cannot validate category name without ProductCatalogId.");

            if (CommerceConfiguration.Catalog.EnforceCategoryNameUniquenessWithinCatalogs)
                args.IsValid = !Category.Exists(c => c.Name.Equals(NameTextBox.Text) && c.ProductCatalogId == View.ProductCatalogId && c.CategoryId != View.CategoryId && !c.Deleted);
            else
                args.IsValid = true;
        }
    }
}
