/*
 * Answers authorization questions about the current user, whose claims principal is fetched from
 * the injected provider on every access rather than cached. The FindClaim overloads return the
 * first matching claim or null. The RequireClaim overloads first demand an authenticated identity,
 * then throw an UnauthorizedException with an overload-specific message when nothing matches.
 * Every typed overload reduces to a predicate, so all matching goes through
 * CurrentPrincipal.FindFirst.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Claims;
using ZenvaLix.Exceptions;
using ZenvaLix.Headless.Application;

namespace ZenvaLix.Headless.Infrastructure
{
    [ExcludeFromCodeCoverage]
    public class DefaultAuthorizer : IAuthorizer
    {
        private readonly IPrincipalProvider _principalProvider;

        /// <summary>
        /// When the provider has no principal, an empty ClaimsPrincipal stands in, so callers never
        /// get null; that user has no identities, counts as unauthenticated and has no claims.
        /// </summary>
        public ClaimsPrincipal CurrentPrincipal => _principalProvider.Current ?? new ClaimsPrincipal();

        /// <summary>
        /// One authenticated identity is enough; a principal with one anonymous and one
        /// authenticated identity counts as authenticated.
        /// </summary>
        public bool IsAuthenticated => CurrentPrincipal.Identities.Any(i => i.IsAuthenticated);

        public DefaultAuthorizer(IPrincipalProvider principalProvider)
        {
            _principalProvider = principalProvider ?? throw new ArgumentNullException(nameof(principalProvider));
        }

        public Claim FindClaim(string type, string value)
        {
            if (string.IsNullOrWhiteSpace(type))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(type));
            }

            // The string == comparisons are ordinal and case-sensitive, so a claim value "Admin"
            // does not match "admin".
            return FindClaim(c => c.Type == type && c.Value == value);
        }

        public Claim FindClaim(string type)
        {
            if (string.IsNullOrWhiteSpace(type))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(type));
            }

            return FindClaim(c => c.Type == type);
        }

        public Claim FindClaim(Func<Claim, bool> predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }

            // FindFirst searches the claims of all of the principal's identities and returns the
            // first one satisfying the predicate, or null when none do.
            return CurrentPrincipal.FindFirst(c => predicate(c));
        }

        public Claim FindClaim(string type, Func<string, bool> valuePredicate)
        {
            if (string.IsNullOrWhiteSpace(type))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(type));
            }

            if (valuePredicate == null)
            {
                throw new ArgumentNullException(nameof(valuePredicate));
            }

            return FindClaim(c =>  c.Type == type && valuePredicate(c.Value));
        }

        public void RequireAuthenticated()
        {
            if (!IsAuthenticated)
            {
                throw new UnauthorizedException();
            }
        }

        public Claim RequireClaim(string type, string value)
        {
            if (string.IsNullOrWhiteSpace(type))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(type));
            }

            return RequireClaim(
                predicate: c => c.Type == type && c.Value == value,
                exceptionFactory: () => new UnauthorizedException($"Access denied. Missing claim of type '{type}' with value {value}.")
            );
        }

        public Claim RequireClaim(string type)
        {
            if (string.IsNullOrWhiteSpace(type))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(type));
            }

            return RequireClaim(
                predicate: c => c.Type == type,
                exceptionFactory: () => new UnauthorizedException($"Access denied. Missing claim of type '{type}'.")
            );
        }
        
        public Claim RequireClaim(Func<Claim, bool> predicate)
        {
            return RequireClaim(
                predicate: predicate,
                exceptionFactory: () => new UnauthorizedException()
            );
        }

        /// <summary>
        /// Here valuePredicate is checked before type, so a call with both arguments invalid
        /// reports valuePredicate, unlike FindClaim's overload of the same shape.
        /// </summary>
        public Claim RequireClaim(string type, Func<string, bool> valuePredicate)
        {
            if (valuePredicate == null)
            {
                throw new ArgumentNullException(nameof(valuePredicate));
            }

            if (string.IsNullOrWhiteSpace(type))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(type));
            }

            return RequireClaim(
                predicate: c => c.Type == type && valuePredicate(c.Value),
                exceptionFactory: () => new UnauthorizedException($"Access denied. Missing claim of type '{type}' with acceptable value.")
            );
        }

        /// <summary>
        /// Only Type and Value of the given claim are compared, via the type-and-value overload;
        /// its issuer and other properties play no part.
        /// </summary>
        public Claim RequireClaim(Claim claim)
        {
            if (claim == null)
            {
                throw new ArgumentNullException(nameof(claim));
            }

            return RequireClaim(claim.Type, claim.Value);
        }
        
        /// <summary>
        /// Shared core of all public RequireClaim overloads; the factory lets each overload pick
        /// its message while building it only on failure.
        /// </summary>
        private Claim RequireClaim(Func<Claim, bool> predicate, Func<Exception> exceptionFactory)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }

            if (exceptionFactory == null)
            {
                throw new ArgumentNullException(nameof(exceptionFactory));
            }

            // Authentication is checked before searching, so an unauthenticated caller gets the
            // plain UnauthorizedException even when a matching claim exists on an unauthenticated
            // identity.
            RequireAuthenticated();
            var claim = FindClaim(predicate);

            if (claim != null)
            {
                return claim;
            }

            throw exceptionFactory();
        }
    }
}
