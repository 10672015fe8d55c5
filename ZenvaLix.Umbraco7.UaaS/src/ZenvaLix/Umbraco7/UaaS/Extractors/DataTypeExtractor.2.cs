/*
 * Writes an incoming DataTypeItem into the stored DataType that has the same Guid, and creates a
 * new one when none matches. Extract(Item) picks out data type items and passes them to the
 * protected overload. That overload copies the scalar fields, then reconciles the enum values and
 * their per-culture descriptions, and saves once at the end. Every step after the public entry
 * point is virtual, so a subclass can replace one stage of the copy without rewriting the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco7.UaaS.Items;
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Extractors
{
    public class DataTypeExtractor : IExtractor
    {
        /// <summary>
        ///     Extracts the specified item and returns the extracted item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>Extracted item.</returns>
        public Item Extract(Item item)
        {
            // Items of any other type are ignored, and in both cases the same input instance is
            // returned.
            if (item is DataTypeItem)
                Extract(item as DataTypeItem);
            return item;
        }

        protected virtual void Extract(DataTypeItem item)
        {
            // The lookup uses the Guid only. A newly created DataType receives its Guid later, in
            // UpdateDataTypeFromItem, and Save runs only after all fields and enums have been set.
            DataType dataType = DataType.FirstOrDefault(x => x.Guid == item.Guid) ?? new DataType();
            UpdateDataTypeFromItem(dataType, item);
            dataType.Save();
        }

        protected virtual void UpdateDataTypeFromItem(DataType dataType, DataTypeItem item)
        {
            dataType.TypeName = item.TypeName;
            dataType.Nullable = item.Nullable;
            dataType.ValidationExpression = item.ValidationExpression;
            dataType.BuiltIn = item.BuiltIn;
            dataType.DefinitionName = item.DefinitionName;
            dataType.Deleted = item.Deleted;
            dataType.Guid = item.Guid;
            dataType.CreatedOn = item.CreatedOn;
            dataType.CreatedBy = item.CreatedBy;
            dataType.ModifiedOn = item.ModifiedOn;
            dataType.ModifiedBy = item.ModifiedBy;

            ExtractEnums(dataType, item);
        }

        protected virtual void ExtractEnums(DataType dataType, DataTypeItem item)
        {
            // Enum rows are matched by Guid. For example, stored A,B and incoming B,C removes A
            // here, then the next loop updates B and creates C.
            List<Guid> guidsToDelete =
                dataType.DataTypeEnums.Select(x => x.Guid).Except(item.DataTypeEnums.Select(y => y.Guid)).ToList();

            foreach (var guidToDelete in guidsToDelete)
            {
                DataTypeEnum dataTypeEnum = dataType.DataTypeEnums.First(x => x.Guid == guidToDelete);
                dataType.DataTypeEnums.Remove(dataTypeEnum);
            }

            foreach (var enumItemToUpdate in item.DataTypeEnums)
            {
                // A missing enum is attached through AddDataTypeEnum before its values are copied,
                // so new and existing rows take the same assignment path below.
                DataTypeEnum dataTypeEnum =
                    dataType.DataTypeEnums.FirstOrDefault(x => x.Guid == enumItemToUpdate.Guid);

                if (dataTypeEnum == null)
                {
                    dataTypeEnum = new DataTypeEnum();
                    dataType.AddDataTypeEnum(dataTypeEnum);
                }

                dataTypeEnum.Deleted = enumItemToUpdate.Deleted;
                dataTypeEnum.Value = enumItemToUpdate.Value;
                dataTypeEnum.Guid = enumItemToUpdate.Guid;
                dataTypeEnum.SortOrder = enumItemToUpdate.SortOrder;

                // Descriptions are matched by culture code and are only added or updated. A stored
                // culture that is absent from the item is kept.
                foreach (var itemDescription in enumItemToUpdate.DataTypeEnumDescriptions)
                {
                    DataTypeEnumDescription dataTypeEnumDescription =
                        dataTypeEnum.DataTypeEnumDescriptions.FirstOrDefault(
                            x => x.CultureCode == itemDescription.CultureCode);

                    if (dataTypeEnumDescription == null)
                    {
                        dataTypeEnumDescription = new DataTypeEnumDescription();
                        dataTypeEnum.AddDescription(dataTypeEnumDescription);
                    }

                    dataTypeEnumDescription.CultureCode = itemDescription.CultureCode;
                    dataTypeEnumDescription.Description = itemDescription.Description;
                    dataTypeEnumDescription.DisplayName = itemDescription.DisplayName;
                }
            }
        }
    }
}
