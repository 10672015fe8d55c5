/*
 * Splits "category_42" into Type "category" and Id 42; parts past a second underscore are ignored.
 */
using System;

namespace ZenvaLix.Presentation.Web
{
	public class TypeIdentifierExtractor
	{
		public TypeIdentifier Get (string typeId)
		{
			var type = typeId.Split('_')[0];
			var id = Convert.ToInt32(typeId.Split('_')[1]);
			
			return new TypeIdentifier { Id = id, Type = type };
		}

	}
}
