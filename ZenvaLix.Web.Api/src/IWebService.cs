namespace ZenvaLix.Web.Api
{
	/// <summary>
	/// Marks a class as one of the back office's web services.
	/// </summary>
	public interface IWebService { }
}
