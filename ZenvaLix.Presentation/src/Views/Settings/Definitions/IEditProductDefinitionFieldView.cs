/*
 * Product definition field edit view: read-only definition id, field id, field name and IsNew;
 * assignable data types and field; save events plus Refresh.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Settings.Definitions
{
    public interface IEditProductDefinitionFieldView : ISaveableView<ProductDefinitionField>, IRefreshableView
	{
		int ProductDefinitionId { get; }
		int ProductDefinitionFieldId { get; }
		string ProductDefinitionFieldName { get; }
		bool IsNew { get; }

		IList<DataType> DataTypes { get; set; }
		ProductDefinitionField ProductDefinitionField { get; set; }
	}
}
