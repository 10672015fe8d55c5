/*
 * Deletes definition-related settings entities by id: product definitions and their fields,
 * dynamic definitions and their fields, data types and data type enum values. Most actions resolve
 * a named delete pipeline, load the entity, answer 400 when it is missing and otherwise run the
 * pipeline on it. Dynamic definition fields and enum values work differently: they are removed
 * from their parent's collection, and the parent is run through its save pipeline.
 */
using System.Web.Http;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.SystemHttp.Attributes;

namespace ZenvaLix.SystemHttp.Controllers
{
    /// <summary>
    /// These class attributes are the only guard, since no action checks rights on the entity it
    /// deletes.
    /// </summary>
    [IsAuthenticated]
    [RoutePrefix("Zenvalixapi/Settings/Definitions")]
	[IsInRole(typeof(SettingsRole))]
    public class ZenvalixSettingsDefinitionDeleteController: ApiController
    {
        [Route("ProductDefinition/{definitionId}/delete")]
        public IHttpActionResult DeleteProductDefinition(int definitionId)
        {
            // Product definitions and dynamic definitions share the same DeleteDefinition pipeline
            // through IDefinition.
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<IDefinition>>("DeleteDefinition");
            // The loaded product definition is handed to the pipeline as an IDefinition, and a
            // null result returns before the pipeline is used.
            var product = ProductDefinition.Get(definitionId);
            if (product == null)
            {
                return this.BadRequest(string.Format("Product Definition with id {0} was not found.", definitionId));
            }

            pipeline.Execute(product);
            return this.Ok();
        }

        [Route("ProductDefinitionField/{definitionFieldId}/delete")]
        public IHttpActionResult DeleteProductDefinitionField(int definitionFieldId)
        {
            // Product definition fields have their own delete pipeline, unlike dynamic definition
            // fields below, which are removed through a save.
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<ProductDefinitionField>>("DeleteProductDefinitionField");
            var definitionField = ProductDefinitionField.Get(definitionFieldId);
            if (definitionField == null)
            {
                return this.BadRequest(string.Format("Product Definition Field with id {0} was not found.", definitionFieldId));
            }

            pipeline.Execute(definitionField);
            return this.Ok();
        }



        [Route("DynamicDefinition/{definitionId}/delete")]
        public IHttpActionResult DeleteDefinition(int definitionId)
        {
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<IDefinition>>("DeleteDefinition");
            // This uses the same named pipeline as the product definition action, and only the
            // loader differs.
            var definition = Definition.Get(definitionId);
            if (definition == null)
            {
                return this.BadRequest(string.Format("Definition with id {0} was not found.", definitionId));
            }

            pipeline.Execute(definition);
            return this.Ok();
        }

        [Route("DynamicDefinitionField/{definintionFieldId}/delete")]
        public IHttpActionResult DeleteDefinitionField(int definintionFieldId)
        {
            // can only delete it by using a ad/definition
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<IDefinition>>("SaveDefinition");
            // The pipeline resolved above is SaveDefinition, not a delete, so the field goes away
            // when its definition is saved without it.
            var definitionField = DefinitionField.Get(definintionFieldId);
            if (definitionField == null)
            {
                return this.BadRequest(string.Format("Definition Field with id {0} was not found.", definintionFieldId));
            }
            
            // The parent is taken from the field itself, and this same object is changed and then
            // saved.
            var definition = definitionField.Definition;
            // This removal must happen before Execute, or the save writes the field back.
            definition.DefinitionFields.Remove(definitionField);

            // For example, a definition with fields A, B and C that is asked to drop B is saved
            // holding A and C.
            pipeline.Execute(definition);
            return this.Ok();
        }

        [Route("DataType/{dataTypeId}/delete")]
        public IHttpActionResult DeleteDataType(int dataTypeId)
        {
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<DataType>>("DeleteDataType");
            var dataType = DataType.Get(dataTypeId);
            if (dataType == null)
            {
                return this.BadRequest(string.Format("Data Type with id {0} was not found.", dataTypeId));
            }

            pipeline.Execute(dataType);
            return this.Ok();
        }

        [Route("DataTypeEnum/{dataTypeEnumId}/delete")]
        public IHttpActionResult DeleteDataTypeEnum(int dataTypeEnumId)
        {
            // An enum value is removed by saving its parent data type, after the entity is
            // deleted.
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<DataType>>("SaveDataType");
            // As with dynamic definition fields, the pipeline resolved above saves the parent data
            // type rather than deleting anything.
            var dataTypeEnum = DataTypeEnum.Get(dataTypeEnumId);
            if (dataTypeEnum == null)
            {
                return this.BadRequest(string.Format("Data Type Enum with id {0} was not found.", dataTypeEnumId));
            }

            // The enum is taken out of the parent collection first so the save that follows does
            // not write it back.
            dataTypeEnum.DataType.DataTypeEnums.Remove(dataTypeEnum);

            // Delete comes after the removal from the collection and before the parent is saved.
            dataTypeEnum.Delete();

            var dataType = dataTypeEnum.DataType;

            // For example, with enum values Red, Green and Blue, dropping Green removes it from
            // the list, deletes it, and saves the type with Red and Blue.
            pipeline.Execute(dataType);
            return this.Ok();
        }
    }
}
