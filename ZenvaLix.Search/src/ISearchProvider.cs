using System;

namespace ZenvaLix.Search
{
    public interface ISearchProvider
    {
        /// <summary>
        /// Where the search backend lives.
        /// </summary>
        Uri Location { get; }

        /// <summary>
        /// The provider's own index behind a configured index (see Index&lt;T&gt;), which runs its searches.
        /// </summary>
        IIndex<T> GetIndex<T>(Index<T> source) where T : class;
    }
}
