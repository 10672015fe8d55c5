/*
 * Lets a controller opt into camel-cased JSON. When Web API configures a controller that carries
 * the attribute, Initialize adds a JSON formatter with camel-case property names ahead of that
 * controller's other formatters.
 */
using Newtonsoft.Json.Serialization;
using System.Net.Http.Formatting;
using System.Web.Http.Controllers;

namespace ZenvaLix.SystemHttp.Controllers
{
    [System.AttributeUsage(System.AttributeTargets.Class |
    System.AttributeTargets.Method, AllowMultiple = true)]
    public class CamelCaseJsonFormatterAttribute : System.Attribute, IControllerConfiguration
    {
        public void Initialize(HttpControllerSettings controllerSettings, HttpControllerDescriptor controllerDescriptor)
        {
            if (controllerSettings == null)
            {
                throw new System.ArgumentNullException("controllerSettings");
            }

            // Inserting at index 0 puts this formatter ahead of every formatter already in the
            // list.
            controllerSettings.Formatters.Insert(0, new ZenvalixJsonFormatter());
        }
    }

    internal class ZenvalixJsonFormatter : JsonMediaTypeFormatter
    {
        public ZenvalixJsonFormatter()
        {
            SerializerSettings = CreateDefaultSerializerSettings();
            SerializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();
        }
    }
}
