/*
 * Holds the client, redirect URL, scopes and store bound to an authorization code, with an expiry
 * kept as text that is checked each time it is set.
 */
using System;
using System.Globalization;
using ZenvaLix.Headless.Common.Extensions;

namespace ZenvaLix.Headless.Domain
{
    [Token(identifier: "Code")]
    public class AuthorizationCodeContainer
    {
        public string ClientId { get; set; }
        public string RedirectUrl { get; set; }
        public string[] Scopes { get; set; }
        public int LegacyStoreId { get; set; }

        public string ExpiresAt
        {
            get => _expiresAt;
            // Any text that DateTimeOffset.TryParse cannot read, null included, throws
            // ArgumentException and leaves the old value in place.
            set
            {
                var succeeded = DateTimeOffset.TryParse(value, out var _);

                if (succeeded)
                {
                    _expiresAt = value;
                    return;
                }

                throw new ArgumentException("Given date was in wrong format");
            }
        }

        /// <summary>
        /// An unset or blank expiry gives MinValue, earlier than any real instant; otherwise the
        /// text must match the "u" pattern yyyy-MM-dd HH:mm:ssZ, so text the setter accepted in
        /// another form makes ParseExact throw FormatException.
        /// </summary>
        public DateTimeOffset GetExpirationInstant() =>
            ExpiresAt.IsNullOrWhiteSpace() ? 
                DateTimeOffset.MinValue : 
                DateTimeOffset.ParseExact(ExpiresAt, "u", CultureInfo.InvariantCulture);
            
        private string _expiresAt;
    }
}
