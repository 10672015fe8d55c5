namespace ZenvaLix.Infrastructure.Licensing
{
	using Infralution.Licensing;

	/// <remarks>Apart from being clunky for the time being, the inner workings of the authentication process are found in ZenvaLixAuthenticatedLicenseProvider.
	/// at exit the class validates that a key (or set of keys) has been activated for current installation. See section "Unlicensed Distribution Requirements"
	/// in Licensing User Guide for further information.</remarks>
	internal sealed class LicensingAuthenticationService
	{
		/// <summary>
		/// Passed unchanged to every provider call, so reading an installed licence and
		/// authenticating a key always use the same parameters.
		/// </summary>
		private const string LICENSE_PARAMETERS =
			@"<AuthenticatedLicenseParameters>
				  <EncryptedLicenseParameters>
					<ProductName>zenvaLix</ProductName>
					<RSAKeyValue>
					  <Modulus>lVltF/lwBIBNhuoJdaC81XnsiMFe7A8ftDkF5m9mT53w4VlHLeIWxjVt3bPs320x0QTytn/t8im6TUbyYbSXJl9Y/lWyA43+wOjQAA6HPpXTXvIlETuT2gWoqSealtkv92w07dqy0nAohPcVt90GVoCyvUw3BtrWLR/C6P9rnvs=</Modulus>
					  <Exponent>AQAB</Exponent>
					</RSAKeyValue>
					<DesignSignature>dKkc3siaXOUs08AiaKW63OUv7U6Ym44+fRN4hEywq7hFNtcQQXTsohAj73Ag7oXDTtM49uPhtmBhSLeq66Ehj8iVGvJT1fHAmIKcYuvELHu3fD1XN1zYF3xfnuRj/zI7TSgL7GzzHwdSePLhH5ueKFBgXMUOYWjGQHVcIiNsisY=</DesignSignature>
					<RuntimeSignature>L7sAlyQhWCOPv+7bfBd4ZO0pcan3LSvJEDIr7VrxcEx42xKAV8UjzGFrA6D+JFjAvvK5ea5dPOh5Eonj6xV/sOCgK88hnv7ThcN2okaA9v5wO/+HFR7LvLYicmdvZeUQj82l0bGpyNLqC0L4dchduQ4YPuBHMezU4qAQ68iXLv4=</RuntimeSignature>
					<KeyStrength>7</KeyStrength>
					<ShortSerialNo>False</ShortSerialNo>
				  </EncryptedLicenseParameters>
				  <AuthenticationServerURL>http://licensing.example/AuthenticationService.asmx</AuthenticationServerURL>
				  <ServerRSAKeyValue>
					<Modulus>xMx3F1Fyzfx1xMqU/SH0AVFBMQ/uFInX2uMT4jdMfNx8zEsqljBt0WZnI+u8Xw0bQcjCkb0ogmL4l9AIOwAowhXK6oexj6mt02fqCS5A5QaFumQZ5TjTXczbf+xUuchbeSFvWokGnCZCMJC8TYJrcVK8q5ned6aqeHPK1/DZ8mk=</Modulus>
					<Exponent>AQAB</Exponent>
				  </ServerRSAKeyValue>
				</AuthenticatedLicenseParameters>";

		/// <summary>
		/// Shared by all instances; its GetComputerID fills the licence file name, giving one
		/// licence file per machine and site.
		/// </summary>
		private static readonly AuthenticatedLicenseProvider Provider = new ZenvaLixAuthenticatedLicenseProvider();

		internal LicensingAuthenticationService()
		{
		}

		internal LicenseStatus Authenticate(string licenseFileName, string key)
		{
			licenseFileName = this.GetLicenseFileName(licenseFileName);
			// Looks for a licence already installed in that file; null means none was found, which
			// leads to a server request below.
			AuthenticatedLicense authenticatedLicense = Provider.GetLicense(LICENSE_PARAMETERS, licenseFileName, true);

			// If we were unable to retrieve an already authenticated license, we must ask server for license and install it.
			if (authenticatedLicense == null)
			{
				try
				{
					authenticatedLicense = this.InstallLicense(licenseFileName, key);
				}
				catch (AuthenticationsExceededException)
				{

					// Only this exception becomes a status; any other failure propagates to the
					// caller.
					return LicenseStatus.AuthenticationsExceeded;
				}
			}

			// Still null here means the key was not authenticated.
			if (authenticatedLicense == null)
				return LicenseStatus.InvalidKey;

			return LicenseStatus.Valid;

		}

		// Builds the license file name for this computer
		private string GetLicenseFileName(string licenseFileName)
		{
			// The name is a format pattern: {0} becomes the computer ID, e.g. "C:\site\{0}.lic"
			// becomes "C:\site\WEB01-Shop.lic".
			return string.Format(licenseFileName, Provider.GetComputerID());
		}

		// Installs license for this computer
		internal AuthenticatedLicense InstallLicense(string licenseFileName, string key)
		{
			AuthenticatedLicense authenticatedLicense = Provider.AuthenticateKey(LICENSE_PARAMETERS, key);
			// Only an authenticated licence is written to disk, so a later start finds it at the
			// GetLicense step.
			if (authenticatedLicense != null)
				Provider.InstallLicense(licenseFileName, authenticatedLicense);
			return authenticatedLicense;
		}


	}
}
