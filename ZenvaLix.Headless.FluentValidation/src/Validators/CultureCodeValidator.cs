/*
 * Checks that a property holds a culture name CultureInfo can construct; null and sequences fail,
 * and other non-strings pass unless equal to the supplied type default.
 */
using System.Collections;
using System.Globalization;
using FluentValidation.Validators;

namespace ZenvaLix.Headless.FluentValidation.Validators
{
    public class CultureCodeValidator : PropertyValidator
    {
        private readonly object _defaultValueForType;

        public CultureCodeValidator(object defaultValueForType) : base("'{PropertyName}' entered '{PropertyValue}' is not a valid culture")
        {
            _defaultValueForType = defaultValueForType;
        }

        protected override bool IsValid(PropertyValidatorContext context)
        {
            switch (context.PropertyValue)
            {
                case null:
                    return false;

                // Must precede the IEnumerable case, since string implements IEnumerable and would
                // otherwise always fail.
                case string v:
                    return BeAValidCultureCode(v);

                case ICollection _:
                    return false;
                case IEnumerable _:
                    return false;

                default:
                    // Boxed values compare by value: with a default of 0, an int of 0 fails and 7
                    // passes.
                    return !context.PropertyValue.Equals(_defaultValueForType);
            }
        }

        private static bool BeAValidCultureCode(string arg)
        {
            try
            {
                var culture = new CultureInfo(arg);
                return true;
            }
            catch
            {
                // Any construction failure counts as invalid.
                return false;
            }
        }
    }
}
