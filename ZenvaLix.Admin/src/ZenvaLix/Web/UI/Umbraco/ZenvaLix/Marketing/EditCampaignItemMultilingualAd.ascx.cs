/*
 * Shows the multilingual, editor-visible properties of the view's campaign item for one culture
 * and writes edits back when the view saves. Page_Load subscribes to the view's Saving event and
 * hides the placeholder when no property qualifies. The save handler has PropertyList update its
 * properties. CultureCode should be set before GetProperties runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Marketing;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Marketing
{
    public partial class EditCampaignItemMultilingualAd : ViewEnabledControl<IEditCampaignItemView>, IMultiLingual
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The subscription is made on every load, so View_Saving fires during the view's save
            // on this request.
            View.Saving += View_Saving;
            PropertiesPlaceHolder.Visible = (GetProperties().Count != 0);
        }

        private void View_Saving(object sender, EntityCommandEventArgs<CampaignItem> e)
        {
            PropertyList.UpdateProperties();
        }

        public ICollection<IProperty> GetProperties()
        {
            // Keeps a property only when its definition field has both RenderInEditor and
            // Multilingual set to true.
            return View.CampaignItem.GetProperties(CultureCode).Where(x => x.GetDefinitionField().RenderInEditor == true && x.GetDefinitionField().Multilingual == true).ToList();
        }

        public string CultureCode { get; set; }
    }
}
