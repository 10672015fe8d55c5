/*
 * Writes an incoming DataTypeItem into the stored DataType entities. The matching DataType is
 * found by Guid or newly created, its scalar fields are overwritten from the item, its enum values
 * are synchronised by Guid and their descriptions by culture code, and the entity is then saved.
 * Items of any other kind pass through untouched.
 */
namespace ZenvaLix.Umbraco7.UaaS.Extractors
{
    using Umbraco.Courier.Core;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZenvaLix.EntitiesV2;
    using Items;

    [Serializable]
    public class DataTypeExtractor : IExtractor
    {
        /// <summary>
        /// Returns the same instance it received, so it can sit in a chain of extractors without
        /// changing what later steps see; only a DataTypeItem causes a write.
        /// </summary>
        public Item Extract(Item item)
        {
            if (item is DataTypeItem dataTypeItem)
            {
                Extract(dataTypeItem);
            }

            return item;
        }

        protected virtual void Extract(DataTypeItem item)
        {
            // A new DataType gets no Guid here; UpdateDataTypeFromItem assigns item.Guid before
            // Save, so a later run finds this row by that Guid.
            var dataType =
                DataType.FirstOrDefault(x => x.Guid == item.Guid) ??
                new DataType();

            // All fields and enums are applied in memory first; Save is called once at the end.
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
            // Both queries are deferred; toDelete is materialised with ToList so that removing
            // from DataTypeEnums does not change the sequence being enumerated. Example: stored
            // enums A, B, C and item enums B, D give toDelete A and C, after which B is updated
            // and D is added.
            var itemGuids = dataType.DataTypeEnums.Select(x => x.Guid);
            var gulidsToDelete = item.DataTypeEnums.Select(y => y.Guid);

            var toDelete = itemGuids.Except(gulidsToDelete).ToList();

            foreach (var guidToDelete in toDelete)
            {
                // First cannot fail here because each guid in toDelete was taken from this same
                // collection.
                var dataEnum = dataType.DataTypeEnums.First(x => x.Guid == guidToDelete);
                dataType.DataTypeEnums.Remove(dataEnum);
            }

            foreach (var enumItemToUpdate in item.DataTypeEnums)
            {
                var dataTypeEnum = dataType.DataTypeEnums.FirstOrDefault(x => x.Guid == enumItemToUpdate.Guid);
                if (dataTypeEnum == null)
                {
                    dataTypeEnum = new DataTypeEnum();
                    dataType.AddDataTypeEnum(dataTypeEnum);
                }

                dataTypeEnum.Deleted = enumItemToUpdate.Deleted;
                dataTypeEnum.Value = enumItemToUpdate.Value;
                dataTypeEnum.Guid = enumItemToUpdate.Guid;
                dataTypeEnum.SortOrder = enumItemToUpdate.SortOrder;

                // Descriptions are matched by CultureCode and only added or overwritten; a stored
                // description whose culture is absent from the item is left in place.
                foreach (var itemDescription in enumItemToUpdate.DataTypeEnumDescriptions)
                {
                    var dataTypeEnumDescription =
                        dataTypeEnum.DataTypeEnumDescriptions.FirstOrDefault(x =>
                            x.CultureCode == itemDescription.CultureCode);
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
