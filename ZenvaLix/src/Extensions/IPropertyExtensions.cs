using System;
using System.ComponentModel;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Extensions
{
	public static class IPropertyExtensions
	{
		static IPropertyExtensions() 
		{
			// the type converter needs to be able to convert 'true' to a boolean, as well as 1 / 0.
			TypeDescriptor.AddAttributes(typeof(bool), new TypeConverterAttribute(typeof(ExtendedBooleanConverter)));
		}

		/// <summary>
		/// A null property or null stored value gives default(T).
		/// </summary>
		public static T GetValue<T>(this IProperty @this)
		{
			if (@this == null || @this.GetValue() == null)
				return default(T);

			//Workaround for dates and number in correct culture. Using <double> will not work when generic is forced to <decimal>.
			if (typeof(T) == typeof(DateTime))
			{
				// Only fields typed DateTime or Date take the culture-agnostic parse, and their
				// stored value must be a string.
				if (@this.GetDefinitionField().DataType.DefinitionName == "DateTime"
					|| @this.GetDefinitionField().DataType.DefinitionName == "Date")

					return (T)(object)TypeConversionHelpers.ConvertUnknownCultureStringToDateTime((string)@this.GetValue());
			}
			if (typeof(T) == typeof(decimal) && @this.GetDefinitionField().DataType.DefinitionName == "Number")
				return (T)(object)TypeConversionHelpers.ConvertUnknownCultureStringToDecimal((string)@this.GetValue());

			// An exact runtime type match is returned as is.
			if (@this.GetValue().GetType() == typeof(T))
				return (T)@this.GetValue();

			// Everything else goes through TypeDescriptor, so bool uses the converter registered
			// in the static constructor.
			return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(@this.GetValue());
		}
	}
}
