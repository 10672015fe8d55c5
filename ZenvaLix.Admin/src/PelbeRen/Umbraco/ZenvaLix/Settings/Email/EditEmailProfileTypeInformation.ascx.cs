/*
 * Copies the four sender text boxes into the email profile information entity when the hosting
 * view raises Saving. The handler is attached in Page_Load, which runs before the postback's click
 * events.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Email;
using ZenvaLix.Presentation.Web;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Email
{
	public partial class EditEmailProfileTypeInformation : ViewEnabledControl<IEditEmailProfileInformationView>
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			View.Saving += new EventHandler<EntityCommandEventArgs<EmailProfileInformation>>(View_Saving);
		}

		void View_Saving(object sender, EntityCommandEventArgs<EmailProfileInformation> e)
		{
			// On an invalid page the entity keeps its earlier values.
			if (Page.IsValid)
			{
				e.Entity.FromName = FromNameTextBox.Text;
				e.Entity.FromAddress = FromAddressTextBox.Text;
				e.Entity.CcAddress = CcAddressTextBox.Text;
				e.Entity.BccAddress = BccAddressTextBox.Text;
			}
		}
	}
}
