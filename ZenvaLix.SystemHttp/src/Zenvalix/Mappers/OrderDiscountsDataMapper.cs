/*
 * Writes a discount's built-in values into a data dictionary, each under the key and field id that
 * DiscountMetaMapper describes.
 */
using System.Collections.Generic;
using ZenvaLix.Transactions.Orders.Models;
using Ids = ZenvaLix.Mappers.BuiltInFieldIds.Discount;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Fills a discount's values under the keys DiscountMetaMapper describes, with its guid.
    /// </summary>
    public class OrderDiscountsDataMapper
    {
        public IDictionary<string, object> AddBuiltInProperties(IDictionary<string, object> data, Discount item)
        {
            // The guid is stored bare, not wrapped with a field id, since it identifies the
            // discount itself and has no field description.
            data["guid"] = item.Guid;
            data["campaignName"] = BuiltInFields.Value(Ids.CampaignName, item.CampaignName);
            data["campaignItemName"] = BuiltInFields.Value(Ids.CampaignItemName, item.CampaignItemName);
            data["description"] = BuiltInFields.Value(Ids.Description, item.Description);
            data["amountOffTotal"] = BuiltInFields.Value(Ids.AmountOffTotal, item.AmountOffTotal);

            return data;
        }
    }
}
