namespace ZenvaLix.Infrastructure.Caching
{
	using System.Web;

	/// <summary>
	/// Defines a commerce cache
	/// </summary>
	/// <typeparam name="T">The generic type to associate with the cache</typeparam>
	public abstract class CommerceCache<T>
	{
		private string _cacheKey;
		private InitializeCacheCallBack _callBack;

		/// <summary>
		/// Gets a value indicating whether or not the HTTP cache has a cached value.
		/// </summary>
		public bool HasCacheValue
		{
			get
			{
				return HttpContext.Current.Cache[_cacheKey] != null;
			}
		}

		private object _syncLock = new object();

		/// <summary>
		/// Initializes a new instance of the <see cref="CommerceCache&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="initializeCacheCallback">The initialize cache callback.</param>
		public CommerceCache(InitializeCacheCallBack initializeCacheCallback)
		{
			// Keyed by the concrete subclass name, so all instances of one subclass share one
			// cache entry.
			_cacheKey = this.GetType().FullName;
			_callBack = initializeCacheCallback;
		}

		/// <summary>
		/// Gets the cache value.
		/// </summary>
		/// <returns>The cached value.</returns>
		public T GetCacheValue()
		{
			if (!HasCacheValue)
			{
				// The lock is per instance and the presence check sits outside it, so simultaneous
				// misses each run the callback in turn.
				lock (_syncLock)
				{
					InitializeCache();
				}
			}

			return (T)HttpContext.Current.Cache[_cacheKey];
		}

		/// <summary>
		/// Sets the cache with the specific value.
		/// </summary>
		/// <param name="cacheValue">The cache value.</param>
		public void SetCache(T cacheValue)
		{
			// Stored with no expiry or dependency, so the value lasts until Invalidate, eviction
			// by the cache, or application restart.
			HttpContext.Current.Cache[_cacheKey] = cacheValue;
		}

		/// <summary>
		/// Invalidates the cache.
		/// </summary>
		public void Invalidate()
		{
			if (HasCacheValue)
				HttpContext.Current.Cache.Remove(_cacheKey);
		}

		/// <summary>
		/// Initializes the cache. The default implementation will invoke the call back
		/// and execute the strongly typed call back and store the value in the cache. 
		/// </summary>
		protected virtual void InitializeCache()
		{
			// Whatever the callback returns replaces any current value.
			T cacheValue = this._callBack();
			this.SetCache(cacheValue);
		}

		/// <summary>
		/// Defines a calback to use when the cache is initialized
		/// </summary>
		/// <returns>The generic cache type</returns>
		public delegate T InitializeCacheCallBack();
	}
}
