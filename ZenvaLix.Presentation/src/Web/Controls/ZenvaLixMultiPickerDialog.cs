/*
 * Panel that holds a zenvalix-content-picker-launcher element and a hidden field with the selected
 * value, both built in the constructor. The child ids come from the given field id with "_picker"
 * and "_hidden" suffixes. Every entry of the configuration dictionary is copied onto the launcher
 * as an HTML attribute.
 */
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls
{
    public class ZenvaLixMultiPickerDialog : Panel
    {
        private readonly string _selectedValue;
        private readonly string _fieldId;
        private readonly IDictionary<string, string> _htmlPropertyConfiguration;

        protected ITextSanitizer TextSanitizer
        {
          get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); }
        }

        public ZenvaLixMultiPickerDialog(string selectedValue, string fieldId, IDictionary<string, string> htmlPropertyConfiguration)
        {
          _selectedValue = selectedValue;
          _htmlPropertyConfiguration = htmlPropertyConfiguration;
          _fieldId = fieldId;
          HtmlGenericControl tree = new HtmlGenericControl("zenvalix-content-picker-launcher");
          // Children are created here rather than in CreateChildControls, so they exist as soon as
          // the dialog is constructed.
          tree.ID = TextSanitizer.SanitizeOutput(_fieldId + "_picker");

            foreach (var htmlProperty in _htmlPropertyConfiguration)
            {
              // Values are copied as given; this loop does no sanitizing of its own.
              tree.Attributes[htmlProperty.Key] = htmlProperty.Value;
            }

            Controls.Add(tree);

            HiddenField hiddenField = new HiddenField();
            hiddenField.EnableViewState = true;
            // The hidden field carries the selected value to the client and, with view state on,
            // keeps it across postbacks.
            hiddenField.Value = _selectedValue;
            hiddenField.ID = TextSanitizer.SanitizeOutput(_fieldId + "_hidden");
            Controls.Add(hiddenField);
        }
    }
}
