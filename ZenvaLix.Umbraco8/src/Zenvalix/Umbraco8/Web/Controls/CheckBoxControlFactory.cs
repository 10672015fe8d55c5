/*
 * Builds the check box control for a boolean property. The control is an Umbraco8CheckBox whose ID
 * is the definition field name and whose checked state comes from parsing the sanitized property
 * value. At render time Umbraco8CheckBox appends the toggle CSS class.
 */
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Presentation.Web.Controls.Factories;

namespace ZenvaLix.Umbraco8.Web.Controls
{
    public class CheckBoxControlFactory : ZenvaLix.Presentation.Web.Controls.Factories.CheckBoxControlFactory
    {
        public CheckBoxControlFactory(IDataTypeDefinitionInspector dataTypeDefinitionInspector) : base(dataTypeDefinitionInspector)
        {
        }

        public override Control GetControl(IProperty property)
        {
            var field = property.GetDefinitionField();

            var checkBox = new Umbraco8CheckBox
            {
                ID = field.Name
            };

            bool val;
            // A null value, or text other than "true" or "false" in any case, leaves val false.
            // For example "1" gives an unchecked box.
            bool.TryParse(property.GetValue() != null ? TextSanitizer.SanitizeOutput(property.GetValue().ToString()) : "", out val);
            checkBox.Checked = val;
            checkBox.CssClass = "uc-check-box";
            return checkBox;
        }
    }

    public class Umbraco8CheckBox : CheckBox
    {
        protected override void Render(HtmlTextWriter writer)
        {
            // The class is added at render, after anything set earlier, so a factory-made box
            // renders with "uc-check-box zenvalix-toggle-check-box".
            CssClass += " zenvalix-toggle-check-box";
            base.Render(writer);
        }
    }
}
