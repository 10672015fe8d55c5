/*
 * Builds one CORS policy when constructed, from three configuration strings. GetCorsPolicy then
 * returns that same instance to every caller, so any change made to it is seen by all of them.
 */
using System;
using System.Linq;
using System.Web.Cors;

namespace ZenvaLix.Headless.Application
{
    /// <summary>
    /// A CORS policy from comma-separated origins, headers and methods; "*" allows any.
    /// </summary>
    public class CorsPolicyProvider : ICorsPolicyProvider
    {
        private readonly CorsPolicy _policy = new CorsPolicy();

        public CorsPolicyProvider(string origins, string headers, string methods)
        {
            _policy.AllowAnyOrigin = Fill(origins, _policy.Origins);
            _policy.AllowAnyHeader = Fill(headers, _policy.Headers);
            _policy.AllowAnyMethod = Fill(methods, _policy.Methods);
        }

        public CorsPolicy GetCorsPolicy() => _policy;

        private static bool Fill(string values, System.Collections.Generic.IList<string> list)
        {
            // Only a value that is exactly "*" after trimming sets the allow-any flag and leaves
            // the list empty; "a, *" instead adds "a" and "*" as two entries.
            if (values?.Trim() == "*")
                return true;
            // Null or empty input adds nothing and returns false, so nothing of that kind is
            // allowed; "a,,b" yields "a" and "b".
            foreach (var value in (values ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Trim()))
                list.Add(value);
            return false;
        }
    }
}
