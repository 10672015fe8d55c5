namespace ZenvaLix.Licensing
{
	using Infralution.Licensing;

	/// <summary>
	/// Authenticates a key with the licence server and installs the licence it grants for this
	/// machine and site; a licence installed earlier is used without asking the server again.
	/// </summary>
	internal sealed class LicensingAuthenticationService
	{
		/// <summary>
		/// The same parameters are used to read an installed licence, to authenticate a key and to
		/// read a delivered licence file (DeliLicensingService).
		/// </summary>
		internal const string LICENSE_PARAMETERS =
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
		/// Its GetComputerID fills the licence file name, giving one licence file per machine and
		/// site.
		/// </summary>
		internal static readonly AuthenticatedLicenseProvider Provider = new ZenvaLixAuthenticatedLicenseProvider();

		/// <summary>
		/// licenseFileName is a pattern whose {0} becomes the computer ID. productInfo is the
		/// licence's product information ("version,type[,cms]"), or null when no licence was
		/// granted.
		/// </summary>
		internal LicenseStatus Authenticate(string licenseFileName, string key, out string productInfo)
		{
			productInfo = null;
			licenseFileName = string.Format(licenseFileName, Provider.GetComputerID());

			AuthenticatedLicense authenticatedLicense = Provider.GetLicense(LICENSE_PARAMETERS, licenseFileName, true);

			// No installed licence: ask the server for one and install it.
			if (authenticatedLicense == null)
			{
				try
				{
					authenticatedLicense = Provider.AuthenticateKey(LICENSE_PARAMETERS, key);
					if (authenticatedLicense != null)
						Provider.InstallLicense(licenseFileName, authenticatedLicense);
				}
				catch (AuthenticationsExceededException)
				{
					return LicenseStatus.AuthenticationsExceeded;
				}
			}

			if (authenticatedLicense == null)
				return LicenseStatus.InvalidKey;

			productInfo = authenticatedLicense.EncryptedLicense.ProductInfo;
			return LicenseStatus.Valid;
		}
	}
}
