using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.ModelBinding;
using System.Web.Http.ModelBinding.Binders;

namespace ZenvaLix.SystemHttp.Infrastructure.ModelBinders
{
    /// <summary>
    /// The default binder does not convert empty strings to lists, which is
    /// a problem when you want to bind JSON to a model such as:
    ///     public abstract class ListModel&lt;TModel&gt; 
    ///     {
    ///         public IEnumerable&lt;TModel&gt; Models { get; set; }
    ///     }
    /// As the Models property will never actually be bound to anything.
    /// This class detects empty strings on types that implement IEnumerable&lt;T&gt;
    /// and binds them appropriately
    /// </summary>
    public class NullableListBinder : IModelBinder
    {
        public bool BindModel(HttpActionContext actionContext, ModelBindingContext bindingContext)
        {
            try
            {
                // For non-enumerable types the default binder runs, but its result is not
                // returned; execution continues to the value lookup below.
                if (!IsAssignableFromIEnumberable(bindingContext.ModelType))
                {
                    BindWithDefaultModelBinder(actionContext, bindingContext);
                }

                var valueResult = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);

                // No value under this name counts as success and leaves the model unset.
                if (valueResult == null)
                {
                    return true;
                }
                else
                {
                    // An empty string becomes an empty instance of the model type, so a list
                    // property ends up as an empty collection instead of unbound.
                    if (valueResult.AttemptedValue == string.Empty)
                    {
                        BindToNewInstance(bindingContext);
                        return true;
                    }
                    else
                    {
                        return BindWithDefaultModelBinder(actionContext, bindingContext);
                    }
                }
            }
            catch
            {
                // Any exception, including one thrown by Activator for an interface or abstract
                // model type, is reported as a failed bind.
                return false;
            }
        }

        /// <summary>
        /// Requires the model type to have a public parameterless constructor.
        /// </summary>
        protected virtual void BindToNewInstance(ModelBindingContext bindingContext)
        {
            var instance = Activator.CreateInstance(bindingContext.ModelType);
            bindingContext.Model = instance;
        }

        protected virtual bool IsAssignableFromIEnumberable(Type bindingContextModelType)
        {
            // Only matches types that implement IEnumerable<T>; the interface type IEnumerable<T>
            // itself is not among its own GetInterfaces results.
            return bindingContextModelType
                .GetInterfaces()
                .Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
        }

        protected virtual bool BindWithDefaultModelBinder(HttpActionContext actionContext, ModelBindingContext bindingContext)
        {
            // Builds a binder from the configured providers so the request falls back to standard
            // Web API binding.
            var provider = new CompositeModelBinderProvider(actionContext.ControllerContext.Configuration.Services.GetModelBinderProviders());
            var binder = provider.GetBinder(actionContext.ControllerContext.Configuration, bindingContext.ModelType);
            if (!binder.BindModel(actionContext, bindingContext)) return false;
            return true;
        }
    }
}
