/*
 * Looks up a data type by the GUID in a Courier item identifier and copies it into a DataTypeItem,
 * along with its enum values and their per-culture descriptions. PackAsItem parses the id and
 * queries the repository, then passes the entity down a chain of mapping methods, each of which
 * converts one level of the nested structure. Lookup and mapping failures both come back as null
 * rather than as an exception.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using Umbraco.Courier.Core;
using ZenvaLix.Umbraco7.UaaS.Items;

namespace ZenvaLix.Umbraco7.UaaS.Packers
{
	public class DataTypePacker : IPacker
	{
		private readonly IRepository<DataType> _dataTypeRepository;

		public DataTypePacker(IRepository<DataType> dataTypeRepository)
		{
			_dataTypeRepository = dataTypeRepository;
		}

		public Item PackAsItem(ItemIdentifier itemIdentifier)
		{
			try
			{
				var guid = Guid.Parse(itemIdentifier.Id);
				// Entities flagged BuiltIn are skipped, so asking for one returns null, just as an
				// unknown GUID does.
				var dataType = _dataTypeRepository.Select().FirstOrDefault(x => x.Guid == guid && x.BuiltIn == false);
				if (dataType == null)
				{
					return null;
				}

				return MapDataTypeToItem(dataType);
			}
			catch
			{
				// Any exception ends here as null, including the FormatException that Guid.Parse
				// throws for a malformed id.
				return null;
			}
		}

		private Item MapDataTypeToItem(DataType dataType)
		{
			// Name is filled from TypeName, so both properties carry the same value.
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

			// With no enums, DataTypeEnums keeps whatever value DataTypeItem starts with and is
			// not set to an empty list.
			if (dataType.DataTypeEnums.Any())
			{
				result.DataTypeEnums = dataType.DataTypeEnums.Select(MapDataTypeEnumToItem).ToList();
			}

			return result;
		}

		private DataTypeEnumItem MapDataTypeEnumToItem(DataTypeEnum enumm)
		{
			var item = new DataTypeEnumItem
			{
				Guid = enumm.Guid,
				Value = enumm.Value,
				Deleted = enumm.Deleted,
				SortOrder = enumm.SortOrder
			};

			if (enumm.DataTypeEnumDescriptions.Any())
			{
				item.DataTypeEnumDescriptions =
					enumm.DataTypeEnumDescriptions.Select(MapDataTypeEnumDescriptionToItem).ToList();
			}

			return item;
		}

		private DataTypeEnumDescriptionItem MapDataTypeEnumDescriptionToItem(DataTypeEnumDescription arg)
		{
			return new DataTypeEnumDescriptionItem
			{
				Description = arg.Description,
				DisplayName = arg.DisplayName,
				CultureCode = arg.CultureCode
			};
		}
	}
}
