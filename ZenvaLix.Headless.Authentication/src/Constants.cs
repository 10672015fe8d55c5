/*
 * Scheme names and claim types shared by the providers; scheme names are compared
 * case-sensitively.
 */
namespace ZenvaLix.Headless.Authentication {
    public static class Constants {
        public const string BASIC_SCHEME = "Basic";
        public const string BEARER_SCHEME = "Bearer";
        public const string CLAIM_TYPES_CLIENT_ID = "ClientId";
        public const string REFRESH_TOKEN = "RefreshToken";

    }
}
