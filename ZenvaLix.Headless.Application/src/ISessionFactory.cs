/*
 * Returns NHibernate ISession instances from OpenSession; ISession is itself disposable.
 */
using NHibernate;

namespace ZenvaLix.Headless.Application
{
    public interface ISessionFactory
    {
        ISession OpenSession();
    }
}
