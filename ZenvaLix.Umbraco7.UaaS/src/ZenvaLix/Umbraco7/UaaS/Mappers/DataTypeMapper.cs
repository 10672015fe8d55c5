/*
 * Turns a data type identifier into a packable item. MapToItem parses the Guid, finds a data type
 * with that Guid that is not built in, and copies it into a DataTypeItem together with its enum
 * values and their per-culture descriptions. Any failure along the way ends in null instead of an
 * exception, from a malformed id to an error while copying.
 */
using System;
using System.Linq;
using Umbraco.Courier.Core;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco7.UaaS.Items;
using ZenvaLix.Umbraco7.UaaS.Providers;

namespace ZenvaLix.Umbraco7.UaaS.Mappers
{
    public class DataTypeMapper : IMapper
    {
        public Item MapToItem(ItemIdentifier itemIdentifier)
        {
            try
            {
                // Guid.Parse throws on a malformed id, and the catch below turns that into null,
                // as it does for any error raised while mapping.
                var id = Guid.Parse(itemIdentifier.Id);
                // Built-in data types are excluded, so asking for one returns null just as an
                // unknown Guid does.
                DataType dataType = DataType.FirstOrDefault(x => x.Guid == id && !x.BuiltIn);
                if (dataType == null)
                {
                    return null;
                }
                return MapDataTypeToItem(dataType);
            }
            catch
            {
                return null;
            }
            
        }

        private Item MapDataTypeToItem(DataType dataType)
        {
           // Name is filled from TypeName, so both item properties hold the same text.
           var result = new DataTypeItem
            {
                Name = dataType.TypeName,

                TypeName = dataType.TypeName,
                Nullable = dataType.Nullable,
                ValidationExpression = dataType.ValidationExpression,
                BuiltIn = dataType.BuiltIn,
                DefinitionName = dataType.DefinitionName,
                Deleted = dataType.Deleted,
                Guid = dataType.Guid,
                CreatedBy = dataType.CreatedBy,
                CreatedOn = dataType.CreatedOn,
                ModifiedBy = dataType.ModifiedBy,
                ModifiedOn = dataType.ModifiedOn
            };
            // DataTypeEnums is assigned only when enum values exist; with none, it keeps whatever
            // value the new item starts with.
            if(dataType.DataTypeEnums.Any())
            {
                result.DataTypeEnums = dataType.DataTypeEnums.Select(MapDataTypeEnumToItem).ToList();
            }
            return result;
        }

        private DataTypeEnumItem MapDataTypeEnumToItem(DataTypeEnum enumm)
        {
            DataTypeEnumItem enumItem = new DataTypeEnumItem
            {
                Guid = enumm.Guid,
                Value = enumm.Value,
                Deleted = enumm.Deleted,
                SortOrder = enumm.SortOrder
            };
            // Descriptions follow the same rule and are assigned only when at least one exists.
            if(enumm.DataTypeEnumDescriptions.Any())
            {
                enumItem.DataTypeEnumDescriptions =
                    enumm.DataTypeEnumDescriptions.Select(MapDataTypeEnumDescriptionToItem).ToList();
            }

            return enumItem;
        }

        private DataTypeEnumDescriptionItem MapDataTypeEnumDescriptionToItem(DataTypeEnumDescription arg)
        {
            DataTypeEnumDescriptionItem descriptionItem = new DataTypeEnumDescriptionItem
            {
                Description = arg.Description,
                DisplayName = arg.DisplayName,
                CultureCode = arg.CultureCode
            };
            return descriptionItem;
        }
    }
}
