/*
 * Turns an award holding an amount off, an amount type, a discount target and a product Sku and
 * VariantSku into field descriptions and values for the admin API. GetDefinition lists six fields.
 * GetData returns five matching values plus a Meta entry that takes the place of the Definition
 * field. SetData always throws, so the award is read-only here. The caller picks this adapter
 * through Supports before calling GetData, because GetData casts without checking.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing.Awards;
using ZenvaLix.SystemHttp.Mappers;
using ZenvaLix.SystemHttp.Models;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;

namespace ZenvaLix.SystemHttp.Infrastructure.Adapters.Impl
{
    /// <summary>
    /// Describes and reads a DiscountSpecificOrderLineAward; patching is not available for this
    /// award type.
    /// </summary>
    public class DiscountSpecificOrderLineDiscountAdapter : IDiscountAdapter
    {
        /// <summary>
        /// Each value field's GUID here is reused under the same key in GetData, which is how a
        /// value is paired with its description.
        /// </summary>
        public Dictionary<string, DefinitionField> GetDefinition()
        {
            return new Dictionary<string, DefinitionField>()
            {
                {"AmountOff", DefinitionFieldMapper.MapTo("7970cd0a-d63a-4163-a898-1f61377284dd","AmountOff","Number","AmountOff",false)},
                {"Definition", DefinitionFieldMapper.MapTo("dcabfc06-1f9c-49c9-8eb8-9d99d2df7500","Definition",false)},
                { "AmountType", DefinitionFieldMapper.MapTo("f8085883-841a-46bd-9513-cfd2f35072e8","AmountType", "Number", "AmountType", false) },
                { "DiscountTarget", DefinitionFieldMapper.MapTo("628981a3-5ed3-421e-a5d7-2a544837f1eb", "DiscountTarget", "Number", "DiscountTarget", false) },
                { "Sku", DefinitionFieldMapper.MapTo("06aca2c1-5d46-4fff-8475-94222fa5b1e7", "Sku", "Product", "Sku", false) },
                { "VariantSku", DefinitionFieldMapper.MapTo("2367c89e-ddfa-4f5a-bb3b-73fc29465aed", "VariantSku", "Product", "VariantSku", false) },
            };
        }

        /// <summary>
        /// The cast throws for any award that is not a DiscountSpecificOrderLineAward, so Supports
        /// must be checked first.
        /// </summary>
        public Dictionary<string, object> GetData(IAward discount)
        {
            var discountAward = (DiscountSpecificOrderLineAward)discount;

            // AmountType and DiscountTarget are cast to decimal so they go out as plain numbers,
            // matching the Number type given for them in GetDefinition.
            var data = new Dictionary<string, object>
            {
                {"AmountOff",PropertyMapper.MapTo("7970cd0a-d63a-4163-a898-1f61377284dd",discountAward.AmountOff) },
                { "AmountType", PropertyMapper.MapTo("f8085883-841a-46bd-9513-cfd2f35072e8", (decimal)discountAward.AmountType) },
                { "DiscountTarget", PropertyMapper.MapTo("628981a3-5ed3-421e-a5d7-2a544837f1eb", (decimal)discountAward.DiscountTarget) },
                { "Sku", PropertyMapper.MapTo("06aca2c1-5d46-4fff-8475-94222fa5b1e7", discountAward.Sku)},
                { "VariantSku",PropertyMapper.MapTo("2367c89e-ddfa-4f5a-bb3b-73fc29465aed", discountAward.VariantSku) },
                {"Meta",new { key = discountAward.Guid,value="DiscountSpecificOrderLineAward",definition=new{ label = "DiscountSpecificOrderLineAward",key=new Guid("4245BACE-3559-4EA9-9324-F8FFFD926456")} } }
            };

            return data;
        }

        /// <summary>
        /// Always throws, so any patch request routed to this award type fails.
        /// </summary>
        public void SetData(Award award, Dictionary<string, JToken> data)
        {
            // Nothing on the award is changed or saved before the throw.
            throw new NotImplementedException("Sub-resources will be added later.");
        }

        public bool Supports(Type type)
        {
            // IsAssignableFrom also accepts subclasses of DiscountSpecificOrderLineAward, while
            // the base Award type or an unrelated award type returns false.
            return typeof(DiscountSpecificOrderLineAward).IsAssignableFrom(type);
        }
    }
}
