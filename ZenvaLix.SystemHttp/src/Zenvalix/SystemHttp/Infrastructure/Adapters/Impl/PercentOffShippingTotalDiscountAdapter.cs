/*
 * Maps a percent-off award for the shipping total to and from the admin API. GetDefinition and
 * GetData share the PercentOff key and field GUID, with Meta taking the place of the Definition
 * field. SetData checks the patch keys, applies each supplied field to the award in memory and
 * persists the result with one Save at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Extensions;
using ZenvaLix.Marketing.Awards;
using ZenvaLix.SystemHttp.Mappers;
using ZenvaLix.SystemHttp.Models;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;

namespace ZenvaLix.SystemHttp.Infrastructure.Adapters.Impl
{
    /// <summary>
    /// Describes, reads and patches a PercentOffShippingTotalAward with the same key rules as the
    /// other percent-off adapters.
    /// </summary>
    public class PercentOffShippingTotalDiscountAdapter : IDiscountAdapter
    {
        public Dictionary<string, DefinitionField> GetDefinition()
        {
            // The PercentOff field GUID is the same one the AmountOff and PercentOff fields use in
            // the other discount adapters, so only the key and the award type tell them apart.
            return new Dictionary<string, DefinitionField>()
            {
                {"PercentOff", DefinitionFieldMapper.MapTo("7970cd0a-d63a-4163-a898-1f61377284dd", "PercentOff", "Number", "PercentOff", false) },
                { "Definition", DefinitionFieldMapper.MapTo("b373370b-3ce1-438e-b5d5-5fabfaf520a0","Definition",false) }
            };
        }

        public Dictionary<string, object> GetData(IAward discount)
        {
            var orderDiscount = (PercentOffShippingTotalAward)discount;

            var data = new Dictionary<string, object>
            {
               {"PercentOff",PropertyMapper.MapTo("7970cd0a-d63a-4163-a898-1f61377284dd",orderDiscount.PercentOff) },
                {"Meta",new { key = orderDiscount.Guid,value="PercentOffShippingTotalAward",definition=new{ label = "PercentOffShippingTotalAward",key=new Guid("b373370b-3ce1-438e-b5d5-5fabfaf520a0")} } }
            };

            return data;
        }

        public void SetData(Award award, Dictionary<string, JToken> data)
        {
            // Only "percentOff" and "name" are accepted; one unknown key rejects the entire patch.
            if (data.Keys.Any(k => k != "percentOff" && k != "name"))
                throw new ValidationException(string.Format("Patch request for discount with guid: {0} contained invalid key(s).", award.Guid));

            // The cast runs after the key check, so an award of another type with a valid patch
            // still fails with InvalidCastException before any change.
            var percentOffOrderAward = (PercentOffShippingTotalAward)award;

            // For example, a value of 12.5 sets PercentOff to 12.5; no range check is made, so 150
            // is stored as given.
            data.Consume("percentOff", field =>
            {
                // The value is read as decimal, so non-numeric input throws before Save.
                percentOffOrderAward.PercentOff = field["value"].ToObject<decimal>();
            });

            data.Consume("name", field =>
            {
                percentOffOrderAward.Name = field["value"].ToObject<string>();
            });

            // Save runs even for an empty patch, and only once every supplied field has converted.
            percentOffOrderAward.Save();
        }

        public bool Supports(Type type)
        {
            return typeof(PercentOffShippingTotalAward).IsAssignableFrom(type);
        }
    }
}
