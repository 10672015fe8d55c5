// Stand-in for Umbraco Courier's serializer (Umbraco.Courier.Core.Serialization; the host's deployment engine, not
// rebuilt): an item is written as JSON (Newtonsoft.Json) with the type it was packed as, and read back as that type.
using System.Text;
using Newtonsoft.Json;

namespace Umbraco.Courier.Core.Serialization
{
    public static class Serializer
    {
        public static byte[] Serialize(object item)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(item, Formatting.Indented));
        }

        public static T Deserialize<T>(byte[] bytes)
        {
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(bytes));
        }
    }
}
