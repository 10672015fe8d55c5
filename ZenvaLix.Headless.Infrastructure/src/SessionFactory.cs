/*
 * Opens NHibernate sessions from a session factory that is obtained lazily on the first
 * OpenSession call, from a session returned by the injected provider, and then cached in this
 * instance for every later call.
 */
using System;
using ZenvaLix.EntitiesV2;
using NHibernate;
using ZenvaLix.Headless.Application;

namespace ZenvaLix.Headless.Infrastructure
{
    public class SessionFactory : Application.ISessionFactory
    {
        private readonly ISessionProvider _session;
        private global::NHibernate.ISessionFactory _sessionFactory;

        public SessionFactory(ISessionProvider session)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));
        }

        public ISession OpenSession()
        {
            if (_sessionFactory == null)
            {
                _sessionFactory = GetSessionFactory();
            }
            
            return _sessionFactory.OpenSession();
        }

        /// <summary>
        /// Virtual so a subclass can supply the factory another way; the base version reads it from
        /// the session the provider returns.
        /// </summary>
        protected virtual global::NHibernate.ISessionFactory GetSessionFactory()
        {
            lock (this)
            {
                return _session.GetSession().SessionFactory;
            }
        }
    }
}
