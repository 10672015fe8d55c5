/*
 * Holds the shared address rules used by the billing and shipping validators. City, country id,
 * email, first name, last name, first line and postal code are required, while the other fields
 * are optional and only limited in length.
 */
using FluentValidation;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.FluentValidation.Extensions;

namespace ZenvaLix.Headless.API.Infrastructure.Validators
{
    public class AddressRequestValidator : AbstractValidator<AddressRequest>
    {
        public AddressRequestValidator()
        {
            RuleFor(req => req.Attention).MaximumLength(512);

            RuleFor(req => req.City).NotEmpty().MaximumLength(512);

            RuleFor(req => req.CompanyName).MaximumLength(512);

            RuleFor(req => req.CountryId).NotEmpty().IsValidId();

            // Email must be present, at most 255 characters long and in e-mail address format.
            RuleFor(req => req.Email).NotEmpty().MaximumLength(255).EmailAddress();

            RuleFor(req => req.FirstName).NotEmpty().MaximumLength(512);

            RuleFor(req => req.LastName).NotEmpty().MaximumLength(512);

            RuleFor(req => req.Line1).NotEmpty().MaximumLength(512);

            RuleFor(req => req.Line2).MaximumLength(512);

            // Phone fields are capped at 50 characters, and a null optional value passes the
            // length rules.
            RuleFor(req => req.MobileNumber).MaximumLength(50);

            RuleFor(req => req.PhoneNumber).MaximumLength(50);

            RuleFor(req => req.PostalCode).NotEmpty().MaximumLength(50);

            RuleFor(req => req.State).MaximumLength(512);
        }
    }
}
