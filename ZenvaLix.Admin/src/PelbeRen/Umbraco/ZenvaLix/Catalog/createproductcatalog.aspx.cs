/*
 * Dialog that creates a product catalog in the catalog group named by the nodeID query string. On
 * create, if the page passes validation, it raises Create with a new ProductCatalog holding the
 * typed name and that group, then closes the dialog. Two server validators block the create: one
 * for a name already used by a non-deleted catalog in the same group, and one for when the license
 * does not allow more catalogs. The redirect address is built from CreatedProductCatalogId and the
 * group id.
 */
using System;
using System.Linq.Expressions;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Presenters.Catalog;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Licensing;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
    public partial class CreateProductCatalog : PresentedDialog<CreateProductCatalogPresenter, ICreateProductCatalogView>, ICreateProductCatalogView
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected override ICreateProductCatalogView ViewToInject
        {
            get { return this; }
        }

        public override string RedirectUrl
        {
            // CreatedProductCatalogId is only stored by this class, so it stays 0 here unless
            // something assigns it after Create is raised.
            get { return string.Format("/umbraco/zenvalix/catalog/EditProductCatalog.aspx?id={0}&productcataloggroupid={1}", CreatedProductCatalogId, ProductCatalogGroupId); }
        }

        public event EventHandler<EntityCommandEventArgs<ProductCatalog>> Create;

        public string Name
        {
            get { return NameTextBox.Text; }
            set { NameTextBox.Text = value; }
        }

        public int ProductCatalogGroupId
        {
            get
            {
                return GetProductCatalogGroupId();
            }
        }

        public int CreatedProductCatalogId { get; set; }

        private int GetProductCatalogGroupId()
        {
            // Example: nodeID "ProductCatalogGroup_12" gives 12. A missing nodeID throws a
            // NullReferenceException and a non-numeric rest throws a FormatException. The value is
            // parsed again on every read.
            return int.Parse(Request.QueryString["nodeID"].Replace("ProductCatalogGroup_", string.Empty));
        }

        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            if (!Page.IsValid) return;

            // With no handler attached to Create, nothing is created, but the dialog still closes.
            if (Create != null)
                Create(this, new EntityCommandEventArgs<ProductCatalog>(new ProductCatalog() { Name = Name, ProductCatalogGroup = ProductCatalogGroup.Get(ProductCatalogGroupId) }));

            CloseDialog();
        }

        protected void UniqueNameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Deleted catalogs do not block the name, and the same name is allowed in a different
            // group.
            args.IsValid = !ProductCatalog.Exists(c => c.Name.Equals(NameTextBox.Text) &&
                                                       c.ProductCatalogGroupId == ProductCatalogGroupId &&
                                                       !c.Deleted);
        }

        protected void LicenseCheckValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = LicenseRestrictions.AllowCreate(typeof (ProductCatalog));
        }
    }
}
