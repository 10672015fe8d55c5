/*
 * Checks that a property holds a GUID: strings must parse with Guid.TryParse, null and sequences
 * fail, and other values pass unless equal to the type default, so Guid.Empty fails on a Guid
 * property.
 */
using System;
using System.Collections;
using FluentValidation.Validators;

namespace ZenvaLix.Headless.FluentValidation.Validators
{
    public class GuidValidator : PropertyValidator
    {
        private readonly object _defaultValueForType;

        public GuidValidator(object defaultValueForType) : base("'{PropertyName}' entered '{PropertyValue}' is not a valid format")
        {
            _defaultValueForType = defaultValueForType;
        }

        protected override bool IsValid(PropertyValidatorContext context)
        {
            switch (context.PropertyValue)
            {
                case null:
                    return false;

                // Placed before the sequence cases because string is itself IEnumerable.
                case string v:
                    return IsAValidGuid(v);

                case ICollection _:
                    return false;
                case IEnumerable _:
                    return false;

                default:
                    return !context.PropertyValue.Equals(_defaultValueForType);
            }
        }

        private static bool IsAValidGuid(string arg)
        {
            // Accepts digits with or without hyphens, braces or parentheses.
            return Guid.TryParse(arg, out _);
        }
    }
}
