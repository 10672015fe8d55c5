/*
 * Runs the anonymous start of an OAuth 2.0 code-grant flow and the Basic-authenticated token
 * endpoint that exchanges a code or refresh token for a Bearer access token and a refresh token.
 * Connect checks the client and redirect uri, asks the authentication service for an encrypted
 * code, and redirects back with it. Token reads the ClientId claim and dispatches on grant_type to
 * one of two handlers. The code handler decrypts the code, then checks its expiry, redirect url
 * and client id before issuing tokens. Browser-facing failures are rendered through an embedded
 * HTML template; the token endpoint uses the base class's non-HTML error results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.ModelBinding;
using NSwag.Annotations;
using ZenvaLix.Headless.Annotations;
using ZenvaLix.Headless.API.Infrastructure.Attributes;
using ZenvaLix.Headless.API.Infrastructure.Extensions;
using ZenvaLix.Headless.API.Models.V1.Request;
using APILoggingService = ZenvaLix.Infrastructure.Logging.ILoggingService;
using ZenvaLix.Infrastructure.Logging;
using AuthorizeAttribute = ZenvaLix.Headless.Authentication.AuthorizeAttribute;
using OpenApiControllerAttribute = ZenvaLix.Headless.Annotations.OpenApiControllerAttribute;
using ZenvaLix.Headless.API.Models.V1.ViewModels;
using ZenvaLix.Headless.Application;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Authentication;
using ZenvaLix.Headless.Common.Extensions;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Headless.Mvc.ModelBinders;

namespace ZenvaLix.Headless.API.Controllers.V1
{
    /// <summary>
    ///   Provides functionality to initiate OAuth authorization.  
    ///   All endpoints which don't require authorization through invocation context are located here.
    /// </summary>
    [RoutePrefix("api/v1")]
    [OpenApiController("Connect")]
    public class HeadlessOAuthController : OAuthControllerBase
    {
        /// <summary>
        /// Dependencies come from the global ObjectFactory in the parameterless constructor, not
        /// from constructor injection.
        /// </summary>
        private readonly APILoggingService _logger;
        private readonly IAuthenticationService _authenticationService;
        /// <summary>
        /// Clock used as "now" when checking authorization code expiry.
        /// </summary>
        private readonly ZenvaLix.Infrastructure.Runtime.ISystemClock _systemClock;
        /// <summary>
        /// Supplies the ClientId claim of the Basic-authenticated caller on the token endpoint.
        /// </summary>
        private readonly IAuthorizer _authorizer;

        /// <summary>
        /// Initializes a new instance of the <see cref="HeadlessOAuthController"/> class.
        /// </summary>
        public HeadlessOAuthController()
        {
            _logger = ZenvaLix.Infrastructure.ObjectFactory.Instance
                .Resolve<APILoggingService>();
            _authenticationService = ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IAuthenticationService>();
            _systemClock = ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<ZenvaLix.Infrastructure.Runtime.ISystemClock>();
            _authorizer = ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IAuthorizer>();
        }

        /// <summary>
        /// Endpoint for specifying authorization request.  
        /// </summary>
        [HttpGet]
        [Route("oauth/connect")]
        [AllowAnonymous]
        [OpenApiOperation("connect", "Connect",
            "Starts an OAuth 2.0 authentication flow to connect to Zenvalix.  \r\n" +
            "            Zenvalix currently only supports the code grant flow.  \r\n" +
            "            If successful, it goes through the authentication process and will be redirected to the provided `redirect_uri` with `code`  in the query parameters.  \r\n" +
            "            - `code` is used `/v1/oauth/token` endpoint to exchange it for access token and has a lifetime of 60 seconds after which it becomes expired and unusable.")]
        [SwaggerResponse(HttpStatusCode.Found, typeof(string),
            Description =
                "Successful connect response. Redirects to the `redirect_uri`" +
                "with the code in a query parameter.")]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string),
            Description = "Returns a html page, with a error description")]
        public async Task<IHttpActionResult> Connect(
            [ModelBinder(typeof(NamedQueryParamModelBinder)),
             Infrastructure.Attributes.FromUri]
            ConnectRequest request,
            CancellationToken token)
        {
            try
            {
                // Only the code response type is accepted; any other value ends the flow before
                // the client is looked up.
                if (request.ResponseType != OAuthResponseType.Code)
                {
                    _logger
                        .Information<HeadlessOAuthController>("Unsupported response type {type}, for client id {clientId}", request.ResponseType, request.ClientId);
                    return InvalidGrant(
                        HtmlErrorPage,
                        $"Unsupported response type '{request.ResponseType}', only 'code' is supported at the moment.");
                }

                // A missing client can show up as either a null result or a
                // ClientNotFoundException; both end in the same InvalidClient page.
                var group = await _authenticationService.GetClientAsync(request.ClientId, token)
                    .ConfigureAwait(false);

                if (group == null)
                {
                    _logger.Information<HeadlessOAuthController>("Client not found");
                    return InvalidClient(HtmlErrorPage);
                }

                // The redirect uri is checked against the client's allow list before a code is
                // generated, so no code is issued for a uri the client has not listed.
                if (!group.IsRedirectUrlAllowed(request.RedirectUri))
                {
                    _logger.Information<HeadlessOAuthController>(
                        "Provided redirect url is not whitelisted by the client {clientId}", request.ClientId);
                    return InvalidRedirectUrl(HtmlErrorPage,
                        $"Redirect url {request.RedirectUri} is not whitelisted by the client.");
                }

                // Scope is split on spaces with empty entries dropped, so "read  write" gives
                // ["read", "write"] and a null scope gives an empty array.
                var code = await _authenticationService.GenerateAuthorizationCode(
                    group.ProductCatalogGroupId,
                    request.ClientId,
                    request.RedirectUri, request.Scope?.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries)
                    ?? Array.Empty<string>(),
                    token).ConfigureAwait(false);

                // A null code is sent as an empty value rather than left out.
                var queryParams = new Dictionary<string, string>
                {
                    {"code", code ?? string.Empty}
                };

                // State is echoed back only when it has non-whitespace content.
                if (!request.State.IsNullOrWhiteSpace())
                {
                    queryParams.Add("state", request.State);
                }

                // For a redirect uri "cb?x=1#f" with code "abc" and state "s", AddQueryString
                // gives "cb?x=1&code=abc&state=s#f".
                var uri = AddQueryString(request.RedirectUri ?? string.Empty, queryParams);
                return Redirect(uri);
            }
            catch (ClientNotFoundException)
            {
                _logger.Information<HeadlessOAuthController>("Client not found");
                return InvalidClient(HtmlErrorPage);
            }
        }

        /// <summary>
        /// Endpoint for requesting access tokens.  
        /// </summary>
        [HttpPost]
        [Route("oauth/token")]
        [Authorize(AuthenticationSchemes = "Basic")]
        [OpenApiOperation("exchangeCode", "Exchange Code",
            "Exchange code or refresh token for new tokens.  \r\n" +
            "            NOTE: Either `code` or `refresh_token` must be provided depending on `grant_type`. For more details please refer to https://tools.ietf.org/html/rfc6749")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(OAuthViewModel), Description = "Successfully created new token from code or refresh_token")]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string), Description = "There was a problem with the request, see the returned error(s) in the response body.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel), Description = "You do not have access to this endpoint.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel), Description = "The endpoint requires authentication.")]
        [OpenApiBodyParameter("application/x-www-form-urlencoded")]
        public async Task<IHttpActionResult> Token(
            [ModelBinder(typeof(NamedFormDataModelBinder))] TokensRequest request,
            CancellationToken token)
        {
            // Null when the authenticated principal has no ClientId claim; the code handler then
            // rejects every code, since the container's client id won't equal null.
            var clientId = _authorizer.FindClaim("ClientId")?.Value;
            // Grant types are matched exactly and case-sensitively; anything else gets
            // InvalidGrant.
            switch (request.GrantType)
            {
                case "authorization_code":
                    return await HandleCodeTokenRequest(request, clientId, token);
                case "refresh_token":
                    return await HandleRefreshTokenRequest(request, clientId, token);
                default:
                    _logger.Information<HeadlessOAuthController>("Unsupported grant type: {OAUTH_GRANT_TYPE}", request.GrantType);

                    return InvalidGrant();
            }
        }

        /// <summary>
        /// The storeId parameter receives the caller's ClientId claim value from Token.
        /// </summary>
        async Task<IHttpActionResult> HandleCodeTokenRequest(TokensRequest request, string storeId,
            CancellationToken token)
        {
            if (request.Code.IsNullOrWhiteSpace())
            {
                return InvalidRequest();
            }

            try
            {
                var container = await _authenticationService.DecryptAuthorizationCode(request.Code, token);
                // The comparison is strict, so a code whose expiration instant equals the current
                // time is still accepted.
                if (container.GetExpirationInstant() < _systemClock.UtcNow)
                {
                    _logger.Information<HeadlessOAuthController>(
                        "Code is expired. Code expires: {OAUTH_CODE_EXPIRATION}, time now: {OAUTH_CURRENT_INSTANT}",
                        container.GetExpirationInstant(), _systemClock.UtcNow);
                    return InvalidGrant("Provided code is expired.");
                }

                // Ordinal string equality: the redirect url sent here must match, character for
                // character, the one bound into the code at connect time.
                if (container.RedirectUrl != request.RedirectUrl)
                {
                    _logger.Information<HeadlessOAuthController>("Redirect urls do not match");
                    return InvalidRedirectUrl(
                        $"Provided `redirectUrl` does not match `redirect_uri` provided in `/v1/oauth/connect` request.");
                }

                // Binds the code to the client that requested it, so another authenticated client
                // cannot redeem it.
                if (storeId != container.ClientId)
                {
                    _logger.Information<HeadlessOAuthController>("Client Ids do not match");
                    return InvalidGrant("Authenticated clientId does not match `client_id` provided in `/v1/oauth/connect` request.");
                }

                // Scopes come from the decrypted code, not from the token request, so the scopes
                // granted at connect time carry through to the tokens.
                var tokens = await _authenticationService.GenerateTokens(storeId, token, container.Scopes);

                // Unlike the refresh path, this response also echoes the redirect url stored in
                // the code.
                var model = new OAuthViewModel
                {
                    AccessToken = tokens.AccessToken.Value,
                    TokenType = "Bearer",
                    RedirectUrl = container.RedirectUrl,
                    ExpiresIn = (int) tokens.AccessToken.ExpireIn,
                    RefreshToken = tokens.RefreshToken.Value
                };
                return Ok(model);
            }
            catch (TokenCryptoException e)
            {
                _logger.Error<HeadlessOAuthController>(e, "Failed to decrypt the code");
                return InvalidGrant("Provided code is invalid.");
            }
        }

        async Task<IHttpActionResult> HandleRefreshTokenRequest(TokensRequest request, string storeId,
            CancellationToken token)
        {
            if (request.RefreshToken.IsNullOrWhiteSpace())
            {
                return InvalidRequest();
            }

            try
            {
                // The service both validates the refresh token against the caller's client id and
                // issues the new pair.
                var tokens = await _authenticationService.RefreshToken(request.RefreshToken, storeId, token);

                var model = new OAuthViewModel
                {
                    AccessToken = tokens.AccessToken.Value,
                    RefreshToken = tokens.RefreshToken.Value,
                    TokenType = "Bearer",
                    ExpiresIn = (int) tokens.AccessToken.ExpireIn
                };

                return Ok(model);
            }
            catch (InvalidTokenException e)
            {
                // Rejections from the service are reported as a generic invalid request; the
                // reason is only written to the log.
                _logger.Error<HeadlessOAuthController>(e, "Couldn't generate new auth/refresh pair; {message}", e.Message);
                return InvalidRequest();
            }
        }

        /// <summary>
        /// Appends each pair to a uri, keeping any existing query and moving any fragment to the
        /// end, with keys and values URL-encoded.
        /// </summary>
        static string AddQueryString(string uri, IEnumerable<KeyValuePair<string, string>> queryString)
        {
            if (uri == null) throw new ArgumentNullException(nameof(uri));
            if (queryString == null) throw new ArgumentNullException(nameof(queryString));

            // Syntax for URI is:
            // [scheme:][//authority][path][?query][#fragment]
            //
            // The following code splits the URI into the head
            // ([scheme:][//authority][path]) and the tail ([#fragment])
            // and inserts the provided query parameters in between.

            var fragmentPos = uri.IndexOf('#');

            var uriHead = uri;
            var uriTail = "";

            // Only the first '#' splits the uri; everything from it on is kept unchanged as the
            // tail.
            if (fragmentPos != -1)
            {
                uriTail = uri.Substring(fragmentPos);
                uriHead = uri.Substring(0, fragmentPos);
            }

            // A '?' already in the head means the first new pair must be joined with '&' instead
            // of '?'.
            var hasQueryString = uriHead.IndexOf('?') != -1;

            var result = new StringBuilder();
            result.Append(uriHead);
            foreach (var kvp in queryString)
            {
                result.Append(hasQueryString ? '&' : '?');
                result.Append(UrlEncoder.Default.Encode(kvp.Key));
                result.Append('=');
                result.Append(UrlEncoder.Default.Encode(kvp.Value));

                // After the first pair every further pair is joined with '&'.
                hasQueryString = true;
            }

            result.Append(uriTail);
            return result.ToString();
        }

        /// <summary>
        /// Matches the (code, description) shape expected by the base error helpers that Connect
        /// calls, and fills the OauthError.html template. Both values are HTML-encoded, so text
        /// taken from the request, such as the redirect uri, is shown literally rather than
        /// interpreted as markup.
        /// </summary>
        static string HtmlErrorPage(string code, string description)
        {
            return ReadResource("OauthError.html")
                .Replace("{{ERROR_CODE}}", WebUtility.HtmlEncode(code))
                .Replace("{{ERROR_DESCRIPTION}}", WebUtility.HtmlEncode(description));
        }

        /// <summary>
        /// Finds an embedded resource of this assembly whose name ends with the given name,
        /// ignoring case. SingleOrDefault throws if more than one resource matches. A null stream
        /// is read as empty text.
        /// </summary>
        static string ReadResource(string name)
        {
            var assembly = Assembly.GetAssembly(typeof(HeadlessOAuthController));
            var resourceName = assembly.GetManifestResourceNames()
                .SingleOrDefault(str => str.EndsWith(name, StringComparison.OrdinalIgnoreCase));

            using (var stream = assembly.GetManifestResourceStream(resourceName))
            using (var reader = new StreamReader(stream ?? Stream.Null))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
