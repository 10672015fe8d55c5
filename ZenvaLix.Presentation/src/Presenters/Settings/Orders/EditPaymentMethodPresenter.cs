/*
 * Backs the payment method editor. HydrateView works through View, so the view must be injected
 * before it is called. It loads the method and every list the editor offers. WireEvents hooks only
 * Save, which acts on the entity the view posts back.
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
    using ZenvaLix.Transactions.Payments;

    /// <summary>
    /// Fills the payment method page with the method and the lists its editor offers, and saves the
    /// method on the page's Save (the page itself saves nothing).
    /// </summary>
    public class EditPaymentMethodPresenter : Presenter<IEditPaymentMethodView>
    {
        private readonly ISecurityService _securityService;

        public EditPaymentMethodPresenter(ISecurityService securityService)
        {
            _securityService = securityService;
        }

        public override void HydrateView()
        {
            // A new method starts empty and unsaved. It reaches the store only through View_Save.
            View.PaymentMethod = View.IsNew
                ? new PaymentMethod()
                : PaymentMethod.Get(View.PaymentMethodId);

            View.Countries = Country.All().Where(x => x.Deleted == false).OrderBy(x => x.Name).ToList();
            View.PriceGroups = PriceGroup.All().Where(x => x.Deleted == false).OrderBy(x => x.Name).ToList();
            // Catalog groups that are not deleted are sorted by name and then passed through the
            // security service's filter for ProductCatalogGroupRole.
            View.ProductCatalogGroups = _securityService.Filter<ProductCatalogGroupRole, ProductCatalogGroup>(ProductCatalogGroup.All().Where(x => x.Deleted == false).OrderBy(x => x.Name).ToList());
            // The ids are the services registered in the container for IPaymentMethodService, in
            // their natural sort order.
            View.PaymentMethodServices = ObjectFactory.Instance.GetServiceIdsFor<IPaymentMethodService>().OrderBy(x => x).ToList();
            // Unlike the other lists, these definitions keep their stored order. They are limited
            // to the payment method definition type and to definitions that are not deleted.
            View.PaymentMethodDefinitions = Definition.All().Where(x => x.Deleted == false && x.DefinitionType.DefinitionTypeId == Constants.Definitions.PaymentMethodDefinitionTypeId).ToList();
        }

        public override void WireEvents()
        {
            View.Save += View_Save;
        }

        public override void UnwireEvents()
        {
            View.Save -= View_Save;
        }

        private void View_Save(object sender, EntityCommandEventArgs<PaymentMethod> e)
        {
            // When validation fails, nothing is saved and nothing is reported from here.
            if (View.IsValid)
            {
                e.Entity.Save();
            }
        }
    }
}
