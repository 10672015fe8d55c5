/*
 * Exposes a percent-off order lines award for HTTP editing. GetDefinition lists its fields,
 * GetData maps an award to a dictionary with a Meta block, and SetData applies a "name" or
 * "percentOff" patch and saves the award. Supports selects the award types it handles.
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
    public class PercentOffOrderLinesDiscountAdapter : IDiscountAdapter
    {
        public Dictionary<string, DefinitionField> GetDefinition()
        {
            // The PercentOff field reuses the guid of the AmountOff field in the amount-off
            // adapter. The Definition guid matches the Meta definition key written by GetData.
            return new Dictionary<string, DefinitionField>()
            {
                {"PercentOff", DefinitionFieldMapper.MapTo("7970cd0a-d63a-4163-a898-1f61377284dd", "PercentOff", "Number", "PercentOff", false) },
                { "Definition", DefinitionFieldMapper.MapTo("28099146-ba01-43fd-8b60-3ec9800a2d8e","Definition",false) }
            };
        }

        public Dictionary<string, object> GetData(IAward discount)
        {
            var discountAward = (PercentOffOrderLinesAward)discount;

            var data = new Dictionary<string, object>
            {
                {"PercentOff",PropertyMapper.MapTo("7970cd0a-d63a-4163-a898-1f61377284dd",discountAward.PercentOff) },
                {"Meta",new { key = discountAward.Guid,value="PercentOffOrderLinesAward",definition=new{ label = "PercentOffOrderLinesAward",key=new Guid("28099146-ba01-43fd-8b60-3ec9800a2d8e")} } }
            };

            return data;
        }

        public void SetData(Award award, Dictionary<string, JToken> data)
        {
            // Key matching is case-sensitive, so "PercentOff" as returned by GetData is rejected.
            // An empty patch passes and only saves.
            if (data.Keys.Any(k => k != "name" && k != "percentOff"))
                throw new ValidationException(string.Format("Patch request for discount with guid: {0} contained invalid key(s).", award.Guid));

            var percentOffOrderLinesDiscount = (PercentOffOrderLinesAward)award;

            // Both fields are set before the one Save call, so a value that ToObject can't convert
            // throws before Save runs.
            data.Consume("percentOff", field =>
            {
                percentOffOrderLinesDiscount.PercentOff = field["value"].ToObject<decimal>();
            });

            data.Consume("name", field =>
            {
                percentOffOrderLinesDiscount.Name = field["value"].ToObject<string>();
            });

            percentOffOrderLinesDiscount.Save();
        }

        public bool Supports(Type type)
        {
            // Subclasses of PercentOffOrderLinesAward are accepted too.
            return typeof(PercentOffOrderLinesAward).IsAssignableFrom(type);
        }
    }
}
