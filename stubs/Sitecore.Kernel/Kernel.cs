// Stands in for the Sitecore kernel's caches, active user, media URLs and argument checks (Sitecore.Caching,
// Sitecore.Security, Sitecore.Resources.Media, Sitecore.Links.UrlBuilders, Sitecore.Diagnostics).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Web;
using Sitecore.Data.Items;
using Sitecore.Links.UrlBuilders;

namespace Sitecore.Caching
{
    /// <summary>A named cache; every cache the host makes is listed by the cache manager.</summary>
    public class Cache
    {
        /// <summary>
        /// Entries here have no size limit and stay until Clear, unlike a Sitecore cache, which is
        /// given a maximum size and removes entries when it grows past it.
        /// </summary>
        private readonly ConcurrentDictionary<object, object> _entries = new ConcurrentDictionary<object, object>();

        public Cache(string name)
        {
            Name = name;
            CacheManager.Register(this);
        }

        public string Name { get; private set; }

        public object GetValue(object key)
        {
            object value;
            return _entries.TryGetValue(key, out value) ? value : null;
        }

        public void Add(object key, object value)
        {
            _entries[key] = value;
        }

        public void Clear()
        {
            _entries.Clear();
        }
    }

    public static class CacheManager
    {
        private static readonly List<Cache> Caches = new List<Cache>();

        internal static void Register(Cache cache)
        {
            lock (Caches)
                Caches.Add(cache);
        }

        public static Cache[] GetAllCaches()
        {
            lock (Caches)
                return Caches.ToArray();
        }
    }
}

namespace Sitecore.Security.Accounts
{
    /// <summary>An account named "domain\name".</summary>
    public abstract class Account
    {
        protected Account(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>The name without its domain.</summary>
        public string LocalName
        {
            get { return Name.Substring(Name.IndexOf('\\') + 1); }
        }
    }

    public class User : Account
    {
        internal User(string name) : base(name)
        {
        }
    }
}

namespace Sitecore.Security.Authentication
{
    using Sitecore.Security.Accounts;

    public static class AuthenticationManager
    {
        /// <summary>The request's signed-in user in the site's domain ("extranet"), or the domain's anonymous user.</summary>
        public static User GetActiveUser()
        {
            var identity = HttpContext.Current == null || HttpContext.Current.User == null ? null : HttpContext.Current.User.Identity;
            var name = identity != null && identity.IsAuthenticated ? identity.Name : "Anonymous";
            return new User(name.Contains("\\") ? name : "extranet\\" + name);
        }
    }
}

namespace Sitecore.Links.UrlBuilders
{
    public class MediaUrlBuilderOptions
    {
        public bool? AlwaysIncludeServerUrl { get; set; }
    }
}

namespace Sitecore.Resources.Media
{
    /// <summary>Media URLs: "/-/media" with the item's path in the media library and its extension.</summary>
    public static class MediaManager
    {
        public static string GetMediaUrl(MediaItem item)
        {
            return GetMediaUrl(item, new MediaUrlBuilderOptions());
        }

        public static string GetMediaUrl(MediaItem item, MediaUrlBuilderOptions options)
        {
            var url = "/-/media" + item.MediaPath + "." + item.Extension;
            return options.AlwaysIncludeServerUrl == true ? HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Authority) + url : url;
        }
    }
}

namespace Sitecore.Diagnostics
{
    public static class Assert
    {
        public static void ArgumentNotNull(object argument, string argumentName)
        {
            if (argument == null)
                throw new ArgumentNullException(argumentName);
        }

        public static void IsNotNullOrEmpty(string value, string message)
        {
            if (string.IsNullOrEmpty(value))
                throw new InvalidOperationException(message);
        }
    }
}
