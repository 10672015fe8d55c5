/*
 * Dialog page that creates a product catalog group. Page_Load loads the non-deleted definitions
 * whose type is named Product Catalog Groups into the drop-down on every request. When the name
 * and license validators pass, the click raises Create with empty EventArgs, so handlers must read
 * Name and Definition from the view. The dialog then closes.
 */
namespace ZenvaLix.Web.UI.Catalog
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.UI.WebControls;
	using EntitiesV2;
	using Infrastructure;
	using Presentation;
	using Presentation.Presenters.Catalog;
	using Presentation.Views.Catalog;
	using Presentation.Web.Pages;
	using global::ZenvaLix.Licensing;
	using UI;

	public partial class CreateProductCatalogGroup : PresentedDialog<CreateProductCatalogGroupPresenter, ICreateProductCatalogGroupView>, ICreateProductCatalogGroupView
	{
		private readonly IRepository<Definition> _definitionRepository = ObjectFactory.Instance.Resolve<IRepository<Definition>>();

		protected void Page_Load(object sender, EventArgs e)
		{
			Definitions = _definitionRepository.Select(x => !x.Deleted && x.DefinitionType.Name == "Product Catalog Groups").ToList();
			BindDefinitions();
		}

		protected void CreateButton_Clicked(object sender, EventArgs e)
		{
			if (!Page.IsValid)
				return;

			OnCreate(new EventArgs());
			CloseDialog(true);
		}

		private void OnCreate(EventArgs e)
		{
			if (Create != null)
				Create(this, e);
		}

		protected override ICreateProductCatalogGroupView ViewToInject { get { return this; } }
		public event EventHandler<EventArgs> Create;

		public string Name { get { return NameTextBox.Text; } set { NameTextBox.Text = value; } }

	    public int CreatedProductCatalogGroupId { get; set; }

	    /// <summary>
	    /// Null when no loaded definition matches; a non-numeric selection makes int.Parse throw.
	    /// </summary>
	    public Definition Definition { get { return Definitions.FirstOrDefault(x => x.DefinitionId == int.Parse(DefinitionDropDown.SelectedValue)); } }
		public IList<Definition> Definitions { get; set; }

		/// <summary>
		/// Uses CreatedProductCatalogGroupId, which this page never sets itself, so it is 0 until
		/// it is assigned through the view.
		/// </summary>
		public override string RedirectUrl { get { return string.Format("/catalog/editproductcataloggroup.aspx?id={0}", CreatedProductCatalogGroupId); }	}

		protected void UniqueNameValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			// Group names must be unique across all non-deleted groups. The comparison is ordinal
			// and case-sensitive.
			args.IsValid = !ProductCatalogGroup.Exists(g => g.Name.Equals(NameTextBox.Text) && !g.Deleted);
		}

		protected void LicenseCheckValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			args.IsValid = LicenseRestrictions.AllowCreate(typeof(ProductCatalogGroup));
		}

		private void BindDefinitions()
		{
			DefinitionDropDown.DataSource = Definitions;
			DefinitionDropDown.DataBind();
		}
	}
}
