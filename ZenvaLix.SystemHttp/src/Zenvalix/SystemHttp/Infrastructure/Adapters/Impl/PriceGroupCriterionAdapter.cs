/*
 * Lets clients read, but not change, a promotion's price group criteria. GetDefinition and
 * GetShallowDefinition describe the single-choice priceGroupName field, and GetSingleData and
 * GetData fetch PriceGroupTarget rows through the injected repository, turning each into the keyed
 * shape built by MapToDict. SetData rejects every call.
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
    public class PriceGroupCriterionAdapter : ICriterionAdapter
    {
        /// <summary>
        /// Not assigned within the class; reads fail until it is set.
        /// </summary>
        [Mandatory]
        public IRepository<PriceGroupTarget> PriceGroupTargetRepository { get; set; }

        #region Definitions
        /// <summary>
        /// Keys line up with MapToDict's; priceGroupName gets the Enum editor and shares its id
        /// with the data entry of the same key.
        /// </summary>
        public IDictionary<string, DefinitionField> GetDefinition()
        {
            return new Dictionary<string, DefinitionField>
            {
                { "definition", DefinitionMapper.MapTo("04CDB3A7-F86C-40D8-9AE7-0E7433D03363", false,  "Definition", "Select definition", null, null) },
                { "priceGroupName", DefinitionMapper.MapTo("AEC346A1-69BE-48FD-A2EE-D7C08D58409E", false, "Price groups names", null, Constants.Editors.Enum, null)}
            };
        }

        public Definition GetShallowDefinition()
        {
            return DefinitionMapper.MapTo("04CDB3A7-F86C-40D8-9AE7-0E7433D03363", "Price group");
        }
        #endregion

        #region Data - Get
        public IDictionary<string, object> GetSingleData(Guid promotionGuid, Guid criterionGuid)
        {
            // Both guids must match, so a criterion from another promotion is not found.
            var priceGroupTarget = PriceGroupTargetRepository.SingleOrDefault(ct => ct.CampaignItem.Guid == promotionGuid && ct.Guid == criterionGuid);

            if (priceGroupTarget == null)
            {
                throw new NotFoundException(String.Format("Criterion with GUID: {0} connected to promotion with GUID: {1} not found.", criterionGuid, promotionGuid));
            }

            return MapToDict(priceGroupTarget);
        }

        public List<IDictionary<string, Object>> GetData(Guid promotionGuid)
        {

            var priceGroupTargets = PriceGroupTargetRepository.Select(ct => ct.CampaignItem.Guid == promotionGuid);
            // Empty results are not an error here; the exception is raised only for a null result.
            if (priceGroupTargets == null)
            {
                throw new NotFoundException(String.Format("Could not find a Criteria associated to Promotion with guid {0}.", promotionGuid));
            }
            var data = new List<IDictionary<string, Object>>();
            foreach (var priceGroupTarget in priceGroupTargets)
            {
                data.Add(MapToDict(priceGroupTarget));
            }

            return data;
        }
        #endregion

        #region Data - Set
        public void SetData(Target criterion, Dictionary<string, Newtonsoft.Json.Linq.JToken> request)
        {
            // not supported as it does not make sense.
            throw new NotSupportedException("A PriceGroupCriterion can not be updated using this method.");
        }
        #endregion

        public bool Supports(Type type)
        {
            // Compares types exactly; derived types return false.
            return type == typeof(PriceGroupTarget);
        }

        private Dictionary<string, object> MapToDict(PriceGroupTarget priceGroupTarget)
        {
            var data = new Dictionary<string, object>();
            // PriceGroupName holds comma-separated names; SplitAndTrim on ',' turns them into a
            // list for the client.
            data.Add("priceGroupName", CriteriaDataMapper.MapTo("AEC346A1-69BE-48FD-A2EE-D7C08D58409E", null, priceGroupTarget.PriceGroupName.SplitAndTrim(',')));
            // The definition value lower-cases the shallow definition id, so case must be ignored
            // when matching it.
            data.Add("definition", CriteriaDataMapper.MapTo("F422348E-506A-4633-84E8-E5355CE37D35", "Price group", new[] { "04CDB3A7-F86C-40D8-9AE7-0E7433D03363".ToLower() }));
            data.Add("guid", CriteriaDataMapper.MapTo("5D8B4568-D318-446C-AA60-F727E773DD75", priceGroupTarget.Guid.ToString()));
            // Meta repeats the target guid plus the type key, id and label that
            // GetShallowDefinition uses.
            data.Add("meta", CriteriaDataMapper.MapTo(priceGroupTarget.Guid.ToString(), "priceGroupCriterion", "04CDB3A7-F86C-40D8-9AE7-0E7433D03363", "Price group"));
            return data;
        }
    }
}
