/*
 * An immutable token string with ExpireIn, a double, both fixed by the constructor.
 */
namespace ZenvaLix.Headless.Domain
{
    public class Token
    {
        public string Value { get; }
        public double ExpireIn { get; }

        public Token(string token, double expireIn)
        {
            Value = token;
            ExpireIn = expireIn;
        }
    }
}
