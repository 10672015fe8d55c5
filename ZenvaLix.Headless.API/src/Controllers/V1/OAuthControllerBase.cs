/*
 * Gives OAuth controllers shared protected helpers that turn OAuth error kinds into 400 responses.
 * Each error kind has a JSON form, which wraps one ErrorViewModel in an ErrorsViewModel. Most also
 * have an HTML form, where a caller-supplied function builds the markup from the error code and
 * the description. Every helper falls back to a fixed description unless an override is given. The
 * error code is built from the private enum's member name.
 */
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.API.Models.V1.ViewModels;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Common.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization;
using System.Web.Http;

namespace ZenvaLix.Headless.API.Controllers.V1
{
    public abstract class OAuthControllerBase : BaseController
    {
        /// <summary>
        /// The helpers below get their error codes from member names through ToString and
        /// ToUnderscore, not from the EnumMember values.
        /// </summary>
        private enum OAuthErrorTypes
        {
            [EnumMember(Value = "invalid_client")]
            InvalidClient = 0,

            [EnumMember(Value = "invalid_grant")]
            InvalidGrant,

            [EnumMember(Value = "invalid_request")]
            InvalidRequest,

            [EnumMember(Value = "unsupported_grant_type")]
            UnsupportedGrantType
        }

        [NonAction]
        protected IHttpActionResult InvalidClient(string descriptionOverride = default)
        {
            // Only a null override selects the stock text, because default for string is null; any
            // other value, an empty string included, is sent as given.
            var error = new ErrorsViewModel(
                new ErrorViewModel
                {
                    Error = OAuthErrorTypes.InvalidClient.ToString().ToUnderscore(),
                    Description = descriptionOverride == default
                        ? "Client authentication failed, such as if the request contains an invalid client ID or secret."
                        : descriptionOverride
                });

            return BadRequest(error);
        }

        [NonAction]
        protected IHttpActionResult InvalidClient(Func<string, string, string> html, string descriptionOverride = default)
        {
            // The function receives the error code first and the description second, and the
            // string it returns becomes the response body.
            var htmlContent = html(OAuthErrorTypes.InvalidClient.ToString().ToUnderscore(),
                descriptionOverride == default
                    ? "Client authentication failed, such as if the request contains an invalid client ID or secret."
                    : descriptionOverride);

            // This uses the BadRequest overload that takes content and a media type, so the body
            // goes out as text/html instead of a serialized ErrorsViewModel.
            return BadRequest(htmlContent, "text/html");
        }

        [NonAction]
        protected IHttpActionResult InvalidGrant(string descriptionOverride = default)
        {
            // Same shape as InvalidClient, but with the code from the InvalidGrant member and a
            // default text that covers bad or expired codes and redirect URL mismatches.
            var error = new ErrorsViewModel(
                new ErrorViewModel
                {
                    Error = OAuthErrorTypes.InvalidGrant.ToString().ToUnderscore(),
                    Description = descriptionOverride == default
                        ? "The authorization code (or user’s password for the password grant type) is invalid or expired. This would be returned if the redirect URL given in the authorization grant does not match the URL provided in this access token request."
                        : descriptionOverride
                });

            return BadRequest(error);
        }

        [NonAction]
        protected IHttpActionResult InvalidGrant(Func<string, string, string> html, string descriptionOverride = default)
        {
            var htmlContent = html(OAuthErrorTypes.InvalidGrant.ToString().ToUnderscore(),
                descriptionOverride == default
                    ? "The authorization code (or user’s password for the password grant type) is invalid or expired. This would be returned if the redirect URL given in the authorization grant does not match the URL provided in this access token request."
                    : descriptionOverride);

            return BadRequest(htmlContent, "text/html");
        }

        [NonAction]
        protected IHttpActionResult InvalidRedirectUrl(string descriptionOverride = default)
        {
            // A redirect URL mismatch has no error type of its own. It reuses InvalidGrant, so the
            // client sees the grant code and, without an override, the grant description.
            return InvalidGrant(descriptionOverride);
        }

        [NonAction]
        protected IHttpActionResult InvalidRedirectUrl(Func<string, string, string> html, string descriptionOverride = default)
        {
            // HTML counterpart, which passes the markup builder on to the InvalidGrant HTML
            // overload unchanged.
            return InvalidGrant(html, descriptionOverride);
        }

        /// <summary>
        /// There is no HTML overload for this error, so it always answers with the JSON error list.
        /// </summary>
        [NonAction]
        protected IHttpActionResult InvalidRequest(string descriptionOverride = default)
        {
            var error = new ErrorsViewModel(
                new ErrorViewModel
                {
                    Error = OAuthErrorTypes.InvalidRequest.ToString().ToUnderscore(),
                    Description = descriptionOverride == default
                        ? "The request is missing a parameter so the server can’t proceed with the request."
                        : descriptionOverride
                });

            return BadRequest(error);
        }


    }
}
