/*
 * Provides the admin page for editing a product catalog; the page is also the view injected into
 * its presenter. InitializeTabView builds the tab view through ITabViewBuilder, passing OnSave as
 * the save callback, and attaches a hidden name validator. On a valid save, OnSave raises Saving,
 * where the name typed in the SectionGroup tab is copied into Catalog. It then raises Save and
 * Saved and shows feedback, but these last three steps happen only when Save has a handler. The
 * name must be non-empty and unique among the non-deleted catalogs in the same catalog group.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.Presenters.Catalog;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Web.UI.Controls;
using ZenvaLix.Infrastructure;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Web.UI.Catalog
{
    public class EditProductCatalog : EnsuredPresentedPage<EditProductCatalogPresenter, IEditProductCatalogView>, IEditProductCatalogView, ITabView, INamed, INamedReadOnly
    {

        /// <summary>
        /// Saved and the feedback message follow only when this event has at least one handler.
        /// </summary>
        public event EventHandler<EntityCommandEventArgs<EntitiesV2.ProductCatalog>> Save;
        public event EventHandler<EntityCommandEventArgs<EntitiesV2.ProductCatalog>> Saving;
        public event EventHandler<EntityCommandEventArgs<EntitiesV2.ProductCatalog>> Saved;

        protected override IEditProductCatalogView ViewToInject
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Set only by InitializeTabView; the Saving handler and the name validator cast it to
        /// SectionGroup to read the name.
        /// </summary>
        private Control TabView { get; set; }

        public Control InitializeTabView()
        {
            ITabViewBuilder tbv = ObjectFactory.Instance.Resolve<ITabViewBuilder>();
            TabView = tbv.BuildTabView(this, OnSave);
            AddValidators(TabView);
            return TabView;

        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Attached on every load because the page instance is new on each request.
            Saving += EditProductCatalog_Saving;
        }

        void OnSave(object sender, EventArgs e)
        {

            // Page.IsValid includes the name validator added by AddValidators.
            if (Page.IsValid)
            {
                EntityCommandEventArgs<EntitiesV2.ProductCatalog> args = new EntityCommandEventArgs<EntitiesV2.ProductCatalog>(this.Catalog);
                // Saving runs first so EditProductCatalog_Saving has copied the tab's name into
                // Catalog before the Save handlers see it.
                OnSaving(args);

                if (this.Save != null) {
                    this.Save(this, args);
                    this.OnSaved(args);
                    // The feedback shows args.Entity.Name, which is the name as set during Saving.
                    this.ShowFeedback(true, "CatalogSavedHeader", "CatalogSavedBody", args.Entity.Name);
                }
                
            }            
        }
        private void OnSaved(EntityCommandEventArgs<EntitiesV2.ProductCatalog> args)
        {
            if (Saved != null)
                Saved(this, args);
        }

        private void OnSaving(EntityCommandEventArgs<EntitiesV2.ProductCatalog> e)
        {
            if (Saving != null)
                Saving(this, e);
        }

        #region IEditProductCatalogView Members

        public EntitiesV2.ProductCatalog Catalog { get; set; }

        public IList<ProductCatalogGroup> CatalogGroups { get; set; }

        public IList<PriceGroup> PriceGroups { get; set; }
        public IList<MemberGroup> MemberGroups { get; set; }
        public IList<Definition> Definitions { get; set; }

        public int ProductCatalogId
        {
            get { return QueryString.Common.Id; }
        }

        public int ProductCatalogGroupId
        {
            get { return QueryString.Catalog.ProductCatalogGroupId; }
        }

        public bool IsNew
        {
            get { return QueryString.Common.IsNew; }
        }

        public IList<string> PropertiesToBlackList { get; set; }

        #endregion

        #region INamed Members

        public string GetName()
        {
            return Catalog.Name;
        }
        #endregion

        #region INamedReadonly Members

        /// <summary>
        /// The page always reports itself as read-only.
        /// </summary>
        public bool IsReadonly()
        {
            return true;
        }

        #endregion

        #region INamed Members

        public string Name
        {
            get
            {
                return Catalog.Name;
            }
            set
            {
                Catalog.Name = value;
            }
        }

        #endregion
        /// <summary>
        /// Copies the name typed in the tab view into Catalog.Name through the INamed setter.
        /// </summary>
        void EditProductCatalog_Saving(object sender, EntityCommandEventArgs<EntitiesV2.ProductCatalog> e)
        {
            ( this as INamed ).Name = ( TabView as SectionGroup ).GetName();
        }

        public void AddValidators(Control tabView)
        {
            CustomValidator customValidator = new CustomValidator();
            // The message comes from the "Admin" global resource under the key
            // "nameValidator_error".
            customValidator.ErrorMessage = GetGlobalResourceObject("Admin", "nameValidator_error").ToString();
            customValidator.ServerValidate += validator_ServerValidate;
            // With Display set to None, the error appears only in a validation summary and never
            // inline.
            customValidator.Display = ValidatorDisplay.None;
            tabView.Controls.Add(customValidator);
        }

        void validator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            string name = (TabView as SectionGroup).GetName();
            // Invalid when the name is empty or another non-deleted catalog in the same group has
            // exactly this name. For example, renaming catalog 5 to a name held by catalog 7 in
            // the same group fails, while catalog 5 keeping its own name passes because its own id
            // is excluded.
            args.IsValid = !EntitiesV2.ProductCatalog.Exists(x => x.Name == name && !x.Deleted && x.ProductCatalogId != this.ProductCatalogId && x.ProductCatalogGroup.ProductCatalogGroupId == this.ProductCatalogGroupId) && !string.IsNullOrEmpty(name);
        }
    }
}
