/*
 * Presenter for creating or editing an email type, together with the list of all email parameters.
 * HydrateView loads or creates the type and fills the parameters. Load runs the settings-role
 * guard. The Saved handler stores the type, and when a new type is entered it reuses a deleted
 * record with the same name.
 */
namespace ZenvaLix.Presentation.Presenters.Settings.Email
{
    using System;
    using System.Linq;

    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Presentation.Views.Catalog;
    using ZenvaLix.Presentation.Views.Settings.Email;
    using ZenvaLix.Security.GuardExtensions;

    public class EditEmailTypePresenter : Presenter<IEditEmailTypeView>
    {
        public override void HydrateView()
        {
            View.EmailType = View.IsNew ? new EmailType() : EmailType.SingleOrDefault(t => t.EmailTypeId == View.EmailTypeId);
            // Every email parameter is offered, whether the type is new or existing.
            View.Parameters = EmailParameter.All().ToList();
        }

        public override void WireEvents()
        {
            View.Load += View_Load;
            View.Saved += View_Saved;
        }

        public override void UnwireEvents()
        {
            View.Load -= View_Load;
            View.Saved -= View_Saved;
        }

        private void View_Load(object sender, EventArgs e)
        {
            Guard.Against.NoSettingsRole();
        }

        private void View_Saved(object sender, EntityCommandEventArgs<EmailType> e)
        {
            var savingEntity = e.Entity;

            if (View.IsNew)
            {
                // The name comparison uses string Equals, which is ordinal and case-sensitive, so
                // "invoice" does not match a deleted "Invoice". Example: a new "Invoice" while a
                // deleted "Invoice" exists updates and saves that record instead of adding
                // another.
                var recordToResurrect = EmailType.SingleOrDefault(x => x.Name.Equals(savingEntity.Name) && x.Deleted);
                if (recordToResurrect != null)
                {
                    // The reused record takes the entered values and is no longer deleted.
                    recordToResurrect.Name = savingEntity.Name;
                    recordToResurrect.Description = savingEntity.Description;
                    recordToResurrect.Deleted = false;
                    savingEntity = recordToResurrect;
                }
            }

            savingEntity.Save();
        }
    }
}
