/*
 * Writes a payment's built-in values into a data dictionary, each under the key and field id that
 * PaymentMetaMapper describes; the guid is stored bare, as the payment's own identity.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using Ids = ZenvaLix.Mappers.BuiltInFieldIds.Payment;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Fills a payment's values under the keys PaymentMetaMapper describes, with its guid.
    /// </summary>
    public class OrderPaymentsDataMapper
    {
        public IDictionary<string, object> AddBuiltInProperties(IDictionary<string, object> data, Payment item)
        {
            data["guid"] = item.Guid;
            data["paymentMethodName"] = BuiltInFields.Value(Ids.PaymentMethodName, item.PaymentMethodName);
            data["amount"] = BuiltInFields.Value(Ids.Amount, item.Amount);
            data["fee"] = BuiltInFields.Value(Ids.Fee, item.Fee);
            data["feeTotal"] = BuiltInFields.Value(Ids.FeeTotal, item.FeeTotal);
            data["tax"] = BuiltInFields.Value(Ids.Tax, item.Tax);
            // Only the status name is sent, which fits the short text editor it is described with;
            // a payment without a status sends a null value.
            data["paymentStatus"] = BuiltInFields.Value(Ids.PaymentStatus, item.PaymentStatus?.Name);
            data["transactionId"] = BuiltInFields.Value(Ids.TransactionId, item.TransactionId);
            data["referenceId"] = BuiltInFields.Value(Ids.ReferenceId, item.ReferenceId);
            // The created value is paired with the date-time editor in PaymentMetaMapper.
            data["created"] = BuiltInFields.Value(Ids.Created, item.Created);

            return data;
        }
    }
}
