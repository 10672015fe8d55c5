/*
 * Stores property values grouped by culture code, with an "invariant" group that is checked for
 * every culture. Reads look in the invariant group first and fall back to the current thread's
 * culture. Writes go to the invariant group unless a culture code is given, and a group is created
 * on first use.
 */
using System.Collections.Generic;
using System.Threading;

namespace ZenvaLix.EntitiesV2.Documents
{
    public class PropertyList : Dictionary<string, Dictionary<string, object>>
    {
        private const string INVARIANT_CULTURECODE = "invariant";

        public object GetValue(string name)
        {
            if (ContainsKey(INVARIANT_CULTURECODE) && this[INVARIANT_CULTURECODE].ContainsKey(name))
            {
                return this[INVARIANT_CULTURECODE][name];
            }

            // This is the culture name, such as en-US, so culture groups must use that same key to
            // be found.
            string currentCulture = Thread.CurrentThread.CurrentCulture.ToString();

            if (ContainsKey(currentCulture) && this[currentCulture].ContainsKey(name))
            {
                return this[currentCulture][name];
            }

            // Null is also returned when the stored value is itself null.
            return null;
        }

        public void AddProperty(string name, object value)
        {
            EnsureKeyValueList(INVARIANT_CULTURECODE);
            this[INVARIANT_CULTURECODE][name] = value;
        }

        public void AddProperty(string cultureCode, string name, object value)
        {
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
    }
}
