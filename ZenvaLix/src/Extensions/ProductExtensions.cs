/*
 * Reads a product's display name, short description and long description from its description for
 * the current culture, resolved through the object factory on every call;
 * GetLocalizedPropertyValue does the lookup and applies the selector, returning null when no
 * description exists for that culture.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Extensions
{
    public static class ProductExtensions
    {
		private static ILocalizationContext LocalizationContext { get { return ObjectFactory.Instance.Resolve<ILocalizationContext>(); } }

		#region DisplayName ++

		/// <summary>
		/// Display name for product. Fetches for current language or returns Name
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		public static string DisplayName(this Product entity)
    	{
			var name = GetLocalizedPropertyValue(entity, x => x.DisplayName);
			// Unlike the descriptions, the display name falls back to the product's Name when the
			// localized value is null, empty or whitespace.
			return !string.IsNullOrWhiteSpace(name) ? name : entity.Name;
    	}

		#endregion

		#region ShortDescription ++

		public static string ShortDescription(this Product entity)
		{
			return GetLocalizedPropertyValue(entity, x => x.ShortDescription);
		}

		#endregion

		#region LongDescription ++

		public static string LongDescription(this Product entity)
		{
			return GetLocalizedPropertyValue(entity, x => x.LongDescription);
		}

		private static string GetLocalizedPropertyValue(Product entity, Func<ProductDescription, string> property)
		{
			var description = entity.GetDescription(LocalizationContext.CurrentCultureCode);
			return description != null ? property(description) : null;
		}

		#endregion
	}
}
