/*
 * Exposes the configuration section registered as ZenvaLix/commerce.core, whose default collection
 * lists service entries. Instance reads it once through ConfigurationManager and keeps it in a
 * static field.
 */
namespace ZenvaLix.Infrastructure.Configuration
{
	using System.Configuration;

	public class CoreConfigurationSection : ConfigurationSection
	{
		[ConfigurationCollection(typeof(ServiceConfigurationElementCollection))]
		[ConfigurationProperty("services", IsDefaultCollection = true)]
		public ServiceConfigurationElementCollection Services
		{
			get
			{
				return this["services"] as ServiceConfigurationElementCollection;
			}
		}

		private static CoreConfigurationSection _instance;

		public static CoreConfigurationSection Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = ConfigurationManager.GetSection("ZenvaLix/commerce.core") as CoreConfigurationSection;
					// A missing section, or one of another type, makes the cast yield null, so
					// accessing Instance throws instead of returning null.
					if (_instance == null)
						throw new ConfigurationErrorsException("The configuration section ZenvaLix/commerce.core was not found.");
				}

				return _instance;
			}
		}
	}
}
