/*
 * Deletes definitions, definition fields, data types and data type enums for authenticated
 * settings-role users. Each method loads the entity by id and hands it to a pipeline that the
 * object factory resolves by name. Whole definitions and data types go through delete pipelines.
 * Single dynamic fields and enum values are instead removed from their parent, and the parent is
 * re-saved through a save pipeline.
 */
using ServiceStack.ServiceInterface;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Web.Api.AuthenticateAttributes;
using ZenvaLix.Web.Api.Attributes.ResponseFilterAttribute;
using ZenvaLix.Web.Api.Services.Delete.Definitions;
using ZenvaLix.Web.Api.AuthenticateAttributes;

namespace ZenvaLix.Web.Api.Services.Delete.Definitions
{
	[IsAuthenticated]
	[IsInRole(typeof(SettingsRole))]
	[NoCache]
	public class DefinitionsService : Service, IWebService
	{
		public void Delete(DeleteProductDefinition request)
		{
			var definition = (IDefinition)ProductDefinition.Get(request.DefinitionId);
			ObjectFactory.Instance.Resolve<IPipeline<IDefinition>>("DeleteDefinition").Execute(definition);
		}

		public void Delete(DeleteProductDefinitionField request)
		{
			var field = ProductDefinitionField.Get(request.DefinitionFieldId);
			ObjectFactory.Instance.Resolve<IPipeline<ProductDefinitionField>>("DeleteProductDefinitionField").Execute(field);
		}

		public void Delete(DeleteDynamicDefinition request)
		{
			var definition = Definition.Get(request.DefinitionId);
			ObjectFactory.Instance.Resolve<IPipeline<IDefinition>>("DeleteDefinition").Execute(definition);
		}

		/// <summary>
		/// A dynamic field is not deleted on its own: it is dropped from its definition's field
		/// list and the definition is saved with SaveDefinition.
		/// </summary>
		public void Delete(DeleteDynamicDefinitionField request)
		{
			var field = DefinitionField.Get(request.DefinitionFieldId);
			var definition = field.Definition;
			definition.DefinitionFields.Remove(field);
			ObjectFactory.Instance.Resolve<IPipeline<IDefinition>>("SaveDefinition").Execute(definition);
		}

		public void Delete(DeleteDataType request)
		{
			var dataType = DataType.Get(request.DataTypeId);
			ObjectFactory.Instance.Resolve<IPipeline<DataType>>("DeleteDataType").Execute(dataType);
		}

		/// <summary>
		/// Removes the enum from its data type, deletes it, then saves that data type through
		/// SaveDataType.
		/// </summary>
		public void Delete(DeleteDataTypeEnum request)
		{
			var dataTypeEnum = DataTypeEnum.Get(request.DataTypeEnumId);

			dataTypeEnum.DataType.DataTypeEnums.Remove(dataTypeEnum);
			dataTypeEnum.Delete();
			ObjectFactory.Instance.Resolve<IPipeline<DataType>>("SaveDataType").Execute(dataTypeEnum.DataType);
		}
	}
}
