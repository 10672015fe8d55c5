/*
 * Presenter for creating or editing a shipping method and the lists it is configured from.
 * HydrateView calls InitializeView. That method sets a new or loaded shipping method and fills
 * countries, payment methods, price groups and product catalog groups, each without deleted
 * entries and sorted by name. It also supplies the registered shipping method service ids. Save
 * stores the entity only when the view is valid.
 */
namespace ZenvaLix.Presentation.Presenters.Settings.Orders
{
    using System;
    using System.Linq;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Presentation.Views.Catalog;
    using ZenvaLix.Presentation.Views.Settings.Orders;
    using ZenvaLix.Security;
    using ZenvaLix.Transactions.Shipping;

    public class EditShippingMethodPresenter : Presenter<IEditShippingMethodView>
    {
        /// <summary>
        /// Used only to filter the product catalog groups offered to the view.
        /// </summary>
        private readonly ISecurityService _securityService;

        public EditShippingMethodPresenter(ISecurityService securityService)
        {
            _securityService = securityService;
        }

        public override void HydrateView()
        {
            InitializeView();
        }

        public override void WireEvents()
        {
            View.Load += View_Load;
            View.Save += View_Save;
        }

        public override void UnwireEvents()
        {
            View.Load -= View_Load;
            View.Save -= View_Save;
        }

        private void View_Load(object sender, EventArgs e)
        {
        }

        private void InitializeView()
        {
            View.ShippingMethod = View.IsNew
                ? new ShippingMethod()
                : ShippingMethod.Get(View.ShippingMethodId);

            View.Countries = Country.All().Where(x => x.Deleted == false).OrderBy(x => x.Name).ToList();
            View.PaymentMethods = PaymentMethod.All().Where(x => x.Deleted == false).OrderBy(x => x.Name).ToList();
            View.PriceGroups = PriceGroup.All().Where(x => x.Deleted == false).OrderBy(x => x.Name).ToList();
            // Catalog groups are also passed through the security service filter keyed on
            // ProductCatalogGroupRole, so the list can be narrower than the non-deleted set.
            View.ProductCatalogGroups = _securityService.Filter<ProductCatalogGroupRole, ProductCatalogGroup>(ProductCatalogGroup.All().Where(x=>x.Deleted == false).OrderBy(x=>x.Name).ToList());
            // The ids registered for IShippingMethodService in the object factory are sorted so
            // the choice list has a stable order.
            View.ShippingMethodServices = ObjectFactory.Instance.GetServiceIdsFor<IShippingMethodService>().OrderBy(x=>x).ToList();
        }

        private void View_Save(object sender, EntityCommandEventArgs<ShippingMethod> e)
        {
            if (View.IsValid)
            {
                e.Entity.Save();
            }
        }
    }
}
