/*
 * Adds the built-in discount fields to the field description of an order's discounts, under the
 * keys OrderDiscountsDataMapper writes.
 */
using System.Collections.Generic;
using ZenvaLix.Catalog.Models;
using ZenvaLix.SystemHttp.Mappers;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;
using Ids = ZenvaLix.Mappers.BuiltInFieldIds.Discount;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Describes the fields of the discounts given on an order.
    /// </summary>
    public class DiscountMetaMapper : EntityMetaMapper
    {
        protected override Dictionary<string, DefinitionField> MapDefinition(EntityDefinitionsAndDefinitionFieldsQueryResult.Item definition, List<Dictionary<string, DefinitionField>> result)
        {
            var fields = base.MapDefinition(definition, result);

            fields["campaignName"] = BuiltInFields.Describe(Ids.CampaignName, "Campaign", Constants.Editors.ShortTextEditor);
            // The key campaignItemName is shown to users under the label Promotion, so the label
            // and the key differ.
            fields["campaignItemName"] = BuiltInFields.Describe(Ids.CampaignItemName, "Promotion", Constants.Editors.ShortTextEditor);
            // The key description is labelled Details and uses the long text editor, unlike the
            // other text fields here.
            fields["description"] = BuiltInFields.Describe(Ids.Description, "Details", Constants.Editors.LongTextEditor);
            // The amount off is the only required discount field and uses the price editor.
            fields["amountOffTotal"] = BuiltInFields.Describe(Ids.AmountOffTotal, "Amount", Constants.Editors.PriceEditor, true);

            return fields;
        }
    }
}
