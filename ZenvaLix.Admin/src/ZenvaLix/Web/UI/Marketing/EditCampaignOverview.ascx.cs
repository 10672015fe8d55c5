/*
 * Provides the overview section of the campaign editor, covering start and end dates, the enabled
 * flag and the product catalog group. On the first request it fills the group dropdown from the
 * groups the security service allows. When the view raises Saving, it copies the form values onto
 * the campaign and adds a script that refreshes the affected catalog-group nodes in the tree. A
 * server validator blocks enabling a campaign the license does not allow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Security.Marketing;

namespace ZenvaLix.Web.UI.Marketing
{
    public partial class EditCampaignOverview : ViewEnabledControl<IEditCampaignView>
    {
        /// <summary>
        /// The Saving handler is attached on every request because event subscriptions are not kept
        /// between postbacks.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;

            if (!Page.IsPostBack)
            {
                DataBind();

                var securityService = ObjectFactory.Instance.Resolve<global::ZenvaLix.Security.ISecurityService>();

                ProductCatalogGroupsDropDownList.DataSource = securityService.GetProductCatalogGroups();
                ProductCatalogGroupsDropDownList.DataBind();
                if (securityService.CanAccessAllProductCatalogGroups())
                {
                    // The "-" entry with value -1 means no specific group. It is offered only to
                    // users who can access all groups, and GetSelectedProductCatalogGroups turns
                    // it into null.
                    ProductCatalogGroupsDropDownList.Items.Insert(0, new ListItem("-", "-1"));
                }

                if (View.Campaign.ProductCatalogGroups.Count > 0)
                {
                    ProductCatalogGroupsDropDownList.SelectedValue = View.Campaign.ProductCatalogGroups.First().Id.ToString();
                    
                }
            }
        }

        /// <summary>
        /// Missing dates get defaults: the start becomes now, and the end becomes one calendar
        /// month after the start.
        /// </summary>
        private void View_Saving(object sender, EntityCommandEventArgs<Campaign> e)
        {
            e.Entity.StartsOn = StartsOnDatePicker.DateTime.HasValue ? StartsOnDatePicker.DateTime.Value : DateTime.Now;
            e.Entity.EndsOn = EndsOnDatePicker.DateTime.HasValue ? EndsOnDatePicker.DateTime.Value : e.Entity.StartsOn.AddMonths(1);
            e.Entity.Enabled = EnabledCheckBox.Checked;
            var selectedProductCatalogGroups = GetSelectedProductCatalogGroups();
            // This is called before the groups are replaced, so the script sees the campaign's
            // previous groups as well as the new selection. The tree is then refreshed for both
            // sets.
            RenderTreeReloadScript(e, selectedProductCatalogGroups);
            if (selectedProductCatalogGroups != null)
            {
                e.Entity.ProductCatalogGroups = selectedProductCatalogGroups;
            }
            else
            {
                e.Entity.ProductCatalogGroups.Clear();
            }
        }

        /// <summary>
        /// The list of nodes to refresh is built in two halves. The first half is the entity's
        /// current groups, or every accessible group if it has none. The second half is the
        /// selected groups, or every accessible group when the selection is null. Entries can
        /// repeat. The list is serialized to JSON as objects with id and nodeType fields.
        /// </summary>
        private void RenderTreeReloadScript(EntityCommandEventArgs<Campaign> e,
            IList<ProductCatalogGroup> selectedProductCatalogGroups)
        {
            IList<ProductCatalogGroup> groups = ObjectFactory.Instance.Resolve<global::ZenvaLix.Security.ISecurityService>().GetProductCatalogGroups();
            IList<IDictionary<string, string>> stores = new List<IDictionary<string, string>>();
            if (e.Entity.ProductCatalogGroups != null && e.Entity.ProductCatalogGroups.Any())
            {
                foreach (var productCatalogGroup in e.Entity.ProductCatalogGroups)
                {
                    stores.Add(GetStoreForSerialization(productCatalogGroup));
                }
            }
            else
            {
                foreach (var productCatalogGroup in groups)
                {
                    stores.Add(GetStoreForSerialization(productCatalogGroup));
                }
            }

            if (selectedProductCatalogGroups != null)
            {
                foreach (var productCatalogGroup in selectedProductCatalogGroups)
                {
                    stores.Add(GetStoreForSerialization(productCatalogGroup));
                }
            }
            else
            {
                foreach (var productCatalogGroup in groups)
                {
                    stores.Add(GetStoreForSerialization(productCatalogGroup));
                }
            }

            IJavaScriptFactory javaScriptFactory = ObjectFactory.Instance.Resolve<IJavaScriptFactory>();
            Page.RegisterClientScriptBlock("refresh", javaScriptFactory.CreateJavascript(
                javaScriptFactory.RefreshChildrenFor(new JavaScriptSerializer().Serialize(stores)) 
                ));
        }

        private IDictionary<string, string> GetStoreForSerialization(global::ZenvaLix.EntitiesV2.ProductCatalogGroup productCatalogGroup)
        {
            return new Dictionary<string, string>
                       {
                           { "id", productCatalogGroup.ProductCatalogGroupId.ToString() },
                           {"nodeType", "marketingProductCatalogGroup"}
                       };
        }

        /// <summary>
        /// Returns null for the "-" entry. Otherwise it returns the accessible groups whose id
        /// matches the selection, which is an empty list if none match.
        /// </summary>
        private IList<ProductCatalogGroup> GetSelectedProductCatalogGroups()
        {
            var securityService = ObjectFactory.Instance.Resolve<global::ZenvaLix.Security.ISecurityService>();
            if (ProductCatalogGroupsDropDownList.SelectedValue == "-1") return null;
            
            var selectedProductCatalogGroupId = Convert.ToInt32(ProductCatalogGroupsDropDownList.SelectedValue);
            return securityService.GetProductCatalogGroups().Where(x => x.ProductCatalogGroupId == selectedProductCatalogGroupId).ToList();
        }

        /// <summary>
        /// In a .NET custom format string, "/" is replaced by the current culture's date separator,
        /// so the output can vary by culture.
        /// </summary>
        public string FormatDate(DateTime dateTime)
        {
            return string.Format("{0:yyyy/MM/dd}", dateTime);
        }

        /// <summary>
        /// The validator passes when the campaign is left disabled. An enabled campaign passes only
        /// if the license allows creating campaigns.
        /// </summary>
        protected void LicenseValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = (!EnabledCheckBox.Checked || LicenseRestrictions.AllowCreate(typeof (Campaign))); //if enabled check license
        }
    }
}
