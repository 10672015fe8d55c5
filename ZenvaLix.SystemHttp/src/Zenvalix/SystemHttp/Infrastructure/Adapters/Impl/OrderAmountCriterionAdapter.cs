/*
 * Serves and updates a promotion's "Spend more than" criteria, backed by OrderAmountTarget rows
 * that hold a MinAmount. Reads go through the injected repository and MapToDict, and the
 * definition and meta entries reuse the shallow definition's id and label. SetData validates the
 * patch keys, checks that the value converts to decimal, assigns MinAmount and then saves the
 * target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.SystemHttp.Mappers;
using ZenvaLix.SystemHttp.Models;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;
using Definition = ZenvaLix.SystemHttp.Models.Definition;

namespace ZenvaLix.SystemHttp.Infrastructure.Adapters.Impl
{
    public class OrderAmountCriterionAdapter : ICriterionAdapter
    {
        /// <summary>
        /// Set from outside only; every read method depends on it.
        /// </summary>
        [Mandatory]
        public IRepository<OrderAmountTarget> OrderAmountTargetRepository { get; set; }

        #region Definitions
        public IDictionary<string, DefinitionField> GetDefinition()
        {
            return new Dictionary<string, DefinitionField>
            {
                { "definition", DefinitionMapper.MapTo("D4DDBB06-0CDD-40EA-AFB0-8104450B725B", false,  "Definition", "Select definition", null, null) },
                { "minAmount", DefinitionMapper.MapTo("C451DA09-321C-43C6-BDA3-A81FA5D851B9", false, "Minimum Amount", null, Constants.Editors.NumberEditor, null)}
            };
        }

        public Definition GetShallowDefinition()
        {
            return DefinitionMapper.MapTo("D4DDBB06-0CDD-40EA-AFB0-8104450B725B", "Spend more than");
        }
        #endregion

        #region Data - Get
        public IDictionary<string, object> GetSingleData(Guid promotionGuid, Guid criterionGuid)
        {
            var orderAmountTarget = OrderAmountTargetRepository.SingleOrDefault(ct => ct.CampaignItem.Guid == promotionGuid && ct.Guid == criterionGuid);

            if (orderAmountTarget == null)
            {
                throw new NotFoundException(String.Format("Criterion with GUID: {0} connected to promotion with GUID: {1} not found.", criterionGuid, promotionGuid));
            }

            return MapToDict(orderAmountTarget);
        }

        public List<IDictionary<string, Object>> GetData(Guid promotionGuid)
        {

            // A promotion without such criteria gives an empty list; only a null result raises
            // NotFoundException.
            var orderAmountTargets = OrderAmountTargetRepository.Select(ct => ct.CampaignItem.Guid == promotionGuid);
            if (orderAmountTargets == null)
            {
                throw new NotFoundException(String.Format("Could not find a Criteria associated to Promotion with guid {0}.", promotionGuid));
            }
            var data = new List<IDictionary<string, Object>>();
            foreach (var orderAmountTarget in orderAmountTargets)
            {
                data.Add(MapToDict(orderAmountTarget));
            }

            return data;
        }
        #endregion

        #region Data - Set
        public void SetData(Target criterion, Dictionary<string, Newtonsoft.Json.Linq.JToken> request)
        {
            // Validation runs before the cast, so a bad key is reported as ArgumentException even
            // when the criterion is some other Target type.
            if (!ValidateRequest(request))
            {
                throw new ArgumentException(string.Format("Patch request for criterion with guid: {0} contained invalid key(s).", criterion.Guid));
            }
            // Throws InvalidCastException for any Target that is not an OrderAmountTarget;
            // Supports names the one type this adapter handles.
            var orderAmountCriterion = (OrderAmountTarget)criterion;
            request.Consume("minAmount", field =>
            {
                var val = field["value"];
                try
                {
                    // Conversion probe only: the result is discarded, and a failure such as the
                    // string "abc" becomes the ArgumentException below, while ToObject<decimal>
                    // reads the real value.
                    Convert.ChangeType(val, typeof(decimal));
                }
                catch
                {
                    throw new ArgumentException("MinAmount value must be of type decimal.");
                }
                orderAmountCriterion.MinAmount = val.ToObject<decimal>();
            });
            // Runs after the callback, so the new MinAmount is persisted in the same call; an
            // empty request also reaches this line because ValidateRequest accepts it.
            orderAmountCriterion.Save();

        }
        private bool ValidateRequest(Dictionary<string, Newtonsoft.Json.Linq.JToken> request)
        {
            // All is true on an empty key set, so {} passes; {"minAmount": {"value": 10}} passes,
            // while any other key or an object without "value" fails.
            return request.Keys.All((k => k == "minAmount")) && request.Keys.All(k => request[k]["value"] != null);
        }
        #endregion

        public bool Supports(Type type)
        {
            return type == typeof (OrderAmountTarget);
        }

        private Dictionary<string, object> MapToDict(OrderAmountTarget orderAmountTarget)
        {
            var data = new Dictionary<string, object>();
            // MinAmount.ToString() uses the current culture, so 12.5 may be sent as "12,5" under
            // some cultures.
            data.Add("minAmount", CriteriaDataMapper.MapTo("C451DA09-321C-43C6-BDA3-A81FA5D851B9", orderAmountTarget.MinAmount.ToString()));
            // Sends the shallow definition id lower-cased, unlike the upper-case id from
            // GetShallowDefinition.
            data.Add("definition", CriteriaDataMapper.MapTo("C2441B81-6F69-4478-AE3F-483F93AA62AD", "Spend more than", new[] { "D4DDBB06-0CDD-40EA-AFB0-8104450B725B".ToLower() }));
            data.Add("guid", CriteriaDataMapper.MapTo("625C7C21-9005-45DE-B95E-7020DFA4FF0A", orderAmountTarget.Guid.ToString()));
            data.Add("meta", CriteriaDataMapper.MapTo(orderAmountTarget.Guid.ToString(), "orderAmountCriterion", "D4DDBB06-0CDD-40EA-AFB0-8104450B725B", "Spend more than"));
            return data;
        }
    }
}
