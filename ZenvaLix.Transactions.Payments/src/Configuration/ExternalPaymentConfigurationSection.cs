using System.Configuration;

namespace ZenvaLix.Transactions.Payments.Configuration
{
	/// <summary>
	/// Base of the configuration sections of the external payment providers
	/// (e.g. <see cref="GlobalCollectPaymentMethodServiceConfigurationSection"/>).
	/// </summary>
	public abstract class ExternalPaymentConfigurationSection : ConfigurationSection
	{
		/// <summary>
		/// In debug mode the payment form shows its fields and is not submitted automatically.
		/// </summary>
		[ConfigurationProperty("debug", DefaultValue = false)]
		public bool Debug
		{
			get { return GetValue<bool>("debug"); }
		}

		/// <summary>
		/// Reads the attribute declared by the <see cref="ConfigurationPropertyAttribute"/> of the given name.
		/// </summary>
		protected T GetValue<T>(string name)
		{
			return (T)this[name];
		}
	}
}
