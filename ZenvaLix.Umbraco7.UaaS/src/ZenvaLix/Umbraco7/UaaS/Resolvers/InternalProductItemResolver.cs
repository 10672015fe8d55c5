/*
 * Adds product dependencies to content property data that uses the "uc.picker" editor.
 * ShouldExecute selects only property-data items with at least one such property, and only while
 * Active is set. Packaging then splits each picker value into integer product ids, loads each
 * product and adds a dependency on its Guid.
 */
using System.Linq;
using Umbraco.Courier.Core;
using Umbraco.Courier.Core.Enums;
using Umbraco.Courier.ItemProviders;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco7.UaaS.Items;

namespace ZenvaLix.Umbraco7.UaaS.Resolvers
{
    public class InternalProductItemResolver : ICourierItemResolver
    {
        /// <summary>
        /// When false, both ShouldExecute and Packaging return without doing anything.
        /// </summary>
        public bool Active { get; set; }

        public bool ShouldExecute(Item item, ItemEvent itemEvent)
        {
            if (!Active) return false;

            if (item.ItemId.ProviderId == ItemProviderIds.propertyDataItemProviderGuid)
            {
                var prop = (ContentPropertyData)item;
                return prop.Data.Any(x => x.PropertyEditorAlias == "uc.picker");
            }

            return false;
        }

        public void Packaging(Item item)
        {
            if (!Active) return;

            var prop = (ContentPropertyData)item;
            foreach (var p in prop.Data.Where(x => x.PropertyEditorAlias == "uc.picker"))
            {
                var value = (string)p.Value;
                // Example: "12,,15" gives ids 12 and 15 because empty entries are dropped; an
                // entry that is not an integer makes int.Parse throw.
                var productIds = value.Split(new[] { "," }, System.StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
                foreach (var productId in productIds)
                {
                    var guid = Product.Get(productId).Guid;
                    item.Dependencies.Add(new Dependency("zenvaLix_Product: " + guid, guid.ToString(), Providers.ItemProviderIds.ItemProviderProductId));
                }
            }
        }

        public InternalProductItemResolver()
        {
        }
    }
}
