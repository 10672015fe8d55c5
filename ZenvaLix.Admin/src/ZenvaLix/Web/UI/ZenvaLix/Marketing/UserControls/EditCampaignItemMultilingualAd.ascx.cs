/*
 * Edits a CampaignItem's multilingual editor properties for the single culture named by
 * CultureCode. As in the non-multilingual section, OnInit fills a PropertyList inside
 * PropertyPanel and hides the panel when the list is empty. The view's Saving event calls
 * UpdateProperties so edits apply before Save. Here the properties are fetched for CultureCode and
 * ordered by their definition's SortOrder.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation;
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
    public partial class EditCampaignItemMultilingualAd : ViewEnabledControl<IEditCampaignItemView>, IMultiLingual, ISection
    {
        /// <summary>
        /// This must be set before OnInit, because GetProperties reads it there to build the list.
        /// </summary>
        public string CultureCode { get; set; }

        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);
            var propertyList = new PropertyList { ID = "PropertyList", Properties = GetProperties().ToList() };
            PropertyPanel.Controls.Add(propertyList);
            // An empty list hides the whole panel for this culture.
            PropertyPanel.Visible = propertyList.Properties.Any();
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            View.Saving += View_Saving;
        }

        private void View_Saving(object sender, EntityCommandEventArgs<CampaignItem> e)
        {
            (FindControl("PropertyList") as PropertyList).UpdateProperties();
        }

        public ICollection<IProperty> GetProperties()
        {
            // Keeps the RenderInEditor fields that are Multilingual and sorts them ascending by
            // SortOrder. For example, sort orders 20, 5 and 10 display as 5, 10, 20.
            var properties = View.CampaignItem.GetProperties(CultureCode).Where(x => x.GetDefinitionField().RenderInEditor && x.GetDefinitionField().Multilingual).OrderBy(x => x.GetDefinitionField().SortOrder);
            return properties.ToList();
        }

        /// <summary>
        /// Re-runs the culture-specific query on every read.
        /// </summary>
        public bool Show { get { return GetProperties().Any(); } }
        public IList<ICommand> GetCommands()
        {
            return null;
        }
    }
}
