/*
 * Produces an ASP.NET CheckBox for properties whose data type resolves to the Boolean definition,
 * and lists that one definition when enumerated. A caller checks Supports first, then GetControl
 * reads the property value as text and parses it into the checked state. TextSanitizer is set as a
 * property, not through the constructor, so it must be assigned before GetControl runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Factories
{
    public class CheckBoxControlFactory : IControlFactory, IEnumerable<DataTypeDefinition>
    {
        private readonly IDataTypeDefinitionInspector _dataTypeDefinitionInspector;
        [Mandatory]
        public ITextSanitizer TextSanitizer { get; set; }
        private DataTypeDefinition Definition = new DataTypeDefinition("Boolean");

        public CheckBoxControlFactory(IDataTypeDefinitionInspector dataTypeDefinitionInspector)
        {
            _dataTypeDefinitionInspector = dataTypeDefinitionInspector;
        }
        
		public virtual bool Supports(DataType dataType)
        {
            // Compares the inspector's definition name with "Boolean", ignoring case, so "boolean"
            // matches too.
            return _dataTypeDefinitionInspector.GetDataTypeDefintion(dataType).Equals(Definition.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        public virtual Control GetControl(IProperty property)
        {
            var field = property.GetDefinitionField();

            var checkBox = new CheckBox { ID = field.Name };

          
            bool isChecked;
            // The TryParse result is ignored: a null value, an empty string or any text other than
            // true/false (in any case) leaves isChecked false, so the box starts unchecked.
            bool.TryParse(property.GetValue() != null ? TextSanitizer.SanitizeOutput(property.GetValue().ToString()) : "", out isChecked);
            checkBox.Checked = isChecked;
            checkBox.CssClass = "uc-check-box";
            return checkBox;
        }

        /// <summary>
        /// Yields exactly one item, the Boolean definition, which is the set of definitions this
        /// factory handles.
        /// </summary>
        public IEnumerator<DataTypeDefinition> GetEnumerator()
        {
            yield return Definition;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
