/*
 * Currency edit view: an assignable Currency, a read-only IsNew, save events and Refresh.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Settings.Orders
{
    public interface IEditCurrencyView : ISaveableView<Currency>, IRefreshableView
    {
        Currency Currency { get; set; }
        bool IsNew { get; }
    }
}
