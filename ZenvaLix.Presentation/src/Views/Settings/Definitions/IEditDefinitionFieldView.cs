/*
 * Definition field edit view with read-only ids, name and IsNew, and assignable data types and
 * field; it has save events but no Refresh.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Settings.Definitions
{
	public interface IEditDefinitionFieldView : ISaveableView<DefinitionField>
	{
		int DefinitionId { get; }
		int DefinitionFieldId { get; }
		string DefinitionFieldName { get; }
		bool IsNew { get; }

		IList<DataType> DataTypes { get; set; }
		DefinitionField DefinitionField { get; set; }
	}
}
