/*
 * Courier resolver that, when Active, adds a product dependency for each product id stored in
 * "uc.picker" properties of content property data. ShouldExecute limits it to property data items
 * that contain such a property. Packaging then parses the ids and looks up each product.
 */
using System.Linq;
using Umbraco.Courier.Core;
using Umbraco.Courier.ItemProviders;
using Umbraco.Courier.Core.Enums;

namespace ZenvaLix.Umbraco7.UaaS.Resolvers
{
    public class InternalProductItemResolver : ICourierItemResolver
    {
        #region Public Properties

        /// <summary>
        /// Whether or not this resolver
        /// should execute or not.
        /// </summary>
        public bool Active { get; set; }

        #endregion Public Properties

        public bool ShouldExecute(Item item, ItemEvent itemEvent)
        {
            if (!Active)
                return false;

            // Only property data items are cast; items from any other provider return false before
            // the cast.
            if (item.ItemId.ProviderId == ItemProviderIds.propertyDataItemProviderGuid)
            {
                var data = ((ContentPropertyData)item).Data;

                return data.Any(x => x.PropertyEditorAlias == "uc.picker");
            }

            return false;
        }

        public void Packaging(Item item)
        {
            if (!Active)
                return;

            var data = ((ContentPropertyData)item).Data;

            foreach (var property in data.Where(x => x.PropertyEditorAlias == "uc.picker"))
            {
                // The value is a comma-separated list of integer product ids, and empty entries
                // are dropped, so "12,,15" yields 12 and 15. A non-numeric entry makes int.Parse
                // throw.
                var ids = ((string)property.Value).Split(new[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);

                var products = ids.Select(int.Parse).ToList();

                foreach (var id in products)
                {
                    var product = ZenvaLix.EntitiesV2.Product.Get(id);
                    item.Dependencies.Add(new Dependency("Zenvalix_Product: " + product.Guid, product.Guid.ToString(), Providers.ItemProviderIds.ItemProviderProductId));
                }
            }
        }

    }
}
