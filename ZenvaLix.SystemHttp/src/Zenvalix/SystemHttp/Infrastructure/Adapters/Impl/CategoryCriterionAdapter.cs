/*
 * Serves a promotion's category criteria as keyed dictionaries. GetDefinition and
 * GetShallowDefinition describe the fields, while GetSingleData and GetData load CategoryTarget
 * rows through the injected repository and shape each one with MapToDict. The data's definition
 * and meta entries reuse the shallow definition's id and label, so both halves must change
 * together. SetData always refuses updates.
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
    public class CategoryCriterionAdapter : ICriterionAdapter
    {
        /// <summary>
        /// Never assigned here; it has to be set from outside before any data method runs.
        /// </summary>
        [Mandatory]
        public IRepository<CategoryTarget> CategoryTargetRepository { get; set; }

        #region Definitions
        /// <summary>
        /// Keys match those MapToDict emits; both list fields use the multi-select editor because
        /// their stored values are comma-separated lists.
        /// </summary>
        public IDictionary<string, DefinitionField> GetDefinition()
        {
            return new Dictionary<string, DefinitionField>
            {
                { "definition", DefinitionMapper.MapTo("F98388E9-C0DA-4B1B-8104-FE7B215C60D8", false, "Definition", "Select definition", null, null) },
                { "name", DefinitionMapper.MapTo("97CC3BAE-3491-4F84-B46B-FA9E93F26546", false, "Name", null, Constants.Editors.EnumMultiSelect, null) },
                { "categoryGuids", DefinitionMapper.MapTo("E59388E9-C0DA-4B1B-8104-FE7B215C60D8", false, "Categories guids", null, Constants.Editors.EnumMultiSelect, null)}
            };
        }

        public Definition GetShallowDefinition()
        {
            return DefinitionMapper.MapTo("F98388E9-C0DA-4B1B-8104-FE7B215C60D8", "Category");
        }
        #endregion

        #region Data - Get
        /// <summary>
        /// Filtering on the promotion guid as well means a criterion guid owned by another
        /// promotion is reported as not found.
        /// </summary>
        public IDictionary<string, object> GetSingleData(Guid promotionGuid, Guid criterionGuid)
        {
            var categoryTarget = CategoryTargetRepository.SingleOrDefault(ct => ct.CampaignItem.Guid == promotionGuid && ct.Guid == criterionGuid);

            if (categoryTarget == null)
            {
                throw new NotFoundException(String.Format("Criterion with GUID: {0} connected to promotion with GUID: {1} not found.", criterionGuid, promotionGuid));
            }

            return MapToDict(categoryTarget);
        }

        public List<IDictionary<string, Object>> GetData(Guid promotionGuid)
        {

            var categoryTargets = CategoryTargetRepository.Select(ct => ct.CampaignItem.Guid == promotionGuid);
            // Only a null result throws; a promotion without category criteria yields an empty
            // list.
            if (categoryTargets == null)
            {
                throw new NotFoundException(String.Format("Could not find a Criteria associated to Promotion with guid {0}.", promotionGuid));
            }
            var data = new List<IDictionary<string, Object>>();
            foreach (var categoryTarget in categoryTargets)
            {
                data.Add(MapToDict(categoryTarget));
            }

            return data;
        }
        #endregion

        #region Data - Set
        public void SetData(Target criterion, Dictionary<string, Newtonsoft.Json.Linq.JToken> request)
        {
            // not supported as it does not make sense.
            throw new NotSupportedException("A CategoryCriterion can not be updated using this method.");
        }
        #endregion

        /// <summary>
        /// Exact type match, so a subclass of CategoryTarget is not claimed.
        /// </summary>
        public bool Supports(Type type)
        {
            return type == typeof(CategoryTarget);
        }

        private Dictionary<string, object> MapToDict(CategoryTarget categoryTarget)
        {
            var data = new Dictionary<string, object>();
            // CategoryGuids is stored as one comma-separated string and goes through SplitAndTrim
            // on ',' so the client gets separate values.
            data.Add("categoryGuids", CriteriaDataMapper.MapTo("E59388E9-C0DA-4B1B-8104-FE7B215C60D8", null, categoryTarget.CategoryGuids.SplitAndTrim(',')));
            // The shallow definition's id is sent lower-cased here but upper-case from
            // GetShallowDefinition, so comparisons between them must ignore case.
            data.Add("definition", CriteriaDataMapper.MapTo("FFFF990D-8110-440A-9845-074E6536817E", "Category", new[] { "F98388E9-C0DA-4B1B-8104-FE7B215C60D8".ToLower() }));
            data.Add("guid", CriteriaDataMapper.MapTo("F6F89153-C1DF-481B-8A01-846A610423BD", categoryTarget.Guid.ToString()));
            data.Add("name", CriteriaDataMapper.MapTo("CB23C758-F23F-4791-8F00-5B0EBCB92120", null, categoryTarget.Name.SplitAndTrim(',')));
            // Meta carries the target guid, the type key and the same id and label as
            // GetShallowDefinition.
            data.Add("meta", CriteriaDataMapper.MapTo(categoryTarget.Guid.ToString(), "categoryCriterion", "F98388E9-C0DA-4B1B-8104-FE7B215C60D8", "Category"));
            return data;
        }
    }
}
