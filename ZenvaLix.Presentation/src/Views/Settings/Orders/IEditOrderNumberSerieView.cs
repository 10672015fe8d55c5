/*
 * Order number series edit view: an assignable series, save events and Refresh.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Settings.Orders
{
    public interface IEditOrderNumberSerieView : ISaveableView<OrderNumberSerie>, IRefreshableView
    {
        OrderNumberSerie OrderNumberSerie { get; set; }
    }
}
