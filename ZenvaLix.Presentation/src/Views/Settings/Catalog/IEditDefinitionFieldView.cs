/*
 * Edit view for a definition field: read-only definition id, field id, field name and IsNew;
 * assignable data types and field.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Settings.Catalog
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
