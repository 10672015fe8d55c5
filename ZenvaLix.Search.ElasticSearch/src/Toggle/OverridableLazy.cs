using System;

namespace ZenvaLix.Search.ElasticSearch.Toggle
{
    /// <summary>
    /// A value made by its factory on first read, until one is set in its place.
    /// </summary>
    public class OverridableLazy<T>
    {
        private readonly Lazy<T> _lazy;
        private bool _overridden;
        private T _value;

        public OverridableLazy(Func<T> factory)
        {
            _lazy = new Lazy<T>(factory);
        }

        public T Value
        {
            get { return _overridden ? _value : _lazy.Value; }
            set { _value = value; _overridden = true; }
        }
    }
}
