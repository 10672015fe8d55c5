/*
 * Edits a product's thumbnail and primary image and its non-multilingual media properties. OnInit
 * builds a property list of those properties. Page_Load subscribes to the view's save events,
 * resolves the control factory and rebuilds both media pickers from the product's stored media
 * ids. On Saving, when the view is valid, the picker values are written to the entity, the
 * property list writes its values, and the pickers are rebuilt with the new ids. Saved rebuilds
 * the property list.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Controls.Extensions;
using ZenvaLix.Web.UI.Controls;
using System.Collections.Generic;

namespace ZenvaLix.Web.UI.Catalog
{


    public class EditProductMedia : ViewEnabledControl<IEditProductView>
    {
        protected System.Web.UI.WebControls.PlaceHolder ThumbnailPicker;
        protected System.Web.UI.WebControls.PlaceHolder PrimaryImagePicker;
        protected System.Web.UI.WebControls.Panel PropertyPanel;

        /// <summary>
        /// This is assigned in Page_Load, so Update and View_Saving depend on Page_Load having run
        /// first.
        /// </summary>
        public IPropertyControlFactory ControlFactory { get; set; }
        
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            LoadPropertiesPanel();
        }

        private void LoadPropertiesPanel()
        {
            var propertyList = new global::ZenvaLix.Web.UI.Controls.PropertyList();

            propertyList.Properties = GetEditorFields().ToList();
            propertyList.ID = "PropertyList";

            PropertyPanel.Controls.Clear();
            PropertyPanel.Controls.Add(propertyList);

            PropertyPanel.Visible = propertyList.Properties.Any();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;
            View.Saved += View_Saved;

            ControlFactory = ObjectFactory.Instance.Resolve<IPropertyControlFactory>();
            Update(View.Product.ThumbnailImageMediaId, View.Product.PrimaryImageMediaId);
        }

        void View_Saved(object sender, EntityCommandEventArgs<Product> e)
        {
            LoadPropertiesPanel();
        }

        /// <summary>
        /// Null ids become empty strings for the pickers. The names "ThumbnailImage" and
        /// "PrimaryImage" are what View_Saving passes to FindControl.
        /// </summary>
        private void Update(string thumbnailImageMediaId, string primaryImageMediaId)
        {
            ThumbnailPicker.Controls.Clear();
            ThumbnailPicker.Controls.Add(ControlFactory.GetControl(new MediaDataTypeDefinition(), "ThumbnailImage", thumbnailImageMediaId ?? string.Empty));
            PrimaryImagePicker.Controls.Clear();
            PrimaryImagePicker.Controls.Add(ControlFactory.GetControl(new MediaDataTypeDefinition(), "PrimaryImage", primaryImageMediaId ?? string.Empty));
        }

        private void View_Saving(object sender, EntityCommandEventArgs<Product> e)
        {
            if (View.IsValid)
            {
                var primaryImageId = ControlFactory.GetValue(PrimaryImagePicker.FindControl("PrimaryImage")).ToString();
                e.Entity.PrimaryImageMediaId = primaryImageId;

                var thumbnailImageinfo = ControlFactory.GetValue(ThumbnailPicker.FindControl("ThumbnailImage")).ToString();
                e.Entity.ThumbnailImageMediaId = thumbnailImageinfo;
                (FindControl("PropertyList") as global::ZenvaLix.Web.UI.Controls.PropertyList).UpdateProperties();
                // Rebuilding the pickers shows the ids that were just written to the entity.
                Update(e.Entity.ThumbnailImageMediaId, e.Entity.PrimaryImageMediaId);
            }
        }

        /// <summary>
        /// A property is kept when its definition field is one of the product definition's media
        /// fields and is not multilingual.
        /// </summary>
        protected IEnumerable<IProperty> GetEditorFields()
        {
            var mediaFields = View.Product.ProductDefinition.GetMediaFields().ToList();

            return View.Product
                .GetProperties().Where(x => mediaFields.Contains(x.GetDefinitionField()) && !x.GetDefinitionField().Multilingual)
                .ToList();
        }

        /// <summary>
        /// This repeats the full property query on each call.
        /// </summary>
        protected bool HasMediaFields()
        {
            return GetEditorFields().Any();
        }
    }
}
