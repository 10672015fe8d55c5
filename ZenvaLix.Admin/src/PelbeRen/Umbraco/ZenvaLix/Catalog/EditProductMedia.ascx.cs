/*
 * The media part of a product editor. It shows the product's thumbnail and primary image and takes
 * part in the shared view's save. While Saving, it copies the two picker selections onto the
 * product. After Saved, it writes each media property editor's value against the product and
 * refreshes the displays.
 */
namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.Presentation.Views.Catalog;
    using global::PelbeRen.UI.Umbraco.ZenvaLix.Controls;
    using System.Linq;
    using System.Collections.Generic;
    using global::ZenvaLix.Presentation.Web;
    using global::ZenvaLix.Umbraco.Controls;

    public class EditProductMedia : ViewEnabledControl<IEditProductView>
    {
        protected MediaDisplay mediaDisplayThumbnail;
        protected global::PelbeRen.Umbraco.ZenvaLix.Controls.UmbracoTreePicker ThumbnailImagePicker;
        protected MediaDisplay mediaDisplayPrimary;
        protected global::PelbeRen.Umbraco.ZenvaLix.Controls.UmbracoTreePicker PrimaryImagePicker;
        protected System.Web.UI.WebControls.Repeater MediaPropertyRepeater;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The handlers are attached on every load, postbacks included, so they are in place
            // when the view raises its save events later in the request.
            View.Saving += View_Saving;
            View.Saved += View_Saved;

            // The media displays are filled only on the first load. After a save, View_Saved
            // refreshes them.
            if (!IsPostBack)
                UpdatePage();
        }

        private void UpdatePage()
        {
            mediaDisplayThumbnail.MediaId = View.Product.ThumbnailImageMediaId;
            mediaDisplayPrimary.MediaId = View.Product.PrimaryImageMediaId;
        }

        void View_Saving(object sender, EntityCommandEventArgs<Product> e)
        {
            // Both save handlers do nothing when the view is invalid.
            if (View.IsValid)
            {
                // The selected media ids are set on the entity passed with the Saving event.
                e.Entity.ThumbnailImageMediaId = ThumbnailImagePicker.SelectedValue;
                e.Entity.PrimaryImageMediaId = PrimaryImagePicker.SelectedValue;
            }
        }

        void View_Saved(object sender, EntityCommandEventArgs<Product> e)
        {
            if (View.IsValid)
            {
                PropertyRepeaterAdapter accessor = new PropertyRepeaterAdapter();

                // PropertyRepeaterAdapter pulls the ProductPropertyEditor controls out of the
                // repeater's items.
                ProductPropertyEditor[] propertyEditors = accessor.ExtractControls<ProductPropertyEditor>(MediaPropertyRepeater);
                foreach (ProductPropertyEditor ppe in propertyEditors)
                {
                    ProductProperty property = ppe.GetValue();
                    // Each property is tied to the product from the Saved event before it is
                    // saved.
                    property.Product = e.Entity;
                    property.Save();
                }

                // Shows the media ids that were just saved.
                UpdatePage();
            }
        }

        protected IEnumerable<ProductDefinitionField> GetEditorFields()
        {
            // Only media fields marked RenderInEditor are returned. A definition with no such
            // fields gives an empty sequence.
            return View.ProductDefinition.GetMediaFields().Where(x => x.RenderInEditor);
        }

        protected bool HasMediaFields() 
        {
            // True when at least one editable media field exists. Count() walks the whole sequence
            // to decide.
            return GetEditorFields().Count() > 0;
        }
    }
}
