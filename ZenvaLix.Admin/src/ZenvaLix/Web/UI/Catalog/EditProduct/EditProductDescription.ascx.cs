/*
 * Edits one culture's product description: display name, short description, rich-text long
 * description and the multilingual properties for that culture. The description is looked up by
 * CultureCode on first access and then cached for the control's lifetime. OnInit builds the
 * property list. Page_Load adds the long-description editor and, on the first request only, fills
 * the text boxes with sanitized output. On Saving, when the view is valid, the inputs are
 * sanitized back into the description and the property list writes its values. Saved rebuilds the
 * property list. Show hides the tab when the user lacks permission for the culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Controls.Extensions;
using ZenvaLix.Presentation.Web.Pages;
using static ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Web.UI.Controls;

namespace ZenvaLix.Web.UI.Catalog
{

    public class EditProductDescription : ViewEnabledControl<IEditProductView>, IMultiLingual, ISection
    {
        private readonly IPropertyControlFactory ControlFactory = ObjectFactory.Instance.Resolve<IPropertyControlFactory>();
        private ProductDescription _productDescription = null;
        protected System.Web.UI.WebControls.Localize Localize1;
        protected System.Web.UI.WebControls.TextBox DisplayNameTextBox;
        protected System.Web.UI.WebControls.Localize Localize2;
        protected System.Web.UI.WebControls.TextBox ShortDescriptionTextBox;
        protected System.Web.UI.WebControls.Localize Localize3;
        protected System.Web.UI.WebControls.PlaceHolder LongDescriptionPlaceHolder;
        protected System.Web.UI.WebControls.Panel PropertyPanel;
        public string CultureCode { get; set; }

        /// <summary>
        /// CultureCode must be set before the first read. After that the cached description is
        /// returned even if CultureCode changes.
        /// </summary>
        public ProductDescription ProductDescription
        {
            get
            {
                if (_productDescription == null)
                {
                    _productDescription = View.Product.GetDescription(CultureCode);
                }

                return _productDescription;
            }
        }
        
        protected void Page_Load(object sender, EventArgs e)
        {
            ControlFactory.Page = Page;
            // The editor is added on every load under the name "Long Description", which
            // View_Saving uses with FindControl to read the value back.
            LongDescriptionPlaceHolder.Controls.Add(ControlFactory.GetControl(new RichTextDataTypeDefinition(), "Long Description", ProductDescription.LongDescription));

            View.Saving += View_Saving;
            View.Saved += View_Saved;

            // Filling only on the first request keeps posted text from being overwritten on
            // postback.
            if (!Page.IsPostBack)
            {
                DisplayNameTextBox.Text = TextSanitizer.SanitizeOutput(ProductDescription.DisplayName);
                ShortDescriptionTextBox.Text = TextSanitizer.SanitizeOutput(ProductDescription.ShortDescription);
            }
        }

        protected virtual string OutputSanitize(string text)
        {
            return TextSanitizer.SanitizeOutput(text);
        }
        
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            AddPropertiesToPanel();
        }

        /// <summary>
        /// The fixed ID "PropertyList" lets View_Saving find the list. The panel is hidden when no
        /// property qualifies.
        /// </summary>
        protected virtual void AddPropertiesToPanel()
        {
            var propertyList = new global::ZenvaLix.Web.UI.Controls.PropertyList();

            propertyList.Properties = GetEditorFields(View.Product.IsVariant).ToList();
            propertyList.ID = "PropertyList";

            PropertyPanel.Controls.Clear();
            PropertyPanel.Controls.Add(propertyList);

            PropertyPanel.Visible = propertyList.Properties.Any();
        }

        /// <summary>
        /// Only valid saves copy input into the description. Linking it to e.Entity ties the
        /// description to the product being saved.
        /// </summary>
        private void View_Saving(object sender, EntityCommandEventArgs<Product> e)
        {
            if (View.IsValid)
            {
                ProductDescription.DisplayName = TextSanitizer.SanitizeInput(DisplayNameTextBox.Text);
                ProductDescription.ShortDescription = TextSanitizer.SanitizeInput(ShortDescriptionTextBox.Text);
                ProductDescription.LongDescription = ControlFactory.GetValue(FindControl("Long Description")) as string;

                ProductDescription.Product = e.Entity;

                ((FindControl("PropertyList") as global::ZenvaLix.Web.UI.Controls.PropertyList)).UpdateProperties();
            }
        }
        
        /// <summary>
        /// Rebuilding after save makes the property list reflect the saved values.
        /// </summary>
        void View_Saved(object sender, EntityCommandEventArgs<Product> e)
        {
            AddPropertiesToPanel();
        }

        public IList<ICommand> GetCommands()
        {
            return null;
        }

        /// <summary>
        /// With no parent category (id zero or less) the tab always shows. Otherwise, the user's
        /// permission for CultureCode is checked against the catalog group of the parent category's
        /// catalog.
        /// </summary>
        public bool Show
        {
            get
            {
                if (View.ParentCategoryId <= 0) { return true; }
                
                var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
                var productCatalogGroup =
                    EntitiesV2.Category.Get(View.ParentCategoryId).ProductCatalog.ProductCatalogGroup;
                return securityService.HasLanguagePermission(CultureCode, productCatalogGroup);
            }
        }
        
        /// <summary>
        /// Keeps properties whose definition field has a variant flag equal to isVariant, is
        /// rendered in the editor and is multilingual, ordered by SortOrder. The first Cast throws
        /// if any property is not a ProductDescriptionProperty.
        /// </summary>
        protected virtual IEnumerable<IProperty> GetEditorFields(bool isVariant){
           return View.Product.GetProperties(CultureCode).Cast<ProductDescriptionProperty>()
                                 .Where(x => x.ProductDefinitionField.IsVariantProperty == isVariant && x.ProductDefinitionField.RenderInEditor && x.ProductDefinitionField.Multilingual)
                                 .OrderBy(x => x.ProductDefinitionField.SortOrder).Cast<IProperty>().ToList();
        }
    }
}
