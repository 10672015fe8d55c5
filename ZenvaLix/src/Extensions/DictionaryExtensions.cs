/*
 * Holds two dictionary helpers: one gathers strings under a key, and the other passes a JSON field
 * to a callback and then removes it.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections;
using Newtonsoft.Json;

namespace ZenvaLix.Extensions
{
  public static class DictionaryExtensions
  {
    public static void CollectForKey(this IDictionary<string, List<string>> dictionary, string key, string value)
    {
      if(dictionary.ContainsKey(key))
      {
        dictionary[key].Add(value);
      }
      else
      {
        // The first value for a key creates its list and later values are appended to it, so
        // duplicate values are kept.
        dictionary[key] = new List<string>(){value};
      }
    }

    public static void Consume (this Dictionary<string, JToken> dictionary,
                                string fieldName,
                                Action<JToken> action)
    {
      if (!dictionary.ContainsKey(fieldName))
      {
        return;
      }

      action(dictionary[fieldName]);

      // Removing the field after the action means it is consumed once; a second call for the same
      // name does nothing.
      dictionary.Remove(fieldName);
    }
  }
}
