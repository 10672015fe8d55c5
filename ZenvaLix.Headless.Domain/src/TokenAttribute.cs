/*
 * Attribute for classes only, carrying an identifier string; AuthorizationCodeContainer uses
 * "Code".
 */
using System;

namespace ZenvaLix.Headless.Domain
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TokenAttribute: Attribute 
    {

        public string Identifier { get; }

        public TokenAttribute(string identifier)
        {
            Identifier = identifier;
        }
    }
}
