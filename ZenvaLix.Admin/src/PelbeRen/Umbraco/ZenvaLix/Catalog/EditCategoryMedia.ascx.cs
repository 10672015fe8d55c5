/*
 * Edits a category's image and the properties shown in its editor, as part of a larger category
 * edit view. Page_Init subscribes to the view's Saving and Saved events, so they are wired before
 * the view raises them on a postback. On Saving, the picked image and the property list's values
 * are copied into View.Category. On Saved, the control rebinds and shows the saved entity's image.
 * The properties placeholder is shown only while GetProperties finds at least one property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Views.Catalog;
using PelbeRen.UI.Umbraco.ZenvaLix.Controls;
using PelbeRen.Umbraco.ZenvaLix.Controls;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
    public class EditCategoryMedia : ViewEnabledControl<IEditCategoryView>
    {
        #region Controls

        protected MediaDisplay mediaDisplayThumbnail;
        
        protected UmbracoTreePicker ImagePicker;
        protected PlaceHolder PropertiesPlaceHolder;
        protected PropertyList PropertyList;

        #endregion

        #region Methods
        protected void Page_Init(object sender, EventArgs e)
        {
            View.Saving += View_Saving;
            View.Saved += View_Saved;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
                UpdatePage(View.Category);

            // Runs on every request, not only the first, so the placeholder follows the category's
            // current properties after a postback.
            PropertiesPlaceHolder.Visible = GetProperties().Count > 0;
        }

        public ICollection<IProperty> GetProperties()
        {
            // Passes null to GetProperties and keeps only properties whose definition field has
            // data type id 8 and RenderInEditor set. The list is rebuilt on each call.
            return View.Category.GetProperties(null)
                .Where(x => x.GetDefinitionField().DataType.DataTypeId == 8 &&
                            x.GetDefinitionField().RenderInEditor)
                .ToList();
        }

        private void UpdatePage(Category category)
        {
            mediaDisplayThumbnail.MediaId = category.ImageMediaId;
        }

        private void View_Saving(object sender, EntityCommandEventArgs<Category> e)
        {
            // Runs on Saving, before the save itself, so the picked image id and the edited
            // property values are part of what gets saved.
            View.Category.ImageMediaId = ImagePicker.SelectedValue;

            PropertyList.UpdateProperties();
        }

        private void View_Saved(object sender, EntityCommandEventArgs<Category> e)
        {
            // UpdatePage runs after DataBind and reads e.Entity, the category that was just saved,
            // rather than View.Category.
            DataBind();
            UpdatePage(e.Entity);
        }   

        #endregion
    }
}
