/*
 * Creates or edits one field of a product definition on a tab view whose save button runs the
 * whole save sequence. InitializeTabView asks the registered tab view builder for the tabs, wires
 * SaveButton_Clicked to them and adds two name validators. A valid click raises Saving, Save and
 * Saved in that order with one shared argument, so controls that copy their inputs in Saving do so
 * before any Save handler runs. The owning definition id, field id, name and new flag all come
 * from the query string.
 */
namespace ZenvaLix.Web.UI.Settings.Definitions
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text.RegularExpressions;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Presentation.Presenters.Settings.Definitions;
	using Presentation.Views;
	using Presentation.Views.Settings.Definitions;
	using Presentation.Web;
	using Presentation.Web.Pages;
	using global::ZenvaLix.Catalog.Validation;
	using global::ZenvaLix.EntitiesV2;
	using global::ZenvaLix.Infrastructure;
	using global::ZenvaLix.Presentation.Views.Catalog;

	public partial class EditProductDefinitionField : EnsuredPresentedPage<EditProductDefinitionFieldPresenter, IEditProductDefinitionFieldView>, IEditProductDefinitionFieldView,
		ISaveableView<ProductDefinitionField>, ITabView, INamed
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			// The page listens to its own Saving event, so the name typed in the tab view is
			// copied onto the field together with the other controls' values.
			this.Saving += new EventHandler<EntityCommandEventArgs<ProductDefinitionField>>(EditProductDefinitionField_Saving);
		}

		protected override IEditProductDefinitionFieldView ViewToInject
		{
			get { return this; }
		}

		public Control InitializeTabView()
		{
			var tabViewBuilder = ObjectFactory.Instance.Resolve<ITabViewBuilder>();

			TabView = tabViewBuilder.BuildTabView(this, SaveButton_Clicked);
			// Validators are added to the tab view's controls so they run in page validation
			// together with the tab contents.
			AddValidators(TabView);
			return TabView;
		}

		public Control TabView
		{
			get;
			set;
		}

		public event EventHandler<EntityCommandEventArgs<ProductDefinitionField>> Saving;
		public event EventHandler<EntityCommandEventArgs<ProductDefinitionField>> Save;
		public event EventHandler<EntityCommandEventArgs<ProductDefinitionField>> Saved;

		public int ProductDefinitionId
		{
			// Id of the owning product definition, taken from the query string's parent id.
			get { return QueryString.Common.ParentId; }
		}

		public int ProductDefinitionFieldId
		{
			get { return QueryString.Common.Id; }
		}

		public string ProductDefinitionFieldName
		{
			get { return QueryString.Common.Name; }
		}

		public bool IsNew
		{
			get {return QueryString.Common.IsNew;}
		}

		public IList<DataType> DataTypes
		{
			get; set;
		}

		public ProductDefinitionField ProductDefinitionField
		{
			get;
			set;
		}

		private void SaveButton_Clicked(object sender, EventArgs e)
		{
			// An invalid page raises no save events and shows no feedback.
			if (!IsValid)
			{
				return;
			}

			// All three events share this argument, so any change made to the entity in Saving is
			// what the Save and Saved handlers see.
			var args = new EntityCommandEventArgs<ProductDefinitionField>(ProductDefinitionField);

			OnSaving(args);
			OnSave(args);
			OnSaved(args);

			// The feedback uses the entity's name after the events ran, so it shows the name
			// copied in during Saving.
			ShowFeedback(true, "ProductDefinitionFieldSavedHeader", "ProductDefinitionFieldSavedBody", args.Entity.Name);
			Refresh(ProductDefinitionField);
		}

		private void OnSaving(EntityCommandEventArgs<ProductDefinitionField> args)
		{
			if (Saving != null)
			{
				Saving(this, args);
			}
		}

		private void OnSave(EntityCommandEventArgs<ProductDefinitionField> args)
		{
			if (Save != null)
			{
				Save(this, args);
			}
		}

		private void OnSaved(EntityCommandEventArgs<ProductDefinitionField> args)
		{
			if (Saved != null)
			{
				Saved(this, args);
			}
		}

		public string Name
		{
			get
			{
				return ProductDefinitionField.Name;
			}
			set
			{
				ProductDefinitionField.Name = value;
			}
		}

		private void EditProductDefinitionField_Saving(object sender, EntityCommandEventArgs<ProductDefinitionField> e)
		{
			// Reads the entered name from the tab view cast to SectionGroup; both validators read
			// the name the same way.
			Name = (TabView as Presentation.UI.SectionGroup).GetName();
		}

		public void AddValidators(Control tabView)
		{
			CustomValidator nameValidator = new CustomValidator();
			// With Display set to None, a failing validator shows nothing in place, so its message
			// appears only where a validation summary lists it.
			nameValidator.ErrorMessage = GetGlobalResourceObject("Admin", "nameValidator_error").ToString();
			nameValidator.ServerValidate += validator_ServerValidate;
			nameValidator.Display = ValidatorDisplay.None;

			CustomValidator lettersAndNumbersInNameOnlyValidator = new CustomValidator();
			lettersAndNumbersInNameOnlyValidator.ServerValidate += lettersAndNumbersInNameOnlyValidator_ServerValidate;
			lettersAndNumbersInNameOnlyValidator.Display = ValidatorDisplay.None;
			lettersAndNumbersInNameOnlyValidator.ErrorMessage = GetGlobalResourceObject("Admin", "numbersAndLettersOnlyInName").ToString();

			tabView.Controls.Add(lettersAndNumbersInNameOnlyValidator);
			tabView.Controls.Add(nameValidator);
		}

		void lettersAndNumbersInNameOnlyValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			var name = (TabView as Presentation.UI.SectionGroup).GetName();

			// For example, Color2 and size_eu pass, while xmlData, _size, "my name" and the empty
			// string fail. The xml test is case-sensitive, so XmlData passes, and the lookahead
			// rejects a leading underscore even though underscores are allowed later in the name.
			const string pattern = @"^(?!(xml|[_\W]))[^ \s\W]+$"; // First criteria is that it must not begin with 'xml', and second criteria is that there cannot be any non-word characters, accepts letters, numbers and underscores.
			args.IsValid = Regex.IsMatch(name, pattern);
		}

		void validator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			var name = (TabView as Presentation.UI.SectionGroup).GetName();

			string errorMessage;
			bool valid = new DefinitionValidatorNameIsUnique(ProductDefinition.All()).NameIsUnique(name, ProductDefinitionField.ProductDefinition, out errorMessage);

			// Only a changed name can fail. Keeping the current name passes even if the uniqueness
			// check reports a clash, so re-saving an unchanged field is not blocked by its own
			// name.
			if (name != ProductDefinitionField.Name && !valid)
			{
				args.IsValid = false;
				((CustomValidator)source).ErrorMessage = errorMessage;
			}
		}
	}
}
