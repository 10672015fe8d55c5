/*
 * Supplies JSON serializer settings that write property names in camel case, e.g. MinQuantity as
 * minQuantity.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ZenvaLix.SystemHttp.Helpers
{
    internal static class ViewHelpers
    {
        public static JsonSerializerSettings CamelCase
        {
            get
            {
                // A fresh settings object is built on every access.
                return new JsonSerializerSettings() { ContractResolver = new CamelCasePropertyNamesContractResolver() };
            }
        }
    }
}
