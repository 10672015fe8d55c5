/*
 * Same members as the catalog data-type-enum view: an assignable data type and enum value.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Settings.Definitions
{
    public interface IEditDataTypeEnumView : ISaveableView<DataTypeEnum>, IRefreshableView
	{
		DataType DataType { get; set; }
		DataTypeEnum DataTypeEnum { get; set; }		
	}
}
