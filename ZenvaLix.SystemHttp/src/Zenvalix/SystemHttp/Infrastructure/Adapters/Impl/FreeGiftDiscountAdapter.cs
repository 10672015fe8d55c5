/*
 * Presents an award identified only by product Sku and VariantSku to the admin API. GetDefinition
 * describes both fields plus a Definition entry, GetData returns their current values with a Meta
 * entry, and SetData rejects every patch.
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
    /// Describes and reads a FreeGiftAward, identified by product Sku and VariantSku; patching is
    /// not available.
    /// </summary>
    public class FreeGiftDiscountAdapter : IDiscountAdapter
    {
        /// <summary>
        /// Both Sku fields use the Product type, and their GUIDs reappear in GetData so each value
        /// can be matched to its field.
        /// </summary>
        public Dictionary<string, DefinitionField> GetDefinition()
        {
            return new Dictionary<string, DefinitionField>()
            {
                { "Sku", DefinitionFieldMapper.MapTo("06aca2c1-5d46-4fff-8475-94222fa5b1e7", "Sku", "Product", "Sku", false) },
                { "VariantSku", DefinitionFieldMapper.MapTo("2367c89e-ddfa-4f5a-bb3b-73fc29465aed", "VariantSku", "Product", "VariantSku", false) },
                { "Definition", DefinitionFieldMapper.MapTo("cb9d8b1b-c424-4517-8ae2-877a634fa23a","Definition",false)}
            };
        }

        /// <summary>
        /// The cast throws for any other award type.
        /// </summary>
        public Dictionary<string, object> GetData(IAward discount)
        {
            var discountAward = (FreeGiftAward)discount;

            // Meta carries the award's own Guid as its key and, as its definition key, the same
            // GUID as the Definition field above.
            var data = new Dictionary<string, object>
            {
                { "Sku",PropertyMapper.MapTo("06aca2c1-5d46-4fff-8475-94222fa5b1e7",discountAward.Sku) },
                {"VariantSku",PropertyMapper.MapTo("2367c89e-ddfa-4f5a-bb3b-73fc29465aed",discountAward.VariantSku) },
                {"Meta",new { key = discountAward.Guid,value="FreeGiftAward",definition=new{ label = "FreeGiftAward",key=new Guid("CB9D8B1B-C424-4517-8AE2-877A634FA23A")} } }
            };

            return data;
        }

        /// <summary>
        /// Always throws, so a patch request for a free gift fails.
        /// </summary>
        public void SetData(Award award, Dictionary<string, JToken> data)
        {
            // No field on the award is touched before the exception.
            throw new NotImplementedException("Sub-resources will be added later.");
        }

        public bool Supports(Type type)
        {
            // Subclasses of FreeGiftAward also match, because IsAssignableFrom checks the whole
            // inheritance chain.
            return typeof(FreeGiftAward).IsAssignableFrom(type);
        }
    }
}
