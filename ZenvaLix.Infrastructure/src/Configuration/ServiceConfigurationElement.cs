/*
 * Describes one configured service entry: a required name used as its collection key, required
 * implementation and service type names, and an optional Castle lifestyle that defaults to
 * Transient.
 */
namespace ZenvaLix.Infrastructure.Configuration
{
	using System;
	using System.Configuration;
	using Castle.Core;

	public class ServiceConfigurationElement : ConfigurationElement
	{
		[ConfigurationProperty("name", IsRequired = true)]
		public string Name
		{
			get
			{
				return (string)this["name"];
			}
			set
			{
				this["name"] = value;
			}
		}

		[ConfigurationProperty("type", IsRequired = true)]
		public string TypeName
		{
			get
			{
				return (string)this["type"];
			}
		}

		[ConfigurationProperty("serviceTypeName", IsRequired = true)]
		public string ServiceTypeName
		{
			get
			{
				return (string)this["serviceTypeName"];
			}
		}

		[ConfigurationProperty("lifestyleType", IsRequired = false, DefaultValue = LifestyleType.Transient)]
		public LifestyleType LifestyleType
		{
			get
			{
				return (LifestyleType)this["lifestyleType"];
			}
		}

		/// <summary>
		/// Resolved again on every access: Type.GetType with throwOnError true and ignoreCase false
		/// throws when the name cannot be loaded, and matches case exactly.
		/// </summary>
		public Type Type
		{
			get
			{
				return Type.GetType(TypeName, true, false);
			}
		}

		/// <summary>
		/// Resolved by the same rules as Type, from serviceTypeName.
		/// </summary>
		public Type ServiceType
		{
			get
			{
				return Type.GetType(ServiceTypeName, true, false);
			}
		}
	}
}
