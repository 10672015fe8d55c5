/*
 * Edit page for a product catalog group that acts as the view for
 * EditProductCatalogGroupPresenter. The base page is handed this page through ViewToInject, and
 * data passes through the view properties and the save events. Clicking save raises Saving and
 * then Save with the current ProductCatalogGroup, then shows a confirmation naming it. Refresh
 * renames the group's tree node.
 */
using System;
using System.Web.UI;
using System.Collections.Generic;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Presentation.Presenters.Catalog;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views;
using umbraco.uicontrols;
using ZenvaLix.EntitiesV2;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
  public class EditProductCatalogGroup : UmbracoEnsuredPresentedPage<EditProductCatalogGroupPresenter, IEditProductCatalogGroupView>, IEditProductCatalogGroupView
  {
    #region Events
    public event EventHandler<EntityCommandEventArgs<ProductCatalogGroup>> Saving;
    public event EventHandler<EntityCommandEventArgs<ProductCatalogGroup>> Save;
    public event EventHandler<EntityCommandEventArgs<ProductCatalogGroup>> Saved;
    #endregion

    #region Properties
    public ProductCatalogGroup ProductCatalogGroup { get; set; }
    public IList<Currency> Currencies { get; set; }
    public IList<EmailProfile> EmailProfiles { get; set; }
    public IList<ProductReview> ProductReviewsRequiringAttention { get; set; }
    #endregion

    /// <summary>
    /// Gets the product catalog group id from querystring.
    /// </summary>
    public int ProductCatalogGroupId { get { return Common.Id; } }
    public bool IsNew { get { return Common.IsNew; } }
    protected override IEditProductCatalogGroupView ViewToInject { get { return this; } }

    public override void InitializeTabView(TabView tabView)
    {
      var tabViewBuilder = new TabViewBuilder();
      tabViewBuilder.BuildTabView(tabView, this, true, new ImageClickEventHandler(this.SaveButton_Clicked));
    }

    void SaveButton_Clicked(object sender, EventArgs e)
    {
      // Returning here when validation fails means no event fires and nothing is saved.
      if (!Page.IsValid)
        return;

      // Both events carry the ProductCatalogGroup property, Saving first and Save second.
      OnSaving(new EntityCommandEventArgs<ProductCatalogGroup>(ProductCatalogGroup));
      OnSave(new EntityCommandEventArgs<ProductCatalogGroup>(ProductCatalogGroup));
      // The confirmation appears only after the Save handlers return, and it includes the group's
      // Name.
      ShowSpeechBubble("ProductCatalogGroupSavedHeader", "ProductCatalogGroupSavedBody", ProductCatalogGroup.Name);
    }
    private void OnSaving(EntityCommandEventArgs<ProductCatalogGroup> e) { if (Saving != null) Saving(this, e); }
    private void OnSave(EntityCommandEventArgs<ProductCatalogGroup> e) { if (Save != null) Save(this, e); }

    public void InitializeTabPage(TabPage tabPage)
    {
    }
    public bool ShowTab { get { return true; } }

    public void Refresh(ProductCatalogGroup entity)
    {
      // Only the tree node's label changes, and it is taken from the entity's Name.
      this.RefreshTreeNode(entity.Name);
    }
  }
}
