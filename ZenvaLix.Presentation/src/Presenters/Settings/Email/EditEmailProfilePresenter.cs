/*
 * Presenter for creating or editing an email profile. HydrateView gives the view either a new
 * profile or the one loaded by id. Load runs the settings-role guard, and Save stores the raised
 * profile only when the view is valid.
 */
namespace ZenvaLix.Presentation.Presenters.Settings.Email
{
    using System;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Presentation.Views.Catalog;
    using ZenvaLix.Presentation.Views.Settings.Email;
    using ZenvaLix.Security.GuardExtensions;

    public class EditEmailProfilePresenter : Presenter<IEditEmailProfileView>
    {
        public override void HydrateView()
        {
            // The profile id is read only when the view is not new.
            View.EmailProfile = View.IsNew ? new EmailProfile() : EmailProfile.Get(View.EmailProfileId);
        }

        public override void WireEvents()
        {
            View.Load += View_Load;
            View.Save += View_Save;
        }

        public override void UnwireEvents()
        {
            View.Load -= View_Load;
            View.Save -= View_Save;
        }

        private void View_Load(object sender, EventArgs e)
        {
            Guard.Against.NoSettingsRole();
        }

        private void View_Save(object sender, EntityCommandEventArgs<EmailProfile> e)
        {
            if (View.IsValid)
            {
                e.Entity.Save();
            }
        }
    }
}
