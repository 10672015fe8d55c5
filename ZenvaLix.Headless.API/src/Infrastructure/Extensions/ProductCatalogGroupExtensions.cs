using System;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Headless.API.Infrastructure.Extensions
{
    /// <summary>
    /// Checks a login redirect address against the redirect patterns allowed for a catalog group.
    /// </summary>
    internal static class ProductCatalogGroupExtensions
    {
        public static bool IsRedirectUrlAllowed(this ProductCatalogGroup group, string uri)
        {
            return group.RedirectUrls.Any(redirect => MatchUrl(redirect.Url.TrimEnd('/'), uri.TrimEnd('/')) && IsValidUrl(uri));
        }
        
        private static bool IsValidUrl(string uri)
        {
            Uri validatedUri;
            return Uri.TryCreate(uri, UriKind.Absolute, out validatedUri);
        }
        
        /// <summary>
        /// Compares path segments case-insensitively, where "*" stands for any single segment.
        /// </summary>
        private static bool MatchUrl(string pattern, string uri)
        {     
            // Cut up the url into segments.
            var patternSegments = pattern.Split('/');
            var uriSegments = uri.Split('/');
            
            // If the number of segments are not equal && the url doesn't end with a wildcard
            // then the urls don't match.
            if (patternSegments.Length != uriSegments.Length && !pattern.EndsWith("*", StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }

            // Match each segment of the uri with each segment of the pattern.
            for (int i = 0; i < patternSegments.Length; i++)
            {
                var patternSegment = patternSegments[i];

                // The uri has fewer segments than the pattern.
                if (i >= uriSegments.Length)
                {
                    return false;
                }

                // A wildcard is a segment that can match anything.
                // If the segment is not a wildcard && the segments are not equal (case insensitive), 
                // then the urls don't match.
                if (patternSegment != "*" && !patternSegment.Equals(uriSegments[i], StringComparison.CurrentCultureIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
