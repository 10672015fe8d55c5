/*
 * Builds the definitions branch of the settings tree. GetChildren takes a node type and an id
 * string, picks a builder, and each builder queries the entity classes (definition types,
 * definitions and their fields, product definitions and their fields, data types and their enum
 * values) and turns each record into a TreeNodeContent with a name, icon, child flag and
 * context-menu options. Each node type given to an expandable node here matches a case in
 * GetChildren, so expanding it calls back into this class with that node's id. The field and
 * enum-value nodes are built as leaves, and their node types are not in Supports. Menu labels use
 * the culture captured at construction, while the root group names use the culture read again on
 * each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Security;

namespace ZenvaLix.Tree.Impl.Providers
{
    internal class SettingsDefinitionsProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
    {
        private readonly IUserService _userService;
        private readonly IDataTypeDefinitionInspector _dataTypeDefinitionInspector;
        /// <summary>
        /// Read once in the constructor and used for every option label, so option labels keep the
        /// culture of the user current at construction time.
        /// </summary>
        private readonly System.Globalization.CultureInfo _cultureInfo;
        public SettingsDefinitionsProvider(IUserService userService, IDataTypeDefinitionInspector dataTypeDefinitionInspector)
        {   
            _userService = userService;
            _dataTypeDefinitionInspector = dataTypeDefinitionInspector;
            _cultureInfo = _userService.GetCurrentUserCulture();
        }

        /// <summary>
        /// Plain string equality, so matching is exact and case-sensitive. The leaf types built
        /// below ("settingsDefinitionsProductDefinitionField",
        /// "settingsDefinitionsDynamicDefinitionField", "settingsDefinitionsDataTypeEnum") are not
        /// listed, and GetChildren would throw for them.
        /// </summary>
        public bool Supports(string nodeType)
        {
            return nodeType ==  "settingsDefinitions"
                   || nodeType == "settingsDefinitionsProductDefinitions"
                   || nodeType == "settingsDefinitionsDynamicDefinitions"
                   || nodeType == "settingsDefinitionsProductDefinition"
                   || nodeType == "settingsDefinitionsDynamicDefinition"
                   || nodeType == "settingsDefinitionsDataTypes"
                   || nodeType == "settingsDefinitionsDataType";
        }

        /// <summary>
        /// Only the cases for a single definition, definition type, product definition or data type
        /// parse the id; a non-numeric id there makes int.Parse throw. The root and the two group
        /// cases ignore the id, so group nodes can carry the fixed id -1. Any other node type
        /// throws NotSupportedException, so callers are expected to check Supports first.
        /// </summary>
        public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            switch (nodeType)
            {
                case "settingsDefinitions":
                    return BuildDefinitionItems();
                case "settingsDefinitionsProductDefinitions":
                    return BuildProductDefinitionsItems();
                case "settingsDefinitionsProductDefinition":
                    return BuildProductDefinitionItems(int.Parse(id));
                case "settingsDefinitionsDynamicDefinitions":
                    // The id here is a DefinitionTypeId, because
                    // BuildSettingsDefinitionDynamicDefinitionItem gives each definition-type node
                    // that id.
                    return BuildDynamicDefinitionsItems(int.Parse(id));
                case "settingsDefinitionsDynamicDefinition":
                    return BuildDynamicDefinitionFieldItems(int.Parse(id));
                case "settingsDefinitionsDataTypes":
                    return BuildDefinitionDataTypesItems();
                case "settingsDefinitionsDataType":
                    return BuildDefinitionDataTypeItems(int.Parse(id));
            }

            throw new NotSupportedException(nodeType);
        }
        /// <summary>
        /// Fixed order: the product-definitions group first, then one node per non-deleted
        /// definition type in SortOrder, then the data-types group last. With two live definition
        /// types, the root gets four children.
        /// </summary>
        private IList<ITreeNodeContent> BuildDefinitionItems()
        {

            System.Globalization.CultureInfo culture = _userService.GetCurrentUserCulture();
            var returnItems = new List<ITreeNodeContent>();

            returnItems.Add(BuildSettingsDefinitionProductDefinition(culture));

            foreach (DefinitionType definitionType in DefinitionType.Find(x => x.Deleted == false).OrderBy(x => x.SortOrder))
            {
                returnItems.Add(BuildSettingsDefinitionDynamicDefinitionItem(definitionType));
            }

            returnItems.Add(BuildSettingsDefinitionDataTypesItem(culture));

            return returnItems;
        }
        private TreeNodeContent BuildSettingsDefinitionDataTypesItem(System.Globalization.CultureInfo culture)
        {
            // Id -1 is a fixed value for this group node; GetChildren never parses it for this
            // type. HasChildren checks DataType.All(), while the list built for this node takes
            // only non-deleted data types.
            var treeNodeContent = new TreeNodeContent("settingsDefinitionsDataTypes", -1)
            {
                Name = GetLocalizedResourceText("menu_settings_definition_datatypes", culture),
                Icon = "ui-scroll-pane-list.png",
                HasChildren = DataType.All().Any(),
                Options = new List<ITreeNodeOption> { 
                           new TreeNodeOption
                            {
                                DisplayName = GetLocalizedResourceText("create_datatype", _cultureInfo),
                                OptionType = "createdatatype"
                            },
                            new TreeNodeOptionSeperator(),
                            new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_datatypes", _cultureInfo) }
                        }
            };
            return treeNodeContent;
        }
        /// <summary>
        /// Reads the user culture again on each call, so the display name follows the current user
        /// even though the option labels use _cultureInfo.
        /// </summary>
        private TreeNodeContent BuildSettingsDefinitionDynamicDefinitionItem(DefinitionType definitionType)
        {
            System.Globalization.CultureInfo culture = _userService.GetCurrentUserCulture();

            // Looks up the definition type's description by culture name, for example "en-US".
            var definitionTypeCulture = definitionType.GetDescription(culture.Name);

            var name = definitionTypeCulture.DisplayName;

            // Name falls back to definitionType.Name when the localized DisplayName is null or
            // empty. HasChildren is true only if some non-deleted Definition refers to this
            // definition type.
            var item = new TreeNodeContent("settingsDefinitionsDynamicDefinitions",  definitionType.DefinitionTypeId)
            {
                Name = !string.IsNullOrEmpty(name) ? name : definitionType.Name,
                Icon = "map.png",
                HasChildren = Definition.All().Any(x => !x.Deleted && x.DefinitionType == definitionType),
                Options = new List<ITreeNodeOption> { 
                           new TreeNodeOption
                            {
                                DisplayName = GetLocalizedResourceText("create_definition", _cultureInfo),
                                OptionType = "createdynamicproductdefinition"
                            },
                            new TreeNodeOptionSeperator(),
                            new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_definitions", _cultureInfo) }
                        },
            };
            return item;
        }

        /// <summary>
        /// Group node for product definitions, placed first under the root. It shares the fixed id
        /// -1 with the data-types group and is told apart only by its node type.
        /// </summary>
        private TreeNodeContent BuildSettingsDefinitionProductDefinition(System.Globalization.CultureInfo culture)
        {
            var treeNodeContent = new TreeNodeContent("settingsDefinitionsProductDefinitions", -1)
            {
                Name = GetLocalizedResourceText("menu_settings_definition_definitions_products", culture),
                Icon = "map.png",
                HasChildren = ProductDefinition.All().Any(),
                Options = new List<ITreeNodeOption> { 
                           new TreeNodeOption
                            {
                                DisplayName = GetLocalizedResourceText("create_productdefinition", _cultureInfo),
                                OptionType = "createproductdefinition"
                            },
                            new TreeNodeOptionSeperator(),
                            new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_productdefinitions", _cultureInfo) }
                        }
            };
            return treeNodeContent;
        }
        private IList<ITreeNodeContent> BuildProductDefinitionsItems()
        {
            // Only non-deleted product definitions, in SortOrder. Each one carries its
            // ProductDefinitionId, which GetChildren parses back when the node is expanded.
            return ProductDefinition.Find(x => x.Deleted == false).OrderBy(x => x.SortOrder)
                .Select(x =>
                {
                    var item = new TreeNodeContent("settingsDefinitionsProductDefinition",  x.ProductDefinitionId)
                    {
                        Name = x.Name,
                        Icon = "map.png",
                        HasChildren = x.ProductDefinitionFields.Count > 0,
                        Options = new List<ITreeNodeOption> {
                            new TreeNodeOption
                            {
                                OptionType = "createproductdefinitionfield",
                                DisplayName = GetLocalizedResourceText("create_productdefinitionfield", _cultureInfo)
                            },
                            new TreeNodeOptionSeperator(),
                            new TreeNodeOption
                            {
                                OptionType = "deleteproductdefinition",
                                DisplayName = GetLocalizedResourceText("delete_productdefinition", _cultureInfo)
                            },
                            new TreeNodeOptionSeperator(),
                            new TreeNodeOption
                            {
                                OptionType = "sortproductdefinitionrelations",
                                DisplayName = GetLocalizedResourceText("sort_definition_relations", _cultureInfo)
                            },
                            new TreeNodeOption
                            {
                                OptionType = "sortproductdefinitionfields",
                                DisplayName = GetLocalizedResourceText("sort_productdefinitionfields", _cultureInfo)
                            },
                            new TreeNodeOptionSeperator(),
                            new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_productdefinitionfields", _cultureInfo) }
                        },
                    };
                    return item;
                }).ToList<ITreeNodeContent>();
        }
        private IList<ITreeNodeContent> BuildProductDefinitionItems(int id)
        {
            // Pairs each field of the chosen product definition with a match in DataType.All(), so
            // a field whose data type has no match drops out. It then keeps pairs where neither
            // the field nor the data type is flagged Deleted, and sorts the fields by SortOrder.
            return ProductDefinition.SingleOrDefault(x => x.ProductDefinitionId == id).ProductDefinitionFields.Join(DataType.All(), field => field.DataType, datatype => datatype, (field, datatype) => new {field, datatype}).Where(a => a.field.Deleted == false && a.datatype.Deleted == false)
                .Select(a => a.field)
                .OrderBy(x => x.SortOrder)
                .Select(x =>
                {
                    // The third argument is the owning ProductDefinitionId, so the leaf carries
                    // both its field id and its parent's id. The icon comes from the field's data
                    // type.
                    var item = new TreeNodeContent("settingsDefinitionsProductDefinitionField", x.ProductDefinitionFieldId, x.ProductDefinition.ProductDefinitionId)
                    {
                        Name = x.Name,
                        ItemGuid = x.Guid,
                        Icon = x.DataType.GetIcon(),
                        HasChildren = false,
                        Options = new List<ITreeNodeOption> {
                            new TreeNodeOption
                            {
                                OptionType = "deletedefinitionfield",
                                DisplayName = GetLocalizedResourceText("delete_productdefinitionField", _cultureInfo)
                            }
                        }
                    };

                    return item;

                }).ToList<ITreeNodeContent>();
        }
        /// <summary>
        /// The id is a DefinitionTypeId. This lists every definition of that type that Find
        /// returns, in SortOrder, as an expandable node keyed by DefinitionId.
        /// </summary>
        private IList<ITreeNodeContent> BuildDynamicDefinitionsItems(int id)
        {
            var dynamicDefinitions = new List<ITreeNodeContent>();

            foreach (Definition definition in Definition.Find(x => x.DefinitionType.DefinitionTypeId == id).OrderBy(x => x.SortOrder).ToList())
            {
                TreeNodeContent dynamicDefinition = new TreeNodeContent("settingsDefinitionsDynamicDefinition", definition.DefinitionId)
                {
                    Name = definition.Name,
                    Icon = "map.png",
                    HasChildren = definition.DefinitionFields.Any()
                };


                dynamicDefinition.Options = new List<ITreeNodeOption>();

                dynamicDefinition.Options.Add(new TreeNodeOption
                {
                    OptionType = "createdynamicproductdefinitionfield",
                    DisplayName = GetLocalizedResourceText("create_definitionfield", _cultureInfo)
                });

                dynamicDefinition.Options.Add(new TreeNodeOptionSeperator());

                // Built-in definitions skip the delete and sort-relations options. A built-in one
                // gets create, separator, sort fields, separator, refresh. Any other gets create,
                // separator, delete, separator, sort relations, sort fields, separator, refresh.
                if (!definition.BuiltIn)
                {
                    dynamicDefinition.Options.Add(new TreeNodeOption
                    {
                        OptionType = "deletedynamicproductdefinition",
                        DisplayName = GetLocalizedResourceText("delete_definitionfield", _cultureInfo)
                    });

                    dynamicDefinition.Options.Add(new TreeNodeOptionSeperator());

                    dynamicDefinition.Options.Add(new TreeNodeOption
                    {
                        OptionType = "sortdefinitionrelations",
                        DisplayName = GetLocalizedResourceText("sort_definition_relations", _cultureInfo)
                    });
                }

                dynamicDefinition.Options.Add(new TreeNodeOption
                {
                    OptionType = "sortdefinitionfields",
                    DisplayName = GetLocalizedResourceText("sort_definitions", _cultureInfo)
                });

                dynamicDefinition.Options.Add(new TreeNodeOptionSeperator());

                dynamicDefinition.Options.Add(new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_definitions", _cultureInfo) });

                dynamicDefinitions.Add(dynamicDefinition);
            }

            return dynamicDefinitions;
        }
        /// <summary>
        /// The id is a DefinitionId. Fields come from DefinitionField.Find for that definition, in
        /// SortOrder, as leaf nodes.
        /// </summary>
        private IList<ITreeNodeContent> BuildDynamicDefinitionFieldItems(int id)
        {
            var returnItems = new List<ITreeNodeContent>();

            foreach (DefinitionField field in DefinitionField.Find(x => x.Definition.DefinitionId == id).OrderBy(x => x.SortOrder).ToList())
            {
                // Passes the parent definition id as the third argument, like the
                // product-definition field leaves.
                TreeNodeContent item = new TreeNodeContent("settingsDefinitionsDynamicDefinitionField", field.DefinitionFieldId, id)
                {
                    Name = field.Name,
                    ItemGuid = field.Guid,
                    Icon = field.DataType.GetIcon(),
                    HasChildren = false,
                    Options = new List<ITreeNodeOption>()
                };

                // Built-in fields keep an empty option list, so they show no delete action.
                if (!field.BuiltIn)
                {
                    item.Options.Add(new TreeNodeOption
                    {
                        DisplayName = GetLocalizedResourceText("delete_definitionfield", _cultureInfo),
                        OptionType = "deletedynamicdefinitionfield"
                    });
                }

                returnItems.Add(item);
            }
            return returnItems;
        }
        /// <summary>
        /// Lists non-deleted data types in the order Find returns them, with no sort. Each node is
        /// named by TypeName and is expandable when the type has enum values.
        /// </summary>
        private IList<ITreeNodeContent> BuildDefinitionDataTypesItems()
        {
            IList<DataType> dataTypes = DataType.Find(x => x.Deleted == false);
            var dataTypeItems = new List<ITreeNodeContent>();

            dataTypes.ToList().ForEach(x =>
            {
                var item = new TreeNodeContent("settingsDefinitionsDataType",  x.DataTypeId)
                {
                    Name = x.TypeName,
                    Icon = x.GetIcon(),
                    HasChildren = x.DataTypeEnums.Count > 0,
                    Options = new List<ITreeNodeOption>()
                };

                // Every option is added inside this branch, so built-in data types, enum ones
                // included, get no menu at all.
                if (!x.BuiltIn)
                {
                    item.Options.Add(new TreeNodeOption
                    {
                        DisplayName = GetLocalizedResourceText("delete_datatype", _cultureInfo),
                        OptionType = "deletedatatype"
                    });

                    // Prefers the inspector's definition name. It falls back to the entity's
                    // DefinitionName when the result is null or its ToString() is empty.
                    var dataTypeDefintion = _dataTypeDefinitionInspector.GetDataTypeDefintion(x);
                    if (dataTypeDefintion == null || string.IsNullOrEmpty(dataTypeDefintion.ToString()))
                    {
                        dataTypeDefintion = x.DefinitionName;
                    }
                    // For enum kinds, the create-enum option goes in at index 0 so it comes before
                    // delete, and a separator and refresh are added after. A non-built-in "Enum"
                    // type ends up with create value, delete, separator, refresh. Any other
                    // non-built-in type has only delete.
                    if (dataTypeDefintion == "Enum" || dataTypeDefintion == "EnumMultiSelect")
                    {
                        item.Options.Insert(0, new TreeNodeOption
                        {
                            DisplayName = GetLocalizedResourceText("create_datatypeenum", _cultureInfo),
                            OptionType = "createdatatypeenum"
                        });

                        item.Options.Add(new TreeNodeOptionSeperator());

                        item.Options.Add(new TreeNodeOptionRefresh
                        {
                            DisplayName = GetLocalizedResourceText("refresh_datatypeenums", _cultureInfo)
                        });
                    }


                }
                dataTypeItems.Add(item);
            });

            return dataTypeItems;
        }
        /// <summary>
        /// The id is a DataTypeId. This lists that type's non-deleted enum values in SortOrder as
        /// leaves named by Value, each with a single delete option.
        /// </summary>
        private IList<ITreeNodeContent> BuildDefinitionDataTypeItems(int id)
        {
            return DataTypeEnum.Find(x => x.DataType.DataTypeId == id && x.Deleted == false).OrderBy(x => x.SortOrder)
                .Select(x =>
                {
                    var item = new TreeNodeContent("settingsDefinitionsDataTypeEnum",  x.DataTypeEnumId)
                    {
                        Name = x.Value,
                        Icon = "ui-button.png",
                        HasChildren = false,
                        Options = new List<ITreeNodeOption> { new TreeNodeOption
                            {
                                DisplayName = GetLocalizedResourceText("delete_datatypeenum", _cultureInfo),
                                OptionType = "deletedatatypeenum"
                            }
                         }
                    };

                    return item;

                }).ToList<ITreeNodeContent>();
        }
    }
}
