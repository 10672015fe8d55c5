/*
 * Data type edit view whose definitions list uses the concrete Definition type, with save events
 * and Refresh.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Settings.Definitions
{
    public interface IEditDataTypeView : ISaveableView<DataType>, IRefreshableView
	{
		DataType DataType { get; set; }
        IList<Definition> Definitions { get; set; }
	}
}
