/*
 * Reads a request value as a JSON string and converts it into a dictionary of string dictionaries.
 * It returns false without recording anything when the model type differs or no value exists. It
 * adds a model-state error when the raw value is not a string or the JSON cannot be converted.
 */
using System.Collections.Generic;
using System.Web.Http.Controllers;
using System.Web.Http.ModelBinding;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZenvaLix.SystemHttp.Helpers
{
    /// <summary>
    ///     This class handles binding of the Field values received from the FE, i.e. it will convert a string into Json
    /// </summary>
    public class DictionaryModelBinder : IModelBinder
    {
        public bool BindModel(HttpActionContext actionContext, ModelBindingContext bindingContext)
        {
            // Only the exact two-level string dictionary type is handled, so other binders remain
            // free to bind other parameter types.
            if (bindingContext.ModelType != typeof(Dictionary<string, Dictionary<string, string>>))
            {
                return false;
            }

            var val = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);
            if (val == null)
            {
                return false;
            }

            var s = val.RawValue as string;
            if (s == null)
            {
                bindingContext.ModelState.AddModelError(bindingContext.ModelName, "Wrong value type");
                return false;
            }

            string error;
            try
            {
                // The top level must be a JSON object; an array makes Parse throw. For example
                // {"a":{"b":"1"}} binds as key a mapping b to 1.
                var obj = JObject.Parse(s);
                bindingContext.Model = obj.ToObject<Dictionary<string, Dictionary<string, string>>>();
                return true;
            }
            catch (JsonException ex)
            {
                error = ex.Message;
            }

            // Reached only through the catch, because a successful conversion returns inside the
            // try.
            bindingContext.ModelState.AddModelError(bindingContext.ModelName, "Cannot convert value: " + error);
            return false;
        }
    }
}
