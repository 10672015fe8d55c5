using System.Collections.Generic;
using System.Data;
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using FluentNHibernate.Conventions.Helpers;
using NHibernate;
using NHibernate.Cache;
using NHibernate.Dialect;
using NHibernate.Event;
using ZenvaLix.EntitiesV2.ConventionsV2;
using ZenvaLix.EntitiesV2.Listeners;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Security;
using SqlServer;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Hands out the NHibernate session (and stateless session) of this provider, opened on first
    /// use from one session factory shared by every provider. The factory is built once from the
    /// class maps of this assembly, their conventions (a map that names no table maps to
    /// zenvaLix_&lt;Entity&gt;, a foreign key column is &lt;ReferencedType&gt;Id) and listeners, on
    /// MySQL/MariaDB through the SQL Server stand-in's driver (it runs the native T-SQL queries
    /// there), with the connection string from the registered IConnectionStringLocator. Disposing
    /// the provider closes its sessions.
    /// </summary>
    public class SessionProvider : ISessionProvider, IStatelessSessionProvider
    {
        private static readonly object _lock = new object();
        private static ISessionFactory _sessionFactory;

        private ISession _session;
        private IStatelessSession _statelessSession;

        public ISession GetSession()
        {
            if (_session == null || !_session.IsOpen)
                _session = GetSessionFactory().OpenSession();
            return _session;
        }

        public IStatelessSession GetStatelessSession()
        {
            if (_statelessSession == null || !_statelessSession.IsOpen)
                _statelessSession = GetSessionFactory().OpenStatelessSession();
            return _statelessSession;
        }

        public void Dispose()
        {
            if (_session != null)
                _session.Dispose();
            if (_statelessSession != null)
                _statelessSession.Dispose();
            _session = null;
            _statelessSession = null;
        }

        private static ISessionFactory GetSessionFactory()
        {
            if (_sessionFactory != null)
                return _sessionFactory;
            lock (_lock)
            {
                if (_sessionFactory == null)
                    _sessionFactory = Configure(ObjectFactory.Instance.Resolve<IConnectionStringLocator>().LocateConnectionString()).BuildSessionFactory();
                return _sessionFactory;
            }
        }

        internal static FluentConfiguration Configure(string connectionString)
        {
            return Fluently.Configure()
                .Database(MySQLConfiguration.Standard
                    .Dialect<GuidAsCharMySQL5Dialect>()
                    .Driver<SqlServerDriver>()
                    .ConnectionString(connectionString))
                .Cache(cache => cache
                    .ProviderClass<HashtableCacheProvider>()
                    .UseSecondLevelCache()
                    .UseQueryCache())
                .Mappings(mappings => mappings.FluentMappings
                    .AddFromAssemblyOf<MappingAssemblyTag>()
                    .Conventions.Add<PrimaryKeyConvention>()
                    .Conventions.Add(Table.Is(x => "zenvaLix_" + x.EntityType.Name), ForeignKey.Format((property, type) => type.Name + "Id"))
                    .Conventions.Add<IdPropertyConvention>()
                    .Conventions.Add<HasManyConvention>()
                    .Conventions.Add<HasManyToManyConvention>())
                .ExposeConfiguration(configuration =>
                {
                    var auditEventListener = new CurrentUserAuditEventListener();
                    configuration.EventListeners.PreInsertEventListeners = new IPreInsertEventListener[] { auditEventListener, new GuidEventListener() };
                    configuration.EventListeners.PreUpdateEventListeners = new IPreUpdateEventListener[] { auditEventListener };
                    configuration.EventListeners.DeleteEventListeners = new IDeleteEventListener[]
                    {
                        new DeleteEventListenerAggragator(new List<IEntityDeleteEventListener>
                        {
                            new OrderLineDeleteEventListener(),
                            new ProductDeleteEventListener(),
                            new SoftDeleteEventListener()
                        })
                    };
                    configuration.AddXmlString(NamedQueries);
                });
        }

        /// <summary>
        /// "GetOrderNumber" moves the named series on by its increment and returns the new current
        /// number as text, or null when no series has that name.
        /// </summary>
        private const string NamedQueries = @"<?xml version=""1.0"" encoding=""utf-8""?>
<hibernate-mapping xmlns=""urn:nhibernate-mapping-2.2"">
  <sql-query name=""GetOrderNumber"">
    <return-scalar column=""OrderNumber"" type=""String"" />
    UPDATE zenvaLix_OrderNumberSerie SET CurrentNumber = LAST_INSERT_ID(CurrentNumber + Increment) WHERE OrderNumberName = :OrderNumberName;
    SELECT CASE WHEN ROW_COUNT() > 0 THEN CAST(LAST_INSERT_ID() AS CHAR) END AS OrderNumber
  </sql-query>
</hibernate-mapping>";

        /// <summary>
        /// Guids are kept as text (CHAR(36)), the form MySqlConnector reads back as Guid by default,
        /// also in the queries that read guid columns with plain SQL.
        /// </summary>
        private class GuidAsCharMySQL5Dialect : MySQL5Dialect
        {
            public GuidAsCharMySQL5Dialect()
            {
                RegisterColumnType(DbType.Guid, "CHAR(36)");
            }
        }

        /// <summary>
        /// The listeners live as long as the session factory, so the user service (one per request)
        /// is resolved at each insert or update.
        /// </summary>
        private class CurrentUserAuditEventListener : AuditEventListener
        {
            public CurrentUserAuditEventListener()
                : base(null)
            {
            }

            protected override string GetCurrentUser()
            {
                return ObjectFactory.Instance.Resolve<IUserService>().GetCurrentUserName();
            }
        }
    }
}
