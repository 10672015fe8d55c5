/*
 * Builds one editor row for each property of an entity and writes the edited values back.
 * Properties must be assigned before OnInit; the setter removes the names in the black list and
 * sorts the rest by each definition field's SortOrder. During OnInit, InitializePropertyList adds
 * a header, a PropertyEditor, a required-field validator and a regex validator for every property.
 * After postback, UpdateProperties finds each editor again through the same name scheme in
 * GetControlName and copies its value into the property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Security;
using ZenvaLix.Web.UI.ZenvaLix.Controls;

namespace ZenvaLix.Web.UI.Controls
{
    public class PropertyList : Control
    {
        private ICollection<IProperty> _properties;

        protected ITextSanitizer TextSanitizer { get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); } }

        public IList<string> BlackListOfProperties { get; set; }

        public PropertyList()
        {
            // The default constructor starts with an empty black list; the other constructor may
            // pass null, which turns filtering off in the Properties setter.
            BlackListOfProperties = new List<string>();
        }

        public PropertyList(IList<string> blackList)
        {
            BlackListOfProperties = blackList;
        }

        protected override void OnInit(EventArgs e)
        {
            // The editors must exist during init so that the posted values and view state can
            // reach them; without Properties there is nothing to build.
            if (Properties == null)
            {
                throw new InvalidOperationException("Properties collection not set on \"{0}\". Make sure that it's set during the page init event.".FormatWith(this.ID));
            }

            base.OnInit(e);
            InitializePropertyList();
        }

        private void InitializePropertyList()
        {
            foreach (var editProperty in Properties)
            {
                Panel wrapper = new Panel() { CssClass = "propertyItem" };

                var propertyHeader = new StringBuilder();
                propertyHeader.Append("<div class=\"propertyItemHeader\">");
                // The header text uses the current culture code, and both the name and the
                // description are sanitized before they go into raw HTML.
                propertyHeader.Append(TextSanitizer.SanitizeOutput(editProperty.GetDefinitionField().GetDisplayName(CultureCode)));

                string description = editProperty.GetDefinitionField().GetDescription(CultureCode);
                // The description line is added only when the description is not blank.
                if (!string.IsNullOrWhiteSpace(description))
                {
                    propertyHeader.Append("<br/>");
                    propertyHeader.Append("<span class=\"propertyDescription\">{0}</span>".FormatWith(TextSanitizer.SanitizeOutput(description)));
                }
                propertyHeader.Append("</div>");


                Panel propertyControls = new Panel();
                string propertyControlName = GetControlName(editProperty);
                // The editor ID ties this control to the later FindControl call in
                // UpdateProperties.
                PropertyEditor propertyEditor = new PropertyEditor() { ID = propertyControlName, Property = editProperty };
                propertyControls.Controls.Add(propertyEditor);

                // For multilingual fields the culture code is appended, e.g. "Title (da-DK)", so
                // the same field in several cultures gives distinguishable messages.
                string placeholderValidatorMessage = editProperty.GetDefinitionField().Multilingual
                    ? "{0} ({1})".FormatWith(TextSanitizer.SanitizeOutput(editProperty.GetDefinitionField().GetDisplayName()),
                        editProperty.CultureCode)
                    : this.TextSanitizer.SanitizeOutput(editProperty.GetDefinitionField().GetDisplayName());
                RequiredFieldValidator requiredValidator = new RequiredFieldValidator()
                {
                    ControlToValidate = propertyEditor.ID,
                    Display = ValidatorDisplay.Static,
                    ErrorMessage = placeholderValidatorMessage,
                    Text = "*",
                    Enabled = !editProperty.GetDefinitionField().DataType.Nullable,
                    CssClass = "validator"
                };
                propertyControls.Controls.Add(requiredValidator);

                RegularExpressionValidator regexValidator = new RegularExpressionValidator()
                {
                    ControlToValidate = propertyEditor.ID,
                    Display = ValidatorDisplay.Static,
                    ErrorMessage = placeholderValidatorMessage,
                    Text = "*",
                    Enabled = editProperty.GetDefinitionField().DataType.RegexValidationEnabled,
                    ValidationExpression = editProperty.GetDefinitionField().DataType.ValidationExpression ?? "",
                    CssClass = "validator"
                };

                propertyControls.Controls.Add(regexValidator);

                wrapper.Controls.Add(new Literal { Text = propertyHeader.ToString() });
                wrapper.Controls.Add(propertyControls);

                this.Controls.Add(wrapper);
            }

            // Added after all rows so the floated property items do not affect content that
            // follows.
            Panel clear = new Panel();
            clear.Style.Add("clear", "both");
            this.Controls.Add(clear);
        }

        public ICollection<IProperty> Properties
        {
            get
            {
                return _properties;
            }
            set
            {
                if (BlackListOfProperties != null)
                {
                    // Filtering compares definition field names against the black list, and the
                    // sorted result is stored as a new list, not the caller's collection.
                    _properties = value
                        .Where(x => !BlackListOfProperties.Contains(x.GetDefinitionField().Name))
                        .OrderBy(x => x.GetDefinitionField().SortOrder).ToList();
                }
                else
                {
                    _properties = value.OrderBy(x => x.GetDefinitionField().SortOrder).ToList();
                }
            }
        }

        public void UpdateProperties()
        {
            foreach (var editProperty in Properties)
            {
                // Uses the same name as InitializePropertyList, so it works only after the
                // controls have been built in OnInit.
                PropertyEditor propertyEditor = FindControl(GetControlName(editProperty)) as PropertyEditor;
                object value = propertyEditor.GetValue();
                editProperty.SetValue(value);
            }
        }

        private string GetControlName(IProperty property)
        {
            return "PropertyList_" + property.GetDefinitionField().Name;
        }

        public string CultureCode
        {
            get
            {
                // Read on each access, so it follows the localization context's current culture.
                return ObjectFactory.Instance.Resolve<ILocalizationContext>().CurrentCultureCode;
            }
        }

        /// <summary>
        /// Left empty and without a base call, so DataBind on this control does not bind its child
        /// controls; the rows are built in OnInit.
        /// </summary>
        public override void DataBind()
        {
        }

        /// <summary>
        /// Writes the editor values into the properties and returns the same filtered, sorted
        /// collection.
        /// </summary>
        public ICollection<IProperty> GetUpdatedPropertyValues()
        {
            UpdateProperties();

            return Properties;
        }
    }
}
