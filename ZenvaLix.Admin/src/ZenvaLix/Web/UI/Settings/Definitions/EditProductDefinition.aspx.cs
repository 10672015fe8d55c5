/*
 * Edits one product definition through a tab view and saves it with a validated name. On every
 * load the page fills Definitions for the view and subscribes its own handlers. InitializeTabView
 * builds the tab view, wires its save action to SaveButton_Clicked and attaches the name
 * validator. Saving raises Saving, Save and Saved in turn with one shared args object. The page's
 * Saving handler copies the typed name into ProductDefinition before Save runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Web.UI.Settings.Definitions
{
    public partial class EditProductDefinition : EnsuredPresentedPage<Presentation.Presenters.Settings.Definitions.EditProductDefinitionPresenter, IEditProductDefinitionView>, IEditProductDefinitionView, ITabView, INamed
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, loading the non-deleted definitions whose
            // definition type is named "Definitions".
            Definitions = Definition.Find(x => x.DefinitionType.Name == "Definitions" && !x.Deleted).ToList();
            // Handlers are attached again on each request because subscriptions do not survive
            // between requests, and Saving is raised later in the same postback.
            Saving += EditProductDefinition_Saving;
            Saved += EditProductDefinition_Saved;
        }

        private void EditProductDefinition_Saved(object sender, EntityCommandEventArgs<ProductDefinition> e)
        {
        }

        protected override IEditProductDefinitionView ViewToInject
        {
            get { return this; }
        }

        /// <summary>
        /// TabView is set here, and both the Saving handler and the validator cast it to
        /// SectionGroup. They need this to have run first; if the builder returns another control
        /// type, the as cast yields null and GetName throws.
        /// </summary>
        public Control InitializeTabView()
        {
            var tabViewBuilder = ObjectFactory.Instance.Resolve<ITabViewBuilder>();
            TabView = tabViewBuilder.BuildTabView(this, SaveButton_Clicked);
            AddValidators(TabView);
            return TabView;
        }

        public Control TabView { get; set; }

        #region IEditProductDefinitionView Members

        public event EventHandler<EntityCommandEventArgs<ProductDefinition>> Saving;
        public event EventHandler<EntityCommandEventArgs<ProductDefinition>> Save;
        public event EventHandler<EntityCommandEventArgs<ProductDefinition>> Saved;


        public ProductDefinition ProductDefinition { get; set; }

        public int ProductDefinitionId
        {
            get { return global::ZenvaLix.Presentation.Web.QueryString.Common.Id; }
        }

        /// <summary>
        /// This is the query string name, not the entity's name, which is read and written through
        /// INamed.Name.
        /// </summary>
        public string Name
        {
            get { return global::ZenvaLix.Presentation.Web.QueryString.Common.Name; }
        }

        public IList<Definition> Definitions { get; set; }

        public bool IsNew
        {
            get { return global::ZenvaLix.Presentation.Web.QueryString.Common.IsNew; }
        }

        public IList<string> PropertiesToBlackList { get; set; }

        #endregion

        /// <summary>
        /// Each On method raises its event only when at least one handler is subscribed, so a
        /// missing subscriber is skipped rather than causing a null call.
        /// </summary>
        protected virtual void OnSave(EntityCommandEventArgs<ProductDefinition> e)
        {
            if (Save != null)
            {
                Save(this, e);
            }
        }

        protected virtual void OnSaving(EntityCommandEventArgs<ProductDefinition> e)
        {
            if (Saving != null)
            {
                Saving(this, e);
            }
        }

        protected virtual void OnSaved(EntityCommandEventArgs<ProductDefinition> e)
        {
            if (Saved != null)
            {
                Saved(this, e);
            }
        }

        private void SaveButton_Clicked(object sender, EventArgs e)
        {
            // An invalid page stops here, so a name rejected by validator_ServerValidate never
            // reaches Saving or Save.
            if (!Page.IsValid)
                return;

            // The args wrap the page's ProductDefinition itself, so changes made by Saving
            // handlers reach the Save and Saved handlers.
            EntityCommandEventArgs<ProductDefinition> args = new EntityCommandEventArgs<ProductDefinition>(ProductDefinition);
            OnSaving(args);
            OnSave(args);
            // Unlike the definition field page, feedback is shown here before Saved is raised.
            ShowFeedback("ProductDefinitionSavedHeader", "ProductDefinitionSavedBody", args.Entity.Name);
            OnSaved(args);
            Refresh(ProductDefinition);

        }

        /// <summary>
        /// The write goes through INamed because the public Name has no setter. This sets the
        /// entity's name rather than the query string value.
        /// </summary>
        private void EditProductDefinition_Saving(object sender, EntityCommandEventArgs<ProductDefinition> e)
        {
            ((INamed)this).Name = (TabView as SectionGroup).GetName();                 
        }

        /// <summary>
        /// The explicit implementations (the header reads the read-only one) keep the entity's name
        /// apart from the public Name, which holds the query string value.
        /// </summary>
        string INamed.Name
        {
            get { return ProductDefinition.Name; }
            set { ProductDefinition.Name = value; }
        }

        string INamedReadOnly.Name
        {
            get { return ProductDefinition.Name; }
        }

        /// <summary>
        /// A single validator is added to the tab view so that it takes part in Page.IsValid. Its
        /// resource message is the one shown on failure.
        /// </summary>
        public void AddValidators(Control tabView)
        {
            var validator = new CustomValidator();
            validator.ErrorMessage= GetGlobalResourceObject("Admin", "nameValidator_error").ToString();
            validator.ServerValidate += validator_ServerValidate;
            validator.Display = ValidatorDisplay.None;
            tabView.Controls.Add(validator);
        }

        /// <summary>
        /// For example, if this page's ProductDefinitionId is 3 and a non-deleted product
        /// definition with id 7 is named "Shoes", entering "Shoes" is invalid. Keeping the name of
        /// id 3 itself passes the product-definition check.
        /// </summary>
        private void validator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            var name = (TabView as SectionGroup).GetName();


            // A name is valid when it is not empty, is not used by another non-deleted product
            // definition, and is not used by any non-deleted definition. Excluding this page's own
            // ProductDefinitionId lets it keep its current name.
            args.IsValid = !String.IsNullOrEmpty(name) && !ProductDefinition.Exists(pd => pd.Name == name && pd.ProductDefinitionId != ProductDefinitionId && !pd.Deleted) && !Definition.Exists(x => x.Name == name && !x.Deleted);
        }

    }
}
