/*
 * Rules for deleting an order line. The culture code must be present and well-formed, with a
 * message for each case. The price group id must be non-empty and pass IsValidId.
 */
using FluentValidation;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.FluentValidation.Extensions;

namespace ZenvaLix.Headless.API.Infrastructure.Validators
{
    public class DeleteOrderLineRequestValidator : AbstractValidator<DeleteOrderLineRequest>
    {
        public DeleteOrderLineRequestValidator()
        {
            RuleFor(x => x.CultureCode)
                .NotEmpty()
                .WithMessage("CultureCode cannot be null or empty.")
                .IsCultureCode()
                .WithMessage("CultureCode is invalid.");

            // No WithMessage here, so these failures use FluentValidation's default texts.
            RuleFor(x => x.PriceGroupId)
                .NotEmpty()
                .IsValidId();
        }
    }
}
