/*
 * Returns one page of promotion identifiers for a campaign. It first confirms the campaign exists,
 * then keeps only that campaign's non-deleted items, orders them by priority and pages them. Both
 * repositories are resolved from the global object factory when the service is constructed, not
 * injected.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Marketing;
using ZenvaLix.Marketing.Models;
using ZenvaLix.Exceptions;

namespace ZenvaLix.NHibernate.Impl.Services {
    public class PromotionService : IPromotionService {

        public IRepository<CampaignItem> PromotionRepository = ObjectFactory.Instance.Resolve<IRepository<CampaignItem>>();
        public IRepository<Campaign> CampaginRepository = ObjectFactory.Instance.Resolve<IRepository<Campaign>>();

        public GetAllPromotionIdsResponse GetPromotionIds(GetAllPromotionIdsRequest request) {
            // SingleOrDefault yields null when no campaign has the GUID and throws if more than
            // one does.
            var campaign = CampaginRepository.Select().SingleOrDefault(c => c.Guid == request.CampaignGuid);

            if(campaign == null) {
                throw new NotFoundException($"Campaign with Id {request.CampaignGuid}, not found");
            }

            // Ordering comes before Paginate, so the order decides which items land on each page;
            // StartAt and Limit go to Paginate unchanged.
            var promotions = PromotionRepository.Select()
                .Where(pro => pro.Campaign.Guid == request.CampaignGuid)
                .Where(x => !x.Deleted)
                .OrderBy(pro => pro.Priority)
                .Paginate(request.StartAt, request.Limit);

            // Only the GUIDs of the current page are returned, together with the TotalCount that
            // the paginated result reports.
            return new GetAllPromotionIdsResponse {
                PromotionIds = promotions.Items.Select(pro => pro.Guid).ToArray(),
                TotalCount = promotions.TotalCount
            };

        }
    }
}
