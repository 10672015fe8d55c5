/*
 * Repository that loads every row of T matched by a canned query into a static in-memory list on a
 * background thread, then answers the read methods from that list instead of the database. Until a
 * load has finished, or if loading throws, reads fall through to the base repository. Static
 * fields exist once per closed type T, so all instances for the same T share one cache and one
 * lock, and each new instance starts another load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using ZenvaLix.EntitiesV2.Queries;

namespace ZenvaLix.EntitiesV2
{
    internal class HydratingRepository<T> : Repository<T> where T : class
    {
        /// <summary>
        /// Set only after _cache has been assigned in Hydrate.
        /// </summary>
        private static bool _hydrated = false;
        private static bool _hydrating = false;
        private static object _lock = new object();
        /// <summary>
        /// Replaced as a whole on each successful load; Save and Delete do not touch it.
        /// </summary>
        private static IList<T> _cache;

        public ICannedQuery<T> HydrateQuery { get; set; }

        public HydratingRepository(ISessionProvider sessionProvider, ICannedQuery<T> hydrateQuery)
            : base(sessionProvider)
        {
            HydrateQuery = hydrateQuery;
            // The load runs off the caller's thread so construction returns at once; any exception
            // from Hydrate is swallowed here.
            new Thread(() =>
            {
                try
                {
                    Hydrate();
                }
                catch (Exception)
                {
                    // Loading failed; queries keep going to the database.
                }
            }).Start();
        }

        public override IQueryable<T> Select()
        {
            if (!Hydrated())
                return base.Select();
            return _cache.AsQueryable();
        }

        public override IQueryable<T> Select(Expression<Func<T, bool>> expression)
        {
            if (!Hydrated())
                return base.Select(expression);
            // The expression is compiled and run in memory over the cached list, so for example x
            // => x.Id == 5 becomes a delegate tested against each cached item.
            return _cache.Where(expression.Compile()).AsQueryable();
        }

        public override T Single(Expression<Func<T, bool>> expression)
        {
            if (!Hydrated())
                return base.Single(expression);
            // Enumerable.Single throws when no item matches or when more than one item matches.
            return _cache.Single(expression.Compile());
        }

        public override T SingleOrDefault(Expression<Func<T, bool>> expression)
        {
            if (!Hydrated())
                return base.SingleOrDefault(expression);
            return _cache.SingleOrDefault(expression.Compile());
        }

        public override T Get(Func<T, bool> expression)
        {
            if (!Hydrated())
                return base.Get(expression);
            // Returns null when nothing matches and throws when more than one item does.
            return _cache.SingleOrDefault(expression);
        }

        public bool Hydrating()
        {
            return _hydrating;
        }

        public void Hydrate()
        {
            if (Hydrated() && Hydrating())
                return;
            // Concurrent loads for the same T run one at a time under this lock.
            lock (_lock)
            {
                if (Hydrated() && Hydrating())
                    return;
                _hydrating = true;
                try
                {
                    // Reads through a new Repository and a new SessionProvider rather than the
                    // provider passed to the constructor.
                    var freshRepository = new Repository<T>(new SessionProvider());
                    _cache = freshRepository.Select(HydrateQuery).ToList();
                    _hydrated = true;
                }
                finally
                {
                    // Cleared in finally so a failed load still resets it; _hydrated then keeps
                    // its earlier value and any earlier cache stays in use.
                    _hydrating = false;
                }
            }
        }

        public bool Hydrated()
        {
            return _hydrated;
        }
    }
}
