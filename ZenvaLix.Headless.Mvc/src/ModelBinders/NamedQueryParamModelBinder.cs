/*
 * Builds a model from the binding context's value provider, mapping each property to a key taken
 * from its DataMember name or, failing that, the property name. Enum properties are parsed
 * ignoring case, and a value that matches no member falls back to the enum's zero value. Other
 * properties get the attempted string value. Binding always reports success once it finishes.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Linq.Expressions;
using System.Reflection;
using System.Web.Http.Controllers;
using System.Web.Http.ModelBinding;
using System.Web.Http.ValueProviders;

namespace ZenvaLix.Headless.Mvc.ModelBinders
{
    internal class NamedQueryParamModelBinder : IModelBinder
    {
        public bool BindModel(HttpActionContext actionContext, ModelBindingContext bindingContext)
        {
            // Creation needs a public parameterless constructor on the model type.
            var val = Activator.CreateInstance(bindingContext.ModelType);
            
            foreach (var property in bindingContext.PropertyMetadata)
            {
                var prop = bindingContext.ModelType.GetProperty(property.Key);
                var dataMemberAttr = prop?.GetCustomAttributes(false).OfType<DataMemberAttribute>().FirstOrDefault();
                
                string keyName = dataMemberAttr?.Name ?? property.Key;

                var queryParameter = bindingContext.ValueProvider.GetValue(keyName);
                // A null result means the key is absent, so the property keeps its constructed
                // default.
                if (queryParameter != null)
                {
                    var targetProp = bindingContext.ModelType.GetProperty(property.Key);
                    if (targetProp != null && targetProp.PropertyType.IsEnum)
                    {
                        // Example: for an enum with no member named "daily", Enum.Parse throws,
                        // and the catch sets the property to Activator.CreateInstance of the enum
                        // type, which is its zero value.
                        try 
                        {
                            // Enums map naturally from strings in queries, ignoring case to support both "pageView" and "PageView".
                            // Throws ArgumentException if the parsed string doesn't match any enum member.
                            Enum parsedEnum = (Enum)Enum.Parse(targetProp.PropertyType, queryParameter.AttemptedValue, true);
                            targetProp.SetValue(val, parsedEnum);
                        }
                        catch
                        {
                            // Fallback to default enum behavior if the query parameter string doesn't match any enum member.
                            targetProp.SetValue(val, Activator.CreateInstance(targetProp.PropertyType));
                        }
                    }
                    else
                    {
                        // AttemptedValue is the raw string the provider reported for the key.
                        targetProp?.SetValue(val, queryParameter.AttemptedValue);
                    }
                }
            }
            
            bindingContext.Model = val;
            return true;
        }
    }
}
