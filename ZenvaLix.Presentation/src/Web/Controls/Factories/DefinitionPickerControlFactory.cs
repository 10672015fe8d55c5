/*
 * Renders a drop-down for choosing a definition type. It holds a fixed, localized "product" option
 * with value "ProductDefinition", then every non-deleted DefinitionType from the repository in
 * SortOrder order, keyed by Id. The property's stored value selects the matching option by string
 * comparison. Option texts are sanitized, and the product label comes from the Admin global
 * resources for the current user's culture.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Factories
{
    public class DefinitionPickerControlFactory : IControlFactory
    {
        private readonly IUserService _userService;
        private readonly IRepository<DefinitionType> _definitionTypeRepository;
        private readonly IDataTypeDefinitionInspector _dataTypeDefinitionInspector;
        [Mandatory]
        public ITextSanitizer TextSanitizer { get; set; }

        public DefinitionPickerControlFactory(IUserService userService, IRepository<DefinitionType> definitionTypeRepository, IDataTypeDefinitionInspector dataTypeDefinitionInspector)
        {
            _userService = userService;
            _definitionTypeRepository = definitionTypeRepository;
            _dataTypeDefinitionInspector = dataTypeDefinitionInspector;
        }

        public bool Supports(DataType dataType)
        {
            return _dataTypeDefinitionInspector.GetDataTypeDefintion(dataType).Equals("DefinitionPicker", StringComparison.InvariantCultureIgnoreCase);
        }

        public Control GetControl(IProperty property)
        {
            DropDownList definitionPicker = new DropDownList();
            // The product option is always added first, so when nothing matches it is the one the
            // drop-down shows.
            var productOption = GetProductOption();

            if (property.GetValue() != null)
            {
                productOption.Selected = property.GetValue().ToString() == productOption.Value;
            }
            
            definitionPicker.Items.Add(productOption);

            // Types with Deleted set are left out, so a saved Id that points to a deleted type
            // selects nothing.
            foreach (var definitionType in _definitionTypeRepository.Select(x => !x.Deleted).OrderBy( x => x.SortOrder))
            {
                ListItem listItem = new ListItem(TextSanitizer.SanitizeOutput(definitionType.Name), definitionType.Id.ToString());
                
                if (property.GetValue() != null)
                {
                    // Ids are compared as text, for example a stored "3" selects the type whose Id
                    // is 3.
                    listItem.Selected = property.GetValue().ToString() == definitionType.Id.ToString();
                }
                
                definitionPicker.Items.Add(listItem);
            }
            
            return definitionPicker;
        }

        private ListItem GetProductOption()
        {
            var currentClientCulture = _userService.GetCurrentUserCulture();
            var key = "definition_type_" + "product";
            // If the Admin resources have no entry for "definition_type_product" in that culture,
            // the key itself becomes the label.
            var resourceText = HttpContext.GetGlobalResourceObject("Admin", key, currentClientCulture);
            var resx = resourceText != null ? resourceText.ToString() : key;

            return new ListItem(TextSanitizer.SanitizeOutput(resx), "ProductDefinition");
        }


    }

}
