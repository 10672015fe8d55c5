/*
 * Edit view for a data type; its definitions list uses the IDefinition interface rather than
 * Definition.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Presentation.Views.Settings.Catalog
{
    public interface IEditDataTypeView : ISaveableView<DataType>, IRefreshableView
	{
		DataType DataType { get; set; }
        IList<IDefinition> Definitions { get; set; }
	}
}
