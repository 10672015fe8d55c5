using System;
using System.Collections.Generic;
using System.Web.Http;
using System.Web.Http.ModelBinding;
using System.Web.Http.ValueProviders;

namespace ZenvaLix.Headless.Mvc.ModelBinders.ClaimBinder
{
    /// <summary>
    /// Custom HTTP Model Binding Attribute. This tells the model binding to use the provider in the specified controller method parameter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class FromClaimAttribute : ModelBinderAttribute
    {
        /// <summary>
        /// Replaces the configured value providers, so a parameter marked with this attribute is
        /// filled only from claims, never from query or body.
        /// </summary>
        public override IEnumerable<ValueProviderFactory> GetValueProviderFactories(HttpConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            yield return new ClaimsValueProviderFactory();
        }
    }
}
