/*
 * FluentValidation rules for a Campaign. It needs a non-empty Guid, product catalog groups, a name
 * unique among live campaigns, and start and end dates, and errors are reported as name, startDate
 * and endDate.
 */
using FluentValidation;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.SystemHttp.Validators
{
    public class CampaignValidator : AbstractValidator<Campaign>
    {
        [Mandatory]
        public IRepository<Campaign> CampaignRepository { get; set; }

        public CampaignValidator()
        {
            RuleFor(c => c.Guid).NotEqual(System.Guid.Empty);
            RuleFor(c => c.ProductCatalogGroups).NotNull();
            RuleFor(c => c.Name).NotEmpty().WithMessage("Please provide a name for the campaign.").Must(UniqueCampaignNameValidator).WithMessage("Campaign with this name already exists.").OverridePropertyName("name");
            RuleFor(c => c.StartsOn).NotEmpty().WithMessage("Please provide a start date").OverridePropertyName("startDate");
            RuleFor(c => c.EndsOn).NotEmpty().WithMessage("Please provide an end date.").OverridePropertyName("endDate");
        }

        /// <summary>
        /// Names are compared in lowercase, skipping the campaign itself and deleted ones. For
        /// example, 'Summer' clashes with a live 'SUMMER' that has another Guid. CampaignRepository
        /// must be set before Validate runs.
        /// </summary>
        protected virtual bool UniqueCampaignNameValidator(Campaign campaign, string name)
        {
            var lowerCasedName = name.ToLowerInvariant();
            return !CampaignRepository.Select(c => c.Name.ToLowerInvariant() == lowerCasedName && c.Guid != campaign.Guid && !c.Deleted).Any();
        }
    }
}
