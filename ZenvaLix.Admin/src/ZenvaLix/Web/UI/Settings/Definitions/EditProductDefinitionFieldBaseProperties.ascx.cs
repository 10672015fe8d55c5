/*
 * Edits the base settings of a product definition field: data type, multilingual, display on site,
 * variant property, render in editor and faceted search. The controls are bound on the first
 * request, and the dropdown's DataBound handler selects the field's current data type. On save,
 * the view's Saving event copies every control value onto the field. A license validator rejects
 * enabling faceted search when no more facets may be created.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Licensing;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Search.Facets;
using ZenvaLix.Web.UI.Controls;

namespace ZenvaLix.Web.UI.Settings.Definitions
{
    using Presentation.Web;

    public partial class EditProductDefinitionFieldBaseProperties : ViewEnabledControl<IEditProductDefinitionFieldView>
    {
        protected ValidationSummaryDisplay ValidationSummary1;
        protected global::System.Web.UI.WebControls.Localize Localize2;
        protected DropDownList DataTypeDropDown;
        protected global::System.Web.UI.WebControls.Localize Localize3;
        protected CheckBox MultilingualCheckBox;
        protected global::System.Web.UI.WebControls.Localize Localize4;
        protected CheckBox DisplayOnSiteCheckBox;
        protected global::System.Web.UI.WebControls.Localize Localize5;
        protected CheckBox VariantPropertyCheckBox;
        protected global::System.Web.UI.WebControls.Localize Localize6;
        protected CheckBox RenderInEditorCheckBox;
        protected global::System.Web.UI.WebControls.Localize Localize7;
        protected CheckBox IndexForFacetedSearchCheckBox;
        protected CustomValidator FacetedSearchLicenseValidator;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Attached on every request, so the handler is in place on the postback that saves.
            View.Saving += View_Saving;

            if (!Page.IsPostBack)
            {
                DataBind();
            }
        }

        private void View_Saving(object sender, EntityCommandEventArgs<ProductDefinitionField> e)
        {
            e.Entity.Multilingual = MultilingualCheckBox.Checked;
            e.Entity.DisplayOnSite = DisplayOnSiteCheckBox.Checked;
            e.Entity.Facet = IndexForFacetedSearchCheckBox.Checked;
            e.Entity.IsVariantProperty = VariantPropertyCheckBox.Checked;
            e.Entity.RenderInEditor = RenderInEditorCheckBox.Checked;

            // The data type is looked up by the selected dropdown value parsed as an id; int.Parse
            // throws if that value is not numeric.
            e.Entity.DataType = DataType.Get(int.Parse(DataTypeDropDown.SelectedValue));
        }

        protected void DataTypeDropDown_DataBound(object sender, EventArgs e)
        {
            // A field with no data type yet keeps whichever item the dropdown selects by default.
            if (View.ProductDefinitionField.DataType != null)
            {
                DataTypeDropDown.SelectedValue = View.ProductDefinitionField.DataType.DataTypeId.ToString();
            }
        }

        protected void FacetedSearchLicenseValidator_Validate(object source, ServerValidateEventArgs args)
        {
            // Leaving the box unticked always passes; ticking it passes only if the license allows
            // creating another Facet.
            args.IsValid = LicenseRestrictions.AllowCreate<Facet>() || !IndexForFacetedSearchCheckBox.Checked;
        }
    }
}
