using System;

namespace ZenvaLix.Lazy
{
    /// <summary>
    /// Creates a <see cref="LazyWithTimeout{T}"/> with the value type inferred from the factory.
    /// </summary>
    public static class LazyWithTimeout
    {
        public static LazyWithTimeout<T> For<T>(Func<T> valueFactory, TimeSpan timeout)
        {
            return new LazyWithTimeout<T>(valueFactory, timeout);
        }
    }

    /// <summary>
    /// A value made on first read and kept for the timeout; the first read after it has expired
    /// makes it anew.
    /// </summary>
    public class LazyWithTimeout<T>
    {
        private readonly Func<T> _valueFactory;
        private readonly TimeSpan _timeout;
        private readonly object _lock = new object();
        private T _value;
        private DateTime _expiresAt = DateTime.MinValue;

        public LazyWithTimeout(Func<T> valueFactory, TimeSpan timeout)
        {
            _valueFactory = valueFactory;
            _timeout = timeout;
        }

        public T Value
        {
            get
            {
                lock (_lock)
                {
                    if (DateTime.UtcNow >= _expiresAt)
                    {
                        _value = _valueFactory();
                        _expiresAt = DateTime.UtcNow.Add(_timeout);
                    }

                    return _value;
                }
            }
        }
    }
}
