/*
 * Provides the admin control for editing a product's SKU, its display-on-site and allow-ordering
 * flags, its product definition, and a generated list of custom properties. Page_Init builds the
 * property list into PropertyPanel, and Page_Load subscribes to the view's Saving and Saved
 * events. During Saving, the control copies the form values onto the product and its variants,
 * pushes property edits, and swaps the definition when a different one is chosen. During Saved, it
 * either reloads the editor page, when the definition's product-family status flipped, or rebuilds
 * the property panel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Extensions;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Web.UI.Controls;


namespace ZenvaLix.Web.UI.Catalog
{
    public class EditProductBaseProperties : ViewEnabledControl<IEditProductView>
    {
        /// <summary>
        /// Null until HasCustomProperties is first read; after that it holds the cached result for
        /// the rest of the request.
        /// </summary>
        private bool? _hasCustomProperties;
        /// <summary>
        /// Written in View_Saving and read in View_Saved, so it is only meaningful when Saving runs
        /// before Saved in the same request.
        /// </summary>
        private bool _changedFamilyConfiguration = false;

        protected ValidationSummaryDisplay ValidationSummary1;
        protected Localize Localize2;
        protected Localize Localize1;
        protected TextBox SkuTextBox;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected CustomValidator UniqueSkuValildator;
        protected Localize ProductDefinitionChangeLabel;
        protected DropDownList ProductDefinitionDropDown;
        protected Localize Localize7;
        protected CheckBox DisplayOnWebSiteCheckBox;
        protected Localize Localize8;
        protected CheckBox AllowOrderingCheckBox;
        protected Panel CustomProperties;
        protected Localize Localize3;
        protected Panel PropertyPanel;
        protected global::ZenvaLix.Web.UI.ZenvaLix.Controls.AuditInformation ValidationSummary2;

        protected string Name
        {
            get { return QueryString.Common.Name; }
        }

        protected bool HasCustomProperties
        {
            get
            {
                if (!_hasCustomProperties.HasValue)
                {
                    _hasCustomProperties = GetEditorBaseFields().Any();
                }
                return _hasCustomProperties.Value;
            }
        }

        protected void Page_Init(object sender, System.EventArgs e)
        {
            // The property list is added during Init on every request, so its child inputs exist
            // when posted values are loaded on postback.
            AddPropertiesToPanel();
        }

        protected virtual void AddPropertiesToPanel()
        {
            var propertyList = new PropertyList(View.PropertiesToBlackList);
            propertyList.Properties = GetEditorBaseFields().ToList();
            // An empty property list hides the whole CustomProperties section as well as
            // PropertyPanel.
            if (!propertyList.Properties.Any())
            {
                CustomProperties.Visible = false;
            }

            // View_Saving finds the control again by this fixed ID through FindControl.
            propertyList.ID = "PropertyList";

            // This method also runs from View_Saving and View_Saved, so clearing first stops a
            // second PropertyList with the same ID from being added.
            PropertyPanel.Controls.Clear();
            PropertyPanel.Controls.Add(propertyList);
            PropertyPanel.Visible = propertyList.Properties.Any();

            DisplayOnWebSiteCheckBox.Checked = View.Product.DisplayOnSite;
            AllowOrderingCheckBox.Checked = View.Product.AllowOrdering;

            SetSelectedProductDefinition();

        }

        private void View_Saving(object sender, EntityCommandEventArgs<Product> e)
        {
            if (View.IsValid)
            {
                // The same sanitized SKU is also written to every variant, so the variants end up
                // sharing the product's SKU.
                e.Entity.Sku = TextSanitizer.SanitizeInput(SkuTextBox.Text);
                e.Entity.DisplayOnSite = DisplayOnWebSiteCheckBox.Checked;
                e.Entity.AllowOrdering = AllowOrderingCheckBox.Checked;

                e.Entity.Variants.ForEach(x => x.Sku = TextSanitizer.SanitizeInput(SkuTextBox.Text));

                // A blank or whitespace-only name falls back to the SKU; for example, SKU "A-100"
                // with an empty name saves the name as "A-100".
                if (string.IsNullOrWhiteSpace(e.Entity.Name))
                {
                    e.Entity.Name = e.Entity.Sku;
                }

                ( FindControl("PropertyList") as PropertyList ).UpdateProperties();

                // The definition is swapped only when the dropdown value matches a known
                // definition and that definition differs from the product's current one.
                if (DifferentProductDefinitionSelected())
                {
                    var originalDefinition = e.Entity.ProductDefinition;
                    e.Entity.ProductDefinition = GetSelectedProductDefinition();
                    View.ProductDefinition = e.Entity.ProductDefinition;

                    // Records whether the product-family status changed. Moving from a family
                    // definition to a non-family one sets this to true, which makes View_Saved
                    // reload the editor instead of only rebuilding the panel.
                    _changedFamilyConfiguration = !originalDefinition.IsProductFamily().Equals(e.Entity.ProductDefinition.IsProductFamily());
                    // Rebuilds the panel so it shows the properties of the newly selected
                    // definition.
                    AddPropertiesToPanel();
                }
            }
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Handlers are attached on every load, including postbacks, because each request
            // creates a new control instance.
            View.Saving += View_Saving;
            View.Saved += View_Saved;
            // Binding and the initial dropdown selection happen only on the first load; on a
            // postback, the dropdown keeps the value the user posted.
            if (!Page.IsPostBack)
            {
                DataBind();
                Initialize();
            }
        }

        private void View_Saved(object sender, EntityCommandEventArgs<Product> e)
        {
            // Nothing is refreshed for new products or when page validation failed.
            if (Page.IsValid && !View.IsNew)
            {
                if (_changedFamilyConfiguration)
                {
                    RefreshEditor();
                }
                else
                {
                    AddPropertiesToPanel();
                }
            }
        }

        private void RefreshEditor()
        {
            // The reload URL carries the product id, the active tab read from the posted
            // "activetab" form field, and the parent category id.
            string reload = string.Format("/catalog/EditProduct.aspx?id={0}&currenttab={1}&parentcategoryid={2}&redirect=fromBackend", QueryString.Common.Id, Request.Form["activetab"], QueryString.Catalog.ParentCategoryId);

            base.RefreshEditor(reload);
        }

        private void Initialize()
        {
            SetSelectedProductDefinition();
        }

        private void SetSelectedProductDefinition()
        {
            ProductDefinition definition = View.Product.ProductDefinition;

            // When the product has no definition, the dropdown keeps its default selection.
            if (definition == null) { return; }

            int definitionId = definition.ProductDefinitionId;
            ProductDefinitionDropDown.SelectedValue = definitionId.ToString();
        }

        private bool DifferentProductDefinitionSelected()
        {
            // A null selection counts as no change; otherwise, the selected definition is compared
            // with != against the product's current definition.
            return GetSelectedProductDefinition() != null && View.Product.ProductDefinition != GetSelectedProductDefinition();
        }

        private ProductDefinition GetSelectedProductDefinition()
        {
            // int.Parse throws if SelectedValue is empty or not numeric; the method returns null
            // when no entry in View.ProductDefinitions has that id.
            return View.ProductDefinitions.FirstOrDefault(x => x.ProductDefinitionId == int.Parse(ProductDefinitionDropDown.SelectedValue));
        }

        protected void UniqueSkuValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // The entered SKU is compared with the current one ignoring case, so keeping the SKU,
            // or only changing its case (for example "abc" to "ABC"), passes without a lookup.
            if (!string.Equals(View.Product.Sku, SkuTextBox.Text, System.StringComparison.OrdinalIgnoreCase))
            {
                // A changed SKU fails if any product without a parent already has it; products
                // that have a parent are not counted.
                args.IsValid = !Product.All().Any(x => x.Sku == SkuTextBox.Text && x.ParentProduct == null);
            }
            else
            {
                args.IsValid = true;
            }
        }

        protected IEnumerable<IProperty> GetEditorBaseFields()
        {

            // A property is included only if it renders in the editor, is not multilingual, is not
            // flagged IsVariantProperty, and is not a media or media multi-select type; the
            // results are ordered by the field's SortOrder.
            return View.Product.GetProperties().Where(x => x.GetDefinitionField().RenderInEditor && !x.GetDefinitionField().Multilingual &&
            ///<remarks>Only properties that are not flagged as IsVariantProperty should be rendered</remarks>
            !x.GetDefinitionField().GetMetaData().Any(y=> y.GetDefinitionField().Name == "IsVariantProperty" && y.GetValue() is bool && (bool)y.GetValue()) &&             
            x.GetDefinitionField().DataType.DefinitionName != new MediaDataTypeDefinition().Name &&
                x.GetDefinitionField().DataType.DefinitionName != new MediaMultiSelectDataTypeDefinition().Name)
                .OrderBy(x=> x.GetDefinitionField().SortOrder)
                .ToList();
        }
    }
}
