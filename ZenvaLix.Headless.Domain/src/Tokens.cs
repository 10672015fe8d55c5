/*
 * Pairs an access token with a refresh token; both are set once in the constructor.
 */
namespace ZenvaLix.Headless.Domain
{
    public class Tokens
    {
        public Token AccessToken { get; }
        public Token RefreshToken { get; }

        public Tokens(Token accessToken, Token refreshToken)
        {
            AccessToken = accessToken;
            RefreshToken = refreshToken;
        }
    }
}
