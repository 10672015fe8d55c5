/*
 * Presents a promotion's voucher targets to the HTTP layer as promo-code criterion forms. The
 * definition methods describe a definition selector and a promo-code editor. The read methods
 * fetch targets by promotion GUID and map each one through MapToDict into keyed values. SetData
 * always throws NotSupportedException, and Supports matches only VoucherTarget.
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
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;
using Definition = ZenvaLix.SystemHttp.Models.Definition;

namespace ZenvaLix.SystemHttp.Infrastructure.Adapters.Impl
{
    public class VoucherCriterionAdapter: ICriterionAdapter
    {
        #region Services
        /// <summary>
        /// Both read methods dereference this repository, so it must be set before they run.
        /// </summary>
        [Mandatory]
        public IRepository<VoucherTarget> VoucherTargetRepository { get; set; }

        #endregion
        
        #region IAdapter Members
        /// <summary>
        /// The keys definition and promoCodes match the keys MapToDict writes.
        /// </summary>
        public IDictionary<string, DefinitionField> GetDefinition()
        {
            return new Dictionary<string, DefinitionField>()
            {
                { "definition", DefinitionMapper.MapTo("AC830D89-E8CB-4B56-8C10-1AE099844E8B", false, "Definition", "Select definition") },
                { "promoCodes", DefinitionMapper.MapTo("FA540C9F-2D88-454A-934F-5832CB19552D", false, "Promo codes", null, Constants.Editors.PromoCodeEditor)}
            };
        }

        public Definition GetShallowDefinition()
        {
            return DefinitionMapper.MapTo("AC830D89-E8CB-4B56-8C10-1AE099844E8B", "Promo Code");
        }

        public IDictionary<string, object> GetSingleData(Guid promotionGuid, Guid criterionGuid)
        {
            // Both GUIDs must match; a criterion belonging to another promotion is reported as not
            // found.
            var result = VoucherTargetRepository.SingleOrDefault(ct => ct.CampaignItem.Guid == promotionGuid && ct.Guid == criterionGuid);
            if (result == null)
            {
                throw new NotFoundException(String.Format("Criterion with GUID: {0} connected to promotion with GUID: {1} not found.", criterionGuid, promotionGuid));
            }
            return MapToDict(result);
        }

        public List<IDictionary<string,object>> GetData(Guid promotionGuid) 
        {
            // A null result throws; an empty match returns an empty list.
            var results = VoucherTargetRepository.Select(ct => ct.CampaignItem.Guid == promotionGuid);
            if(results == null)
            {
                throw new NotFoundException(String.Format("Could not find a Criteria associated to Promotion with guid {0}.", promotionGuid));
            }
            var returnList = new List<IDictionary<string, object>>();
            foreach(var voucherCriterion in results)
            {
                returnList.Add(MapToDict(voucherCriterion));
            }
            return returnList;
        }

        public void SetData(EntitiesV2.Target criterion, Dictionary<string, JToken> request)
        {
            throw new NotSupportedException("A VoucherCriterion can not be updated using this method.");
        }

        public bool Supports(Type type)
        {
            // Exact type equality, so a type derived from VoucherTarget is not matched.
            return type == typeof (VoucherTarget);
        }
        #endregion

        #region Private Methods

        private Dictionary<string, object> MapToDict(VoucherTarget voucherTarget) {
            var viewModelData = new Dictionary<string, object>();
            // Of the voucher target's own data, only its Guid is read here.
            viewModelData.Add("guid", CriteriaDataMapper.MapTo("4BF72F6B-DB17-48B4-88F4-F42BEBD5D7E8", voucherTarget.Guid.ToString()));
            viewModelData.Add("definition", CriteriaDataMapper.MapTo("C5F5AF85-5292-4128-B4D2-D27940EC5221", "Promo Code", new[] { "AC830D89-E8CB-4B56-8C10-1AE099844E8B".ToLower() }));
            // promoCodes is always sent as an empty string, whatever the target holds.
            viewModelData.Add("promoCodes", CriteriaDataMapper.MapTo("FA540C9F-2D88-454A-934F-5832CB19552D", ""));
            // meta links this target's GUID to the criterion-type GUID and the "Promo Code" label.
            viewModelData.Add("meta", CriteriaDataMapper.MapTo(voucherTarget.Guid.ToString(), "voucherCriterion", "AC830D89-E8CB-4B56-8C10-1AE099844E8B", "Promo Code"));
            return viewModelData;
        }

        #endregion
    }
}
