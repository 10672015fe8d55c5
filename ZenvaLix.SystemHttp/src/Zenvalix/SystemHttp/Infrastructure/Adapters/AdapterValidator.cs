/*
 * Static checks on JSON request bodies for adapters.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Extensions;

namespace ZenvaLix.SystemHttp.Infrastructure.Adapters
{
    internal static class AdapterValidator
    {
        public static void ValidateJArrayObject(JToken field, string fieldName)
        {
            var listContents = field["selected"] as JArray;
            // The field must have a 'selected' array that parses as string[]. A missing key or any
            // other value throws ArgumentException naming the field.
            if (listContents == null || !listContents.TryParseObject<string[]>(out _))
            {
                throw new ArgumentException("Body for '" + fieldName + "' field must contain 'selected'.");
            }
        }

        public static bool ValidateJTokenRequest(Dictionary<string, JToken> request, Func<string, bool> predicateFields, Func<string, bool> predicateValues, bool usePredicateValuesForAnyRequestKeys = true)
        {
            // Every key must pass predicateFields. Then, by default, at least one key must pass
            // predicateValues, or every key must when the flag is false. An empty request gives
            // false by default.
            return request.Keys.All(predicateFields) && (usePredicateValuesForAnyRequestKeys ? request.Keys.Any(predicateValues) : request.Keys.All(predicateValues));
        }
    }
}
