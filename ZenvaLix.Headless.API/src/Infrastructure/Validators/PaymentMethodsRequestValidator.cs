/*
 * Rules for listing payment methods: a non-empty country id passing IsValidId, a non-empty culture
 * code passing IsCultureCode, and MaxItems from 1 to 250.
 */
using FluentValidation;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.FluentValidation.Extensions;

namespace ZenvaLix.Headless.API.Infrastructure.Validators
{
    public class PaymentMethodsRequestValidator : AbstractValidator<PaymentMethodsRequest>
    {
        public PaymentMethodsRequestValidator()
        {
            RuleFor(x => x.CountryId)
                .NotEmpty()
                .IsValidId();
            
            RuleFor(x => x.CultureCode)
                .NotEmpty()
                .IsCultureCode();

            // Both limits inclusive: 0 fails, 250 passes.
            RuleFor(x => x.MaxItems)
                .GreaterThan(0)
                .LessThanOrEqualTo(250);
        }
    }
}
