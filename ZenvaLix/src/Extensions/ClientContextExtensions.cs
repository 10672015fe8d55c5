/*
 * Guard methods for a client context that throw when no product catalog group is current or the
 * user has no basket, so callers can check these preconditions before going on.
 */
using System;
using System.Configuration;
using ZenvaLix.Xslt;
using ZenvaLix.Xslt.Resources;

namespace ZenvaLix.Extensions
{
	public static class ClientContextExtensions
	{	
		public static void AssertInProductCatalogGroupContext(this IClientContext clientContext)
		{
			if(clientContext.CurrentProductCatalogGroup == null) {
				throw new ConfigurationErrorsException(ErrorMessages.NoProductCatalogGroupSupportingUrl);
			}
		}
			
		public static void AssertHasBasket(this IClientContext clientContext)
		{
			// create: false makes this a check only, so no basket is created.
			if(clientContext.GetBasket(create: false) == null) { 
				throw new ArgumentException(ErrorMessages.UserHasNoBasket); 
			}
		}
				
	}
}
