using System;

namespace ZenvaLix.Search
{
    public interface ISearchProvider
    {
        /// <summary>
        /// Where the search backend lives.
        /// </summary>
        Uri Location { get; }
    }
}
