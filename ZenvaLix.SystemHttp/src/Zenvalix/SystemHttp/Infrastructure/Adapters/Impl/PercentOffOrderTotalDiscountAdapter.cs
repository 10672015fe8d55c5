/*
 * Lets a percent-off order total award be read and patched over HTTP. GetDefinition describes the
 * PercentOff and Definition fields, GetData returns the percentage plus a Meta block naming the
 * award, and SetData checks the patch keys, applies them and saves. Supports tells which award
 * types this adapter covers.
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
    public class PercentOffOrderTotalDiscountAdapter : IDiscountAdapter
    {
        public Dictionary<string, DefinitionField> GetDefinition()
        {
            // PercentOff shares its guid with the same field in the order lines adapter. GetData
            // writes the Definition guid in upper case as the Meta definition key, and Guid
            // parsing ignores case, so the two values are equal.
            return new Dictionary<string, DefinitionField>()
            {
                {"PercentOff", DefinitionFieldMapper.MapTo("7970cd0a-d63a-4163-a898-1f61377284dd", "PercentOff", "Number", "PercentOff", false) },
                { "Definition", DefinitionFieldMapper.MapTo("9a73fe6a-364c-464c-ae71-a905302353c2","Definition",false) }
            };
        }

        public Dictionary<string, object> GetData(IAward discount)
        {
            var orderDiscount = (PercentOffOrderTotalAward)discount;

            var data = new Dictionary<string, object>
            {
               {"PercentOff",PropertyMapper.MapTo("7970cd0a-d63a-4163-a898-1f61377284dd",orderDiscount.PercentOff) },
                {"Meta",new { key = orderDiscount.Guid,value="PercentOffOrderTotalAward",definition=new{ label = "PercentOffOrderTotalAward",key=new Guid("9A73FE6A-364C-464C-AE71-A905302353C2")} } }
            };

            return data;
        }

        public void SetData(Award award, Dictionary<string, JToken> data)
        {
            // Only the lower-case keys "percentOff" and "name" are accepted, compared with exact
            // case. An empty dictionary passes and just saves.
            if (data.Keys.Any(k => k != "percentOff" && k != "name"))
                throw new ValidationException(string.Format("Patch request for discount with guid: {0} contained invalid key(s).", award.Guid));

            var percentOffOrderAward = (PercentOffOrderTotalAward)award;

            // The decimal goes onto the award as given. A non-numeric token makes ToObject throw
            // before Save is reached.
            data.Consume("percentOff", field =>
            {
                percentOffOrderAward.PercentOff = field["value"].ToObject<decimal>();
            });

            data.Consume("name", field =>
            {
                percentOffOrderAward.Name = field["value"].ToObject<string>();
            });

            percentOffOrderAward.Save();
        }

        public bool Supports(Type type)
        {
            // IsAssignableFrom lets derived award types through as well.
            return typeof(PercentOffOrderTotalAward).IsAssignableFrom(type);
        }
    }
}
