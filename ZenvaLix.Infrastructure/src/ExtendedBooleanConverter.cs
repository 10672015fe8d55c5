/*
 * Converts an empty string to false instead of handing it to the base BooleanConverter; every
 * other value goes through the base conversion.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace ZenvaLix.Infrastructure
{
    public class ExtendedBooleanConverter : BooleanConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A null value fails the is-string test, so only "" is caught here.
            if (value is string && String.IsNullOrEmpty(value as string))
            {
                return false;
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
