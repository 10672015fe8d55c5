/*
 * Resolves the security service on each call and throws SecurityException unless it reports the
 * user in the settings role; otherwise returns normally.
 */
using System.Security;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Security.GuardExtensions
{
	public static class GuardExtensions
	{
		public static void NoSettingsRole(this Guard guard)
		{
			if (!ObjectFactory.Instance.Resolve<ISecurityService>().UserIsInRole(new SettingsRole()))
			{
				throw new SecurityException("You do not have permissions to access this area. Contact the administrator to gain access to the settings area.");
			}
		}
	}
}
