/*
 * Read-only adapter for a promotion's catalog criteria, backed by ProductCatalogTarget rows. The
 * definition methods describe a single Name field, the data methods load rows through the injected
 * repository and shape them with MapToDict, and SetData refuses any update.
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
    public class ProductCatalogCriterionAdapter : ICriterionAdapter
    {
        /// <summary>
        /// Must be set from outside; nothing here assigns it.
        /// </summary>
        [Mandatory]
        public IRepository<ProductCatalogTarget> ProductCatalogTargetRepository { get; set; }

        #region Definitions
        /// <summary>
        /// The name field shares its id with the name entry MapToDict emits, tying the editor field
        /// to the data value.
        /// </summary>
        public IDictionary<string, DefinitionField> GetDefinition()
        {
            return new Dictionary<string, DefinitionField>
            {
                { "definition", DefinitionMapper.MapTo("CBE6E787-1E33-4603-BA92-9884350933AE", false, "Definition", "Select definition", null, null) },
                { "name", DefinitionMapper.MapTo("33429586-285E-4166-B389-5C72F54916B8", false, "Name", null, Constants.Editors.Enum, null)}
            };
        }

        public Definition GetShallowDefinition()
        {
            return DefinitionMapper.MapTo("CBE6E787-1E33-4603-BA92-9884350933AE", "Catalog");
        }
        #endregion

        #region Data - Get
        public IDictionary<string, object> GetSingleData(Guid promotionGuid, Guid criterionGuid)
        {
            // Requiring both guids means a criterion of another promotion counts as not found.
            var productCatalogTarget = ProductCatalogTargetRepository.SingleOrDefault(ct => ct.CampaignItem.Guid == promotionGuid && ct.Guid == criterionGuid);

            if (productCatalogTarget == null)
            {
                throw new NotFoundException(String.Format("Criterion with GUID: {0} connected to promotion with GUID: {1} not found.", criterionGuid, promotionGuid));
            }

            return MapToDict(productCatalogTarget);
        }

        public List<IDictionary<string, Object>> GetData(Guid promotionGuid)
        {

            var productCatalogTargets = ProductCatalogTargetRepository.Select(ct => ct.CampaignItem.Guid == promotionGuid);
            // Only a null result counts as not found; no matching rows yield an empty list.
            if (productCatalogTargets == null)
            {
                throw new NotFoundException(String.Format("Could not find a Criteria associated to Promotion with guid {0}.", promotionGuid));
            }
            var data = new List<IDictionary<string, Object>>();
            foreach (var productCatalogTarget in productCatalogTargets)
            {
                data.Add(MapToDict(productCatalogTarget));
            }

            return data;
        }
        #endregion

        #region Data - Set
        /// <summary>
        /// Every call throws, whatever the request, so this adapter never persists anything.
        /// </summary>
        public void SetData(Target criterion, Dictionary<string, Newtonsoft.Json.Linq.JToken> request)
        {
            // not supported as it does not make sense.
            throw new NotSupportedException("A ProductCatalogCriterion can not be updated, only create and delete is supported.");
        }
        #endregion

        public bool Supports(Type type)
        {
            // Exact type match, so subclasses are not claimed.
            return type == typeof(ProductCatalogTarget);
        }

        private Dictionary<string, object> MapToDict(ProductCatalogTarget productCatalogTarget)
        {
            var data = new Dictionary<string, object>();
            data.Add("guid", CriteriaDataMapper.MapTo("C7E0900A-ECDD-4EB4-9297-FD392F70A422", productCatalogTarget.Guid.ToString()));
            // Lower-cases the shallow definition id, which GetShallowDefinition returns in upper
            // case.
            data.Add("definition", CriteriaDataMapper.MapTo("C0EEF706-E617-4586-B37B-2A20234F7A9F", "Catalog", new[] { "CBE6E787-1E33-4603-BA92-9884350933AE".ToLower() }));
            // Name is one comma-separated string; SplitAndTrim on ',' returns its parts as the
            // list value.
            data.Add("name", CriteriaDataMapper.MapTo("33429586-285E-4166-B389-5C72F54916B8", null, productCatalogTarget.Name.SplitAndTrim(',')));
            // Meta bundles the target guid with the type key and the shallow definition's id and
            // label.
            data.Add("meta", CriteriaDataMapper.MapTo(productCatalogTarget.Guid.ToString(), "productCatalogCriterion", "CBE6E787-1E33-4603-BA92-9884350933AE", "Catalog"));
            return data;
        }
    }
}
