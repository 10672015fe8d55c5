/*
 * Token response with snake_case JSON names such as access_token and expires_in. The access token,
 * refresh token, token type and expiry are marked required; redirect_uri is optional and maps onto
 * RedirectUrl.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    [ExcludeFromCodeCoverage]
    public class OAuthViewModel
    {
        [JsonProperty("access_token")]
        [Required]
        public string AccessToken { get; set; }
        [JsonProperty("expires_in")]
        [Required]
        public int ExpiresIn { get; set; }
        [JsonProperty("redirect_uri")]
        public string RedirectUrl { get; set; }
        [JsonProperty("refresh_token")]
        [Required]
        public string RefreshToken { get; set; }
        [JsonProperty("token_type")]
        [Required]
        public string TokenType { get; set; }
    }
}
