/*
 * Lists, in a drop-down, the definitions that belong to one definition type, taken from the
 * "Definition Type" setting stored on the property's data type. Each option shows the sanitized
 * definition name and carries the definition Id. The option whose Id text equals the property's
 * current value is selected.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Factories
{
    public class DefinitionTypePickerControlFactory : IControlFactory
    {
        private readonly IRepository<Definition> _definitionRepository;
        private readonly IEntityPropertyValueService _entityPropertyValueService;
        private readonly IDataTypeDefinitionInspector _dataTypeDefinitionInspector;
        [Mandatory]
        public ITextSanitizer TextSanitizer { get; set; }

        public DefinitionTypePickerControlFactory(IRepository<Definition> definitionRepository, IEntityPropertyValueService entityPropertyValueService, IDataTypeDefinitionInspector dataTypeDefinitionInspector)
        {
            _definitionRepository = definitionRepository;
            _entityPropertyValueService = entityPropertyValueService;
            _dataTypeDefinitionInspector = dataTypeDefinitionInspector;
        }

        public bool Supports(DataType dataType)
        {
            return _dataTypeDefinitionInspector.GetDataTypeDefintion(dataType).Equals("DefinitionTypePicker", StringComparison.InvariantCultureIgnoreCase);
        }

        public Control GetControl(IProperty property)
        {
            DropDownList styledDefinitionsPicker = new DropDownList();
            // The setting is kept as a string and compared with each DefinitionTypeId rendered by
            // ToString, so "5" matches id 5, but "05" matches nothing and gives an empty list.
            string definitionTypeId = GetAllowPickerType(property);

            foreach (var definition in _definitionRepository.Select(x => x.DefinitionType.DefinitionTypeId.ToString() == definitionTypeId))
            {
                ListItem listItem = new ListItem(TextSanitizer.SanitizeOutput(definition.Name), definition.Id.ToString());

                if (property.GetValue() != null)
                {
                    // Without a stored value no option is marked, and the first definition is
                    // shown.
                    listItem.Selected = property.GetValue().ToString() == definition.Id.ToString();
                }

                styledDefinitionsPicker.Items.Add(listItem);
            }

            return styledDefinitionsPicker;
        }

        /// <summary>
        /// ToString throws if no "Definition Type" value is stored for the data type.
        /// </summary>
        private string GetAllowPickerType(IProperty property)
        {
            var dataType = property.GetDefinitionField().DataType;
            var entityType = _entityPropertyValueService.GetPropertyValue(dataType.Definition, dataType.Guid, "Definition Type");
            return entityType.ToString();
        }
    }

}
