using System.Globalization;

namespace ZenvaLix.Content
{
	/// <summary>
	/// Domain, associated with a specific ProductCatalogGroup.
	/// </summary>
	public class Domain
	{
		/// <summary>
		/// Current culture.
		/// </summary>
		public CultureInfo Culture { get; set; }

		/// <summary>
		/// Domain ID.
		/// </summary>
		public string DomainId { get; private set; }

		/// <summary>
		/// Domain name.
		/// </summary>
		public string DomainName { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="Domain"/> class.
		/// </summary>
		/// <param name="domainId">Domain Id.</param>
		/// <param name="domainName">Domain name.</param>
		public Domain(string domainId, string domainName, CultureInfo cultureInfo)
		{
			// DomainId can only be set here, while name and culture stay settable. No argument is
			// checked for null.
			DomainId = domainId;
			DomainName = domainName;
			Culture = cultureInfo;
		}
	}
}
