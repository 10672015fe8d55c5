/*
 * Abstract bases for NHibernate queries, one taking arguments and one taking none. Each exposes a
 * [Mandatory] SessionProvider that subclasses use to obtain the session.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Components;

namespace ZenvaLix.NHibernate
{
    public abstract class NHibernateQueryBase<TArgs, TResult> : IQuery<TArgs, TResult>
    {
        public abstract TResult Execute(TArgs args);

        [Mandatory]
        public ISessionProvider SessionProvider { get; set; }
    }

    public abstract class NHibernateQueryBase<TResult> : IQuery<TResult>
    {
        public abstract TResult Execute();

        [Mandatory]
        public ISessionProvider SessionProvider { get; set; }
    }
}
