/*
 * Checks the name first, before any repository call. Then it finds the non-deleted campaign,
 * checks access to it and finds the definition, and each failure throws. Only after that does it
 * build an enabled promotion that advertises for any target but applies no awards, and attach it
 * to the campaign. Nothing is saved here.
 */
namespace ZenvaLix.Catalog.Impl
{
    using System;
    using System.Linq;
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Exceptions;
    using ZenvaLix.Infrastructure.Components.Windsor;
    using ZenvaLix.Security;
    using ZenvaLix.Security.Marketing;

    /// <summary>
    /// Builds an enabled promotion (campaign item) at the end of its campaign's priorities, as the
    /// create dialog of the marketing screens does; the caller saves it.
    /// </summary>
    public class CreatePromotion : ICreatePromotion
    {
        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        [Mandatory]
        public IRepository<Campaign> CampaignRepository { get; set; }

        [Mandatory]
        public IRepository<Definition> DefinitionRepository { get; set; }

        public CampaignItem CreateNewPromotion(CreatePromotionRequest request)
        {
            if (string.IsNullOrWhiteSpace(request.Name))
            {
                throw new ValidationException("Please provide a name for the promotion");
            }

            var campaign = CampaignRepository.SingleOrDefault(x => x.Guid == request.CampaignGuid && !x.Deleted)
                           ?? throw new NotFoundException(string.Format("Campaign with GUID {0} not found.", request.CampaignGuid));

            // Access is checked only after the campaign is found, so an unknown Guid gives
            // NotFoundException rather than UnauthorizedException.
            if (!SecurityService.CanAccessCampaign(campaign))
            {
                throw new UnauthorizedException("Current user does not have sufficient permissions to access campaign: " + campaign.Name + ".");
            }

            // Matches on Guid only, with no Deleted filter.
            var definition = DefinitionRepository.SingleOrDefault(x => x.Guid == request.DefinitionGuid)
                             ?? throw new NotFoundException(string.Format("Definition with GUID {0} not found.", request.DefinitionGuid));

            // Priority counts within the campaign: one more than its highest, or 1 for the first.
            var lastPriority = campaign.CampaignItems.Select(x => x.Priority).Max();

            // Example: with existing priorities 1, 2 and 5 the new promotion gets 6. With no
            // items, Max over the nullable priorities returns null, so it gets 1.
            var promotion = new CampaignItem
            {
                Name = request.Name,
                Priority = lastPriority.HasValue ? lastPriority + 1 : 1,
                Enabled = true,
                AnyTargetAdvertises = true,
                AnyTargetAppliesAwards = false,
                Definition = definition
            };

            // The promotion is added only after the priority is worked out, so it is never counted
            // in its own Max.
            campaign.AddCampaignItem(promotion);

            return promotion;
        }
    }
}
