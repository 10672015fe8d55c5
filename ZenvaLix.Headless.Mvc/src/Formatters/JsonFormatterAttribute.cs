/*
 * Attaches to a controller class so that, when Web API builds that controller's settings, a
 * camelCase JSON formatter is placed ahead of the formatters already registered for it.
 */
using System;
using System.Net.Http.Formatting;
using System.Web.Http.Controllers;

namespace ZenvaLix.Headless.Mvc.Formatters
{
    [AttributeUsage(AttributeTargets.Class)]
    internal class JsonFormatterAttribute : Attribute, IControllerConfiguration
    {
        public void Initialize(HttpControllerSettings controllerSettings, HttpControllerDescriptor controllerDescriptor)
        {
            if (controllerSettings == null)
            {
                // A null settings object is rejected before any formatter is added.
                throw new ArgumentNullException(nameof(controllerSettings));
            }

            // The custom media type formatter should override the defaults that Web API registers.
            controllerSettings.Formatters.Insert(0, new SystemJsonFormatter());
        }
    }
}
