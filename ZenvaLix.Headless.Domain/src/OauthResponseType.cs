/*
 * OAuth response types, written to and read from JSON by name; Unknown is the default value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZenvaLix.Headless.Domain
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum OAuthResponseType
    {
        Unknown,
        Code
    }
}
