/*
 * Country edit view with an assignable Country, save events and Refresh.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Settings.Orders
{
    public interface IEditCountryView : ISaveableView<Country>, IRefreshableView
    {
        Country Country { get; set; }
    }
}
