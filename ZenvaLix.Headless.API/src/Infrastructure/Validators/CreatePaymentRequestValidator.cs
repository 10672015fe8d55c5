/*
 * Rules for creating a payment, each with its own message. The culture code must be present and
 * well-formed. The basket, price group and payment method ids must be non-empty.
 */
using FluentValidation;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.FluentValidation.Extensions;

namespace ZenvaLix.Headless.API.Infrastructure.Validators
{
    public class CreatePaymentRequestValidator : AbstractValidator<CreatePaymentRequest>
    {
        public CreatePaymentRequestValidator()
        {
            // Each WithMessage binds to the check just before it, so an empty code and a malformed
            // code report different texts.
            RuleFor(x => x.CultureCode)
                .NotEmpty()
                .WithMessage("CultureCode cannot be null or empty.")
                .IsCultureCode()
                .WithMessage("CultureCode is invalid.");

            RuleFor(x => x.BasketId)
                .NotEmpty()
                .WithMessage("Basket id cannot be empty.");

            // Only emptiness is tested; the price group is not looked up here.
            RuleFor(x => x.PriceGroupId)
                .NotEmpty()
                .WithMessage("PriceGroup does not exist.");


            RuleFor(x => x.PaymentMethodId)
                .NotEmpty()
                .WithMessage("Payment method id cannot be empty.");
        }
    }
}
