namespace ZenvaLix.Infrastructure.Licensing
{
	using Infralution.Licensing;
	using System;
	using System.Web;
	using System.Web.Hosting;

	/// <remarks>
	/// The override provides individualized ComputerID strings.
	/// 
	/// Notice that GetServerResponse is omitted, information on it's implementation can be found in the LUG.
	/// </remarks>
	internal sealed class ZenvaLixAuthenticatedLicenseProvider : AuthenticatedLicenseProvider
	{
		public override string GetComputerID()
		{
			// Machine name plus site name, so two sites on one server get separate licence files.
			return Environment.MachineName + "-" + HostingEnvironment.ApplicationHost.GetSiteName();
		}
	}
}
