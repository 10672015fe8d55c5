using System;
using System.Configuration;
using System.Web;
using ZenvaLix.Headless.API.Infrastructure.Middlewares;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Headless.API.Infrastructure.Extensions
{
    /// <summary>
    /// The purpose of this class is to
    /// put some extension to the core http-context class
    /// in order to be able to apply custom list of kvp to,
    /// and use the underlying functionality with that.
    /// </summary>
    internal static class HttpContextExtensions
    {
        /// <summary>
        /// Marker stored in HttpContext.Items so the rewind check runs at most once per request.
        /// </summary>
        static readonly string _requestRewindKey = "_requestRewindKey";
        static readonly string _requestRewindAppSettingsKey = "Zenvalix:EnableHttpRequestRewind";

        /// <summary>
        /// Enabled stream rewind for this request if
        /// <see cref="_requestRewindAppSettingsKey" /> is <c>true</c>
        /// and only do it once for the current http-context.
        /// </summary>
        public static void EnableRewindIfConfigured(this HttpContext ctx)
        {
            // Any failure here is only logged, so the request carries on without a buffered body.
            try
            {
                // Indicate it the stream should be
                // rewind (seekable), e.g. concurrent
                // access to this request and its body.
                //
                // The extension is setting the key in items
                // making this idempotent operation.
                if (ctx.Items[_requestRewindKey] != null)
                {
                    return;
                }

                // The marker is set before the setting is read, so even a failed or disabled
                // attempt is not retried for this request.
                ctx.Items[_requestRewindKey] = true;

                // Compares against "True" case-insensitively, so "true" and "TRUE" enable
                // buffering. A missing setting leaves it off.
                if (ConfigurationManager.AppSettings[_requestRewindAppSettingsKey]?.Equals(string.Format("{0}", true),
                        StringComparison.CurrentCultureIgnoreCase) ??
                    false)
                {
                    // Switches the request to a buffered input stream so the body can be read
                    // again later.
                    ctx.Request.GetBufferedInputStream();
                }
            }
            catch (Exception ex)
            {
                // Failures on the token endpoint path are not logged, so they are swallowed with
                // no trace.
                if (!ctx.Request.Path.EndsWith("/oauth/token", StringComparison.Ordinal))
                {
                    ObjectFactory.Instance.Resolve<ILoggingService>().Error<ContainerScopeMiddleware>(ex, "Failed to rewind request");
                }
            }
        }
    }
}
