/*
 * Client id and secret that a validator returns for a token.
 */
namespace ZenvaLix.Headless.Authentication.Authorization
{
    public class SecurityToken
    {
        public string ClientId { get; set; }
        public string Secret { get; set; }
    }
}
