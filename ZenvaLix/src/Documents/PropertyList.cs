using System.Collections.Generic;
using System.Threading;

namespace ZenvaLix.Documents
{
    /// <summary>
    /// The outer key is a culture code and the inner key is the property name. Properties without a
    /// culture are stored under the key "invariant".
    /// </summary>
    public class PropertyList : Dictionary<string, Dictionary<string, object>>
	{
        private const string INVARIANT_CULTURECODE = "invariant";

        /// <summary>
        /// Get the value of a property in invariant culture or current culture. Defaults to invariant culture.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
		public object GetValue(string name)
		{
            // This uses the culture name, such as "da-DK", to match the keys given to AddProperty.
            var currentCultureCode = Thread.CurrentThread.CurrentCulture.ToString();
            // The invariant value wins when both exist. The current culture is only consulted when
            // the invariant lookup returns null, and that also happens when the stored value
            // itself is null.
            return LookUpPropertyByCultureCode(INVARIANT_CULTURECODE, name) ?? LookUpPropertyByCultureCode(currentCultureCode, name);
        }

		/// <summary>
		/// Get the value by name and culture
		/// </summary>
		/// <param name="name">The name of the property we're looking for.</param>
		/// <param name="cultureCode">The culture code we're looking for.</param>
		/// <returns>Null if nothing is found, otherwise the value.</returns>
		public object GetValue(string name, string cultureCode)
		{
			return LookUpPropertyByCultureCode(cultureCode, name);
		}

        /// <summary>
        /// Adds the property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public void AddProperty(string name, object value)
        {
            // A blank name is ignored without an error, so nothing is stored for it.
            if (string.IsNullOrWhiteSpace(name))
            {
                return;
            }

            EnsureKeyValueList(INVARIANT_CULTURECODE);
            this[INVARIANT_CULTURECODE][name] = value;
        }

        /// <summary>
        /// Adds the property.
        /// </summary>
        /// <param name="cultureCode">The code.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public void AddProperty(string cultureCode, string name, object value)
        {
            // Only the culture code is checked here. A null name still reaches the dictionary
            // indexer and throws.
            if (string.IsNullOrWhiteSpace(cultureCode))
            {
                return;
            }

            EnsureKeyValueList(cultureCode);
            this[cultureCode][name] = value;
        }

        private void EnsureKeyValueList(string cultureCode)
        {
            if (!ContainsKey(cultureCode))
            {
                this[cultureCode] = new Dictionary<string, object>();
            }
        }

        /// <summary>
        /// Returns null both for a missing entry and for a stored null, and callers cannot tell the
        /// two apart.
        /// </summary>
        private object LookUpPropertyByCultureCode(string cultureCode, string name)
        {
            if (ContainsKey(cultureCode) && this[cultureCode].ContainsKey(name))
            {
                return this[cultureCode][name];
            }

            return null;
        }
    }
}
