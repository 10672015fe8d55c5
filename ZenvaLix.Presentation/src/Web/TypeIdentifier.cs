/*
 * Holds a type name and numeric id, as built by TypeIdentifierExtractor.
 */
using System;

namespace ZenvaLix.Presentation.Web
{
	public class TypeIdentifier
	{
		public int Id
		{
			get;
			set;
		}

		public string Type{
			get;
			set;
		}

	}
}
