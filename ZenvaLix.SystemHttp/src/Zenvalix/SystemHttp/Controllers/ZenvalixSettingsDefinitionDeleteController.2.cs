/*
 * Exposes HTTP endpoints under zenvalixapi/Settings/Definitions that remove product definitions,
 * product definition fields, dynamic definitions, definition fields, data types and data type
 * enums. Every action resolves a named pipeline from ObjectFactory, loads the entity by its id,
 * returns 400 with a not-found message when the lookup gives null, and otherwise runs the pipeline
 * and returns 200 with no body. Whole entities go through a delete pipeline. Child items are
 * detached from their parent, and the parent is then passed to its save pipeline. Action names
 * begin with Delete, which Web API maps to the HTTP DELETE verb.
 */
using System.Web.Http;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.SystemHttp.Attributes;

namespace ZenvaLix.SystemHttp.Controllers
{
    [RoutePrefix("zenvalixapi/Settings/Definitions")]
    [IsAuthenticated]
    [IsInRole(typeof(SettingsRole))]
    public class ZenvalixSettingsDefinitionDeleteController : ApiController
    {
        #region Product-definitions
        [Route("ProductDefinition/{definitionId}/delete")]
        public IHttpActionResult DeleteProductDefinition(int definitionId)
        {
            // The pipeline is resolved before the lookup, so it is resolved even when the id is
            // unknown. Product definitions use the same "DeleteDefinition" pipeline, typed on
            // IDefinition, as DeleteDefinition below.
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<IDefinition>>("DeleteDefinition");
            var productDefinition = ProductDefinition.Get(definitionId);
            if (productDefinition == null)
            {
                return BadRequest(string.Format("Product Definition with id {0} was not found.", definitionId));
            }
            
            pipeline.Execute(productDefinition);

            return Ok();
        }

        [Route("ProductDefinitionField/{definitionFieldId}/delete")]
        public IHttpActionResult DeleteProductDefinitionField(int definitionFieldId)
        {
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<ProductDefinitionField>>("DeleteProductDefinitionField");
            var productDefinitionField = ProductDefinitionField.Get(definitionFieldId);
            if (productDefinitionField == null)
            {
                return BadRequest(string.Format("Product Definition Field with id {0} was not found.", definitionFieldId));
            }
            
            pipeline.Execute(productDefinitionField);

            return Ok();
        }
        #endregion

        #region Definitions
        [Route("DynamicDefinition/{definitionId}/delete")]
        public IHttpActionResult DeleteDefinition(int definitionId)
        {
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<IDefinition>>("DeleteDefinition");
            var definiton = Definition.Get(definitionId);
            if (definiton == null)
            {
                return BadRequest(string.Format("Definition with id {0} was not found.", definitionId));
            }
            
            pipeline.Execute(definiton);

            return Ok();
        }

        /// <summary>
        /// The {definintionFieldId} placeholder must keep exactly the spelling of the method
        /// parameter, or Web API cannot bind the id.
        /// </summary>
        [Route("DynamicDefinitionField/{definintionFieldId}/delete")]
        public IHttpActionResult DeleteDefinitionField(int definintionFieldId)
        {
            // No delete pipeline is used for a field. The field is removed from its owning
            // definition's DefinitionFields, and the parent is then run through "SaveDefinition",
            // so the removal takes effect by saving the parent.
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<IDefinition>>("SaveDefinition");
            var definitionField = DefinitionField.Get(definintionFieldId);
            if (definitionField == null)
            {
                return BadRequest(string.Format("Definition Field with id {0} was not found.", definintionFieldId));
            }

            Definition definiton = definitionField.Definition;
            definiton.DefinitionFields.Remove(definitionField);
            
            pipeline.Execute(definiton);

            return Ok();
        }
        #endregion

        #region Datatypes
        [Route("DataType/{dataTypeId}/delete")]
        public IHttpActionResult DeleteDataType(int dataTypeId)
        {
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<DataType>>("DeleteDataType");
            var dataType = DataType.Get(dataTypeId);
            if (dataType == null)
            {
                return BadRequest(string.Format("Data Type with id {0} was not found.", dataTypeId));
            }
            
            pipeline.Execute(dataType);

            return Ok();
        }

        [Route("DataTypeEnum/{dataTypeEnumId}/delete")]
        public IHttpActionResult DeleteDataTypeEnum(int dataTypeEnumId)
        {
            // This follows the field pattern with one extra step: the enum is taken out of its
            // data type's DataTypeEnums, has Delete called on it directly, and only then is the
            // parent data type passed to "SaveDataType".
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<DataType>>("SaveDataType");
            var dataTypeEnum = DataTypeEnum.Get(dataTypeEnumId);
            if (dataTypeEnum == null)
            {
                return BadRequest(string.Format("Data Type Enum with id {0} was not found.", dataTypeEnumId));
            }
            var dataType = dataTypeEnum.DataType;
            
            dataType.DataTypeEnums.Remove(dataTypeEnum);
            dataTypeEnum.Delete();
            pipeline.Execute(dataType);

            return Ok();
        }
        #endregion
    }
}
