/*
 * Implements the OAuth 2.0 authorization-code flow with two endpoints. Connect is anonymous: it
 * accepts only the "code" response type, looks up the client, and checks the redirect URI against
 * that client's allowed list. It then generates an authorization code and redirects to the URI
 * with the code and optional state appended. Token requires Basic authentication: it reads the
 * client id from the authenticated claim and dispatches on grant_type to either the code-exchange
 * or the refresh handler, each of which returns a Bearer access token, its lifetime and a refresh
 * token. Connect errors are rendered as an HTML page built from an embedded resource; Token errors
 * use the base class's plain error results.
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
using AutoMapper;
using ZenvaLix.Headless.API.Infrastructure.Extensions;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.API.Models.V1.ViewModels;
using ZenvaLix.Headless.Application;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Authentication;
using ZenvaLix.Headless.Common.Extensions;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Headless.Mvc.ModelBinders;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Infrastructure.Runtime;
using NSwag.Annotations;
using AuthorizeAttribute = ZenvaLix.Headless.Authentication.AuthorizeAttribute;
using OpenApiControllerAttribute = ZenvaLix.Headless.Annotations.OpenApiControllerAttribute;

namespace ZenvaLix.Headless.API.Controllers.V1
{
    [RoutePrefix("api/v1")]
    [OpenApiController("Connect", Order = 0)]
    public class OAuthController : OAuthControllerBase
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IAuthorizer _authorizer;
        private readonly ILoggingService _logger;
        /// <summary>
        /// Supplies the current instant that is compared with the decrypted code's expiration in
        /// HandleCodeTokenRequest.
        /// </summary>
        private readonly ISystemClock _systemClock;

        public OAuthController()
        {
            _logger = ObjectFactory.Instance.Resolve<ILoggingService>();
            _authenticationService = ObjectFactory.Instance.Resolve<IAuthenticationService>();
            _systemClock = ObjectFactory.Instance.Resolve<ISystemClock>();
            _authorizer = ObjectFactory.Instance.Resolve<IAuthorizer>();
        }

        /// <summary>
        ///     Starts an OAuth 2.0 authentication flow to connect to Zenvalix.  
        ///             Zenvalix currently only supports the code grant flow.  
        ///             If successful, it goes through the authentication process and will be redirected to the provided `redirect_uri` with `code`  in the query parameters.  
        ///             - `code` is used `/v1/oauth/token` endpoint to exchange it for access token and has a lifetime of 60 seconds after which it becomes expired and unusable.
        /// </summary>
        [OpenApiOperation("connect", "Connect", "Starts an OAuth 2.0 authentication flow to connect to Zenvalix.  \r\n            Zenvalix currently only supports the code grant flow.  \r\n            If successful, it goes through the authentication process and will be redirected to the provided `redirect_uri` with `code`  in the query parameters.  \r\n            - `code` is used `/v1/oauth/token` endpoint to exchange it for access token and has a lifetime of 60 seconds after which it becomes expired and unusable.")]
        [SwaggerResponse(HttpStatusCode.Found, typeof(string), Description = "Successful connect response. Redirects to the `redirect_uri`with the code in a query parameter.")]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string), Description = "Returns a html page, with a error description")]
        [HttpGet]
        [Route("oauth/connect")]
        [AllowAnonymous]
        public async Task<IHttpActionResult> Connect(
            [ModelBinder(typeof(NamedQueryParamModelBinder))] ConnectRequest request,
            CancellationToken token)
        {
            try
            {
                // Any response type other than code is rejected before any lookup; the error is
                // rendered through HtmlErrorPage because the browser is the one showing it.
                if (request.ResponseType != OAuthResponseType.Code)
                {
                    _logger.Information<OAuthController>("Unsupported response type {type}, for client id {clientId}", request.ResponseType, request.ClientId);
                    return InvalidGrant(HtmlErrorPage, $"Unsupported response type '{request.ResponseType}', only 'code' is supported at the moment.");
                }

                // A missing client can show up either as a null result here or as a
                // ClientNotFoundException, which is caught below. Both paths produce the same
                // invalid-client page.
                var productCatalogGroup = await _authenticationService.GetClientAsync(request.ClientId, token).ConfigureAwait(false);
                if (productCatalogGroup == null)
                {
                    _logger.Information<OAuthController>("Client not found");
                    return InvalidClient(HtmlErrorPage);
                }

                // The redirect check runs before code generation, so no code is ever issued for a
                // URI the client has not allowed.
                if (!productCatalogGroup.IsRedirectUrlAllowed(request.RedirectUri))
                {
                    _logger.Information<OAuthController>("Provided redirect url is not whitelisted by the client {clientId}", request.ClientId);
                    return InvalidRedirectUrl(HtmlErrorPage, $"Redirect url {request.RedirectUri} is not whitelisted by the client.");
                }

                // The code is bound to the catalog group id, the client id and the redirect URI.
                // HandleCodeTokenRequest later compares the redirect URI and client id from the
                // decrypted code against the token request.
                var code = await _authenticationService.GenerateAuthorizationCode(productCatalogGroup.ProductCatalogGroupId, request.ClientId, request.RedirectUri, token).ConfigureAwait(false);
                // A null code still produces an empty "code=" parameter rather than dropping the
                // key.
                var returnParameters = new Dictionary<string, string> { { "code", code ?? string.Empty } };
                // State is echoed back only when the client sent a non-blank value.
                if (!request.State.IsNullOrWhiteSpace())
                    returnParameters.Add("state", request.State);

                // string representation of: http://example.com/my/path?code=mycode&state=mystate
                var redirectUrl = AddQueryString(request.RedirectUri ?? string.Empty, returnParameters);

                return Redirect(redirectUrl);
            }
            catch (ClientNotFoundException)
            {
                _logger.Information<OAuthController>("Client not found");
                return InvalidClient(HtmlErrorPage);
            }
        }

        /// <summary>
        ///     Exchange code or refresh token for new tokens.  
        ///             NOTE: Either `code` or `refresh_token` must be provided depending on `grant_type`. For more details please refer to https://tools.ietf.org/html/rfc6749
        /// </summary>
        [OpenApiOperation("exchangeCode", "Exchange Code", "Exchange code or refresh token for new tokens.  \r\n            NOTE: Either `code` or `refresh_token` must be provided depending on `grant_type`. For more details please refer to https://tools.ietf.org/html/rfc6749")]
        [OpenApiBodyParameter("application/x-www-form-urlencoded")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(OAuthViewModel), Description = "Successfully created new token from code or refresh_token")]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string), Description = "There was a problem with the request, see the returned error(s) in the response body.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel), Description = "You do not have access to this endpoint.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel), Description = "The endpoint requires authentication.")]
        [HttpPost]
        [Route("oauth/token")]
        [Authorize(AuthenticationSchemes = "Basic")]
        public async Task<IHttpActionResult> Token(
            [ModelBinder(typeof(NamedFormDataModelBinder))] TokensRequest request,
            CancellationToken token)
        {
            // The client id comes from the Basic-authenticated identity, not from the form body.
            // If the claim is absent, storeId is null, and the handlers receive that null
            // unchanged.
            var storeId = _authorizer.FindClaim("ClientId")?.Value;

            // grant_type is matched exactly and case-sensitively; any other value, including null,
            // falls to the default branch.
            switch (request.GrantType)
            {
                case "authorization_code":
                    return await HandleCodeTokenRequest(request, storeId, token);
                case "refresh_token":
                    return await HandleRefreshTokenRequest(request, storeId, token);
                default:
                    _logger.Information<OAuthController>("Unsupported grant type: {OAUTH_GRANT_TYPE}", request.GrantType);
                    // The cast selects the single-string overload and passes no description.
                    return InvalidGrant((string)null);
            }
        }

        // See: https://tools.ietf.org/html/rfc6749#section-4.1.3
        private async Task<IHttpActionResult> HandleCodeTokenRequest(TokensRequest request, string storeId, CancellationToken token)
        {
            // A blank code is rejected as a malformed request before any decryption is attempted.
            if (request.Code.IsNullOrWhiteSpace())
            {
                return InvalidRequest();
            }

            try
            {
                var decryptedContainer = await _authenticationService.DecryptAuthorizationCode(request.Code, token);
                var currentInstant = _systemClock.UtcNow;

                // Expiry is checked with a strict less-than, so a code whose expiration instant
                // equals the current instant is still accepted.
                if (decryptedContainer.GetExpirationInstant() < currentInstant)
                {
                    _logger.Information<OAuthController>("Code is expired. Code expires: {OAUTH_CODE_EXPIRATION}, time now: {OAUTH_CURRENT_INSTANT}", decryptedContainer.GetExpirationInstant(), currentInstant);
                    return InvalidGrant("Provided code is expired.");
                }

                // This is an exact, case-sensitive string comparison: "/cb" and "/cb/" do not
                // match, while a null value on both sides does.
                if (decryptedContainer.RedirectUrl != request.RedirectUrl)
                {
                    _logger.Information<OAuthController>("Redirect urls do not match");
                    return InvalidRedirectUrl("Provided `redirectUrl` does not match `redirect_uri` provided in `/v1/oauth/connect` request.");
                }

                // The code can be redeemed only by the same client it was issued to at connect
                // time.
                if (storeId != decryptedContainer.ClientId)
                {
                    _logger.Information<OAuthController>("Client Ids do not match");
                    return InvalidGrant("Authenticated clientId does not match `client_id` provided in `/v1/oauth/connect` request.");
                }

                var tokenGenerationOutput = await _authenticationService.GenerateTokens(storeId, token);

                return Ok(
                    new OAuthViewModel
                    {
                        AccessToken = tokenGenerationOutput.AccessToken.Value,
                        TokenType = "Bearer",
                        RedirectUrl = decryptedContainer.RedirectUrl,
                        ExpiresIn = (int) tokenGenerationOutput.AccessToken.ExpireIn,
                        RefreshToken = tokenGenerationOutput.RefreshToken.Value
                    })
                ;
            }
            catch (TokenCryptoException e)
            {
                _logger.Error<OAuthController>(e, "Failed to decrypt the code");
                return InvalidGrant("Provided code is invalid.");
            }
        }

        /// <summary>
        /// Exchanges a refresh token for a new access/refresh pair, scoped to the authenticated
        /// client id. A blank token or a service-side InvalidTokenException both give
        /// invalid_request. Unlike the code exchange, the response carries no redirect URL.
        /// </summary>
        private async Task<IHttpActionResult> HandleRefreshTokenRequest(TokensRequest request, string storeId, CancellationToken token)
        {
            if (request.RefreshToken.IsNullOrWhiteSpace())
            {
                return InvalidRequest();
            }

            try
            {
                var tokenGenerationOutput = await _authenticationService.RefreshToken(request.RefreshToken, storeId, token);
                return Ok(
                    new OAuthViewModel
                    {
                        AccessToken = tokenGenerationOutput.AccessToken.Value,
                        RefreshToken = tokenGenerationOutput.RefreshToken.Value,
                        TokenType = "Bearer",
                        ExpiresIn = (int) tokenGenerationOutput.AccessToken.ExpireIn,
                    })
                ;
            }
            catch (InvalidTokenException e)
            {
                _logger.Error<OAuthController>(e, "Couldn't generate new auth/refresh pair; {message}", e.Message);
                return InvalidRequest();
            }
        }

        #region Private methods

        /// <summary>
        /// Appends the pairs in enumeration order, keeping any fragment at the end. For example,
        /// "/cb?x=1#top" with code=abc and state=s1 gives "/cb?x=1&amp;code=abc&amp;state=s1#top",
        /// while "/cb" with code=abc gives "/cb?code=abc".
        /// </summary>
        private static string AddQueryString(string uri, IEnumerable<KeyValuePair<string, string>> queryString)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            if (queryString == null)
            {
                throw new ArgumentNullException(nameof(queryString));
            }

            // Only the first '#' splits the URI; everything from it onwards is kept verbatim and
            // re-appended last.
            var anchorIndex = uri.IndexOf('#');
            var uriToBeAppended = uri;
            var anchorText = "";

            // If there is an anchor, then the query string must be inserted before its first occurrence.
            if (anchorIndex != -1)
            {
                anchorText = uri.Substring(anchorIndex);
                uriToBeAppended = uri.Substring(0, anchorIndex);
            }

            // The '?' search runs only on the part before the fragment, so a '?' inside the
            // fragment does not make the URI count as already having a query.
            var queryIndex = uriToBeAppended.IndexOf('?');
            var hasQuery = queryIndex != -1;

            var sb = new StringBuilder();
            sb.Append(uriToBeAppended);
            foreach (var parameter in queryString)
            {
                sb.Append(hasQuery ? '&' : '?');
                // Keys and values are percent-encoded; the base URI itself is appended as given.
                sb.Append(UrlEncoder.Default.Encode(parameter.Key));
                sb.Append('=');
                sb.Append(UrlEncoder.Default.Encode(parameter.Value));
                // After the first pair, every later pair is joined with '&'.
                hasQuery = true;
            }

            sb.Append(anchorText);
            return sb.ToString();
        }


        /// <summary>
        /// Reads the template from the assembly on every call and fills both placeholders with
        /// HTML-encoded text, so characters such as '&lt;' in a description (for example a redirect
        /// URI) appear as text in the page.
        /// </summary>
        private static string HtmlErrorPage(string code, string description)
            => ReadResource("OauthError.html")
                .Replace("{{ERROR_CODE}}", WebUtility.HtmlEncode(code))
                .Replace("{{ERROR_DESCRIPTION}}", WebUtility.HtmlEncode(description));

        /// <summary>
        /// Picks the manifest resource whose name ends with the given file name, ignoring case.
        /// SingleOrDefault throws if several resource names match, and a null stream reads as an
        /// empty string through Stream.Null.
        /// </summary>
        private static string ReadResource(string name)
        {
            var assembly = Assembly.GetAssembly(typeof(OAuthController));
            var resourceName = assembly
                .GetManifestResourceNames()
                .SingleOrDefault(str => str.EndsWith(name, StringComparison.OrdinalIgnoreCase));
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            using (var reader = new StreamReader(stream ?? Stream.Null))
            {
                return reader.ReadToEnd();
            }
        }

        #endregion
    }
}
