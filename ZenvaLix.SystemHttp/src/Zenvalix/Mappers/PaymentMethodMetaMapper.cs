/*
 * Extends the base entity metadata for a payment method with six built-in field descriptions,
 * keyed the same way PaymentMethodDataMapper fills them. The two enum fields get their options at
 * call time. The service field lists the ids registered for IPaymentMethodService, and the
 * pipeline field lists the pipelines available for PurchaseOrder.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.SystemHttp.Mappers;
using ZenvaLix.SystemHttp.Models;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;
using Ids = ZenvaLix.Mappers.BuiltInFieldIds.PaymentMethod;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Describes a payment method; the service and pipeline choices are the names they are
    /// registered under in the container.
    /// </summary>
    public class PaymentMethodMetaMapper : EntityMetaMapper
    {
        protected override Dictionary<string, DefinitionField> MapDefinition(EntityDefinitionsAndDefinitionFieldsQueryResult.Item definition, List<Dictionary<string, DefinitionField>> result)
        {
            // The built-in entries are written after the base call, so each one replaces any base
            // field under the same key.
            var fields = base.MapDefinition(definition, result);

            fields["name"] = BuiltInFields.Describe(Ids.Name, "Name", Constants.Editors.ShortTextEditor, true);
            fields["feePercent"] = BuiltInFields.Describe(Ids.FeePercent, "Fee percent", Constants.Editors.NumberEditor);
            fields["enabled"] = BuiltInFields.Describe(Ids.Enabled, "Enabled", Constants.Editors.BooleanEditor);
            fields["image"] = BuiltInFields.Describe(Ids.Image, "Image", Constants.Editors.MediaEditor);
            fields["paymentMethodService"] = BuiltInFields.Describe(Ids.PaymentMethodService, "Payment method service", Constants.Editors.Enum, true,
                NamedOptions(ObjectFactory.Instance.GetServiceIdsFor<Transactions.Payments.IPaymentMethodService>()));
            fields["pipeline"] = BuiltInFields.Describe(Ids.Pipeline, "Pipeline", Constants.Editors.Enum, false,
                NamedOptions(PipelineFactory.AvailablePipelinesFor<PurchaseOrder>()));

            return fields;
        }

        private static IEnumerable<Option> NamedOptions(IEnumerable<string> names)
        {
            // Each name is used as both the option guid and its label. Names are sorted with the
            // default string comparer, which follows the current culture. For example, the names
            // "b" and "a" become the options a/a and then b/b. ToList fixes the options, so the
            // source is enumerated once.
            return names.OrderBy(x => x).Select(x => new Option { Guid = x, Label = x }).ToList();
        }
    }
}
