/*
 * Describes the fields of an order for the API by taking the fields the base mapper builds from
 * the stored definition and adding fourteen built-in order fields under fixed keys. The status
 * field is the only one given a list of choices. Those choices are read from the order status
 * repository on each call and sorted by each status's sort value.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Mappers;
using ZenvaLix.SystemHttp.Models;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;
using Ids = ZenvaLix.Mappers.BuiltInFieldIds.Order;

namespace ZenvaLix.SystemHttp.Mappers
{
    /// <summary>
    /// Describes the fields of an order; of these only the status is updated, by the guid of the
    /// new status.
    /// </summary>
    public class OrderMetaMapper : EntityMetaMapper
    {
        protected override Dictionary<string, DefinitionField> MapDefinition(EntityDefinitionsAndDefinitionFieldsQueryResult.Item definition, List<Dictionary<string, DefinitionField>> result)
        {
            // This must run first, because the assignments below go through the indexer and
            // replace any base entry stored under the same key.
            var fields = base.MapDefinition(definition, result);

            fields["orderNumber"] = BuiltInFields.Describe(Ids.OrderNumber, "Order number", Constants.Editors.ShortTextEditor, true);
            fields["customer"] = BuiltInFields.Describe(Ids.Customer, "Customer", Constants.Editors.ShortTextEditor);
            fields["email"] = BuiltInFields.Describe(Ids.Email, "Email", Constants.Editors.ShortTextEditor);
            fields["store"] = BuiltInFields.Describe(Ids.Store, "Store", Constants.Editors.ShortTextEditor);
            fields["orderDate"] = BuiltInFields.Describe(Ids.OrderDate, "Order date", Constants.Editors.DateTimeEditor);
            // The choices are built afresh on every call, so they reflect the statuses stored at
            // that moment.
            fields["status"] = BuiltInFields.Describe(Ids.Status, "Status", Constants.Editors.Enum, true, OrderStatusOptions());
            fields["currency"] = BuiltInFields.Describe(Ids.Currency, "Currency", Constants.Editors.ShortTextEditor);
            fields["subTotal"] = BuiltInFields.Describe(Ids.SubTotal, "Sub total", Constants.Editors.PriceEditor);
            fields["discountTotal"] = BuiltInFields.Describe(Ids.DiscountTotal, "Discount total", Constants.Editors.PriceEditor);
            fields["taxTotal"] = BuiltInFields.Describe(Ids.TaxTotal, "Tax total", Constants.Editors.PriceEditor);
            fields["shippingTotal"] = BuiltInFields.Describe(Ids.ShippingTotal, "Shipping total", Constants.Editors.PriceEditor);
            fields["paymentTotal"] = BuiltInFields.Describe(Ids.PaymentTotal, "Payment total", Constants.Editors.PriceEditor);
            fields["total"] = BuiltInFields.Describe(Ids.Total, "Total", Constants.Editors.PriceEditor);
            fields["editable"] = BuiltInFields.Describe(Ids.Editable, "Editable", Constants.Editors.BooleanEditor);

            // This is the same dictionary the base returned, now extended.
            return fields;
        }

        /// <summary>
        /// Every order status, in its sort order.
        /// </summary>
        private static IEnumerable<Option> OrderStatusOptions()
        {
            // The first ToList loads every status before sorting in memory; the final ToList fixes
            // the options at mapping time. For example, statuses with sort values 3, 1 and 2 come
            // out ordered 1, 2, 3, and equal values keep the repository's order.
            return ObjectFactory.Instance.Resolve<IRepository<OrderStatus>>()
                .Select()
                .ToList()
                .OrderBy(x => x.Sort)
                .Select(x => new Option { Guid = x.Guid, Label = x.Name })
                .ToList();
        }
    }
}
