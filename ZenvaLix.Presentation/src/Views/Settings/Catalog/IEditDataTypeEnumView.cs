/*
 * Edit view for one enum value of a data type, with save events and Refresh.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Settings.Catalog
{
    public interface IEditDataTypeEnumView : ISaveableView<DataTypeEnum>, IRefreshableView
	{
		DataType DataType { get; set; }
		DataTypeEnum DataTypeEnum { get; set; }		
	}
}
