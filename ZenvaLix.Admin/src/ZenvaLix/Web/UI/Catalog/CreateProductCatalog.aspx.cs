/*
 * Dialog page that creates a product catalog inside the group named by the nodeID query value.
 * Page_Load loads the non-deleted definitions with definition type id 7 into the drop-down on
 * every request. On a click that passes the unique-name and license validators, the name is
 * sanitized and a new ProductCatalog tied to that group is sent through the Create event. The
 * dialog then closes.
 */
namespace ZenvaLix.Web.UI.Catalog
{
    using System;
    using System.Collections.Generic;
    using System.Linq;    
    using System.Web.UI;
    using System.Web.UI.WebControls;
	using Presentation;
	using Presentation.Presenters.Catalog;
	using Presentation.Views.Catalog;
	using Presentation.Web;
	using Presentation.Web.Pages;
	using EntitiesV2;
	using global::ZenvaLix.Infrastructure;
	using global::ZenvaLix.Licensing;

	public partial class CreateProductCatalog : PresentedDialog<CreateProductCatalogPresenter, ICreateProductCatalogView>, ICreateProductCatalogView
	{
		private readonly IRepository<Definition> _definitionRepository = ObjectFactory.Instance.Resolve<IRepository<Definition>>();

        protected void Page_Load(object sender, EventArgs e)
        {
			// This runs on postbacks too, so Definitions is filled before the click handler or the
			// Definition property reads it.
			Definitions = _definitionRepository.Select(x => !x.Deleted && x.DefinitionType.DefinitionTypeId == 7).ToList();
			BindDefinitions();
		}

		protected void CreateButton_Clicked(object sender, EventArgs e)
		{
			if (!Page.IsValid)
				return;

			Name = TextSanitizer.SanitizeInput(Name);

			OnCreate(new EntityCommandEventArgs<ProductCatalog>(new ProductCatalog { Name = Name, ProductCatalogGroup = ProductCatalogGroup.Get(ProductCatalogGroupId) }));
			// Closing comes after OnCreate, so every Create handler has run before the dialog
			// closes.
			CloseDialog();
		}

		private void OnCreate(EventArgs e)
		{
			if (Create != null)
				Create(this, e as EntityCommandEventArgs<ProductCatalog>);
		}

		protected override ICreateProductCatalogView ViewToInject { get { return this; } }
        
        /// <summary>
        /// CreatedProductCatalogId is never set in this page; it stays 0 unless it is assigned
        /// through the view before the redirect is read.
        /// </summary>
        public override string RedirectUrl { get { return string.Format("/catalog/EditProductCatalog.aspx?id={0}&productcataloggroupid={1}", CreatedProductCatalogId, ProductCatalogGroupId); } }
		public event EventHandler<EntityCommandEventArgs<ProductCatalog>> Create;

		public string Name { get { return NameTextBox.Text; } set { NameTextBox.Text = value; } }
        public int ProductCatalogGroupId { get { return GetProductCatalogGroupId(); } }
		public int CreatedProductCatalogId { get; set; }

        private int GetProductCatalogGroupId()
        {
            // Strips the prefix from nodeID, so productCatalogGroup_12 gives 12; a missing nodeID
            // or a non-numeric remainder throws.
            return int.Parse(Request.QueryString["nodeID"].Replace("productCatalogGroup_", string.Empty));
        }

	    /// <summary>
	    /// Returns null when no loaded definition has the selected id; an empty selection makes
	    /// int.Parse throw.
	    /// </summary>
	    public Definition Definition { get { return Definitions.FirstOrDefault(x => x.DefinitionId == int.Parse(DefinitionDropDown.SelectedValue)); } }
	    public IList<Definition> Definitions { get; set; }

		protected void UniqueNameValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			// Fails only when a non-deleted catalog in the same group has exactly the typed name.
			// Equals here is ordinal and case-sensitive, so Shoes and shoes can coexist.
			args.IsValid = !ProductCatalog.Exists(c => c.Name.Equals(NameTextBox.Text) && c.ProductCatalogGroup.ProductCatalogGroupId == ProductCatalogGroupId && !c.Deleted);
		}

		protected void LicenseCheckValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			args.IsValid = LicenseRestrictions.AllowCreate(typeof(ProductCatalog));			
		}

		private void BindDefinitions()
		{
			DefinitionDropDown.DataSource = Definitions;
			DefinitionDropDown.DataBind();
		}
	}
}
