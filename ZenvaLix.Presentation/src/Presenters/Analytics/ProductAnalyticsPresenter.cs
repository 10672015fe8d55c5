/*
 * Wires the product analytics view's Load event in WireEvents and removes it in UnwireEvents.
 * HydrateView and the load handler are empty, and unlike the order analytics presenter the handler
 * here is public.
 */
using System;
using ZenvaLix.Presentation.Views.Analytics;

namespace ZenvaLix.Presentation.Presenters.Analytics
{
    public class ProductAnalyticsPresenter : Presenter<IProductAnalyticsView>
    {
        public override void HydrateView()
        {
            
        }

        public override void WireEvents()
        {
            View.Load += new EventHandler(View_Load);
        }

        public void View_Load(object sender, EventArgs e)
        {
        }

        public override void UnwireEvents()
        {
            View.Load -= new EventHandler(View_Load);
        }
    }
}
