using System.Collections.Generic;
using ZenvaLix.Documents;

namespace ZenvaLix.Search
{
    public interface IFullTextSearchProductsByName
    {
        /// <summary>
        /// Search this products index system by name and language.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        IEnumerable<Product> SearchByName(string name);
    }
}
