/*
 * Dialog that creates a product catalog group from a typed name. Two server validators check that
 * no non-deleted group already has the name and that the license allows another group. Only when
 * both pass is Create raised to the presenter, which receives this control as its view, and then
 * the dialog closes. RedirectUrl builds the edit link from CreatedProductCatalogGroupId, which
 * this class never sets itself.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Licensing;
using ZenvaLix.Presentation.Presenters.Catalog;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Umbraco;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
    public class CreateProductCatalogGroup : PresentedDialog<CreateProductCatalogGroupPresenter, ICreateProductCatalogGroupView>, ICreateProductCatalogGroupView
    {
        protected TextBox NameTextBox;
        protected CustomValidator UniqueNameValidator;
        protected CustomValidator CustomValidator1;
        protected Button CreateButton;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            // Returning early keeps the dialog open so the validator messages can show.
            if (!Page.IsValid) return;
            OnCreate(new EventArgs());
            CloseDialog(true);
        }

        private void OnCreate(EventArgs e)
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot cause a null invocation.
            var handler = Create;
            if (handler != null) handler(this, e);
        }

        protected override ICreateProductCatalogGroupView ViewToInject
        {
            get { return this; }
        }

        public event EventHandler<EventArgs> Create;

        public string Name
        {
            get { return NameTextBox.Text; }
        }

        public int CreatedProductCatalogGroupId { get; set; }

        public override string RedirectUrl
        {
            get { return string.Format("/umbraco/zenvalix/catalog/editproductcataloggroup.aspx?id={0}", CreatedProductCatalogGroupId); }
        }

        protected void UniqueNameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // string.Equals is an exact, case-sensitive match, and deleted groups with the same
            // name do not block creation.
            args.IsValid = !ProductCatalogGroup.Exists(g => g.Name.Equals(NameTextBox.Text) && !g.Deleted);
        }

        protected void LicenseCheckValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = LicenseRestrictions.AllowCreate(typeof(ProductCatalogGroup));
        }
    }
}
