namespace ZenvaLix.Infrastructure.Configuration
{
	using System.Configuration;
	using System.Data.Common;

	/// <summary>
	/// Creates connections through the ADO.NET provider that the app setting "zenvaLix:DbProvider"
	/// names (an invariant name registered under system.data/DbProviderFactories).
	/// </summary>
	public static class DbConnectionFactory
	{
		public static DbConnection Create(string connectionString)
		{
			var connection = DbProviderFactories.GetFactory(ConfigurationManager.AppSettings["zenvaLix:DbProvider"]).CreateConnection();
			connection.ConnectionString = connectionString;
			return connection;
		}
	}
}
