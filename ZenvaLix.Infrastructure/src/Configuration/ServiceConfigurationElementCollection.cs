/*
 * Builds ServiceConfigurationElement entries for the services collection and keys each entry by
 * its Name.
 */
namespace ZenvaLix.Infrastructure.Configuration
{
	using System.Configuration;

	public class ServiceConfigurationElementCollection : ConfigurationElementCollection
	{
		protected override ConfigurationElement CreateNewElement()
		{
			return new ServiceConfigurationElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			return ((ServiceConfigurationElement)element).Name;
		}

	}
}
