/*
 * Key/value pair that a client sends as a custom property on basket requests.
 */
namespace ZenvaLix.Headless.API.Models.V1.Request
{
    public class CustomPropertyRequest
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
