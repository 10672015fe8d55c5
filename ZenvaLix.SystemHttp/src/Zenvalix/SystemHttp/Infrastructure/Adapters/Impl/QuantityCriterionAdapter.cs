/*
 * Reads, maps and updates quantity targets of a promotion for the HTTP layer. Reads follow the
 * same path as the other criterion adapters: repository lookup by promotion GUID, then MapToDict
 * into keyed field values. Updates go through SetData, which first checks the request keys. It
 * then applies targetOrderline and minQuantity to the target through Consume handlers and saves.
 * Supports matches only QuantityTarget.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.Marketing.Targets;
using ZenvaLix.SystemHttp.Mappers;
using Newtonsoft.Json.Linq;
using ZenvaLix.Extensions;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;
using Definition = ZenvaLix.SystemHttp.Models.Definition;


namespace ZenvaLix.SystemHttp.Infrastructure.Adapters.Impl
{
    public class QuantityCriterionAdapter: ICriterionAdapter
    {
        #region Services
        [Mandatory]
        public IRepository<QuantityTarget> QuantityTargetRepository { get; set; }

        #endregion
        
        #region IAdapter Members
        /// <summary>
        /// Only definition and minQuantity are declared as fields, although MapToDict also returns
        /// targetOrderline and SetData accepts it.
        /// </summary>
        public IDictionary<string, DefinitionField> GetDefinition()
        {
            return new Dictionary<string, DefinitionField>()
            {
                { "definition", DefinitionMapper.MapTo("E66A1247-ECD3-4868-B2E8-DD1AF1124A9B", false, "Definition", "Select definition") },
                { "minQuantity", DefinitionMapper.MapTo("78A9B9A0-FFBD-448D-959D-5636223C2088", false, "Minimum quantity", null, Constants.Editors.NumberEditor)}
            };
        }

        public Definition GetShallowDefinition()
        {
            return DefinitionMapper.MapTo("E66A1247-ECD3-4868-B2E8-DD1AF1124A9B", "Buy at least");
        }

        public IDictionary<string, object> GetSingleData(Guid promotionGuid, Guid criterionGuid)
        {
            // A criterion is found only when both the promotion GUID and the criterion GUID match.
            var result = QuantityTargetRepository.SingleOrDefault(ct => ct.CampaignItem.Guid == promotionGuid && ct.Guid == criterionGuid);
            if (result == null)
            {
                throw new NotFoundException(String.Format("Criterion with GUID: {0} connected to promotion with GUID: {1} not found.", criterionGuid, promotionGuid));
            }
            return MapToDict(result);
        }

        public List<IDictionary<string,object>> GetData(Guid promotionGuid) 
        {
            // Only a null result throws; a promotion with no quantity targets returns an empty
            // list.
            var results = QuantityTargetRepository.Select(ct => ct.CampaignItem.Guid == promotionGuid);
            if(results == null)
            {
                throw new NotFoundException(String.Format("Could not find a Criteria associated to Promotion with guid {0}.", promotionGuid));
            }
            var returnList = new List<IDictionary<string, object>>();
            foreach(var quantityCriterion in results)
            {
                returnList.Add(MapToDict(quantityCriterion));
            }
            return returnList;
        }

        public void SetData(EntitiesV2.Target criterion, Dictionary<string, JToken> request)
        {
            // Validation runs before the cast and before any field changes, so a request with an
            // unknown key leaves the target untouched.
            if (!ValidateRequest(request))
            {
                throw new ArgumentException(String.Format("Patch request for criterion with guid: {0} contained invalid key(s).", criterion.Guid));
            }

            // A criterion that is not a QuantityTarget fails this cast with InvalidCastException,
            // after the key check has already passed.
            var quantityTarget = (QuantityTarget)criterion;

            request.Consume("targetOrderline", (field) => 
            {
                var fieldValue = field["value"];
                try
                {
                    // This is a conversion check only and its result is discarded. A token that
                    // cannot become a boolean is rethrown below as an ArgumentException with a
                    // readable message.
                    Convert.ChangeType(fieldValue, typeof(Boolean));
                }
                catch
                {
                    throw new ArgumentException("TargetOrderLine value must be of type boolean.");
                }                                      
                // The assignment uses ToObject, so a passing value such as true is stored
                // directly.
                quantityTarget.TargetOrderLine = fieldValue.ToObject<Boolean>();
            });

            request.Consume("minQuantity", (field) =>
            {
                var fieldValue = field["value"];
                try
                {
                    // Same check-then-assign pattern as targetOrderline. For example a value of 3
                    // converts and sets MinQuantity to 3, while a nested object fails the
                    // conversion.
                    Convert.ChangeType(fieldValue, typeof(Int32));
                }
                catch
                {
                    throw new ArgumentException("MinQuantity value must be of type int.");
                }                
                quantityTarget.MinQuantity = fieldValue.ToObject<Int32>();
            });
            // Save is reached only when neither handler threw. A failure in the minQuantity
            // handler can leave TargetOrderLine already changed on the object but not persisted.
            quantityTarget.Save();
        }

        /// <summary>
        /// Returns true when every key is targetOrderline or minQuantity and each key's token has a
        /// value entry; an empty request passes. A JSON null value is a JValue rather than a C#
        /// null, so it passes this check. If a key's token is not an object, the indexer throws
        /// instead of returning false.
        /// </summary>
        private bool ValidateRequest(Dictionary<string, JToken> request)
        {
            return request.Keys.All(k => k == "targetOrderline" || k == "minQuantity") &&
            request.Keys.All(k => request[k]["value"] != null);
        }

        public bool Supports(Type type)
        {
            return type == typeof (QuantityTarget);
        }
        #endregion

        #region Private Methods

        private Dictionary<string, object> MapToDict(QuantityTarget quantityTarget) {
            var viewModelData = new Dictionary<string, object>();
            // Values are sent as strings: MinQuantity 3 becomes "3", and TargetOrderLine true
            // becomes "True" because bool.ToString capitalizes it.
            viewModelData.Add("minQuantity", CriteriaDataMapper.MapTo("78A9B9A0-FFBD-448D-959D-5636223C2088", quantityTarget.MinQuantity.ToString()));
            viewModelData.Add("targetOrderline", CriteriaDataMapper.MapTo("73492B68-1045-4CF8-9543-AADABFA90523", quantityTarget.TargetOrderLine.ToString()));
            // The selected definition is the lowercase form of the criterion-type GUID from
            // GetShallowDefinition.
            viewModelData.Add("definition", CriteriaDataMapper.MapTo("7343B441-8996-4542-BC09-8572231348A6", "Buy at least", new[] { "E66A1247-ECD3-4868-B2E8-DD1AF1124A9B".ToLower() }));
            viewModelData.Add("guid", CriteriaDataMapper.MapTo("FDAAA6CA-3234-4FF4-92D4-B0F90C10A2C1", quantityTarget.Guid.ToString()));
            // meta links this target's GUID to the criterion-type GUID and the "Buy at least"
            // label.
            viewModelData.Add("meta", CriteriaDataMapper.MapTo(quantityTarget.Guid.ToString(), "quantityCriterion", "E66A1247-ECD3-4868-B2E8-DD1AF1124A9B", "Buy at least"));
            return viewModelData;
        }

        #endregion
    }
}
