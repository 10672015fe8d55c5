/*
 * Adds Fluent NHibernate mappings from the assemblies of the given objects' runtime types, or from
 * the assembly holding Product when the sequence is null or empty.
 */
using System.Collections.Generic;
using System.Linq;
using FluentNHibernate.Cfg;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Extensions
{
	public static class FluentMappingsContainerExtensions
	{
		public static FluentMappingsContainer AddFromTaggedAssemblies<T>(this FluentMappingsContainer @this, IEnumerable<T> typesMarkingAssemblyWithMappings)
		{
			if (typesMarkingAssemblyWithMappings == null || typesMarkingAssemblyWithMappings.Any() == false)
				@this.AddFromAssembly(typeof(Product).Assembly);
			else
				foreach (var t in typesMarkingAssemblyWithMappings)
					@this.AddFromAssembly(t.GetType().Assembly);
			return @this;
		
		}
	}
}
