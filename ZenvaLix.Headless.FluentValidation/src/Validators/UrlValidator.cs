/*
 * Checks that a property holds an absolute URI: strings go to Uri.TryCreate, null and sequences
 * fail, and other values pass unless equal to the type default.
 */
using System;
using System.Collections;
using FluentValidation.Validators;

namespace ZenvaLix.Headless.FluentValidation.Validators
{
    public class UrlValidator : PropertyValidator
    {
        private readonly object _defaultValueForType;

        public UrlValidator(object defaultValueForType) : base("'{PropertyName}' entered '{PropertyValue}' is not a valid URL")
        {
            _defaultValueForType = defaultValueForType;
        }

        protected override bool IsValid(PropertyValidatorContext context)
        {
            switch (context.PropertyValue)
            {
                case null:
                    return false;

                // Must stay ahead of the IEnumerable case, which strings would otherwise match.
                case string v:
                    return BeAValidUrl(v);

                case ICollection _:
                    return false;
                case IEnumerable _:
                    return false;

                default:
                    return !context.PropertyValue.Equals(_defaultValueForType);
            }
        }

        private static bool BeAValidUrl(string arg)
        {
            // UriKind.Absolute rejects relative references, so a scheme-less "page.html" fails.
            return Uri.TryCreate(arg, UriKind.Absolute, out _);
        }
    }
}
