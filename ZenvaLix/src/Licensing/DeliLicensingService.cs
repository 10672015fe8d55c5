namespace ZenvaLix.Licensing
{
	using System.IO;
	using Infralution.Licensing;

	/// <summary>
	/// Reads a licence delivered as a file with the installation (bin/zenvaLix.lic) instead of one
	/// authenticated with a key. The file is checked with the same licence parameters as an
	/// authenticated licence; a file that does not validate gives Invalid.
	/// </summary>
	internal sealed class DeliLicensingService
	{
		internal LicenseStatus Authenticate(string licenseFileName, out string productInfo)
		{
			productInfo = null;

			if (!File.Exists(licenseFileName))
				return LicenseStatus.Invalid;

			AuthenticatedLicense license = LicensingAuthenticationService.Provider.GetLicense(
				LicensingAuthenticationService.LICENSE_PARAMETERS, licenseFileName, true);

			if (license == null)
				return LicenseStatus.Invalid;

			productInfo = license.EncryptedLicense.ProductInfo;
			return LicenseStatus.Valid;
		}
	}
}
