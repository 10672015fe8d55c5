/*
 * Admin page for editing a catalog category, which serves as its own view for a presenter. The tab
 * view's save button calls OnSave. If the page validates, OnSave raises Saving, Save and Saved in
 * that order with the current Category, then shows a confirmation bubble. The work itself is left
 * to whatever subscribes to those events. Ids and the new-item flag come from the query string.
 * Before rendering, a bubble is shown when a deleted product's SKU was passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using umbraco.BasePages;
using umbraco.uicontrols;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Presenters;
using ZenvaLix.Presentation.Presenters.Catalog;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using QueryString = ZenvaLix.Presentation.Web.QueryString;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
 public class EditCategory : UmbracoEnsuredPresentedPage<EditCategoryPresenter, IEditCategoryView>, IEditCategoryView, IHasTabView
 {
  public event EventHandler<EntityCommandEventArgs<Category>> Saving;
  public event EventHandler<EntityCommandEventArgs<Category>> Save;
  public event EventHandler<EntityCommandEventArgs<Category>> Saved;

  #region Events
  protected void Page_Load(object sender, EventArgs e)
  {
  }

  protected override void OnPreRender(EventArgs e)
  {
   base.OnPreRender(e);
   // Runs after the base pre-render, so the bubble is added on every request that carries a
   // deleted SKU.
   ShowBubbleIfRedirectFromDeletedProduct();
  }

  private void ShowBubbleIfRedirectFromDeletedProduct()
  {
   var productSku = QueryString.Catalog.DeletedProductSku;
   if (!string.IsNullOrEmpty(productSku))
   {
    ShowSpeechBubble(BasePage.speechBubbleIcon.info, "ProductDeletedHeader", "ProductDeletedBody",
           new string[] { productSku});
   }
  }
  #endregion

  protected override IEditCategoryView ViewToInject
  {
   // The page hands itself to the presenter as the view.
   get { return this; }
  }

  public override void InitializeTabView(TabView tabView)
  {
   var tabBuilder = new TabViewBuilder();
   tabBuilder.BuildTabView(tabView, this, true, OnSave);
   SetActiveTab(tabView);
  }

  private void OnSave(object sender, System.Web.UI.ImageClickEventArgs e)
  {
   EntityCommandEventArgs<Category> entityCommandEventArgs = new EntityCommandEventArgs<Category>(Category);
   // None of the three events fire when validation fails.
   if(Page.IsValid)
   {
    OnSaving(entityCommandEventArgs);
    OnSave(entityCommandEventArgs);
    OnSaved(entityCommandEventArgs);
    // The bubble reads the entity's Name after all handlers ran, so it shows any name they
    // changed.
    ShowSpeechBubble(BasePage.speechBubbleIcon.info, "CatgorySavedHeader", "CategorySavedBody",new string[]{entityCommandEventArgs.Entity.Name});

   }
  }

  private void OnSaving(EntityCommandEventArgs<Category> e)
  {
   if (Saving != null)
   {
    Saving(this, e);
    
   }
  }
  private void OnSave(EntityCommandEventArgs<Category> e)
  {
   if (Save != null)
   {
    Save(this, e);
   }
  }
  private void OnSaved(EntityCommandEventArgs<Category> e)
  {
   if (Saved != null)
   {
    Saved(this, e);
    
   }
  }

  public Category Category { get; set; }

  public IList<Category> Categories { get; set; }

  /// <summary>
  /// Returns the querystring id for the request.
  /// </summary>
  public int CategoryId
  {
   get { return QueryString.Common.Id; }
  }

  public int ParentCategoryId
  {
   get
   {
    return QueryString.Catalog.ParentCategoryId;
   }
  }

  public int ProductCatalogId
  {
   get
   {
    // A new category takes its catalog from the query string, while an existing one uses its own.
    // A result of -1 means the parent category's catalog is used. For example, new, catalog -1,
    // parent 12 gives category 12's ProductCatalogId. Single throws unless exactly one category
    // has that parent id.
    int productCatalogId = IsNew ? QueryString.Catalog.ProductCatalogId : Category.ProductCatalogId;
    productCatalogId = productCatalogId == -1 ? Category.Find(c => c.CategoryId == ParentCategoryId).Single().ProductCatalogId : productCatalogId;
    return productCatalogId;
   }
  }

  public ProductCatalog ProductCatalog
  {
   // Null when no catalog matches the resolved id.
   get { return ProductCatalog.SingleOrDefault(x => x.ProductCatalogId == ProductCatalogId); }
  }

  public Category ParentCategory
  {
   get { return Category.SingleOrDefault(x => x.CategoryId == ParentCategoryId); }
  }

  public bool IsNew
  {
   get { return QueryString.Common.IsNew; }
  }

  public void Refresh(Category entity)
  {
   // Refreshes the tree node, labelled with the entity's name.
   RefreshTreeNode(entity.Name);
  }
 }
}
