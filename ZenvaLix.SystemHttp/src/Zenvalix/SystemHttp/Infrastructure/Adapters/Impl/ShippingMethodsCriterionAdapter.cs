/*
 * Presents a promotion's shipping-method targets to the HTTP layer as criterion forms. The
 * definition methods describe a definition selector and a multi-select of shipping methods.
 * GetSingleData and GetData load targets by promotion GUID from the repository and map each one
 * through MapToDict, using the same keys as the definition. SetData always throws
 * NotSupportedException, and Supports matches only ShippingMethodsTarget.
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
using ZenvaLix.Extensions;
using Newtonsoft.Json.Linq;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;
using Definition = ZenvaLix.SystemHttp.Models.Definition;

namespace ZenvaLix.SystemHttp.Infrastructure.Adapters.Impl
{
    public class ShippingMethodsCriterionAdapter: ICriterionAdapter
    {
        #region Services
        /// <summary>
        /// Both read methods dereference this repository, so it must be set before they run.
        /// </summary>
        [Mandatory]
        public IRepository<ShippingMethodsTarget> ShippingMethodsTargetRepository { get; set; }

        #endregion
        
        #region IAdapter Members
        /// <summary>
        /// The keys definition and shippingMethodsIdsList must stay the same as the keys MapToDict
        /// writes, so values can be matched to their fields.
        /// </summary>
        public IDictionary<string, DefinitionField> GetDefinition()
        {
            return new Dictionary<string, DefinitionField>()
            {
                { "definition", DefinitionMapper.MapTo("31618F11-90E0-4429-90D0-68A7872A32C7", false, "Definition", "Select definition") },
                { "shippingMethodsIdsList", DefinitionMapper.MapTo("117C3622-10CB-4630-9D6E-8D21DEB00AC6", false, "Shipping methods", null, Constants.Editors.EnumMultiSelect)}
            };
        }

        public Definition GetShallowDefinition()
        {
            return DefinitionMapper.MapTo("31618F11-90E0-4429-90D0-68A7872A32C7", "Shipping methods");
        }

        public IDictionary<string, object> GetSingleData(Guid promotionGuid, Guid criterionGuid)
        {
            // The lookup requires both GUIDs to match, so a criterion GUID under another promotion
            // throws NotFoundException.
            var result = ShippingMethodsTargetRepository.SingleOrDefault(ct => ct.CampaignItem.Guid == promotionGuid && ct.Guid == criterionGuid);
            if (result == null)
            {
                throw new NotFoundException(String.Format("Criterion with GUID: {0} connected to promotion with GUID: {1} not found.", criterionGuid, promotionGuid));
            }
            return MapToDict(result);
        }

        public List<IDictionary<string,object>> GetData(Guid promotionGuid) 
        {
            // The null check is the only not-found path; no matching targets gives an empty list.
            var results = ShippingMethodsTargetRepository.Select(ct => ct.CampaignItem.Guid == promotionGuid);
            if(results == null)
            {
                throw new NotFoundException(String.Format("Could not find a Criteria associated to Promotion with guid {0}.", promotionGuid));
            }
            var returnList = new List<IDictionary<string, object>>();
            foreach(var shippingMethodsTarget in results)
            {
                returnList.Add(MapToDict(shippingMethodsTarget));
            }
            return returnList;
        }

        public void SetData(EntitiesV2.Target criterion, Dictionary<string, JToken> request)
        {
            throw new NotSupportedException("A ShippingMethodsCriterion can not be updated using this method.");
        }

        public bool Supports(Type type)
        {
            // Exact type equality, so a type derived from ShippingMethodsTarget is not matched.
            return type == typeof (ShippingMethodsTarget);
        }
        #endregion

        #region Private Methods

        private Dictionary<string, object> MapToDict(ShippingMethodsTarget shippingMethodsTarget) {
            var viewModelData = new Dictionary<string, object>();
            // The stored shipping-method ids string goes through SplitAndTrim on commas to supply
            // the multi-select editor's value.
            viewModelData.Add("shippingMethodsIdsList", CriteriaDataMapper.MapTo("117C3622-10CB-4630-9D6E-8D21DEB00AC6", null, shippingMethodsTarget.ShippingMethodsIdsList.SplitAndTrim(new[] { ',' })));
            // The selected definition is the lowercase criterion-type GUID from
            // GetShallowDefinition.
            viewModelData.Add("definition", CriteriaDataMapper.MapTo("FCBFD174-8D7A-4673-8EAD-A70B9CBAD723", "Shipping methods", new[] { "31618F11-90E0-4429-90D0-68A7872A32C7".ToLower() }));
            viewModelData.Add("guid", CriteriaDataMapper.MapTo("5DD63983-F9D9-4245-9C56-D07393DD293D", shippingMethodsTarget.Guid.ToString()));
            // meta links this target's GUID to the criterion-type GUID and the "Shipping methods"
            // label.
            viewModelData.Add("meta", CriteriaDataMapper.MapTo(shippingMethodsTarget.Guid.ToString(), "shippingMethodsCriterion", "31618F11-90E0-4429-90D0-68A7872A32C7", "Shipping methods"));
            return viewModelData;
        }

        #endregion
    }
}
