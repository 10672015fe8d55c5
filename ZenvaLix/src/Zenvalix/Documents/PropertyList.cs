/*
 * Stores property values in two levels, keyed first by culture code and then by property name.
 * Writes without a culture go to the "invariant" bucket. Reads without a culture try that bucket
 * first and fall back to the current thread's culture.
 */
using System.Collections.Generic;
using System.Threading;

namespace ZenvaLix.Documents
{
    public class PropertyList : Dictionary<string, Dictionary<string, object>>
    {
        const string INVARIANT_CULTURECODE = "invariant";

        public object GetValue(string name)
        {
            // CultureInfo.ToString gives the culture name, for example "da-DK". An invariant entry
            // wins even when a culture-specific one exists, and a stored null also falls through
            // to the culture lookup.
            var currentCulture = Thread.CurrentThread.CurrentCulture.ToString();
            return LookUpPropertyByCultureCode(INVARIANT_CULTURECODE, name) ?? 
                   LookUpPropertyByCultureCode(currentCulture, name);
        }

        public object GetValue(string name, string cultureCode)
        {
            return LookUpPropertyByCultureCode(cultureCode, name); 
        }

        public void AddProperty(string name, object value)
        {
            // Blank names are dropped silently, and a repeated name overwrites the earlier value.
            if (string.IsNullOrWhiteSpace(name))
                return;

            EnsureKeyValueList(INVARIANT_CULTURECODE);
            this[INVARIANT_CULTURECODE][name] = value;
        }
        public void AddProperty(string cultureCode, string name, object value)
        {
            // Only the culture code is checked here; a null name throws from the inner
            // dictionary's indexer.
            if (string.IsNullOrWhiteSpace(cultureCode))
                return;

            EnsureKeyValueList(cultureCode); 
            this[cultureCode][name] = value;
        }

        private void EnsureKeyValueList(string cultureCode)
        {
            if (!ContainsKey(cultureCode))
                this[cultureCode] = new Dictionary<string, object>();
        }

        private object LookUpPropertyByCultureCode(string cultureCode, string name)
        {
            // A missing culture, a missing name and a stored null all return null, so callers
            // cannot tell them apart.
            if (ContainsKey(cultureCode) && this[cultureCode].ContainsKey(name))
                return this[cultureCode][name];

            return null;
        }
    }
}
