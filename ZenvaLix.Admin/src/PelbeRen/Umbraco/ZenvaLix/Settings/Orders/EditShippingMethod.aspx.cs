/*
 * Backs the admin page that edits one shipping method, identified by the id and new-flag read from
 * the query string. It hands itself to its presenter as the view and exposes lists for the
 * presenter and child controls to fill and read. When the tab's save button is clicked on a valid
 * page, it raises Saving, Save and Saved in that order on one shared argument object. It then
 * refreshes the tree node and shows a confirmation. Child controls such as the price grid hook
 * Saving and Saved to join the save.
 */
#region

using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Presenters.Settings.Orders;
using ZenvaLix.EntitiesV2;
using System.Collections.Generic;
using ZenvaLix.Transactions.Shipping;

#endregion

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Orders
{
  using System;

  public class EditShippingMethod : UmbracoEnsuredPresentedPage<EditShippingMethodPresenter, IEditShippingMethodView>, IEditShippingMethodView, IRefreshableView<ShippingMethod>
  {
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    #region IEditShippingMethodView Members

    /// <summary>
    /// Returning this makes the page itself the IEditShippingMethodView that the base class passes
    /// to the presenter.
    /// </summary>
    protected override IEditShippingMethodView ViewToInject
    {
      get { return this; }
    }

    public override void InitializeTabView(umbraco.uicontrols.TabView tabView)
    {
      TabViewBuilder tabViewBuilder = new TabViewBuilder();
      // Hooks SaveButton_Clicked to the tab view's save button, so saving is driven from the tab,
      // not from a button on this page.
      tabViewBuilder.BuildTabView(tabView, this, true, SaveButton_Clicked);
    }

    #region ISaveableView<ShippingMethod> Members

    /// <summary>
    /// The three events share one EntityCommandEventArgs per save, so whatever Saving handlers
    /// change on ShippingMethod is what Save handlers see.
    /// </summary>
    public event EventHandler<EntityCommandEventArgs<ShippingMethod>> Saving;
    public event EventHandler<EntityCommandEventArgs<ShippingMethod>> Save;
    public event EventHandler<EntityCommandEventArgs<ShippingMethod>> Saved;

    #endregion

    /// <summary>
    /// Read from the query string on every access, so it keeps the same value across postbacks.
    /// </summary>
    public int ShippingMethodId
    {
      get { return QueryString.Common.Id; }
    }

    public bool IsNew
    {
      get { return QueryString.Common.IsNew; }
    }
    /// <summary>
    /// The page only reads this object itself; it is set from outside and must be non-null before a
    /// save, because the save path reads it.
    /// </summary>
    public ShippingMethod ShippingMethod { get; set; }
    public IList<Country> Countries { get; set; }
    public IList<IShippingMethodService> ShippingMethodServices { get; set; }
    public IList<PaymentMethod> PaymentMethods { get; set; }
    public IList<PriceGroup> PriceGroups { get; set; }
    public IList<Currency> Currencies { get; set; }

    public IList<ProductCatalogGroup> ProductCatalogGroups { get; set; }

    #endregion

    #region Save/Refresh

    private void SaveButton_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
    {
      if (!Page.IsValid) return;

      EntityCommandEventArgs<ShippingMethod> commandEventArgs = new EntityCommandEventArgs<ShippingMethod>(ShippingMethod);
      // Saving comes first so listeners can copy edited values, such as grid prices, onto
      // ShippingMethod before Save handlers act on it.
      OnSaving(commandEventArgs);
      OnSave(commandEventArgs);
      OnSaved(commandEventArgs);

      // Uses the method's name after all save handlers have run, so the tree shows any renamed
      // value.
      Refresh(ShippingMethod);

      ShowSpeechBubble("ShippingMethodSavedHeader", "ShippingMethodSavedBody", commandEventArgs.Entity.Name);
    }

    protected virtual void OnSaving(EntityCommandEventArgs<ShippingMethod> e)
    {
      if (Saving != null)
        Saving(this, e);
    }

    protected virtual void OnSave(EntityCommandEventArgs<ShippingMethod> e)
    {
      if (Save != null)
        Save(this, e);
    }

    protected virtual void OnSaved(EntityCommandEventArgs<ShippingMethod> e)
    {
      if (Saved != null)
        Saved(this, e);
    }

    public void Refresh(ShippingMethod entity)
    {
      base.RefreshTreeNode(entity.Name);
    }
    #endregion
  }
}
