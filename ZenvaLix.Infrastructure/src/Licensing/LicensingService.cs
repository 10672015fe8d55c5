/*
 * Checks the product license at most once per application start and writes a developer-edition
 * banner on non-local front-end requests while the license is not valid. AuthenticateLicense keeps
 * one instance per request in HttpContext.Items, and static flags carry the result across
 * requests.
 */
namespace ZenvaLix.Infrastructure.Licensing
{
	using System;
	using System.IO;
	using System.Web;
	using UmbracoLog = umbraco.BusinessLogic.Log;
	using UmbracoLogType = umbraco.BusinessLogic.LogTypes;

	/// <remarks>
	/// Options for storing license key: 
	///		Store as file in Umbraco root
	///		Storing as embedded resource
	///		Storing in appSetting
	///		Storing in databash
	///	This implementation uses a file on disk</remarks>
	public sealed class LicensingService
	{
		/// <summary>
		/// The {0} placeholder is later filled with the provider's computer ID, the machine name
		/// plus the site name.
		/// </summary>
		private readonly string LICENSE_FILENAME = HttpContext.Current.Server.MapPath("~/{0}.lic");
		private readonly string KEY_FILENAME = HttpContext.Current.Server.MapPath("~/zenvaLix.key");
		private static Guid _key = Guid.NewGuid();
		private static string[] _reservedPaths;

		private static string[] ReservedPaths
		{
			get
			{
				if (_reservedPaths == null)
					_reservedPaths = umbraco.GlobalSettings.ReservedPaths.Split(',');
				return _reservedPaths;
			}
		}

		internal LicensingService()
		{

		}

		private bool WasRunOnceDuringRequest { get; set; }

		private string Key
		{
			get
			{
				// The whole file text is the key; a missing file yields an empty key, which counts
				// as unlicensed.
				if (File.Exists(KEY_FILENAME))
					return File.ReadAllText(KEY_FILENAME);
				return "";
			}


		}

		private static bool LicenseIsValid { get; set; }
		private static bool AuthenticatedLicenseOncePerAppStart { get; set; }

		private void AuthenticateLicenseInternal()
		{
			if (WasRunOnceDuringRequest)
				return;

			if (IsLocalRequest())
				return;

			// The flag is set even after an empty or rejected key, so a new key file is only read
			// after restart; if Authenticate throws, it stays false and a later request retries.
			if (!AuthenticatedLicenseOncePerAppStart)
			{
				LicenseStatus status = LicenseStatus.Invalid;
				if (!string.IsNullOrEmpty(Key))
				{
					status = new LicensingAuthenticationService().Authenticate(LICENSE_FILENAME, Key);
					LicenseIsValid = status == LicenseStatus.Valid;
				}
				else
				{
					LicenseIsValid = false;
				}
				AuthenticatedLicenseOncePerAppStart = true;
				UmbracoLog.Add(UmbracoLogType.Notify, -1, "zenvaLix license status is " + status.ToString("G") + ".");
			}

			var isFrontEndRequest = this.IsFrontendRequest();

			if (isFrontEndRequest)
			{
				if (!LicenseIsValid)
				{
					HttpContext.Current.Response.Write("<div style=\"background-color:#53ACCA;color:#1C1C1C;font-size:20px;text-align:center;padding:5px;\">zenvaLix Developer Edition</div>");
				}
			}
			WasRunOnceDuringRequest = true;
		}

		private bool IsLocalRequest()
		{
			return HttpContext.Current.Request.IsLocal;
		}

		private bool IsFrontendRequest()
		{
			foreach (string reservedPath in ReservedPaths)
			{
				// Case-sensitive prefix match: with a reserved path /umbraco, both /umbraco/login
				// and /umbracofoo are treated as back-office requests.
				if (HttpContext.Current.Request.Path.StartsWith(reservedPath))
					return false;
			}
			return true;
		}

		public static void AuthenticateLicense()
		{
			LicensingService t = HttpContext.Current.Items[_key] as LicensingService;
			if (t == null)
			{
				t = new LicensingService();
				HttpContext.Current.Items[_key] = t;
			}
			try
			{
				t.AuthenticateLicenseInternal();
			}
			catch (Exception ex)
			{
				// Only the message is logged and the error goes no further, so the page still
				// renders.
				UmbracoLog.Add(UmbracoLogType.Error, -1, string.Format("Error authenticating license: {0}", ex.Message));
			}
		}
	}
}
