/*
 * Translates amount-off-order-lines awards to and from the HTTP layer's dictionary shapes.
 * GetDefinition describes the editable fields, GetData renders an award's current AmountOff plus a
 * Meta block, and SetData applies a patch and saves. The AmountOff field GUID must match between
 * GetDefinition and GetData, and the definition GUID reappears in Meta, so these strings change
 * together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Extensions;
using ZenvaLix.SystemHttp.Mappers;
using ZenvaLix.SystemHttp.Models;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;

namespace ZenvaLix.SystemHttp.Infrastructure.Adapters.Impl
{
    public class AmountOffOrderLinesDiscountAdapter : IDiscountAdapter
    {
        /// <summary>
        /// Keys here are capitalized ("AmountOff"), whereas SetData only accepts the camel-case
        /// "amountOff".
        /// </summary>
        public Dictionary<string, DefinitionField> GetDefinition()
        {
            return new Dictionary<string, DefinitionField>
            {
                {
                    "AmountOff", DefinitionFieldMapper.MapTo("7970cd0a-d63a-4163-a898-1f61377284dd", "AmountOff", "Number", nameof(AmountOffOrderLinesAward.AmountOff), false)
                },
                {
                    "Definition", DefinitionFieldMapper.MapTo("ff022b7f-274a-4a88-af63-0f080a023e72", "Definition", false)
                }
            };
        }

        public Dictionary<string, object> GetData(Marketing.Awards.IAward discount)
        {
            // The cast throws InvalidCastException for anything that is not an
            // AmountOffOrderLinesAward, so only types accepted by Supports should reach it.
            var award = (AmountOffOrderLinesAward)discount;

            return new Dictionary<string, object>
                        {
                            {
                                "AmountOff", PropertyMapper.MapTo("7970cd0a-d63a-4163-a898-1f61377284dd", award.AmountOff)
                            },
                            {
                                "Meta", new
                                {
                                    award.Guid,
                                    Type = "AmountOffOrderLinesAward",
                                    Definition = new
                                    {
                                        Type = "AmountOffOrderLinesAward",
                                        Guid = Guid.Parse("ff022b7f-274a-4a88-af63-0f080a023e72")
                                    }
                                }
                            }
                        };
        }

        public void SetData(Award award, Dictionary<string, JToken> data)
        {
            // Keys are compared exactly and case-sensitively, so "AmountOff" or any unknown key
            // rejects the whole patch before anything changes; an empty patch passes and still
            // saves.
            if (data.Keys.Any(k => k != "amountOff" && k != "name"))
            {
                throw new ValidationException(string.Format("Patch request for discount with guid: {0} contained invalid key(s).", award.Guid));
            }

            var discount = (AmountOffOrderLinesAward)award;
            data.Consume("amountOff", field =>
            {
                // Each entry is an object carrying "value", e.g. {"value": 5} sets AmountOff to 5.
                discount.AmountOff = field["value"].ToObject<decimal>();
            });

            data.Consume("name", field =>
            {
                discount.Name = field["value"].ToObject<string>();
            });

            // A single Save after both assignments persists name and amount together.
            discount.Save();
        }

        public bool Supports(Type type)
        {
            // IsAssignableFrom also accepts subclasses.
            return typeof(AmountOffOrderLinesAward).IsAssignableFrom(type);
        }
    }
}
