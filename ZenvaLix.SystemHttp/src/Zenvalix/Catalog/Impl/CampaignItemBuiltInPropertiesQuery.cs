/*
 * Looks up one promotion by its Guid and copies its built-in fields into a flat result, throwing
 * NotFoundException when none matches. The definition shrinks to its Guid and name, or stays null
 * when the promotion has none. Nothing is written back.
 */
namespace ZenvaLix.Catalog.Impl
{
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Exceptions;
    using ZenvaLix.Infrastructure.Components.Windsor;

    /// <summary>
    /// Reads the built-in fields of one promotion (campaign item), with its id and its campaign's
    /// id for the legacy edit links.
    /// </summary>
    public class CampaignItemBuiltInPropertiesQuery : IQuery<CampaignItemBuiltInPropertiesQueryArgs, CampaignItemBuiltInPropertiesQueryResult>
    {
        /// <summary>
        /// Must be set before Execute runs, since it is the only data source this query reads.
        /// </summary>
        [Mandatory]
        public IRepository<CampaignItem> CampaignItemRepository { get; set; }

        public CampaignItemBuiltInPropertiesQueryResult Execute(CampaignItemBuiltInPropertiesQueryArgs args)
        {
            // Matches on Guid alone; unlike the store and campaign lookups elsewhere, no Deleted
            // flag is checked.
            var promotion = CampaignItemRepository.SingleOrDefault(x => x.Guid == args.CampaignItemGuid)
                            ?? throw new NotFoundException(string.Format("Promotion with GUID {0} not found.", args.CampaignItemGuid));

            // Id and ParentId are the numeric keys of the promotion and its campaign, while Guid
            // is the lookup key; AnyTargetAppliesAward is filled from the entity's plural
            // AnyTargetAppliesAwards.
            return new CampaignItemBuiltInPropertiesQueryResult
            {
                Id = promotion.CampaignItemId,
                ParentId = promotion.Campaign.CampaignId,
                Guid = promotion.Guid,
                CreatedBy = promotion.CreatedBy,
                CreatedOn = promotion.CreatedOn,
                ModifiedBy = promotion.ModifiedBy,
                ModifiedOn = promotion.ModifiedOn,
                Definition = promotion.Definition == null ? null : new SelectableField { Guid = promotion.Definition.Guid, Name = promotion.Definition.Name },
                Name = promotion.Name,
                Enabled = promotion.Enabled,
                AnyTargetAdvertises = promotion.AnyTargetAdvertises,
                AnyTargetAppliesAward = promotion.AnyTargetAppliesAwards,
                AllowNextCampaignItems = promotion.AllowNextCampaignItems,
                Priority = promotion.Priority
            };
        }
    }
}
