/*
 * Creates a price group from a typed name and a currency picked from a list of non-deleted
 * currencies. Server validators reject the request when a non-deleted group already has that name
 * or a license check fails. On a valid click the code reuses a group with exactly that name, which
 * can only be a deleted one, or builds a new one. It then saves the group, grants permissions for
 * it on every product catalog group, and passes the edit page URL to the base class's created
 * script.
 */
using System;
using System.Linq;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using System.Web.UI.WebControls;
using ZenvaLix.Licensing;

namespace PelbeRen.UI.Settings.Catalog
{
	public partial class CreatePriceGroup : CreateEntityUserControl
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
			if (!Page.IsPostBack)
			{
				// Bound only on the first request. On postbacks the list items and the selected
				// value come back from view state.
				CurrencyDropDownList.DataSource = Currency.All().Where(x => !x.Deleted);
				CurrencyDropDownList.DataBind();
			}
		}

		protected void CreateButton_Clicked(object sender, EventArgs e)
		{
			// IsValid includes the name and license server validators. When any of them fails,
			// nothing is saved.
			if (!Page.IsValid)
			{
				return;
			}

			// The lookup uses the raw, unsanitized text. The name validator already rejects
			// non-deleted matches, so a match here is a deleted group. That group keeps its
			// existing name and currency, and only its Deleted flag is reset below.
			PriceGroup priceGroup= (PriceGroup.SingleOrDefault(x => x.Name == NameTextBox.Text));
			if (priceGroup == null)
			{
				priceGroup = new PriceGroup { Name = TextSanitizer.SanitizeInput(NameTextBox.Text), Currency = GetSelectedCurrency() };
			}


			// Revives a reused deleted group. For a new group this sets the default explicitly.
			priceGroup.Deleted = false;

			priceGroup.Save();

			// Assign permissions
			AssignPermissions(priceGroup);

			var url = String.Format("/settings/catalog/editpricegroup.aspx?id={0}", priceGroup.PriceGroupId);
			BuildAndRegisterCreatedScript(url);
		}

		private static void AssignPermissions(PriceGroup priceGroup)
		{
			var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

			// Builds one PriceGroupToProductCatalogGroup pair per catalog group and hands them all
			// to the security service in one call.
			securityService.AssignPermissionsForListOf(ProductCatalogGroup.All().Select(x => new PriceGroupToProductCatalogGroup(priceGroup, x)));
		}

		private Currency GetSelectedCurrency()
		{
			// Convert.ToInt32 throws on a non-numeric value. Single throws when no currency,
			// deleted or not, has that id.
			return Currency.All().Single(x => x.CurrencyId == Convert.ToInt32(CurrencyDropDownList.SelectedValue));	
		}

		private bool ValidatePriceGroupName()
		{
			// Only non-deleted groups count as a clash, so a name used only by deleted groups
			// passes.
			return !PriceGroup.Exists(g => g.Name.Equals(NameTextBox.Text) && !g.Deleted);
		}

		protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			args.IsValid = ValidatePriceGroupName();
		}

		protected void LicenseCheckValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			args.IsValid = LicenseRestrictions.AllowCreate(typeof(PriceGroup));
		}

		protected void DifferentialPricingLicenseValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			// The throwaway PriceGroup only carries the selected currency for the license check.
			// It is never saved.
			args.IsValid = LicenseRestrictions.AllowCreate(new PriceGroup {Currency = GetSelectedCurrency()});
		}
	}
}
