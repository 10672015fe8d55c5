using System.Net.Http.Formatting;
using Newtonsoft.Json.Serialization;

namespace ZenvaLix.Headless.Mvc.Formatters
{
    /// <summary>
    /// A custom JSON media type formatter that serializes properties using camelCase naming.
    /// </summary>
    internal class SystemJsonFormatter: JsonMediaTypeFormatter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemJsonFormatter"/> class.
        /// This formatter forces all CLR models to output properties in camelCase.
        /// </summary>
        public SystemJsonFormatter()
            : base()
        {
            // Initialize the default settings first
            SerializerSettings = CreateDefaultSerializerSettings();
            
            // This is the secret sauce: it tells Newtonsoft.Json to automatically
            // convert your property names to camelCase in the JSON output.
            SerializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();
        }
    }
}
