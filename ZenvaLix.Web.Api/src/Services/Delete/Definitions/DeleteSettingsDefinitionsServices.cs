/*
 * Request DTOs for the settings definition delete endpoints. ServiceStack binds each route's
 * {placeholder} segment to the int property of the same name, and IReturnVoid means no response
 * body.
 */
using ServiceStack.ServiceHost;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Web.Api.Services.Delete.Definitions
{
	/// <summary>
	/// Product and dynamic definitions and their fields each have their own route and DTO, so the
	/// handling service picks its Delete overload by request type.
	/// </summary>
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
}
