/*
 * Edits a product's price in each price group through a bulk-edit grid that has one row per
 * non-deleted price group. After the view saves the product, View_Saved calls BulkUpdate on the
 * grid and then rebinds it. The RowUpdating handler turns one row's input into a price: a parsed
 * number creates or updates the product's PriceGroupPrice for that group, and anything unparsable
 * deletes the existing price. IsEnabled and GetPriceForPriceGroup let the grid markup show whether
 * a price exists and what it is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Views.Catalog;
using umbraco.uicontrols;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
    public class EditProductPricing : ViewEnabledControl<IEditProductView>, IHasTabPage
    {
        protected BulkEditGridView PriceGroupGridView;

        private IList<PriceGroup> _priceGroups;
        protected IList<PriceGroup> PriceGroups
        {
            // Loaded once per control instance, filtered to price groups that are not marked
            // Deleted, and reused on later reads.
            get { return _priceGroups ?? (_priceGroups = PriceGroup.Find(group => !group.Deleted).ToList()); }
        }
       
        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saved += View_Saved;
            PriceGroupGridView.RowUpdating += PriceGroupGridView_RowUpdating;
        }

        private void PriceGroupGridView_RowUpdating(object sender, System.Web.UI.WebControls.GridViewUpdateEventArgs e)
        {
            var priceGroupId = GetPriceGroupIdFromGrid(e.RowIndex);

            // A row without a price group id (0) is skipped, so it neither creates nor deletes a
            // price.
            if (priceGroupId == 0)
                return;

            var priceGroup = PriceGroup.SingleOrDefault(x => x.PriceGroupId == priceGroupId);
            string productPriceString = PriceGroupGridView.GetNewValue<string>(e.RowIndex, "ProductPriceTextBox");

            decimal productPrice;
            // For example, "12.50" parses, so the existing price for this product and group is
            // updated, or a new one is created and linked to View.Product and the group. An empty
            // box or "abc" fails to parse and falls through to the delete branch. The parse
            // follows the current culture's number format.
            if (decimal.TryParse(productPriceString, out productPrice))
            {
                PriceGroupPrice price = this.GetPrice(priceGroupId) ??
                                        new PriceGroupPrice
                                            {
                                                Product = View.Product,
                                                PriceGroup = priceGroup
                                            };

                price.Price = productPrice;
                price.Save();
            }
            else
            {
                // Clearing the box removes the price, and IsEnabled then returns false for that
                // group. If no price existed, nothing happens.
                PriceGroupPrice price = GetPrice(priceGroupId);
                if (price != null)
                    PriceGroupPrice.Delete(pg => pg.PriceGroupPriceId == price.PriceGroupPriceId);
            }
        }

        private int GetPriceGroupIdFromGrid(int rowIndex)
        {
            return PriceGroupGridView.GetNewValue<int>(rowIndex, "PriceGroupIdHiddenField");
        }

        private void View_Saved(object sender, EntityCommandEventArgs<Product> e)
        {
            PriceGroupGridView.BulkUpdate();
            DataBind();
        }

        protected bool IsEnabled(int priceGroupId)
        {
            // True exactly when GetPrice finds a row for this product and price group.
            return GetPriceForPriceGroup(priceGroupId).HasValue;
        }

        protected decimal? GetPriceForPriceGroup(int priceGroupId)
        {
            PriceGroupPrice price = this.GetPrice(priceGroupId);
            return price == null ? (decimal?)null : price.Price;
        }

        protected PriceGroupPrice GetPrice(int priceGroupId)
        {
            // Matches on both View.Product.ProductId and the group id, so each product has at most
            // one price per group. SingleOrDefault returns null when none exists.
            return PriceGroupPrice.SingleOrDefault(p => p.ProductId == this.View.Product.ProductId && p.PriceGroupId == priceGroupId);
        }

        #region IHasTabPage Members

        public void InitializeTabPage(TabPage tabPage)
        {

        }

        public bool ShowTab
        {
            get { return true; }
        }
        #endregion
    }
}
