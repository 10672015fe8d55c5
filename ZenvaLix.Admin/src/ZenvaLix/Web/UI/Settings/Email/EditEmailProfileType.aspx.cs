/*
 * Page editing one email profile's settings for one email type, with the profile id taken from the
 * ParentId query value and the email type from Id. Load checks the settings role, loads the
 * profile and finds or creates the matching information record. A valid save raises Saving and
 * Save on shared args, so child controls can copy their fields onto the record. It then runs the
 * "SaveEmailProfileInformation" pipeline with a request holding the record and an empty response,
 * raises Saved and shows feedback.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq.Expressions;
using System.Security;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.SaveEmailProfile;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Email;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security.GuardExtensions;

namespace ZenvaLix.Web.UI.Settings.Email
{
    public partial class EditEmailProfileType : ProtectedPage, IEditEmailProfileInformationView, ITabView, INamed
    {
        protected int EmailProfileId
        {
            // ParentId identifies the profile, while Id identifies the email type.
            get { return QueryString.Common.ParentId; }
        }


        public EntitiesV2.EmailType EmailType
        {
            get
            {
                // The property stores nothing; each read calls Get again with the query-string id.
                return EmailType.Get(QueryString.Common.Id);
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The role guard runs before any entity is loaded.
            Guard.Against.NoSettingsRole();

            // EmailProfile must be set first, because a newly created information record is linked
            // to it.
            EmailProfile = EntitiesV2.EmailProfile.Get(EmailProfileId);

            EmailProfileInformation = GetEmailProfileInformation();
            Saving += EditEmailProfileType_Saving;
        }

        public Control InitializeTabView()
        {
            var builder = ObjectFactory.Instance.Resolve<ITabViewBuilder>();
            TabView = builder.BuildTabView(this, SaveButton_Clicked);
            return TabView;
        }

        public Control TabView { get; set; }        

        #region Implementation of ISaveableView<EmailProfileInformation>

        public event EventHandler<EntityCommandEventArgs<EmailProfileInformation>> Saving;

        public event EventHandler<EntityCommandEventArgs<EmailProfileInformation>> Save;

        public event EventHandler<EntityCommandEventArgs<EmailProfileInformation>> Saved;
        
        public EmailProfile EmailProfile { get; set; }
        public EmailProfileInformation EmailProfileInformation { get; set; }
        

        #endregion

        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            if (!Page.IsValid)
                return;

            // Saving and Save share one args object, so sender fields written by child controls
            // are on the record when the pipeline receives it.
            var entityCommandEventArgs = new EntityCommandEventArgs<EmailProfileInformation>(EmailProfileInformation);
            OnSaving(entityCommandEventArgs);
            OnSave(entityCommandEventArgs);

            // The pipeline is created by name and typed over the request and response pair it
            // executes.
            IPipeline<IPipelineArgs<SaveEmailProfileInformationRequest, SaveEmailProfileInformationResponse>> pipeline = PipelineFactory.Create<IPipelineArgs<SaveEmailProfileInformationRequest, SaveEmailProfileInformationResponse>>("SaveEmailProfileInformation");

            var request = new SaveEmailProfileInformationRequest
            {
                EmailProfileInformation = EmailProfileInformation
            };

            var response = new SaveEmailProfileInformationResponse();
            var pipelineArgs = new SaveEmailProfileInformationPipelineArgs(request, response);

            pipeline.Execute(pipelineArgs);
            
            // Saved is raised only after the pipeline's Execute returns.
            OnSaved(entityCommandEventArgs);

            ShowFeedback(true, "EmailInformationSavedHeader", "EmailInformationSavedBody");
        }

        private void OnSaving(EntityCommandEventArgs<EmailProfileInformation> e)
        {
            // Raising an event with no subscribers would throw NullReferenceException, hence the
            // null check; the same holds for the next two raisers.
            if (Saving != null) Saving(this, e);
        }

        private void OnSave(EntityCommandEventArgs<EmailProfileInformation> e)
        {
            if (Save != null) Save(this, e);
        }

        private void OnSaved(EntityCommandEventArgs<EmailProfileInformation> e)
        {
            if (Saved != null) Saved(this, e);
        }

        /// <summary>
        /// Get an existing (or new) email profile information record for the currently edit email type.
        /// </summary>
        private EmailProfileInformation GetEmailProfileInformation()
        {
            // Looks up the record by profile id and email type id. If several match, the first is
            // used; if none match, a new record is made that is linked to the loaded profile and
            // email type but not saved here.
            EmailProfileInformation emailProfileInformation;
            
            // we want to get an entity, which has the id of our email profile, and the id of our email type
            IList<EmailProfileInformation> emailProfileInformations = global::ZenvaLix.EntitiesV2.EmailProfileInformation.Find(p => p.EmailProfile.EmailProfileId == EmailProfileId && p.EmailType.EmailTypeId == EmailType.EmailTypeId);

            if (emailProfileInformations.Count > 0)
            {
                emailProfileInformation = emailProfileInformations[0];
            }
            else
            {
                emailProfileInformation = new EmailProfileInformation();
                emailProfileInformation.EmailProfile = EmailProfile;
                emailProfileInformation.EmailType = EmailType;
            }

            return emailProfileInformation;
        }

        #region INamed implementation

        public string Name
        {
            // Name reads and writes the email type's name, not a field of the information record.
            get { return EmailType.Name; }
            set { EmailType.Name = value; }
        }

        #endregion

        private void EditEmailProfileType_Saving(object sender, EntityCommandEventArgs<EmailProfileInformation> e)
        {
            // TabView must be a SectionGroup; otherwise the as cast yields null and GetName
            // throws.
            Name = ((TabView as SectionGroup).GetName());
        }

        public void AddValidators(Control tabView)
        {
            var nameValidator = new CustomValidator();
            nameValidator.ErrorMessage = GetGlobalResourceObject("Admin", "nameValidator_error").ToString();
            nameValidator.ServerValidate += Validator_ServerValidate;
            nameValidator.Display = ValidatorDisplay.None;
            tabView.Controls.Add(nameValidator);
        }

        private void Validator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            var tabView = (TabView as SectionGroup);
            var name = tabView.GetName();
            args.IsValid = !(EmailProfileInformation.Exists(x => x.EmailType.Name == name && string.IsNullOrEmpty(name)));
        }
    }
}
