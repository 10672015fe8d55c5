/*
 * Reads the ZenvaLix/commerce configuration section, whose orders element holds two keyed
 * collections of named service entries, one for payment methods and one for shipping methods.
 * Callers reach them through the static Orders property, and each entry resolves its type name to
 * a Type on demand.
 */
namespace ZenvaLix.Infrastructure.Configuration
{
	using System;
	using System.Configuration;

	/// <summary>
	/// The configuration section ZenvaLix/commerce; its orders element names the payment and
	/// shipping method services.
	/// </summary>
	public class CommerceConfiguration : ConfigurationSection
	{
		[ConfigurationProperty("orders")]
		public OrdersConfigurationElement OrdersElement
		{
			get { return (OrdersConfigurationElement)this["orders"]; }
		}

		public static OrdersConfigurationElement Orders
		{
			get
			{
				// The section is fetched on each access, and a missing section, or one of another
				// type, throws ConfigurationErrorsException.
				var section = ConfigurationManager.GetSection("ZenvaLix/commerce") as CommerceConfiguration;
				if (section == null)
					throw new ConfigurationErrorsException("The configuration section ZenvaLix/commerce was not found.");
				return section.OrdersElement;
			}
		}
	}

	public class OrdersConfigurationElement : ConfigurationElement
	{
		[ConfigurationProperty("paymentMethodServices")]
		public MethodServiceElementCollection<PaymentMethodServiceElement> PaymentMethodServices
		{
			get { return (MethodServiceElementCollection<PaymentMethodServiceElement>)this["paymentMethodServices"]; }
		}

		[ConfigurationProperty("shippingMethodServices")]
		public MethodServiceElementCollection<ShippingMethodServiceElement> ShippingMethodServices
		{
			get { return (MethodServiceElementCollection<ShippingMethodServiceElement>)this["shippingMethodServices"]; }
		}
	}

	/// <summary>A named service: &lt;add name="..." type="..." /&gt;.</summary>
	public class MethodServiceElement : ConfigurationElement
	{
		[ConfigurationProperty("name", IsRequired = true)]
		public string Name
		{
			get { return (string)this["name"]; }
		}

		[ConfigurationProperty("type", IsRequired = true)]
		public string TypeName
		{
			get { return (string)this["type"]; }
		}

		public Type Type
		{
			// Throws when the type cannot be loaded, and matches the name case-sensitively.
			get { return Type.GetType(TypeName, true, false); }
		}
	}

	public class PaymentMethodServiceElement : MethodServiceElement
	{
	}

	public class ShippingMethodServiceElement : MethodServiceElement
	{
	}

	public class MethodServiceElementCollection<T> : ConfigurationElementCollection where T : MethodServiceElement, new()
	{
		protected override ConfigurationElement CreateNewElement()
		{
			// The new() constraint lets the collection create an empty element of the concrete
			// type for each entry it reads.
			return new T();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			// Entries are keyed by their name attribute, so the collection tells entries apart by
			// name rather than by type.
			return ((T)element).Name;
		}
	}
}
