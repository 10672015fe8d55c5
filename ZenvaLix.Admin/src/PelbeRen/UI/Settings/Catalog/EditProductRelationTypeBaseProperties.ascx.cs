/*
 * Tab control for a product relation type's description. On the parent view's Saving event it
 * copies the sanitized description into the entity when the page is valid, and a count license
 * validator limits creating new types.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Catalog;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Security;
using ZenvaLix.Licensing;

namespace PelbeRen.UI.Settings.Catalog
{
	public partial class EditProductRelationTypeBaseProperties : ViewEnabledControl<IEditProductRelationTypeView>
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			
			// Subscribed on every request because the view's event subscriptions do not persist
			// across postbacks.
			View.Saving += View_Saving;

			LicenseValidator.ErrorMessage = (string)GetGlobalResourceObject("Admin", "LicenseMessage");
            
			// Only set data-dependent controls when not postback
			if (!Page.IsPostBack)
			{
				// Binding only on the first request keeps posted values from being overwritten by
				// entity data on postback.
				DataBind();
			
			}
		}
		
		void View_Saving(object sender, EntityCommandEventArgs<ProductRelationType> e)
		{
			// An invalid page leaves the description unchanged.
			if (Page.IsValid)
			{
				e.Entity.Description = TextSanitizer.SanitizeInput(DescriptionTextBox.Text);
				
			}
		}
		protected void LicenseCheckValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			
			//Check productRelationType Count License
			if (View.IsNew)
			{
				
				// Only new types are counted against the license. Existing ones always pass.
				args.IsValid = LicenseRestrictions.AllowCreate(typeof(ProductRelationType));
				return;
			}
			args.IsValid = true;

		}
		/// <summary>
		/// Used by the markup to sanitize values it renders.
		/// </summary>
		protected string SanitizeOutput(string text)
		{
			return TextSanitizer.SanitizeOutput(text);
		}
	}
}
