/*
 * Gives categories a localized display name and description by looking up the category's
 * description for the current culture code, which is resolved from the object factory on each
 * call.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Extensions
{
    public static class CategoryExtensions
    {
		private static ILocalizationContext LocalizationContext { get { return ObjectFactory.Instance.Resolve<ILocalizationContext>(); } }

		#region DisplayName ++

		/// <summary>
		/// Display name for category. Fetches for current language or returns Name
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		public static string DisplayName(this Category entity)
    	{
	    	var description = entity.GetDescription(LocalizationContext.CurrentCultureCode);
			// Falls back to the invariant Name when no description exists for the culture or its
			// DisplayName is null or empty.
			return description == null || string.IsNullOrEmpty(description.DisplayName) ? entity.Name : description.DisplayName;
    	}

		#endregion

		#region Description ++

		public static string Description(this Category entity)
		{
			var description = entity.GetDescription(LocalizationContext.CurrentCultureCode);
			return description != null ? description.Description : null;
		}

		#endregion
    }
}
