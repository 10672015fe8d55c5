/*
 * Adapts amount-off-order-total awards for the HTTP layer in the same shape as the order-lines
 * adapter, differing only in award type and definition GUID. GetDefinition lists the AmountOff and
 * Definition fields, GetData turns an award into a field-keyed dictionary with a Meta block, and
 * SetData validates, applies and saves a patch. Supports selects the award types this adapter is
 * used for.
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
    public class AmountOffOrderTotalDiscountAdapter : IDiscountAdapter
    {
        /// <summary>
        /// The AmountOff field GUID here is the same string used in the order-lines adapter, while
        /// the Definition GUID is specific to order-total awards.
        /// </summary>
        public Dictionary<string, DefinitionField> GetDefinition()
        {
            return new Dictionary<string, DefinitionField>
            {
                {
                    "AmountOff", DefinitionFieldMapper.MapTo("7970cd0a-d63a-4163-a898-1f61377284dd", "AmountOff", "Number", nameof(AmountOffOrderTotalAward.AmountOff), false)
                },
                {
                    "Definition", DefinitionFieldMapper.MapTo("b798c7e1-1c9b-4599-8c1d-63b5ac98f5b4", "Definition", false)
                }
            };
        }

        public Dictionary<string, object> GetData(Marketing.Awards.IAward discount)
        {
            // Any award that is not an AmountOffOrderTotalAward fails this cast with
            // InvalidCastException.
            var award = (AmountOffOrderTotalAward)discount;

            return new Dictionary<string, object>
                        {
                            {
                                "AmountOff", PropertyMapper.MapTo("7970cd0a-d63a-4163-a898-1f61377284dd", award.AmountOff)
                            },
                            {
                                "Meta", new
                                {
                                    award.Guid,
                                    Type = "AmountOffOrderTotalAward",
                                    Definition = new
                                    {
                                        Type = "AmountOffOrderTotalAward",
                                        Guid = Guid.Parse("b798c7e1-1c9b-4599-8c1d-63b5ac98f5b4")
                                    }
                                }
                            }
                        };
        }

        public void SetData(Award award, Dictionary<string, JToken> data)
        {
            // Validation runs first so a patch with any key other than exactly "amountOff" or
            // "name" throws without touching the award.
            if (data.Keys.Any(k => k != "amountOff" && k != "name"))
            {
                throw new ValidationException(string.Format("Patch request for discount with guid: {0} contained invalid key(s).", award.Guid));
            }

            var discount = (AmountOffOrderTotalAward)award;
            data.Consume("amountOff", field =>
            {
                // ToObject<decimal> converts the token under "value"; a non-numeric value throws
                // at this point, before Save.
                discount.AmountOff = field["value"].ToObject<decimal>();
            });

            data.Consume("name", field =>
            {
                discount.Name = field["value"].ToObject<string>();
            });

            // Save is reached even when the patch was empty.
            discount.Save();
        }

        public bool Supports(Type type)
        {
            // Types derived from AmountOffOrderTotalAward also match.
            return typeof(AmountOffOrderTotalAward).IsAssignableFrom(type);
        }
    }
}
