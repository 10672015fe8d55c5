/*
 * Edits one language's description of a product catalog, meaning its display name and the
 * multilingual properties of its definition for CultureCode. The description is fetched lazily and
 * then cached for this control instance. A property list with ID "PropertyList" is built during
 * Init and rebuilt after each save. On Saving, the display name is written with the catalog name
 * as a fallback, and properties are updated only when the view is valid. Show reports whether the
 * current user has language permission for this culture in the catalog's group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Presentation;
using ZenvaLix.Web.UI.Catalog;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Content;

namespace ZenvaLix.Web.UI.Catalog
{
    public class EditProductCatalogDescription : ViewEnabledControl<IEditProductCatalogView>, IMultiLingual, ISection
    {
        #region Properties
        ProductCatalogDescription _description;
        protected Localize Localize1;
        protected TextBox DisplayNameTextBox;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected Panel PropertyPanel;

        protected ProductCatalogDescription Description
        {
            get
            {
                // Fetched on first access and reused after that, so CultureCode must already be
                // set by then.
                _description = _description ?? View.Catalog.GetDescription(CultureCode);
                return _description;
            }
        }

        /// <summary>
        /// Selects both the description and the multilingual properties; it must be assigned before
        /// Description, Show or the property lookups run.
        /// </summary>
        public string CultureCode { get; set; }

        public IList<ICommand> GetCommands()
        {
        	return null;
        }

        public bool Show
        {
            get
            {
                return ObjectFactory.Instance.Resolve<ISecurityService>().HasLanguagePermission(CultureCode, View.Catalog.ProductCatalogGroup);
            }
        }

        #endregion

        #region Event Handlers

        protected void Page_Init(Object sender, EventArgs e)
        {
            AddPropertiesToPanel();
        }

        protected void Page_Load(Object sender, EventArgs e)
        {
            View.Saving += View_Saving;
            View.Saved += View_Saved;

            if (!Page.IsPostBack)
            {
                // Filled only on first load, so the text a user posts back is not replaced.
                DisplayNameTextBox.Text = TextSanitizer.SanitizeOutput(Description.DisplayName);
            }
        }

        protected virtual string OutputSanitize(string text)
        {
            return this.TextSanitizer.SanitizeOutput(text);
        }
        #endregion

        #region Private Methods

        protected virtual void AddPropertiesToPanel()
        {
            var propertyList = new global::ZenvaLix.Web.UI.Controls.PropertyList();
            propertyList.Properties = GetEditorFieldsForMultiLingual().ToList();
            propertyList.ID = "PropertyList";
            PropertyPanel.Controls.Clear();
            PropertyPanel.Controls.Add(propertyList);
            // Hidden when there are no properties, for example when the catalog has no definition.
            PropertyPanel.Visible = propertyList.Properties.Any();
        }

        private IList<IProperty> GetEditorFieldsForMultiLingual()
        {
            if (View.Catalog.Definition == null)
            {
                return new List<IProperty>();
            }

            return View.Catalog.GetProperties(CultureCode).ToList();
        }

        #endregion
        
        #region View Eventhandlers

        void View_Saving(object sender, EntityCommandEventArgs<ProductCatalog> e)
        {
            // Fetched directly here instead of through the cached Description property.
            var description = View.Catalog.GetDescription(CultureCode);

			var displayName = TextSanitizer.SanitizeInput(DisplayNameTextBox.Text);
			// When the sanitized text is null, empty or whitespace, for example "   ", the
			// catalog's Name becomes the display name.
			description.DisplayName = string.IsNullOrWhiteSpace(displayName) ? View.Catalog.Name : displayName;

		    // The display name is written even when validation fails, but the properties are
		    // updated only when it passes.
		    if (View.IsValid)
		    {
                var propertyList = FindControl("PropertyList") as global::ZenvaLix.Web.UI.Controls.PropertyList;
                propertyList.UpdateProperties();
		    }
        }

        private void View_Saved(object sender, EntityCommandEventArgs<ProductCatalog> e)
        {
            // Rebuilt after saving so the panel reflects the saved catalog's current definition.
            AddPropertiesToPanel();
        }

        #endregion
    }
    
}
