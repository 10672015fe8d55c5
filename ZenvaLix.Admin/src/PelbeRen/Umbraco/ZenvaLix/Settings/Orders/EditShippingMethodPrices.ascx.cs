/*
 * Edits the per-currency prices of the shipping method held by the parent view as a bulk-edit
 * grid. On init it builds a row list of the method's existing prices plus an empty placeholder for
 * each currency that has none. On the view's Saving event it clears that list and bulk-updates the
 * grid. Each row update then adds, changes or removes a price on View.ShippingMethod. On Saved it
 * rebuilds the list and rebinds so the grid shows the stored state.
 */
#region

using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web.Controls;

#endregion

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Orders
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using global::ZenvaLix.Presentation.Web;

  public class EditShippingMethodPrices : ViewEnabledControl<IEditShippingMethodView>
  {
    protected BulkEditGridView ShippingMethodPricesGridView;

    protected IList<ShippingMethodPrice> ShippingMethodPrices { get; set; }

    protected void Page_Init(object sender, EventArgs e)
    {
      // Runs at Init so the rows exist before the grid binds; View.ShippingMethod and
      // View.Currencies must already be set by then.
      GetPrices();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
      View.Saving += View_Saving;
      View.Saved += View_Saved;

      // Subscribed on every request, including postbacks, so BulkUpdate in View_Saving reaches
      // this handler.
      ShippingMethodPricesGridView.RowUpdating += ShippingMethodPricesGridView_RowUpdating;
    }

    protected void View_Saving(object sender, global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<ShippingMethod> e)
    {
      // Only the local row list is cleared; the prices on ShippingMethod are changed row by row by
      // the RowUpdating handler.
      ShippingMethodPrices.Clear();

      ShippingMethodPricesGridView.BulkUpdate();
    }

    protected void View_Saved(object sender, global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<ShippingMethod> e)
    {
      GetPrices();

      ShippingMethodPricesGridView.DataBind();
    }

    protected void PriceGroupDropDown_DataBound(object sender, EventArgs e)
    {
      SafeDropDownList dropDownList = sender as SafeDropDownList;

      if (dropDownList != null)
      {
        dropDownList.SetPreBoundValue();
      }
    }

    protected void ShippingMethodPricesGridView_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
      bool enabled = ShippingMethodPricesGridView.GetNewValue<bool>(e.RowIndex, "EnabledCheckBox");
      // An id of 0 marks a placeholder row built by GetPrices, not yet stored as a price.
      int shippingMethodPriceId = Int32.Parse(ShippingMethodPricesGridView.GetNewValue<string>(e.RowIndex, "ShippingMethodPriceId"));

      if (enabled)
      {
        int currencyId = Int32.Parse(ShippingMethodPricesGridView.GetNewValue<string>(e.RowIndex, "CurrencyId"));
        int priceGroupId = ShippingMethodPricesGridView.GetNewValue<int>(e.RowIndex, "PriceGroupDropDown");
        decimal price = Decimal.Parse(ShippingMethodPricesGridView.GetNewValue<string>(e.RowIndex, "PriceTextBox"));

        // A row that is ticked but has no currency or price group chosen is skipped, so nothing is
        // added for it.
        if (currencyId <= 0 || priceGroupId <= 0)
          return;

        ShippingMethodPrice smp;

        if (shippingMethodPriceId == 0)
        {
          smp = new ShippingMethodPrice();
        }
        else
        {
          smp = ShippingMethodPrice.Get(shippingMethodPriceId);
        }

        smp.Currency = Currency.Get(currencyId);
        smp.PriceGroup = PriceGroup.Get(priceGroupId);
        smp.Price = price;

        // Used for both new and existing prices; an existing price is loaded by id and then
        // updated in place.
        View.ShippingMethod.AddShippingMethodPrice(smp);
      }
      else
      {
        // An unticked placeholder row has id 0 and is ignored; an unticked stored price is removed
        // from the method.
        if (shippingMethodPriceId != 0)
        {
          View.ShippingMethod.RemoveShippingMethodPrice(ShippingMethodPrice.Get(shippingMethodPriceId));
        }
      }

    }

    private void GetPrices()
    {
      ShippingMethodPrices = View.ShippingMethod.ShippingMethodPrices.ToList();

      foreach (Currency currency in View.Currencies)
      {
        // Copies the loop variable so the lambda matches against this iteration's currency.
        var localCurrency = currency;
        // SingleOrDefault throws if two existing prices share a currency. Example: currencies EUR,
        // USD, GBP with only a USD price gives the USD price followed by new rows for EUR and GBP.
        ShippingMethodPrice shippingMethodPrice = ShippingMethodPrices.SingleOrDefault(p => p.Currency == localCurrency);
        if (shippingMethodPrice == null)
        {
          ShippingMethodPrices.Add(new ShippingMethodPrice{
              Currency = currency, PriceGroup = new PriceGroup(), ShippingMethod = View.ShippingMethod
                                                                  });
        }

      }
    }

    protected IList<PriceGroup> GetSupportedPriceGroups(Currency currency)
    {
      // Loads every price group and filters in memory, keeping only those whose Currency equals
      // the row's currency.
      return PriceGroup.All().Where(x => x.Currency == currency).ToList();
    }
  }
}
