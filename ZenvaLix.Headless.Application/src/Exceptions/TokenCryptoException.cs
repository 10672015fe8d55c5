/*
 * Unsealed exception that takes a message, optionally with an inner exception. It is excluded from
 * coverage but has no Serializable attribute.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [ExcludeFromCodeCoverage]
    public class TokenCryptoException : Exception
    {
        public TokenCryptoException(string message, Exception e) : base(message, e)
        {
        }

        public TokenCryptoException(string message) : base(message)
        {
        }
    }
}
