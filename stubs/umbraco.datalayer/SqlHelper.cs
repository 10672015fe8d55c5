// Stand-in for Umbraco 7's umbraco.DataLayer (a CMS host, not rebuilt): statements with parameters on the host's
// database (the connection string umbracoDbDSN, through the ADO.NET provider it names).
using System.Configuration;
using System.Data.Common;

namespace umbraco.DataLayer
{
    public interface IParameter
    {
        string ParameterName { get; }

        object Value { get; }
    }

    /// <summary>
    /// Umbraco's ISqlHelper also declares scalar and reader calls, but this stub keeps only
    /// parameter creation and non-queries.
    /// </summary>
    public interface ISqlHelper
    {
        IParameter CreateParameter(string parameterName, object value);

        int ExecuteNonQuery(string commandText, params IParameter[] parameters);
    }

    public class SqlHelper : ISqlHelper
    {
        private class Parameter : IParameter
        {
            public string ParameterName { get; set; }

            public object Value { get; set; }
        }

        public IParameter CreateParameter(string parameterName, object value)
        {
            return new Parameter { ParameterName = parameterName, Value = value };
        }

        public int ExecuteNonQuery(string commandText, params IParameter[] parameters)
        {
            var settings = ConfigurationManager.ConnectionStrings["umbracoDbDSN"];
            var factory = DbProviderFactories.GetFactory(settings.ProviderName);
            using (var connection = factory.CreateConnection())
            {
                connection.ConnectionString = settings.ConnectionString;
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = commandText;
                    foreach (var parameter in parameters)
                    {
                        var dbParameter = command.CreateParameter();
                        dbParameter.ParameterName = parameter.ParameterName;
                        dbParameter.Value = parameter.Value;
                        command.Parameters.Add(dbParameter);
                    }
                    return command.ExecuteNonQuery();
                }
            }
        }
    }
}
