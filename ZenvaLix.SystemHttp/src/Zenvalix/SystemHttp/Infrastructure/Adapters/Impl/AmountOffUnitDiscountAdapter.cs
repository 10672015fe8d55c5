/*
 * Exposes an amount-off unit award as key/value data for HTTP editing. GetDefinition describes the
 * editable fields, GetData reads an award into a dictionary, and SetData applies a patch and saves
 * the award. Supports decides which award types the adapter takes.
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
    public class AmountOffUnitDiscountAdapter : IDiscountAdapter
    {
        /// <summary>
        /// The guid on the Definition field is the same value GetData sends as the Meta definition
        /// key, which ties the read data to this definition.
        /// </summary>
        public Dictionary<string, DefinitionField> GetDefinition()
        {
            return new Dictionary<string, DefinitionField>()
            {
                {"AmountOff",DefinitionFieldMapper.MapTo("7970cd0a-d63a-4163-a898-1f61377284dd","AmountOff","Number","AmountOff",false)},
                {"Definition",DefinitionFieldMapper.MapTo("bcd12b95-8523-4a41-bb18-5590c8d88ef2", "Definition",false) }
            };
        }

        public Dictionary<string, object> GetData(IAward discount)
        {
            var discountAward = (AmountOffUnitAward)discount;

            var data = new Dictionary<string, object>
            {
                {"AmountOff",PropertyMapper.MapTo("7970cd0a-d63a-4163-a898-1f61377284dd",discountAward.AmountOff) },
                {"Meta",new { key = discountAward.Guid,value="AmountOffUnitAward",definition=new{ label = "AmountOffUnitAward",key=new Guid("BCD12B95-8523-4A41-BB18-5590C8D88EF2")} } }
            };

            return data;
        }

        public void SetData(Award award, Dictionary<string, JToken> data)
        {
            // Keys are compared with exact case, so a patch must use "amountOff" and not the
            // "AmountOff" key that GetData returns. An empty dictionary passes this check and
            // leads only to Save.
            if (data.Keys.Any(k => k != "amountOff" && k != "name"))
                throw new ValidationException(string.Format("Patch request for discount with guid: {0} contained invalid key(s).", award.Guid));

            var amountOffDiscount = (AmountOffUnitAward)award;

            // Both fields are set on the object before the single Save call, so a value that
            // ToObject can't convert throws before Save runs.
            data.Consume("amountOff", field =>
            {
                amountOffDiscount.AmountOff = field["value"].ToObject<decimal>();
            });

            data.Consume("name", field =>
            {
                amountOffDiscount.Name = field["value"].ToObject<string>();
            });

            amountOffDiscount.Save();
        }

        public bool Supports(Type type)
        {
            // IsAssignableFrom also accepts subclasses of AmountOffUnitAward, and the casts in
            // GetData and SetData succeed for them.
            return typeof(AmountOffUnitAward).IsAssignableFrom(type);
        }
    }
}
