/*
 * Wires the order analytics view's Load event in WireEvents and removes it in UnwireEvents.
 * HydrateView and the load handler have empty bodies, so binding the view loads no data.
 */
using System;
using ZenvaLix.Presentation.Views.Analytics;

namespace ZenvaLix.Presentation.Presenters.Analytics
{
    public class OrderAnalyticsPresenter : Presenter<IOrderAnalyticsView>
    {
        public override void HydrateView()
        {

        }

        public override void WireEvents()
        {
            View.Load += new EventHandler(View_Load);
        }

        void View_Load(object sender, EventArgs e)
        {

        }

        public override void UnwireEvents()
        {
            View.Load -= new EventHandler(View_Load);
        }
    }
}
