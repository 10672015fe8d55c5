/*
 * Empty IContainsWebservices marker whose assembly ZenvaLixAppHost hands to ServiceStack as a
 * service assembly.
 */
namespace ZenvaLix.Web.Api
{
	internal class AssemblyTag : IContainsWebservices { }
}
