/*
 * Edits the product's single-unit price for each price group in a bulk-edit grid, with one row per
 * price group. The groups come from the security service for the catalog group of the parent
 * category's catalog, sorted by name. The grid is bound only on the first request. When the view
 * raises Saving, BulkUpdate on the grid raises RowUpdating for the rows it updates. Each row's
 * handler then creates, updates or removes a ProductPrice with minimum quantity 1 in
 * View.Product.ProductPrices. Nothing is saved here.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using System.Linq;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.Web.UI.Catalog
{
    public partial class EditProductPricing : ViewEnabledControl<IEditProductView>, ISection
    {
        protected BulkEditGridView PriceGroupGridView;

        protected IList<PriceGroup> PriceGroups
        {
            get
            {
                // A parent category id of zero or less yields no groups, so Category.Get is never
                // called with it. The price list below is then also empty, and GetPrice returns
                // null for every group.
                if (View.ParentCategoryId <= 0)
                    return new List<PriceGroup>();

                ISecurityService securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

                Category category = Category.Get(View.ParentCategoryId);

                return securityService.GetPriceGroups(category.ProductCatalog.ProductCatalogGroup)
                                      .OrderBy(x => x.Name)
                                      .ToList();
            }
        }

        protected IList<ProductPrice> ProductPricesForCurrentProduct
        {
            get
            {
                if (!PriceGroups.Any())
                    return new List<ProductPrice>();

                // Only prices with minimum quantity 1 are matched, so quantity-tiered prices for
                // the same groups are never read or changed by this control.
                return ObjectFactory.Instance.Resolve<IRepository<ProductPrice>>()
                                    .Select(x => x.Product.Guid == View.Product.Guid
                                                 && PriceGroups.Contains(x.Price.PriceGroup)
                                                 && x.MinimumQuantity == 1)
                                    .ToList();
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            View.Saving += View_Saving;
            // The handler is attached in OnInit so it is in place before View_Saving calls
            // BulkUpdate later in the request.
            PriceGroupGridView.RowUpdating += PriceGroupGridView_RowUpdating;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding only on the first request keeps the posted text box values, which BulkUpdate
            // reads when the view saves.
            if (!Page.IsPostBack)
            {
                DataBind();
            }
        }

        void PriceGroupGridView_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            int priceGroupId = GetPriceGroupIdFromGrid(e.RowIndex);

            // A zero id means the hidden field gave no usable group, so the row is skipped.
            if (priceGroupId == 0)
            {
                return;
            }

            var priceGroup = PriceGroup.Get(priceGroupId);

            string input = PriceGroupGridView.GetNewValue<string>(e.RowIndex, "ProductPriceTextBox");

            decimal productPrice;

            //checks if the price was updated or created
            const int standardMinQuantity = 1;
            ProductPrice priceEntity;
            // TryParse uses the current culture. For example, "12.50" creates or updates the price
            // with amount 12.50, while an empty or non-numeric entry removes any existing price,
            // so clearing the box deletes it.
            if (decimal.TryParse(input, out productPrice))
            {
                priceEntity = GetPrice(priceGroup.PriceGroupId);
                // With no single-unit price yet for this group, a new one with minimum quantity 1
                // is added to the product's collection before its amount is set.
                if (priceEntity == null)
                {
                    priceEntity = new ProductPrice
                    {
                        Product = View.Product,
                        MinimumQuantity = standardMinQuantity,
                        Price = new Price
                        {
                            PriceGroup = priceGroup
                        }
                    };

                    View.Product.ProductPrices.Add(priceEntity);
                } 

                priceEntity.Price.Amount = productPrice;
            }
            else
            {
                // The price is looked up again here, because the branch above declares nothing the
                // removal path can reuse.
                priceEntity = GetPrice(priceGroup.PriceGroupId);
                if (priceEntity != null)
                    View.Product.ProductPrices.Remove(priceEntity);
            }
        }

        private int GetPriceGroupIdFromGrid(int rowIndex)
        {
            return PriceGroupGridView.GetNewValue<int>(rowIndex, "PriceGroupIdHiddenField");
        }

        void View_Saving(object sender, EntityCommandEventArgs<Product> e)
        {
            PriceGroupGridView.BulkUpdate();
        }

        protected ProductPrice GetPrice(int priceGroupId)
        {
            // Matches on the group id within the filtered list. When a group has no single-unit
            // price, the result is null.
            return ProductPricesForCurrentProduct.FirstOrDefault(x => x.Price.PriceGroup.PriceGroupId == priceGroupId);
        }

        public IList<ICommand> GetCommands()
        {
            return null;
        }

        public bool Show
        {
            get { return true; }
        }

        protected string GetSanitizedOutput(string name)
        {
            return TextSanitizer.SanitizeOutput(name);
        }

        /// <summary>
        /// Supplies the grid text box with the amount as text. It returns null, which leaves the
        /// box empty, when the group has no price or the price has no Price object.
        /// </summary>
        protected string GetSinglePriceForPriceGroup(int priceGroupId)
        {
            ProductPrice productPrice = GetPrice(priceGroupId);

            if (productPrice == null)
            {
                return null;
            }

            if (productPrice.Price != null)
            {
                return productPrice.Price.Amount.ToString();
            }

            return null;
        }
    }
}
