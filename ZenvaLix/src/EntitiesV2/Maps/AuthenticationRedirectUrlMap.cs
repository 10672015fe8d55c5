/*
 * Maps AuthenticationRedirectUrl through BaseClassMap: its id, url and guid columns, and a
 * reference to its product catalog.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
	public class AuthenticationRedirectUrlMap : BaseClassMap<AuthenticationRedirectUrl>
	{
		public AuthenticationRedirectUrlMap()
		{
			Id(x => x.AuthenticationRedirectUrlId);
			Map(x => x.Url);
			Map(x => x.Guid);
			References(x => x.ProductCatalog);
		}
	}
}
