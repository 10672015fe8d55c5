/*
 * Hosts the tabbed editor for one definition field, reading its ids, name and new flag from the
 * query string. The tab view comes from a resolved builder, and two server validators are added to
 * it. Saving runs only when the page is valid. It then raises Saving, Save and Saved in that order
 * on one shared argument object, so tab controls subscribed to Saving can copy their inputs onto
 * the entity before Save handlers act on it. Afterwards it shows feedback and refreshes with the
 * saved field.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Catalog.Validation;
using System.Text.RegularExpressions;

namespace ZenvaLix.Web.UI.Settings.Definitions
{
    public partial class EditDefinitionField : EnsuredPresentedPage<Presentation.Presenters.Settings.Definitions.EditDefinitionFieldPresenter, Presentation.Views.Settings.Definitions.IEditDefinitionFieldView>, IEditDefinitionFieldView, ITabView, INamed
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Resubscribed on each request; this handler copies the name from the section group
            // onto the field during Saving.
            Saving += EditDefinitionField_Saving;
        }

        protected override IEditDefinitionFieldView ViewToInject
        {
            get { return this; }
        }

        public Control InitializeTabView()
        {
            var tabViewBuilder = ObjectFactory.Instance.Resolve<ITabViewBuilder>();
            // SaveButton_Clicked is handed to the builder, so saving starts from the tab view's
            // button rather than from this page.
            TabView = tabViewBuilder.BuildTabView(this, SaveButton_Clicked);
            AddValidators(TabView);
            return TabView;
        }

        public Control TabView { get; set; }

        #region IEditDefinitionFieldView Members

        public event EventHandler<EntityCommandEventArgs<DefinitionField>> Saving;
        public event EventHandler<EntityCommandEventArgs<DefinitionField>> Save;
        public event EventHandler<EntityCommandEventArgs<DefinitionField>> Saved;


        public int DefinitionId
        {
            get { return global::ZenvaLix.Presentation.Web.QueryString.Common.ParentId; }
        }

        public int DefinitionFieldId
        {
            get { return global::ZenvaLix.Presentation.Web.QueryString.Common.Id; }
        }

        public string DefinitionFieldName
        {
            get { return global::ZenvaLix.Presentation.Web.QueryString.Common.Name; }
        }

        public bool IsNew
        {
            get { return global::ZenvaLix.Presentation.Web.QueryString.Common.IsNew; }
        }

        public IList<DataType> DataTypes { get; set; }
        public DefinitionField DefinitionField { get; set; }

        #endregion

        private void SaveButton_Clicked(object sender, EventArgs e)
        {
            if (Page.IsValid)
            {
                // One args object carries the same DefinitionField through all three events, so
                // changes made in Saving are seen by Save and Saved.
                EntityCommandEventArgs<DefinitionField> args = new EntityCommandEventArgs<DefinitionField>(DefinitionField);
                OnSaving(args);
                OnSave(args);
                OnSaved(args);
                ShowFeedback("DefinitionFieldSavedHeader", "DefinitionFieldSavedBody", args.Entity.Name);
                Refresh(DefinitionField);
            }  
        }

        private void OnSaving(EntityCommandEventArgs<DefinitionField> args)
        {
            if (Saving != null)
            {
                Saving(this, args);
            }
        }

        private void OnSave(EntityCommandEventArgs<DefinitionField> args)
        {
            if (Save != null)
            {
                Save(this, args);
            }
        }      

        private void OnSaved(EntityCommandEventArgs<DefinitionField> args)
        {
            if (Saved != null)
            {
                Saved(this, args);
            }
        }

        public string Name
        {
            get { return DefinitionField.Name; }
            set { DefinitionField.Name = value; }
        }

        private void EditDefinitionField_Saving(object sender, EntityCommandEventArgs<DefinitionField> e)
        {
            // The name is read from the section group, which assumes TabView is a SectionGroup;
            // otherwise the cast yields null.
            Name = (TabView as SectionGroup).GetName();
        }

        public void AddValidators(Control tabView)
        {
            var validator = new CustomValidator(); 
            // The message set here is replaced in Validator_ServerValidate with the message
            // returned by the uniqueness check.
            validator.ErrorMessage= GetGlobalResourceObject("Admin", "nameValidator_error").ToString();
            validator.ServerValidate += Validator_ServerValidate;
            validator.Display = ValidatorDisplay.None;

            var letterAndNumbersValidator = new CustomValidator();
            letterAndNumbersValidator.Display = ValidatorDisplay.None;
            letterAndNumbersValidator.ErrorMessage = GetGlobalResourceObject("Admin", "numbersAndLettersOnlyInName").ToString();
            letterAndNumbersValidator.ServerValidate += lettersAndNumbersInNameOnlyValidator_ServerValidate;
            tabView.Controls.Add(letterAndNumbersValidator);

            tabView.Controls.Add(validator);
        }

        private void lettersAndNumbersInNameOnlyValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Built-in fields skip the character check and keep whatever IsValid already holds.
            if (ReadOnly() == false)
            {
                var securedName = (TabView as SectionGroup).GetName();
                //custom fields should only allow alphanumeric chars. \w = [a-zA-Z_0-9]  
                args.IsValid = Regex.IsMatch(securedName, @"^(?!(xml|[_\W]))[^ \s\W]+$");
            }
        }

        private void Validator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            var name = (TabView as SectionGroup).GetName();
            string errorMessage;
            // Uniqueness is checked against all definitions, with the field's own definition given
            // as context.
            var definitionValidatorNameIsUnique = new DefinitionValidatorNameIsUnique(Definition.All());

            var currentDefinition = DefinitionField.Definition;
           
            var nameIsUnique = definitionValidatorNameIsUnique.NameIsUnique(name, currentDefinition, out errorMessage);


            // An unchanged name always passes, so saving an existing field under its current name
            // is not rejected by this check.
            if (name != DefinitionField.Name && !nameIsUnique)
            {
                args.IsValid = false;
                ((CustomValidator)source).ErrorMessage = errorMessage;
            }
        }

        /// <summary>
        /// Returns whether the definition field is built in, in which case it can not be edited or removed.
        /// </summary>
        public bool ReadOnly()
        {
            return DefinitionField.BuiltIn;
        }
    }
}
