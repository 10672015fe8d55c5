/*
 * Converts DateTime and nullable DateTime values for JavaScriptSerializer through a dictionary
 * that holds a single DateTime entry.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace ZenvaLix.BelvoTra.Reporting.Serialisers
{
	public class DateTimeConverter : JavaScriptConverter
	{
		public override IEnumerable<Type> SupportedTypes
		{
			get { return new List<Type> { typeof (DateTime), typeof (DateTime?) }; }
		}

		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			var result = new Dictionary<string, object>();

			if (obj == null)
			{
				return result;
			}

			// hh and tt give a 12-hour clock with a designator, so 14:05 renders as 02:05PM under
			// an English culture. A null value yields an empty dictionary.
			result["DateTime"] = ((DateTime)obj).ToString("yyyy-MM-dd hh:mmtt");

			return result;
		}

		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			if (dictionary.ContainsKey("DateTime"))
			{
				// The entry is read as a tick count with Kind Unspecified. Without the key, the
				// result is null.
				return new DateTime(long.Parse(dictionary["DateTime"].ToString()), DateTimeKind.Unspecified);
			}

			return null;
		}
	}
}
