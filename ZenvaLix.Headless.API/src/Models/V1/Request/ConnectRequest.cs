/*
 * OAuth-style connect request together with its FluentValidation rules. The JsonProperty and
 * DataMember names map snake_case wire fields such as client_id and redirect_uri onto the
 * properties. The validator requires a non-empty client id, a redirect URI that passes the IsUrl
 * check, and a response type. Scope and State pass through with no rules.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using FluentValidation;
using Newtonsoft.Json;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Headless.FluentValidation.Extensions;

namespace ZenvaLix.Headless.API.Models.V1.Request
{
    [ExcludeFromCodeCoverage]
    public class ConnectRequestValidator : AbstractValidator<ConnectRequest>
    {
        public ConnectRequestValidator()
        {
            RuleFor(x => x.ClientId).NotEmpty();
            RuleFor(x => x.RedirectUri).NotEmpty().IsUrl();
            // NotEmpty rejects the enum's default value and IsInEnum rejects numbers outside the
            // declared members, so ResponseType must be a declared, non-default value.
            RuleFor(x => x.ResponseType).NotEmpty().IsInEnum();
        }
    }

    [ExcludeFromCodeCoverage]
    public class ConnectRequest
    {
        [JsonProperty("client_id")]
        [DataMember(Name = "client_id")]
        [Required]
        public string ClientId { get; set; }
        [JsonProperty("redirect_uri")]
        [DataMember(Name = "redirect_uri")]
        [Required]
        public string RedirectUri { get; set; }
        [JsonProperty("response_type")]
        [DataMember(Name = "response_type")]
        [Required]
        public OAuthResponseType ResponseType { get; set; }
        [JsonProperty("scope")]
        [DataMember(Name = "scope")]
        public string Scope { get; set; }
        [JsonProperty("state")]
        [DataMember(Name = "state")]
        public string State { get; set; }
    }
}
