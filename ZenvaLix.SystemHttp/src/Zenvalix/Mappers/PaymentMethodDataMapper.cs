/*
 * Copies one payment method response into the caller's dictionary under the keys
 * PaymentMethodMetaMapper describes. Each built-in value is paired with its field id through
 * BuiltInFields, so the data and its metadata line up. The dictionary is changed in place and also
 * returned.
 */
using System.Collections.Generic;
using ZenvaLix.Transactions.PaymentMethods.Models;
using Ids = ZenvaLix.Mappers.BuiltInFieldIds.PaymentMethod;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Fills a payment method's values under the keys PaymentMethodMetaMapper describes, with its
    /// guid.
    /// </summary>
    public class PaymentMethodDataMapper
    {
        public IDictionary<string, object> AddBuiltInProperties(IDictionary<string, object> data, PaymentMethodResponse item)
        {
            data["guid"] = item.Guid;
            data["name"] = BuiltInFields.Value(Ids.Name, item.Name);
            data["feePercent"] = BuiltInFields.Value(Ids.FeePercent, item.FeePercent);
            data["enabled"] = BuiltInFields.Value(Ids.Enabled, item.Enabled);
            // An empty image media id or pipeline becomes a null third argument, while the service
            // name is passed through unchanged even when it is empty.
            data["image"] = BuiltInFields.Selection(Ids.Image, item.ImageMediaId, string.IsNullOrEmpty(item.ImageMediaId) ? null : item.ImageMediaId);
            data["paymentMethodService"] = BuiltInFields.Selection(Ids.PaymentMethodService, item.PaymentMethodServiceName, item.PaymentMethodServiceName);
            data["pipeline"] = BuiltInFields.Selection(Ids.Pipeline, item.Pipeline, string.IsNullOrEmpty(item.Pipeline) ? null : item.Pipeline);

            return data;
        }
    }
}
