/*
 * Deletes a data type node. The id is Alias minus "settingsDefinitionsDataType_", and the loaded
 * data type runs through "DeleteDataType". Delete returns false when parsing fails or no data type
 * exists.
 */
using System;

namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    using EntitiesV2;
    using Infrastructure;

    public class DataTypeTask : Task
    {
        public override bool Delete()
        {
            int id;
            if (TryGetDataTypeId(out id))
            {
                DataType dataType = DataType.Get(id);
                if (dataType == null) { return false; }

                ObjectFactory.Instance.Resolve<Pipelines.IPipeline<DataType>>("DeleteDataType").Execute(dataType);
                return true;
            }
            return false;
        }

        bool TryGetDataTypeId(out int id)
        {
            return int.TryParse(Alias.Replace("settingsDefinitionsDataType_", string.Empty), out id);
        }
    }
}
