/*
 * Creates a product relation type from a typed name. The page validators must pass, and the name
 * uniqueness check is then repeated, throwing if the name is taken. Otherwise a type built by the
 * factory with defaults is saved, and its edit page URL goes to the base class's created script.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Factories;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Security;
using ZenvaLix.Licensing;

namespace PelbeRen.UI.Settings.Catalog
{
	public partial class CreateProductRelationType : CreateEntityUserControl
	{
		/// <summary>
		/// A sanitizer is resolved from the object factory on every access.
		/// </summary>
		protected ITextSanitizer TextSanitizer
		{
			get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); }
		}
			
		protected void Page_Load(object sender, EventArgs e)
		{
			
		}

		protected void CreateButton_Clicked(object sender, EventArgs e)
		{
			if(!Page.IsValid)
			{
				return;
			}

			// secondary validation
			if(!ValidateProductRelationTypeName())
			{
				// Unlike the validator, this secondary check throws instead of showing a message.
				throw new InvalidOperationException("A product relation type with the specified name already exists.");
			}

			// Once the check above has passed, no type with this exact name should be found, so
			// the factory branch is the expected path.
			ProductRelationType productRelationType =
				(ProductRelationType.SingleOrDefault(pg => pg.Name == NameTextBox.Text));

			if (productRelationType == null)
			{
				productRelationType =
					new ProductRelationTypeFactory().NewWithDefaults(TextSanitizer.SanitizeInput(NameTextBox.Text));
			}

			productRelationType.Save();

			var url = "/settings/catalog/editproductrelationtype.aspx?id=" + productRelationType.ProductRelationTypeId;
			BuildAndRegisterCreatedScript(url);
		}

		private bool ValidateProductRelationTypeName()
		{
			// Deleted types are not excluded here, so any existing type with the name blocks
			// creation.
			return !ProductRelationType.Exists(g => g.Name.Equals(NameTextBox.Text));
		}

		protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			args.IsValid = ValidateProductRelationTypeName();
		}

		protected void LicenseValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			args.IsValid = LicenseRestrictions.AllowCreate(typeof(ProductRelationType));
		}
	}
}
