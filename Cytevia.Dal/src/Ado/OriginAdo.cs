/*
 * Reads the text of allowed CORS origins for one environment number from the OrigenCors table.
 */
using System;

namespace Cytevia.Ado
{
    /// <summary>The origins allowed to call the API, by environment.</summary>
    public class OriginAdo
    {
        public string GetOriginCors(int environment)
        {
            using (var connection = AdoConnection.Open())
            {
                var origins = AdoConnection.Command(connection, "SELECT o.Origenes FROM OrigenCors o WHERE o.Ambiente = @ambiente", ("@ambiente", environment)).ExecuteScalar();
                // No row gives null and a NULL column gives DBNull; both are returned as null.
                return origins == null || origins is DBNull ? null : (string)origins;
            }
        }
    }
}
