/*
 * Query holding an ordered, initially empty clause list. Because it implements IEnumerable and has
 * Add(query, occur), it can be filled with collection-initializer syntax.
 */
using System.Collections;
using System.Collections.Generic;

namespace ZenvaLix.Search.Queries
{
    public class CompositeQuery : Query, IEnumerable
    {
        public IList<Clause> Clauses { get; } = new List<Clause>();

        public IEnumerator GetEnumerator()
        {
            return Clauses.GetEnumerator();
        }

        public void Add(Query query, Occur occur)
        {
            Clauses.Add(new Clause(query, occur));
        }
    }
}
