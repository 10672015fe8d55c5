/*
 * Shows the campaign item's editor-visible, non-multilingual properties in a PropertyList.
 * PropertyList.UpdateProperties runs when the view raises Saving, which writes the edits back
 * before the item is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Web;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing
{
    public partial class EditCampaignItemAd : ViewEnabledControl<IEditCampaignItemView>
    {
        protected void Page_Load(object sender, EventArgs e) {
            View.Saving += View_Saving;
            // Hides the whole properties section when no property passes the filter in
            // GetProperties.
            PropertiesPlaceHolder.Visible = (GetProperties().Count != 0);
        }

        void View_Saving(object sender, EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.CampaignItem> e) {
            PropertyList.UpdateProperties();
        }

        public ICollection<IProperty> GetProperties() {
            // A property must have RenderInEditor set and Multilingual unset to be kept.
            return View.CampaignItem.GetProperties(null).Where(x => x.GetDefinitionField().RenderInEditor && !x.GetDefinitionField().Multilingual).ToList();
        }
    }
}
