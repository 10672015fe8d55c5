/*
 * Response view choices, written to JSON by name instead of by number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZenvaLix.Headless.API.Models.V1
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum View {
        None,
        MiniBasket
    }
}
