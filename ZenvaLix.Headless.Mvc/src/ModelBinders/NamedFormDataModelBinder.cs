/*
 * Builds a model from the request's URL-encoded form body. Each property is matched to a form
 * field by its DataMember name when one is set, or else by the property name. Enum properties are
 * parsed ignoring case, and other matched properties receive the raw string. Any exception during
 * binding makes it report false instead of propagating.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web.Http.Controllers;
using System.Web.Http.ModelBinding;

namespace ZenvaLix.Headless.Mvc.ModelBinders
{
    internal class NamedFormDataModelBinder : IModelBinder
    {
        public bool BindModel(HttpActionContext actionContext, ModelBindingContext bindingContext)
        {
            try
            {
                // The model type needs a public parameterless constructor; otherwise creation
                // throws and the catch returns false.
                var val = Activator.CreateInstance(bindingContext.ModelType);
                // Read raw form data as a collection to access parameters directly without prefix filtering.
                // Content can only be read once, so only one model class parameter is supported per action.
                var rawForm = actionContext.Request.Content.ReadAsFormDataAsync().GetAwaiter().GetResult();

                foreach (var property in bindingContext.PropertyMetadata)
                {
                    var prop = bindingContext.ModelType.GetProperty(property.Key);
                    var dataMemberAttr = prop?.GetCustomAttributes(false).OfType<DataMemberAttribute>().FirstOrDefault();
                    // Example: a property Metric marked [DataMember(Name = "metric_type")] is
                    // looked up as form field metric_type, and without the attribute it is looked
                    // up as Metric.
                    string keyName = dataMemberAttr?.Name ?? property.Key;

                    string value = rawForm?.Get(keyName);
                    // Fields absent from the form leave the property at its constructed default.
                    if (value != null)
                    {
                        var targetProp = bindingContext.ModelType.GetProperty(property.Key);
                        if (targetProp != null && targetProp.PropertyType.IsEnum)
                        {
                            // Parse enum values ignoring case (e.g. "totals" -> "Totals").
                            Enum parsedEnum = (Enum)Enum.Parse(targetProp.PropertyType, value, true);
                            targetProp.SetValue(val, parsedEnum);
                        }
                        else
                        {
                            targetProp?.SetValue(val, value);
                        }
                    }
                }

                bindingContext.Model = val;
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
