/*
 * Category editor section that shows a thumbnail picker and a property list for the category's
 * media-typed properties. Page_Init subscribes to the view's Saving event and builds the
 * PropertyList from GetProperties, hiding the panel when nothing qualifies. Page_Load resolves the
 * control factory and rebuilds the picker from the category's ImageMediaId. On save, View_Saving
 * reads the picker value into the entity, rebuilds the picker with that value and has the property
 * list write back its values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Controls.Extensions;
using ZenvaLix.Web.UI.Controls;

namespace ZenvaLix.Web.UI.Catalog
{
    public partial class EditCategoryMedia: ViewEnabledControl<IEditCategoryView>
    {
        protected Localize Localize1;
        protected PlaceHolder ThumbnailPicker;
        protected Panel PropertyPanel;

        protected void Page_Init(object sender, EventArgs e)
        {
            View.Saving += View_Saving;

            PropertyList propertyList = new PropertyList { ID = "PropertyList", Properties = GetProperties() };
            PropertyPanel.Controls.Add(propertyList);
            PropertyPanel.Visible = propertyList.Properties.Any();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // ControlFactory is assigned only here, so Update and View_Saving depend on Page_Load
            // having run first in the request.
            ControlFactory = ObjectFactory.Instance.Resolve<IPropertyControlFactory>();

            Update(View.Category.ImageMediaId);
        }

        protected IPropertyControlFactory ControlFactory { get; set; }

        private void Update(string imageMediaId)
        {
            ThumbnailPicker.Controls.Clear();
            // A null id is turned into an empty string before it reaches the factory;
            // "ThumbnailImage" is the same name View_Saving later passes to FindControl.
            ThumbnailPicker.Controls.Add(ControlFactory.GetControl(new MediaDataTypeDefinition(), "ThumbnailImage", imageMediaId ?? string.Empty));
        }


        public ICollection<IProperty> GetProperties()
        {
            // Keeps single-media properties, plus multi-select media properties that are neither
            // multilingual nor hidden from the editor.
            return View.Category.GetProperties().Where(x => x.GetDefinitionField().DataType.DefinitionName == new MediaDataTypeDefinition().Name || (x.GetDefinitionField().DataType.DefinitionName == new MediaMultiSelectDataTypeDefinition().Name && !x.GetDefinitionField().Multilingual && x.GetDefinitionField().RenderInEditor)).ToList();
        }

        private void View_Saving(object sender, EntityCommandEventArgs<Category> e)
        {
            Control thumb = FindControl("ThumbnailImage");
            // Without the picker there is no value to read, so the entity's image and the property
            // list are left untouched.
            if (thumb == null)
            {
                return;
            }

            var imageMediaId = ControlFactory.GetValue(thumb).ToString();
            e.Entity.ImageMediaId = imageMediaId;


            Update(e.Entity.ImageMediaId);
            PropertyList propertyList = FindControl("PropertyList") as PropertyList;
            propertyList.UpdateProperties();
        }
    }
}
