/*
 * Handles ServiceStack DELETE requests for product definitions, dynamic definitions, their fields,
 * data types and data type enum values, one handler per request DTO. Each DTO binds its id from
 * the route, and each handler deletes the entities whose id equals it through the entity class's
 * static Delete predicate. Deleting a data type is the one multi-step case, because its enum
 * values are removed before the type itself.
 */
using System.Collections.Generic;
using System.Linq;
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Api.Web.Services.Definitions
{
    [Route("/Settings/Definitions/ProductDefinition/{DefinitionId}/delete")]
    public class DeleteProductDefinition : IReturnVoid
    {
        public int DefinitionId { get; set; }
    }

    [Route("/Settings/Definitions/ProductDefinitionField/{DefinitionFieldId}/delete")]
    public class DeleteProductDefinitionField : IReturnVoid
    {
        public int DefinitionFieldId { get; set; }
    }

    [Route("/Settings/Definitions/DynamicDefinition/{DefinitionId}/delete")]
    public class DeleteDynamicDefinition : IReturnVoid
    {
        public int DefinitionId { get; set; }
    }

    [Route("/Settings/Definitions/DynamicDefinitionField/{DefinitionFieldId}/delete")]
    public class DeleteDynamicDefinitionField : IReturnVoid
    {
        public int DefinitionFieldId { get; set; }
    }

    [Route("/Settings/Definitions/DataType/{DataTypeId}/delete")]
    public class DeleteDataType : IReturnVoid
    {
        public int DataTypeId { get; set; }
    }

    [Route("/Settings/Definitions/DataTypeEnum/{DataTypeEnumId}/delete")]
    public class DeleteDataTypeEnum : IReturnVoid
    {
        public int DataTypeEnumId { get; set; }
    }

    public class DefinitionsService : Service, IPelbeRenService
    {
        public void Delete(DeleteProductDefinition request)
        {
            ProductDefinition.Delete(x => x.ProductDefinitionId == request.DefinitionId);
        }

        public void Delete(DeleteProductDefinitionField request)
        {
            ProductDefinitionField.Delete(x => x.ProductDefinitionFieldId == request.DefinitionFieldId);
        }

        public void Delete(DeleteDynamicDefinition request)
        {
            Definition.Delete(x => x.DefinitionId == request.DefinitionId);
        }

        public void Delete(DeleteDynamicDefinitionField request)
        {
            DefinitionField.Delete(x => x.DefinitionFieldId == request.DefinitionFieldId);
        }

        public void Delete(DeleteDataType request)
        {
            // Finds the enum values whose DataType has the requested id; for example, DataTypeId 7
            // with three enum rows yields three matches.
            IList<DataTypeEnum> dataTypeEnums = DataTypeEnum.Find(x => x.DataType.DataTypeId == request.DataTypeId);

            // The enum delete is issued only when at least one enum exists, and it runs first so
            // that no enum is left referring to the data type removed below.
            if (dataTypeEnums.Any())
            {
                DataTypeEnum.Delete(x => x.DataType.DataTypeId == request.DataTypeId);
            }

            DataType.Delete(x => x.DataTypeId == request.DataTypeId);
        }

        /// <summary>
        /// Removes one enum value only; the data type it belongs to is kept.
        /// </summary>
        public void Delete(DeleteDataTypeEnum request)
        {
            DataTypeEnum.Delete(x => x.DataTypeEnumId == request.DataTypeEnumId);
        }
    }
}
