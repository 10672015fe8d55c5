/*
 * Edits a product catalog group. The page serves as the presenter's view and exposes lists and
 * values for it. A resolved builder creates the tab view with SaveButton_Clicked as its save
 * handler, and a name validator is then added to it. A save click on a valid page raises Saving,
 * Save and Saved in that order, shows feedback between Save and Saved, and then refreshes. The
 * page's own Saving handler copies the name from the tab view into the entity before the Save
 * listeners run. The validator rejects an empty name and a name used by another non-deleted group.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Web.Pages;
using Convert = System.Convert;

namespace ZenvaLix.Web.UI.Catalog
{
    public class EditProductCatalogGroup : EnsuredPresentedPage<global::ZenvaLix.Presentation.Presenters.Catalog.EditProductCatalogGroupPresenter, global::ZenvaLix.Presentation.Views.Catalog.IEditProductCatalogGroupView>, global::ZenvaLix.Presentation.Views.Catalog.IEditProductCatalogGroupView, ITabView, ISection, INamed
    {
        /// <summary>
        /// These events are raised in declaration order by SaveButton_Clicked, so Saving listeners
        /// can prepare the entity before Save listeners see it.
        /// </summary>
        public  event EventHandler<global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.ProductCatalogGroup>> Saving;
        public  event EventHandler<global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.ProductCatalogGroup>> Save;
        public  event EventHandler<global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.ProductCatalogGroup>> Saved;
        protected void Page_Load( object sender, EventArgs e )
        {
            Saving += EditProductCatalogGroup_Saving;
            Saved += EditProductCatalogGroup_Saved;
        }
        void EditProductCatalogGroup_Saved( object sender, global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.ProductCatalogGroup> e )
        {
        }

        public global::ZenvaLix.EntitiesV2.ProductCatalogGroup ProductCatalogGroup { get; set; }
        public IList<global::ZenvaLix.Content.Domain> Domains { get; set; }
        public IList<Currency> Currencies { get; set; }
        public IList<EmailProfile> EmailProfiles { get; set; }
        public IList<ProductReview> ProductReviewsRequiringAttention { get; set; }
        public IList<OrderNumberSerie> OrderNumberSeries { get; set; }
        public IList<MemberGroup> MemberGroups { get; set; }
        public IList<MemberType> MemberTypes { get; set; }
        public IList<Definition> Definitions { get; set; }
        /// <summary>
        /// The id and the new flag come from the request query string, not from the entity.
        /// </summary>
        public int ProductCatalogGroupId { get { return global::ZenvaLix.Presentation.Web.QueryString.Common.Id; } }
        public bool IsNew { get { return global::ZenvaLix.Presentation.Web.QueryString.Common.IsNew; } }
        public IList<string> PropertiesToBlackList { get; set; }

        /// <summary>
        /// The presenter is given this page as its view.
        /// </summary>
        protected override global::ZenvaLix.Presentation.Views.Catalog.IEditProductCatalogGroupView ViewToInject
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Set by InitializeTabView. The Saving handler and the name validator cast it to
        /// SectionGroup, so they rely on InitializeTabView having run.
        /// </summary>
        Control TabView { get; set; }
        
        public Control InitializeTabView()
        {
            var builder = ObjectFactory.Instance.Resolve<ITabViewBuilder>();
            this.TabView = builder.BuildTabView(this, this.SaveButton_Clicked);
            AddValidators(TabView);
            return this.TabView;
        }

        /// <summary>
        /// Handles the Clicked event of the SaveButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.ImageClickEventArgs"/> instance containing the event data.</param>
        private void SaveButton_Clicked(object sender, EventArgs e)
        {
            // Page.IsValid includes the name validator added in AddValidators, so a duplicate or
            // empty name stops the save here.
            if (!Page.IsValid) return;

            OnSaving(new global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.ProductCatalogGroup>(ProductCatalogGroup));
            OnSave(new global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.ProductCatalogGroup>(ProductCatalogGroup));
            // The feedback uses ProductCatalogGroup.Name after the Saving handler has copied in
            // the edited name.
            ShowFeedback("ProductCatalogGroupSavedHeader", "ProductCatalogGroupSavedBody", ProductCatalogGroup.Name);
            OnSaved(new global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.ProductCatalogGroup>(ProductCatalogGroup));
            Refresh(ProductCatalogGroup);
        }

        private void OnSaving(global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.ProductCatalogGroup> e)
        {
            // The null check avoids invoking an event with no subscribers.
            if (Saving != null) { this.Saving(this, e); }
        }

        private void OnSave(global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.ProductCatalogGroup> e)
        {
            if (Save != null) { this.Save(this, e); }
        }

        private void OnSaved(global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.ProductCatalogGroup> e)
        {
            if (Saved != null) { this.Saved(this, e); }
        }

        public IList<ICommand> GetCommands()
        {
            return null;
        }

        public bool Show
        {
            get
            {
                return true;
            }
        }

        public string GetName()
        {
            return this.ProductCatalogGroup.Name;
        }

        /// <summary>
        /// This always reports read-only, whatever the group's state.
        /// </summary>
        public bool IsReadonly()
        {
            return true;
        }

        /// <summary>
        /// Reads and writes go straight to ProductCatalogGroup, so it must be set before Name is
        /// used.
        /// </summary>
        public string Name
        {
            get
            {
                return this.ProductCatalogGroup.Name;
            }
            set
            {
                this.ProductCatalogGroup.Name = value;
            }
        }

        void EditProductCatalogGroup_Saving( object sender, global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.ProductCatalogGroup> e )
        {
            this.Name = ((SectionGroup)this.TabView).GetName();
        }

        /// <summary>
        /// With Display set to None, no message is rendered next to the field. The error text comes
        /// from the global "Admin" resource.
        /// </summary>
        public void AddValidators(Control tabView)
        {
            var nameValidator = new CustomValidator();
            nameValidator.ErrorMessage = GetGlobalResourceObject("Admin", "nameValidator_error").ToString();
            nameValidator.ServerValidate += Validator_ServerValidate;
            nameValidator.Display = ValidatorDisplay.None;
            tabView.Controls.Add(nameValidator);
        }

        /// <summary>
        /// For example, if the name "Main" belongs to non-deleted group 5, editing group 7 with
        /// "Main" is invalid, while editing group 5 itself is valid. A null or empty name is always
        /// invalid.
        /// </summary>
        private void Validator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            var name = ((SectionGroup)this.TabView).GetName();
            args.IsValid = !ProductCatalogGroup.Exists(x => x.Name == name && x.Deleted == false && x.ProductCatalogGroupId != ProductCatalogGroupId) && !string.IsNullOrEmpty(name);
        }
    }
}
