/*
 * Checks the site's license once per application start and, on ordinary page requests, may write a
 * banner into the response when the license is invalid or exceeded. AuthenticateLicense is the
 * entry point. It keeps one instance per request in HttpContext.Items, and that instance runs the
 * check at most once per request. LoadLicense authenticates either a license file under bin or the
 * key file, under a lock. It stores status, product info, license type and exceeded state in
 * static properties shared by every request. Local requests without a key file, and requests
 * matched as ignored, backend or service requests, get no banner.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Licensing;

namespace ZenvaLix.Licensing
{
	/// <summary>
	///   Service that authenticates the zenvaLix License for the currently running version of zenvaLix
	///   The current license can be found in the zenvaLix.key file located in the root of the website.
	/// </summary>
	public sealed class LicensingService
	{
		/// <summary>
		/// Paths are resolved from HttpContext.Current when the instance is constructed, so
		/// construction needs a live request; AuthenticateLicense returns early when there is none.
		/// </summary>
		private readonly string KEY_FILENAME = HttpContext.Current.Server.MapPath("~/zenvaLix.key");
		/// <summary>
		/// The {0} placeholder is left in and the string is passed unformatted to
		/// LicensingAuthenticationService.
		/// </summary>
		private readonly string LICENSE_FILENAME = HttpContext.Current.Server.MapPath("~/{0}.lic");
		private const decimal CURRENT_VERSION = 8.0m;
		/// <summary>
		/// A new Guid per app domain, used as the HttpContext.Items key for the per-request
		/// instance.
		/// </summary>
		private static readonly Guid _key = Guid.NewGuid();

		internal LicensingService()
			: this(ObjectFactory.Instance.Resolve<ILoggingService>())
		{
		}

		internal LicensingService(ILoggingService loggingService)
		{
			LoggingService = loggingService;
		}

		private string Key
		{
			// Read from disk on every access; an absent key file gives an empty string, which
			// LoadLicense treats as no license.
			get { return File.Exists(KEY_FILENAME) ? File.ReadAllText(KEY_FILENAME) : ""; }
		}

		private string MaskedKey
		{
			get
			{
				var key = Key;
				// For example "ABCDEFGH" becomes "****EFGH"; keys of four characters or fewer are
				// starred completely.
				return key.Length > 4
					? new string('*', key.Length - 4) + key.Substring(key.Length - 4)
					: new string('*', key.Length);
			}
		}

		private ILoggingService LoggingService { get; set; }

		/// <summary>
		/// Per instance, and a new instance is made for each request, so this resets every request.
		/// </summary>
		private bool WasRunOnceDuringRequest { get; set; }
		/// <summary>
		/// These statics are shared by all requests and are written only inside LoadLicense while
		/// holding the lock.
		/// </summary>
		private static bool LicenseIsValid { get; set; }
		internal static LicenseType LicenseType { get; private set; }
		internal static LicenseStatus LicenseStatus { get; private set; }
		internal static string ProductInfo { get; private set; }
		internal static string LicenseExceededMessage { get; private set; }
		internal static bool LicenseExceeded { get; private set; }

		/// <summary>
		/// This prevents, from accidentially authenticating multiple times
		/// </summary>
		private static object _padLock = new object();

		/// <summary>
		/// Stays false when there is no key, when restrictions are exceeded or after an exception,
		/// so LoadLicense runs again on a later request.
		/// </summary>
		private static bool AuthenticatedLicenseOncePerAppStart { get; set; }

		private readonly string DELI_LICENSE_FILENAME = HttpContext.Current.Server.MapPath("~/bin/zenvaLix.lic");
		
		private void AuthenticateLicenseInternal()
		{
			if (WasRunOnceDuringRequest)
				return;

			WasRunOnceDuringRequest = true;

			LoadLicense();
			
			// LoadLicense runs before these skips so the static state is filled even on requests
			// that get no banner.
			if ((IsLocalRequest() && KeyFileNotPresent()) || IsIgnoredPath() || IsBackendPath() || IsServiceRequest())
				return;

			// The exceeded banner is shown only for a valid license; an invalid one gets the
			// Developer Edition banner below instead.
			if (LicenseExceeded && LicenseIsValid)
			{
				HttpContext.Current.Response.Write(string.Format("<div style=\"background-color:#F1B72D;color:#1C1C1C;font-size:20px;text-align:center;padding:5px;\">Zenvalix {0} license exceeded: " + LicenseExceededMessage + "</div>", LicenseType));
			}

			if (!LicenseIsValid)
				HttpContext.Current.Response.Write(
					"<div style=\"background-color:#53ACCA;color:#1C1C1C;font-size:20px;text-align:center;padding:5px;\">Zenvalix Developer Edition</div>");
		}

		private void LoadLicense()
		{
			if (AuthenticatedLicenseOncePerAppStart)
				return;

			// Double-checked: the outer test avoids locking once loaded, and the inner test stops
			// a thread that waited here from repeating the work.
			lock (_padLock)
			{
				if (AuthenticatedLicenseOncePerAppStart)
					return;

				try
				{
					LicenseStatus status;
					string productInfo;
					
					// A license file under bin takes precedence and the key is not required in
					// this branch, though MaskedKey still reads the key file for the log messages.
					if (File.Exists(DELI_LICENSE_FILENAME))
					{
						status = new DeliLicensingService().Authenticate(DELI_LICENSE_FILENAME, out productInfo);
					}
					else
					{
						// Returning here leaves LicenseIsValid false and the flag unset, so the
						// Developer banner shows and the check repeats on the next request.
						if (string.IsNullOrEmpty(Key))
							return;
						
						status = new LicensingAuthenticationService().Authenticate(LICENSE_FILENAME, Key, out productInfo);
					}

					LicenseStatus = status;
					ProductInfo = productInfo;
					
					AuthenticatedLicenseOncePerAppStart = true;

					LicenseIsValid = status == LicenseStatus.Valid;
					decimal version = default(decimal);

					if (LicenseIsValid)
					{
						version = GetVersion(productInfo);
						// A valid status is not enough: the version in productInfo must be at
						// least 8.0, so "7.5,pro" ends up invalid.
						LicenseIsValid = version >= 8.0m;
					}

					SetLicenseType(productInfo);

					string exceededMessage;
					LicenseExceeded = LicenseRestrictions.Exceeded(out exceededMessage);
					LicenseExceededMessage = exceededMessage;

					if (LicenseExceeded)
					{
						// Clearing the flag makes an exceeded license be re-evaluated on each
						// request until the restrictions are no longer exceeded.
						AuthenticatedLicenseOncePerAppStart = false;
					}

					if (LicenseIsValid)
						LoggingService.Log<LicensingService>(string.Format("zenvaLix {0} license is valid. Key {1}.", LicenseType, MaskedKey));
					else if (status == LicenseStatus.AuthenticationsExceeded)
						LoggingService.Log<LicensingService>(string.Format("zenvaLix license has exceeded the number of activations available. Please make sure to only install your key in your production environment. Key is {0}.", MaskedKey));
					else
						LoggingService.Log<LicensingService>(string.Format("zenvaLix license is '{0}'. Key {1} is for version {2} expected {3}.", status, MaskedKey, version, CURRENT_VERSION));
				}
				catch (Exception ex)
				{
					AuthenticatedLicenseOncePerAppStart = false;
					LoggingService.Log<LicensingService>(
						string.Format("Error durring evaluation of license. LicenseStatus: '{0}' productInfo from license: '{1}'", LicenseStatus, ProductInfo ?? ""));
					LoggingService.Log<LicensingService>(ex);
				}
			}
		}

		private decimal GetVersion(string productInfo)
		{
			decimal version = default(decimal);
			// The first comma field is parsed with invariant culture, so "8.1,enterprise" gives
			// 8.1 on any server culture; a non-numeric field yields 1.0, which then fails the 8.0
			// check.
			if (decimal.TryParse(productInfo.Split(',')[0].ToLower(), NumberStyles.Float, NumberFormatInfo.InvariantInfo,
			                     out version))
				return version;
			return 1.0m;
		}

		private void SetLicenseType(string productInfo)
		{
			// The second comma field, lowercased, picks the type: "8.0,Pro" gives Pro; empty or
			// whitespace productInfo gives null and so Developer.
			string licenseInfo = (!string.IsNullOrWhiteSpace(productInfo)) ? productInfo.Split(',')[1].ToLower() : null;

			string cmsVersion = GetCmsVersion(productInfo);
			switch (licenseInfo)
			{
				case "enterprise":
					// CMS names are compared case-sensitively as written. An unknown name throws,
					// and the catch in LoadLicense logs it and clears the once-per-start flag.
					switch (cmsVersion)
					{
						case "Umbraco":
							LicenseType = LicenseType.EnterpriseUmbraco;
							break;

						case "Sitecore":
							LicenseType = LicenseType.EnterpriseSitecore;
							break;

						case "Kentico":
							LicenseType = LicenseType.EnterpriseKentico;
							break;

						case "Sitefinity":
							LicenseType = LicenseType.EnterpriseSitefinity;
							break;

						default:
							throw new ArgumentException("Invalid CMS value in license: " + cmsVersion);
					}
					
					break;
				case "pro":
					LicenseType = LicenseType.Pro;
					break;
				case "free":
					LicenseType = LicenseType.Free;
					break;
				case "charity":
					LicenseType = LicenseType.Charity;
					break;
				default:
					LicenseType = LicenseType.Developer;
					break;
			}
		}

		private string GetCmsVersion(string productInfo)
		{
			var licenseParts = productInfo.Split(',');
			
			// "8.0,enterprise" has two fields and means Umbraco; "8.0,enterprise,Kentico" returns
			// the third field as is; a single field gives an empty string.
			if (licenseParts.Count() == 2)
				return "Umbraco";
			
			if (licenseParts.Count() > 2)
				return licenseParts[2];
			
			return string.Empty;
		}

		private bool IsLocalRequest()
		{
			return HttpContext.Current.Request.IsLocal;
		}

		private bool KeyFileNotPresent()
		{
			return !File.Exists(KEY_FILENAME);
		}

		private bool IsIgnoredPath()
		{
			// The non-short-circuit | evaluates both patterns. The result is true for handler or
			// service extensions in the path, or for hosts such as ones starting "dev." or ending
			// ".local".
			return Regex.IsMatch(HttpContext.Current.Request.Path, ".*\\.axd.*|.*\\.ashx.*|.*asmx.*|.*\\.svc.*", RegexOptions.IgnoreCase) 
				| Regex.IsMatch(HttpContext.Current.Request.Url.Host, ".*stage.*|.*staging.*|.*preview.*|.*demo.*|.*uat\\..*|.*developer.*|.*\\.local|test\\..*|dev\\..*", RegexOptions.IgnoreCase);
		}

		private bool IsServiceRequest()
		{
			// Without any accept types the request is never treated as a service call.
			if (HttpContext.Current.Request.AcceptTypes == null || HttpContext.Current.Request.AcceptTypes.Length == 0)
				return false;

			// True when JSON or XML is an exact accept type or appears anywhere in the content
			// type.
			return
				new List<string>()
					{"application/json", "application/xml"}.Any(
						x => HttpContext.Current.Request.AcceptTypes.Contains(x) || HttpContext.Current.Request.ContentType.Contains(x));
		}

		private bool IsBackendPath()
		{
			// Builds one alternation of CMS back-office URL patterns, matched case-insensitively
			// against the full request URL.
			var patch = new System.Text.StringBuilder();

			patch.Append(".*/Trees/.*Tree/Index/.*");							//Umbraco
			patch.Append("|.*/packages/zenvalix/.*");							//Umbraco
			patch.Append("|.*\\#a=zenvaLix$");									//Umbraco
			patch.Append("|.*/zenvalix/.*\\.aspx");								//Sitecore
			patch.Append("|.*\\#zenvaLix$");									//Kentico
			patch.Append("|.*/create.aspx\\?nodeid=.*");						//Kentico
			patch.Append("|.*/sitecore/shell/.*");								//Sitecore
			patch.Append("|.*/shell/Applications/Content Editor.aspx?.*");		//Sitecore
			patch.Append("|.*/Content Manager/Execute.aspx?cmd=GetTreeviewChildren/.*");		//Sitefinity

			return Regex.IsMatch(HttpContext.Current.Request.Url.ToString(), patch.ToString(), RegexOptions.IgnoreCase);
		}

		public static void AuthenticateLicense()
		{
			if (HttpContext.Current == null)
				return;

			// Reusing the stored instance makes repeated calls within one request stop at
			// WasRunOnceDuringRequest.
			var licensingService = HttpContext.Current.Items[_key] as LicensingService;

			if (licensingService == null)
			{
				licensingService = new LicensingService();
				HttpContext.Current.Items[_key] = licensingService;
			}

			// Errors from the check are logged and swallowed so the request carries on rendering.
			try
			{
				licensingService.AuthenticateLicenseInternal();
			}
			catch (Exception e)
			{
				ObjectFactory.Instance.Resolve<ILoggingService>().Log<LicensingService>(e,
				                                                                        string.Format(
				                                                                        	"Error authenticating license: {0}",
				                                                                        	e.Message));
			}
		}
	}
}
