/*
 * Base for search models: a Guid identity plus a bag of user-defined fields reached through a
 * string indexer. The protected dictionary is serialized by Json.NET through its JsonProperty
 * attribute.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenvaLix.Search.Models
{
	public abstract class Model
	{
		[JsonProperty]
		protected Dictionary<string, object> _userDefinedFields = new Dictionary<string, object>();
		public Guid Guid { get; set; }

	    public object this[string index]
		{
			get
			{
				object value;
				// A missing key returns null instead of throwing.
				if (!_userDefinedFields.TryGetValue(index, out value))
				{
					return null;
				}
				return value;
			}
			set { _userDefinedFields[index] = value; }
		}


		public Dictionary<string, object> GetUserDefinedFields()
		{
            return _userDefinedFields;			
		}

        public T As<T>()
		{
            return default(T);
		}
	}
}
