/*
 * Validates a promotion-code request: the culture code must be present and pass IsCultureCode, and
 * the price group id must be present and pass IsValidId.
 */
using FluentValidation;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.FluentValidation.Extensions;

namespace ZenvaLix.Headless.API.Infrastructure.Validators
{
    public class ApplyPromotionCodeRequestValidator : AbstractValidator<ApplyPromotionCodeRequest>
    {
        public ApplyPromotionCodeRequestValidator()
        {
            RuleFor(x => x.CultureCode).NotEmpty().WithMessage("CultureCode cannot be null or empty.")
                .IsCultureCode().WithMessage("CultureCode is invalid.");

            RuleFor(x => x.PriceGroupId).NotEmpty().IsValidId();
        }
    }
}
