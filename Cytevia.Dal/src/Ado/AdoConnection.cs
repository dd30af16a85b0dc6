/*
 * Opens MySQL connections from the provider part of the Entity Framework connection string and
 * builds parameterized commands on them. The caller owns the open connection and disposes it.
 */
using System.Configuration;
using System.Data.Entity.Core.EntityClient;
using MySqlConnector;

namespace Cytevia.Ado
{
    /// <summary>
    /// Opens a plain ADO.NET connection on the database of the SimuladoresEntities connection string.
    /// </summary>
    internal static class AdoConnection
    {
        public static MySqlConnection Open()
        {
            // EntityConnectionStringBuilder strips the Entity Framework wrapper, so
            // ProviderConnectionString is the plain MySQL string.
            var entity = new EntityConnectionStringBuilder(ConfigurationManager.ConnectionStrings["SimuladoresEntities"].ConnectionString);
            var connection = new MySqlConnection(entity.ProviderConnectionString);
            connection.Open();
            return connection;
        }

        public static MySqlCommand Command(MySqlConnection connection, string sql, params (string Name, object Value)[] parameters)
        {
            var command = new MySqlCommand(sql, connection);
            foreach (var parameter in parameters)
            {
                // AddWithValue infers each parameter's type from its value.
                command.Parameters.AddWithValue(parameter.Name, parameter.Value);
            }
            return command;
        }
    }
}
