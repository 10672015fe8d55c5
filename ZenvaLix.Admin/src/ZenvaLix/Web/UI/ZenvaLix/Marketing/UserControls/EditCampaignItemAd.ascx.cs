/*
 * Edits a CampaignItem's properties whose definition field is marked RenderInEditor and not
 * Multilingual. OnInit places them in a PropertyList inside PropertyPanel and hides the panel when
 * there are none. When the host view raises Saving, the list's UpdateProperties is called, so
 * edits are applied before Save.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Web.UI.Controls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.UserControls
{
    public partial class EditCampaignItemAd : ViewEnabledControl<IEditCampaignItemView>, ISection
    {
        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);
            // The fixed ID lets View_Saving find this list again through FindControl.
            var propertyList = new PropertyList { ID = "PropertyList", Properties = GetProperties().ToList() };
            PropertyPanel.Controls.Add(propertyList);
            PropertyPanel.Visible = propertyList.Properties.Any();
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Subscribes to the page's Saving event, which the page raises before Save.
            View.Saving += View_Saving;
        }

        private void View_Saving(object sender, EntityCommandEventArgs<CampaignItem> e)
        {
            (FindControl("PropertyList") as PropertyList).UpdateProperties();
        }

        public ICollection<IProperty> GetProperties()
        {
            // Passes no culture code and keeps only fields that render in the editor and are not
            // multilingual.
            return View.CampaignItem.GetProperties(null).Where(x => x.GetDefinitionField().RenderInEditor && !x.GetDefinitionField().Multilingual).ToList();
        }

        /// <summary>
        /// Re-runs the property query on each read instead of reusing the list built in OnInit.
        /// </summary>
        public bool Show { get { return GetProperties().Any(); } }
        public IList<ICommand> GetCommands()
        {
            return null;
        }
    }
}
