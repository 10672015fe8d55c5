/*
 * Edits one culture's part of a category: display name, description and the multilingual
 * properties. Each instance works on the culture in CultureCode. On load it subscribes to the
 * enclosing view's Saving event. It hides the property area when there are no properties to edit.
 * When the view saves, the handler writes the text boxes into that culture's description, saves
 * it, then has PropertyList update its properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Views.ViewModels;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using PelbeRen.UI.Umbraco.ZenvaLix.Controls;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.EntitiesV2;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
    public partial class EditCategoryDescription : ViewEnabledControl<IEditCategoryView>, IMultiLingual
    {
        protected global::System.Web.UI.WebControls.TextBox DisplayNameTextBox;
        protected global::System.Web.UI.WebControls.TextBox DescriptionTextBox;
        protected global::System.Web.UI.WebControls.PlaceHolder PropertiesPlaceHolder;
        protected PropertyList PropertyList;

        /// <summary>
        /// Loaded lazily for CultureCode on first read. CultureCode must be set before that, and
        /// the cache is not reset if CultureCode changes later.
        /// </summary>
        CategoryDescription _description = null;
        protected CategoryDescription Description
        {
            get
            {
                if (_description == null)
                {
                    _description = View.Category.GetDescription(CultureCode);
                }

                return _description;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Subscribed on every load, so this control's values are written whenever the view
            // raises Saving.
            View.Saving += View_Saving;

            PropertiesPlaceHolder.Visible = GetProperties().Count != 0;
        }

        public ICollection<IProperty> GetProperties()
        {
            // Keeps only properties whose definition field is both rendered in the editor and
            // multilingual.
            return View.Category.GetProperties(CultureCode).Where(x => x.GetDefinitionField().RenderInEditor && x.GetDefinitionField().Multilingual).ToList();
        }

        void View_Saving(object sender, EntityCommandEventArgs<Category> e)
        {
            // Reads the description again here rather than using the cached Description property.
            CategoryDescription description = View.Category.GetDescription(CultureCode);
            description.DisplayName = DisplayNameTextBox.Text;
            description.Description = DescriptionTextBox.Text;
            description.Save();

            // Called after the description is saved, so text fields and properties are stored in
            // that order.
            PropertyList.UpdateProperties();
        }

        private string _cultureCode;
        public string CultureCode
        {
            get { return _cultureCode; }
            set { _cultureCode = value; }
        }
    }
}
