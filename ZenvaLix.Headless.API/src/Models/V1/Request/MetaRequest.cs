/*
 * Holds an optional timeout and its validator: a missing timeout passes, and a given one must lie
 * between 5 and 30 inclusive, so 4 fails.
 */
using FluentValidation;

namespace ZenvaLix.Headless.API.Models.V1.Request
{
    public class MetaRequest
    {
        public int? Timeout { get; set; }
    }

    public class MetaRequestValidator : AbstractValidator<MetaRequest>
    {
        public MetaRequestValidator()
        {
            When(x => x.Timeout != null,
                () => RuleFor(x => x.Timeout).GreaterThanOrEqualTo(5).LessThanOrEqualTo(30));
        }
    }
}
