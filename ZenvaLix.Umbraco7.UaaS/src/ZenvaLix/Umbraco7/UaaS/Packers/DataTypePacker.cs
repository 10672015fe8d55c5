/*
 * Turns a stored, non-built-in data type, found by the Guid in a Courier item identifier, into a
 * DataTypeItem for packing. PackAsItem parses the id, looks the data type up through the
 * repository and hands it to a chain of mappers: first the data type, then each of its enum
 * values, then each value's culture-specific descriptions. When the lookup finds nothing, or any
 * step throws, the caller gets null instead of an item.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco7.UaaS.Items;
using System;
using System.Linq;
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Packers
{
    public class DataTypePacker : IPacker
    {
        private readonly IRepository<DataType> _dataTypeRepository;

        public DataTypePacker(IRepository<DataType> dataTypeRepository)
        {
            _dataTypeRepository = dataTypeRepository;
        }

        /// <summary>
        /// Any exception is swallowed and returns null, for example a FormatException from an id
        /// such as "abc" that is not a Guid. This is the same result as a missing or built-in data
        /// type.
        /// </summary>
        public Item PackAsItem(ItemIdentifier itemIdentifier)
        {
            try
            {
                var id = Guid.Parse(itemIdentifier.Id);
                // The !BuiltIn filter means built-in data types are never packed, so BuiltIn on
                // any item returned from here is false.
                var dataType = _dataTypeRepository.Select().FirstOrDefault(x => x.Guid == id && !x.BuiltIn);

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
            // Name and TypeName are both filled from the data type's TypeName.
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

            // DataTypeEnums is assigned only when there is at least one enum; with none, the item
            // keeps its own initial value for that property. Enum descriptions follow the same
            // rule.
            if (dataType.DataTypeEnums.Any())
            {
                result.DataTypeEnums = dataType.DataTypeEnums.Select(MapDataTypeEnumToItem).ToList();
            }

            return result;
        }

        private DataTypeEnumItem MapDataTypeEnumToItem(DataTypeEnum enumm)
        {
            var result = new DataTypeEnumItem
            {
                Guid = enumm.Guid,
                Value = enumm.Value,
                Deleted = enumm.Deleted,
                SortOrder = enumm.SortOrder
            };

            if (enumm.DataTypeEnumDescriptions.Any())
            {
                result.DataTypeEnumDescriptions = enumm.DataTypeEnumDescriptions
                    .Select(MapDataTypeEnumDescriptionToItem).ToList();
            }

            return result;
        }

        private DataTypeEnumDescriptionItem MapDataTypeEnumDescriptionToItem(DataTypeEnumDescription arg)
        {
            var result = new DataTypeEnumDescriptionItem
            {
                Description = arg.Description,
                DisplayName = arg.DisplayName,
                CultureCode = arg.CultureCode
            };
            return result;
        }
    }
}
