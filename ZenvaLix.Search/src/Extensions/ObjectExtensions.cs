using Newtonsoft.Json;

namespace ZenvaLix.Search.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Clones by a JSON round trip, so only members Json.NET serializes are copied; null
        /// returns default.
        /// </summary>
        public static T DeepClone<T>(this T src)
        {
            if (src == null) return default(T);

            var serialized = JsonConvert.SerializeObject(src);

            var settings = new JsonSerializerSettings
            {
                // Do not reuse objects. Ensures that when List is being deseriazled it will not reuse it, but instead create a new list.
                ObjectCreationHandling = ObjectCreationHandling.Replace
            };

            var deserialized = JsonConvert.DeserializeObject<T>(serialized, settings);

            return deserialized;
        }
    }
}
