namespace ZenvaLix.Web.Api
{
	/// <summary>
	/// Registered in the container once per assembly that holds web services: the app host scans
	/// the assembly of each one it is given.
	/// </summary>
	public interface IContainsWebservices { }
}
