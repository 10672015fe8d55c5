using System;
using ZenvaLix.Licensing.Licenses;

namespace ZenvaLix.Licensing
{
	/// <summary>
	/// Answers whether the running licence allows creating more of something, and whether the
	/// existing data exceeds it. The licence follows LicensingService.LicenseType; without a licence
	/// that is the Developer Edition.
	/// </summary>
	public static class LicenseRestrictions
	{
		public static bool AllowCreate(Type type)
		{
			return GetLicense().CanAdd(type);
		}

		public static bool AllowCreate<T>()
		{
			return AllowCreate(typeof(T));
		}

		/// <summary>
		/// Lets a restriction judge the instance by its content, e.g. a price group by its currency.
		/// </summary>
		public static bool AllowCreate(object obj)
		{
			return GetLicense().CanAdd(obj);
		}

		/// <summary>
		/// message lists every exceeded restriction; it is empty when nothing is exceeded.
		/// </summary>
		internal static bool Exceeded(out string message)
		{
			var license = GetLicense();
			message = license.GetMessage();
			return license.Exceeded();
		}

		private static License GetLicense()
		{
			switch (LicensingService.LicenseType)
			{
				case LicenseType.Pro:
					return new ProLicense();
				case LicenseType.Free:
					return new FreeLicense();
				case LicenseType.EnterpriseUmbraco:
					return new EnterpriseUmbracoLicense();
				case LicenseType.EnterpriseSitecore:
					return new EnterpriseSitecoreLicense();
				case LicenseType.EnterpriseKentico:
					return new EnterpriseKenticoLicense();
				case LicenseType.EnterpriseSitefinity:
					return new EnterpriseSitefinityLicense();
				default:
					return new DeveloperLicense();
			}
		}
	}
}
