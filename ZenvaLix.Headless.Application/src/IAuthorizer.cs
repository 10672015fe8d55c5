/*
 * Contract for querying the current ClaimsPrincipal. FindClaim overloads select a claim by
 * predicate, by type, by type and value, or by type plus value predicate. RequireClaim offers the
 * same selectors plus one taking a whole Claim. RequireAuthenticated returns nothing, and how
 * failures surface is left to implementations.
 */
using System;
using System.Security.Claims;

namespace ZenvaLix.Headless.Application
{
    public interface IAuthorizer
    {
        ClaimsPrincipal CurrentPrincipal { get; }

        bool IsAuthenticated { get; }

        Claim FindClaim(Func<Claim, bool> predicate);

        Claim FindClaim(string type);

        Claim FindClaim(string type, string value);

        Claim FindClaim(string type, Func<string, bool> valuePredicate);

        void RequireAuthenticated();

        Claim RequireClaim(Func<Claim, bool> predicate);

        Claim RequireClaim(string type, Func<string, bool> valuePredicate);

        Claim RequireClaim(string type);

        Claim RequireClaim(string type, string value);

        Claim RequireClaim(Claim claim);
    }
}
