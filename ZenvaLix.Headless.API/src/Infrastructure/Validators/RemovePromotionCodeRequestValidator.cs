/*
 * Rejects a promotion-code removal request whose culture code or price group id is absent or
 * malformed; each field's rules run separately, so both can fail at once.
 */
using FluentValidation;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.FluentValidation.Extensions;

namespace ZenvaLix.Headless.API.Infrastructure.Validators
{
    /// <summary>
    /// Same culture and price group rules as deleting an order line.
    /// </summary>
    public class RemovePromotionCodeRequestValidator : AbstractValidator<RemovePromotionCodeRequest>
    {
        public RemovePromotionCodeRequestValidator()
        {
            // An empty code gets the first message, and a present but invalid one gets the second.
            RuleFor(x => x.CultureCode)
                .NotEmpty()
                .WithMessage("CultureCode cannot be null or empty.")
                .IsCultureCode()
                .WithMessage("CultureCode is invalid.");

            RuleFor(x => x.PriceGroupId)
                .NotEmpty()
                .IsValidId();
        }
    }
}
