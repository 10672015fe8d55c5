/*
 * Binds a token request whose fields use snake_case names on the wire, and validates it. The grant
 * type must be refresh_token or authorization_code. That type then decides which credential is
 * required: the code for authorization_code and the refresh token for refresh_token. Every failure
 * is reported under the name invalid_grant.
 */
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using FluentValidation;
using Newtonsoft.Json;
using ZenvaLix.Headless.Common.Extensions;

namespace ZenvaLix.Headless.API.Models.V1.Request
{
    [ExcludeFromCodeCoverage]
    public class TokensRequest
    {
        [DataMember(Name = "code")]
        [JsonProperty("code")]
        public string Code { get; set; }

        [Required]
        [DataMember(Name = "grant_type")]
        [JsonProperty("grant_type")]
        public string GrantType { get; set; }

        /// <summary>
        /// Read from redirect_uri; no rule below validates it.
        /// </summary>
        [DataMember(Name = "redirect_uri")]
        [JsonProperty("redirect_uri")]
        public string RedirectUrl { get; set; }

        [DataMember(Name = "refresh_token")]
        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class TokensInputValidator : AbstractValidator<TokensRequest>
    {
        public TokensInputValidator()
        {
            // Applies as the default for each rule below, and each rule holds a single custom
            // check.
            CascadeMode = CascadeMode.StopOnFirstFailure;

            RuleFor(ti => ti.GrantType)
                .Custom(SupportedGrantTypes);

            RuleFor(x => x.Code)
                .Custom(IfGrantTypeAuthorizationCode);

            RuleFor(x => x.RefreshToken)
                .Custom(IfGrantTypeRefreshToken);
        }

        /// <summary>
        /// Fails only when the grant type is authorization_code and the code is blank; for example,
        /// grant type refresh_token with no code passes this check. If the instance is not a
        /// TokensRequest, request is null and no failure is added.
        /// </summary>
        private static void IfGrantTypeAuthorizationCode(string val, global::FluentValidation.Validators.CustomContext ctx)
        {
            var request = ctx.InstanceToValidate as TokensRequest;

            if (request?.GrantType == "authorization_code" && val.IsNullOrWhiteSpace())
                ctx.AddFailure("invalid_grant",
                    "The authorization code (or user’s password for the password grant type) is invalid or expired. This would be returned if the redirect URL given in the authorization grant does not match the URL provided in this access token request.");
        }

        /// <summary>
        /// Mirrors the code check: it fails only when the grant type is refresh_token and the
        /// refresh token is blank, and it uses the same message text.
        /// </summary>
        private static void IfGrantTypeRefreshToken(string val, global::FluentValidation.Validators.CustomContext ctx)
        {
            var request = ctx.InstanceToValidate as TokensRequest;

            if (request?.GrantType == "refresh_token" && val.IsNullOrWhiteSpace())
                ctx.AddFailure("invalid_grant",
                    "The authorization code (or user’s password for the password grant type) is invalid or expired. This would be returned if the redirect URL given in the authorization grant does not match the URL provided in this access token request.");
        }

        private static void SupportedGrantTypes(string val, global::FluentValidation.Validators.CustomContext context)
        {
            var unsupportedGrantTypeValue =
                "Unsupported grant_type, supported types are refresh_token and authorization_code";

            // The comparison is exact and case-sensitive, so "Refresh_Token" or a null grant type
            // fails.
            if (val != "refresh_token" && val != "authorization_code")
                context.AddFailure("invalid_grant", unsupportedGrantTypeValue);
        }
    }
}
