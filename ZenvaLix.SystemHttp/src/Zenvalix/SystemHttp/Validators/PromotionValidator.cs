/*
 * Validates a promotion (CampaignItem): its name must be 1 to 512 characters and it must belong to
 * a campaign, with no repository lookup or nested validator.
 */
using ZenvaLix.EntitiesV2;
using FluentValidation;

namespace ZenvaLix.SystemHttp.Validators
{
  public class PromotionValidator : AbstractValidator<CampaignItem>
  {
    public PromotionValidator()
    {
      RuleFor(p => p.Name)
          .NotEmpty().WithMessage("Please provide a Name for the promotion.")
          .MaximumLength(512)
          .WithMessage("Promotion Name cannot be longer than 512 characters.");

      RuleFor(p => p.Campaign)
          .NotNull().WithMessage("Please provide a campaign for the promotion.");

    }
  }
}
