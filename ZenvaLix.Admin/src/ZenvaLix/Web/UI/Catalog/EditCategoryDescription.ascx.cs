/*
 * Per-culture section of the category editor for the display name, the long description and the
 * multilingual fields in CultureCode. OnInit adds a PropertyList of those fields, and Page_Load
 * adds a rich text editor named Long Description on every request. On Saving, the sanitized
 * display name, the editor value and the property values are written into the category's
 * description for that culture. Show hides the section unless the user has language permission for
 * the culture in the catalog's group.
 */
namespace ZenvaLix.Web.UI.Catalog
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
	using System.Web.UI.WebControls;
	using EntitiesV2;
	using EntitiesV2.Definitions;
	using Infrastructure;
	using Presentation;
	using Presentation.Views.Catalog;
    using Presentation.Web.Controls;
    using Presentation.Web.Controls.Extensions;
	using Presentation.Web.Pages;
	using Security;
	using Security.Default;
	using Web.UI.ZenvaLix.Controls;
	using PropertyList = Web.UI.Controls.PropertyList;

    public partial class EditCategoryDescription : ViewEnabledControl<IEditCategoryView>, IMultiLingual, ISection
    {
        private IPropertyControlFactory ControlFactory = ObjectFactory.Instance.Resolve<IPropertyControlFactory>();
        private CategoryDescription _description;

        /// <summary>
        /// Looked up once per control instance, so every read in one request uses the same
        /// description.
        /// </summary>
        protected CategoryDescription Description { get { if (_description == null) { _description = View.Category.GetDescription(CultureCode); } return _description; } }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // CultureCode must already be set here, because GetProperties filters by it.
            PropertyList propertyList = new PropertyList();
            propertyList.ID = "PropertyList";
            propertyList.Properties = GetProperties();

            PropertyPanel.Controls.Add(propertyList);
            PropertyPanel.Visible = propertyList.Properties.Any();
        }

		protected void Page_Load(object sender, EventArgs e)
		{
			View.Saving += View_Saving;
            ControlFactory.Page = Page;

            // Added on every request, so the editor exists when View_Saving finds it by the name
            // Long Description.
            LongDescriptionPlaceHolder.Controls.Add(ControlFactory.GetControl(new RichTextDataTypeDefinition(), "Long Description", Description.Description));

            // Filled only on the first load, so a postback keeps the typed name.
            if (!Page.IsPostBack)
                DisplayNameTextBox.Text = TextSanitizer.SanitizeOutput(Description.DisplayName);
		}

        protected virtual string SanitizeOutput(string text)
        {
            // Virtual, so a derived control can replace the output sanitizing.
            return TextSanitizer.SanitizeOutput(text);
        }

        public ICollection<IProperty> GetProperties()
        {
            return View.Category.GetProperties(CultureCode).Where(x => x.GetDefinitionField().RenderInEditor && x.GetDefinitionField().Multilingual).ToList();
        }

		private void View_Saving(object sender, EntityCommandEventArgs<Category> e)
		{
			CategoryDescription description = View.Category.GetDescription(CultureCode);
			description.DisplayName = TextSanitizer.SanitizeInput(DisplayNameTextBox.Text);
            // A value that is not a string becomes null here.
            description.Description = ControlFactory.GetValue(FindControl("Long Description")) as string;
			(FindControl("PropertyList") as PropertyList).UpdateProperties();
		}

        public string CultureCode { get; set; }

        public IList<ICommand> GetCommands()
        {
            return null;
        }

        public bool Show
        {
            get 
            {
                ISecurityService securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
                ProductCatalogGroup productCatalogGroup = View.Category.ProductCatalog.ProductCatalogGroup;

                return securityService.HasLanguagePermission(CultureCode, productCatalogGroup);
            }
        }
    }
}
