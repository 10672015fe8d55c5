/*
 * Exposes a promotion's store criteria, stored as ProductCatalogGroupTarget rows, in read-only
 * form. The definitions describe a Name field under the "Store" label, the get methods load rows
 * through the injected repository and map each with MapToDict, and SetData throws for every
 * request. The data's definition and meta entries reuse the shallow definition's id and label, so
 * keep them in step.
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
    public class ProductCatalogGroupCriterionAdapter : ICriterionAdapter
    {
        /// <summary>
        /// Left for outside code to set; a null repository makes every read fail.
        /// </summary>
        [Mandatory]
        public IRepository<ProductCatalogGroupTarget> ProductCatalogGroupTargetRepository { get; set; }

        #region Definitions
        /// <summary>
        /// The name field id equals the one MapToDict uses for its name entry.
        /// </summary>
        public IDictionary<string, DefinitionField> GetDefinition()
        {
            return new Dictionary<string, DefinitionField>
            {
                { "definition", DefinitionMapper.MapTo("8A9D78FA-CFFF-460B-B109-F10955A27428", false, "Definition", "Select definition", null, null) },
                { "name", DefinitionMapper.MapTo("9746C75D-0F28-4D68-8A95-B42B8552CF41", false, "Name", null, Constants.Editors.Enum, null)}
            };
        }

        public Definition GetShallowDefinition()
        {
            return DefinitionMapper.MapTo("8A9D78FA-CFFF-460B-B109-F10955A27428", "Store");
        }
        #endregion

        #region Data - Get
        public IDictionary<string, object> GetSingleData(Guid promotionGuid, Guid criterionGuid)
        {
            // The promotion guid is part of the match, so a valid criterion guid under another
            // promotion still throws NotFoundException.
            var productCatalogGroupTarget = ProductCatalogGroupTargetRepository.SingleOrDefault(ct => ct.CampaignItem.Guid == promotionGuid && ct.Guid == criterionGuid);

            if (productCatalogGroupTarget == null)
            {
                throw new NotFoundException(String.Format("Criterion with GUID: {0} connected to promotion with GUID: {1} not found.", criterionGuid, promotionGuid));
            }

            return MapToDict(productCatalogGroupTarget);
        }

        public List<IDictionary<string, Object>> GetData(Guid promotionGuid)
        {

            var productCatalogGroupTargets = ProductCatalogGroupTargetRepository.Select(ct => ct.CampaignItem.Guid == promotionGuid);
            // Throws only for a null result; zero matches return an empty list.
            if (productCatalogGroupTargets == null)
            {
                throw new NotFoundException(String.Format("Could not find a Criteria associated to Promotion with guid {0}.", promotionGuid));
            }
            var data = new List<IDictionary<string, Object>>();
            foreach (var productCatalogGroupTarget in productCatalogGroupTargets)
            {
                data.Add(MapToDict(productCatalogGroupTarget));
            }

            return data;
        }
        #endregion

        #region Data - Set
        public void SetData(Target criterion, Dictionary<string, Newtonsoft.Json.Linq.JToken> request)
        {
            // not supported as it does not make sense.
            throw new NotSupportedException("A ProductCatalogGroupCriterion can not be updated using this method.");
        }
        #endregion

        public bool Supports(Type type)
        {
            // True for exactly ProductCatalogGroupTarget, not for derived types.
            return type == typeof(ProductCatalogGroupTarget);
        }

        private Dictionary<string, object> MapToDict(ProductCatalogGroupTarget productCatalogGroupTarget)
        {
            var data = new Dictionary<string, object>();
            data.Add("guid", CriteriaDataMapper.MapTo("A040994F-7F3D-4783-BDE7-1BE4035AD9FF", productCatalogGroupTarget.Guid.ToString()));
            // The shallow definition id is lower-cased here, so consumers should compare ids
            // case-insensitively.
            data.Add("definition", CriteriaDataMapper.MapTo("E4D6FC2D-3E60-4EE1-A463-0AA22F05AEA3", "Store", new[] { "8A9D78FA-CFFF-460B-B109-F10955A27428".ToLower() }));
            // The stored Name is a comma-separated string that SplitAndTrim on ',' breaks into
            // list items.
            data.Add("name", CriteriaDataMapper.MapTo("9746C75D-0F28-4D68-8A95-B42B8552CF41", null, productCatalogGroupTarget.Name.SplitAndTrim(',')));
            // Meta pairs the target guid and type key with the id and "Store" label of
            // GetShallowDefinition.
            data.Add("meta", CriteriaDataMapper.MapTo(productCatalogGroupTarget.Guid.ToString(), "productCatalogGroupCriterion", "8A9D78FA-CFFF-460B-B109-F10955A27428", "Store"));
            return data;
        }
    }
}
