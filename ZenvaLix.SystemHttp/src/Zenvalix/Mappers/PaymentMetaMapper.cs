/*
 * Adds the built-in payment fields to the field description of an order's payments, under the keys
 * OrderPaymentsDataMapper writes. Every field is described with the default required value of
 * false, so none of them is marked required.
 */
using System.Collections.Generic;
using ZenvaLix.Catalog.Models;
using ZenvaLix.SystemHttp.Mappers;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;
using Ids = ZenvaLix.Mappers.BuiltInFieldIds.Payment;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Describes the fields of the payments made on an order.
    /// </summary>
    public class PaymentMetaMapper : EntityMetaMapper
    {
        protected override Dictionary<string, DefinitionField> MapDefinition(EntityDefinitionsAndDefinitionFieldsQueryResult.Item definition, List<Dictionary<string, DefinitionField>> result)
        {
            // Base fields come first; each built-in field assigned afterwards replaces a base
            // entry with the same key.
            var fields = base.MapDefinition(definition, result);

            fields["paymentMethodName"] = BuiltInFields.Describe(Ids.PaymentMethodName, "Payment method", Constants.Editors.ShortTextEditor);
            // Amount, fee, fee total and tax use the price editor, matching the price values the
            // data mapper sends under these keys.
            fields["amount"] = BuiltInFields.Describe(Ids.Amount, "Amount", Constants.Editors.PriceEditor);
            fields["fee"] = BuiltInFields.Describe(Ids.Fee, "Fee", Constants.Editors.PriceEditor);
            fields["feeTotal"] = BuiltInFields.Describe(Ids.FeeTotal, "Fee total", Constants.Editors.PriceEditor);
            fields["tax"] = BuiltInFields.Describe(Ids.Tax, "Tax", Constants.Editors.PriceEditor);
            // Status is short text because the data mapper sends only the status name.
            fields["paymentStatus"] = BuiltInFields.Describe(Ids.PaymentStatus, "Status", Constants.Editors.ShortTextEditor);
            // Transaction id and reference id are plain text fields as the payment holds them.
            fields["transactionId"] = BuiltInFields.Describe(Ids.TransactionId, "Transaction id", Constants.Editors.ShortTextEditor);
            fields["referenceId"] = BuiltInFields.Describe(Ids.ReferenceId, "Reference id", Constants.Editors.ShortTextEditor);
            // Created uses the date-time editor, matching the payment's Created value that the
            // data mapper sends.
            fields["created"] = BuiltInFields.Describe(Ids.Created, "Created", Constants.Editors.DateTimeEditor);

            return fields;
        }
    }
}
