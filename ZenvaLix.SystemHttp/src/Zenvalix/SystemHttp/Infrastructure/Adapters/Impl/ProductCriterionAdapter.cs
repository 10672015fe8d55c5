/*
 * Exposes a promotion's product targets to the HTTP layer as criterion forms. GetDefinition and
 * GetShallowDefinition describe the fields and the criterion type. GetSingleData and GetData load
 * targets from the repository by promotion GUID, and MapToDict turns each target into a dictionary
 * whose keys match the definition keys. SetData refuses updates, and Supports lets the adapter
 * factory choose this class for ProductTarget.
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
    public class ProductCriterionAdapter: ICriterionAdapter
    {
        #region Services
        /// <summary>
        /// Every data method dereferences this repository, so it must be set before GetSingleData
        /// or GetData runs.
        /// </summary>
        [Mandatory]
        public IRepository<ProductTarget> ProductTargetRepository { get; set; }

        #endregion
        
        #region IAdapter Members
        /// <summary>
        /// The keys definition and skus are the same keys MapToDict fills, which lets the front end
        /// pair each value with its field. The definition GUID here also appears in
        /// GetShallowDefinition and in the definition and meta entries.
        /// </summary>
        public IDictionary<string, DefinitionField> GetDefinition()
        {
            return new Dictionary<string, DefinitionField>()
            {
                { "definition", DefinitionMapper.MapTo("A5D47FF5-45E7-4DB5-9C99-FE355897A291", false, "Definition", "Select definition") },
                { "skus", DefinitionMapper.MapTo("D4C7E0FF-AEDE-4FD4-ADF4-1A4F9911D5A9", false, "Skus", null, Constants.Editors.EnumMultiSelect)}
            };
        }

        public Definition GetShallowDefinition()
        {
            return DefinitionMapper.MapTo("A5D47FF5-45E7-4DB5-9C99-FE355897A291", "Product");
        }

        public IDictionary<string, object> GetSingleData(Guid promotionGuid, Guid criterionGuid)
        {
            // Both GUIDs must match, so a criterion that belongs to another promotion is reported
            // as not found.
            var result = ProductTargetRepository.SingleOrDefault(ct => ct.CampaignItem.Guid == promotionGuid && ct.Guid == criterionGuid);
            if (result == null)
            {
                throw new NotFoundException(String.Format("Criterion with GUID: {0} connected to promotion with GUID: {1} not found.", criterionGuid, promotionGuid));
            }
            return MapToDict(result);
        }

        public List<IDictionary<string,object>> GetData(Guid promotionGuid) 
        {
            // The NotFoundException fires only on a null result; a promotion with no product
            // targets yields an empty list.
            var results = ProductTargetRepository.Select(ct => ct.CampaignItem.Guid == promotionGuid);
            if(results == null)
            {
                throw new NotFoundException(String.Format("Could not find a Criteria associated to Promotion with guid {0}.", promotionGuid));
            }
            var returnList = new List<IDictionary<string, object>>();
            foreach(var productCriterion in results)
            {
                returnList.Add(MapToDict(productCriterion));
            }
            return returnList;
        }

        public void SetData(EntitiesV2.Target criterion, Dictionary<string, JToken> request)
        {
            throw new NotSupportedException("A ProductCriterion can not be updated using this method.");
        }

        public bool Supports(Type type)
        {
            // The comparison is exact type equality, so a type derived from ProductTarget is not
            // matched.
            return type == typeof (ProductTarget);
        }
        #endregion

        #region Private Methods

        private Dictionary<string, object> MapToDict(ProductTarget productTarget) {
            var viewModelData = new Dictionary<string, object>();
            // The stored Skus string goes through SplitAndTrim on commas, producing the value for
            // the multi-select editor declared in GetDefinition.
            viewModelData.Add("skus", CriteriaDataMapper.MapTo("D4C7E0FF-AEDE-4FD4-ADF4-1A4F9911D5A9", null, productTarget.Skus.SplitAndTrim(new[] { ',' })));
            // The selected definition is the lowercase form of the criterion-type GUID that
            // GetShallowDefinition returns.
            viewModelData.Add("definition", CriteriaDataMapper.MapTo("4480395E-82E9-4722-B93B-3DB660EFB2EB", "Product", new[] { "A5D47FF5-45E7-4DB5-9C99-FE355897A291".ToLower() }));
            viewModelData.Add("guid", CriteriaDataMapper.MapTo("1823CE6C-C06C-4B68-A818-DD8734E702A0", productTarget.Guid.ToString()));
            // meta links this target's own GUID to the criterion-type GUID and its Product label.
            viewModelData.Add("meta", CriteriaDataMapper.MapTo(productTarget.Guid.ToString(), "productCriterion", "A5D47FF5-45E7-4DB5-9C99-FE355897A291", "Product"));
            return viewModelData;
        }

        #endregion
    }
}
