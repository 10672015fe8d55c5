/*
 * Removes a data-type enum value chosen in the tree. The id comes from Alias once
 * "settingsDefinitionsDataTypeEnum_" is removed, and Delete returns false if the id doesn't parse
 * or the enum isn't found.
 */
using System;

namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    using EntitiesV2;
    using Infrastructure;

    public class DataTypeEnumTask : Task
    {
        public override bool Delete()
        {
            int id;
            if (TryGetId(out id))
            {
                DataTypeEnum dataTypeEnum = DataTypeEnum.Get(id);
                if (dataTypeEnum == null) { return false; }
                DataType dataType = dataTypeEnum.DataType;
                // No delete pipeline is used. The enum is taken out of its parent's DataTypeEnums,
                // and the parent is then saved through the "SaveDataType" pipeline.
                dataType.DataTypeEnums.Remove(dataTypeEnum);
                
                ObjectFactory.Instance.Resolve<Pipelines.IPipeline<DataType>>("SaveDataType").Execute(dataType);
                return true;
            }
            return false;
        }

        bool TryGetId(out int id)
        {
            return int.TryParse(Alias.Replace("settingsDefinitionsDataTypeEnum_", string.Empty), out id);
        }
    }
}
