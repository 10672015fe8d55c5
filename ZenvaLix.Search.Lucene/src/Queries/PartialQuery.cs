using System;
using Lucene.Net.Index;
using Lucene.Net.Search;

namespace ZenvaLix.Search.Lucene.Queries
{
	/// <summary>
	/// Carries a field, value and operator for later translation; it is not executed as a Lucene
	/// query by itself.
	/// </summary>
	public class PartialQuery : Query
	{
		private string _fieldValue;

		public string FieldName { get; set; }

		/// <summary>
		/// The query will throw an ArgumentNullException if you pass in a null value.
		/// </summary>
		public string FieldValue
		{
			get { return this._fieldValue; }
			set { this._fieldValue = value ?? throw new ArgumentNullException("Please check that the searched value is not null"); }
		}

		public Operator Operator { get; set; }

		public Type ReturnType { get; set; }

		public override string ToString(string field)
		{
			return "Partial: " + field;
		}
	}
}
