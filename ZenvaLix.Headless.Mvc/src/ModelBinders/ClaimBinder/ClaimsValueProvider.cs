using System;
using System.Linq;
using System.Globalization;
using System.Security.Claims;
using System.Web;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.ValueProviders;

namespace ZenvaLix.Headless.Mvc.ModelBinders.ClaimBinder
{
    /// <summary>
    /// Processes the Claims in the identity.
    /// </summary>
    internal class ClaimsValueProvider : IValueProvider
    {
        private readonly ClaimsIdentity _claimsIdentity;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClaimsValueProvider" /> class.
        /// </summary>
        /// <param name="identity">The identity.</param>
        public ClaimsValueProvider(ClaimsIdentity identity)
        {
            _claimsIdentity = identity;
        }

        /// <summary>
        /// Determines whether the value service contains the specified prefix.
        /// </summary>
        /// <param name="prefix">The prefix.</param>
        /// <returns>
        ///   <c>true</c> if the value service contains the specified prefix; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsPrefix(string prefix)
        {
            // A prefix matches only a claim type equal to it, so nested or dotted parameter names
            // will not be found.
            return _claimsIdentity.HasClaim(claim => claim.Type == prefix);
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The value.</returns>
        public ValueProviderResult GetValue(string key)
        {
            // Every claim of the type is returned, so an identity holding one claim type several
            // times yields an array of all its values.
            var values = _claimsIdentity?.FindAll(key)
                .Select(claim => claim.Value)
                .ToArray();

            // No matching claim returns null so binding treats the parameter as absent; a null
            // identity also leaves values null, and null != 0 builds a result around it.
            return values?.Length != 0
                ? new ValueProviderResult(values, key, CultureInfo.InvariantCulture)
                : null;
        }
    }
}
