/*
 * Reads and writes the Usuario, InformeFinal, TiempoTranscurrido and TokenUsuario tables with
 * parameterized commands; each method opens and disposes its own connection. The user queries
 * share the column list in SelectUser, which ReadUser reads back by fixed positions, so the two
 * must change together. Creation times come from the database's NOW(), not from the caller.
 */
using System;
using System.Collections.Generic;
using Cytevia.Dto;
using MySqlConnector;

namespace Cytevia.Ado
{
    /// <summary>
    /// Users of the learning platform, their session tokens, the final reports and the time spent
    /// on each step.
    /// </summary>
    public class UsuarioAdo
    {
        /// <summary>
        /// The trailing space lets each caller append its WHERE clause directly. Columns 0 to 9 are
        /// in the order ReadUser expects.
        /// </summary>
        private const string SelectUser = "SELECT u.IdUsuario, u.Nombre, u.Apellido, u.Correo, u.RolId, u.Rol, u.Guid, u.Grupo, u.SubGrupo, u.IsGrupal FROM Usuario u ";

        public List<UserDto> SelectListUserByGrupo(string idGrupo)
        {
            using (var connection = AdoConnection.Open())
            using (var reader = AdoConnection.Command(connection, SelectUser + "WHERE u.Grupo = @grupo AND u.RolId = 5 ORDER BY u.SubGrupo, u.IdUsuario", ("@grupo", idGrupo)).ExecuteReader())
            {
                var users = new List<UserDto>();
                while (reader.Read())
                {
                    users.Add(ReadUser(reader));
                }
                return users;
            }
        }

        public UserDto InformationUser(string guid)
        {
            using (var connection = AdoConnection.Open())
            using (var reader = AdoConnection.Command(connection, SelectUser + "WHERE u.Guid = @guid", ("@guid", guid)).ExecuteReader())
            {
                // Only the first matching row is read; an unknown guid gives null.
                return reader.Read() ? ReadUser(reader) : null;
            }
        }

        public void InserInformeFinal(InformeFinalDto input)
        {
            using (var connection = AdoConnection.Open())
            {
                AdoConnection.Command(connection,
                    "INSERT INTO InformeFinal (IdUsuario, IdSeccion, IdSimulador, SimulacionTerminada, Path, NombreArchivo, FechaCreacion) VALUES (@usuario, @seccion, @simulador, @terminada, @path, @nombre, NOW())",
                    ("@usuario", input.IdUsuario), ("@seccion", input.IdSeccion), ("@simulador", input.IdSimulador),
                    ("@terminada", input.SimulacionTerminada), ("@path", input.Path), ("@nombre", input.NombreArchivo)).ExecuteNonQuery();
            }
        }

        public List<InformeFinalDto> SelectInformeFinal(string idSection, int idSimulator)
        {
            using (var connection = AdoConnection.Open())
            using (var reader = AdoConnection.Command(connection,
                "SELECT i.IdUsuario, i.IdSeccion, i.IdSimulador, i.SimulacionTerminada, i.Path, i.NombreArchivo FROM InformeFinal i WHERE i.IdSeccion = @seccion AND i.IdSimulador = @simulador ORDER BY i.Id",
                ("@seccion", idSection), ("@simulador", idSimulator)).ExecuteReader())
            {
                var list = new List<InformeFinalDto>();
                while (reader.Read())
                {
                    list.Add(new InformeFinalDto
                    {
                        IdUsuario = reader.GetString(0),
                        IdSeccion = reader.GetString(1),
                        IdSimulador = reader.GetInt32(2),
                        SimulacionTerminada = reader.GetBoolean(3),
                        Path = reader.GetString(4),
                        NombreArchivo = reader.GetString(5)
                    });
                }
                return list;
            }
        }

        public bool InsertTiempoTranscurrido(TiempoDto model)
        {
            using (var connection = AdoConnection.Open())
            {
                // Returns true only when exactly one row was inserted.
                return AdoConnection.Command(connection,
                    "INSERT INTO TiempoTranscurrido (IdUsuario, IdSeccion, IdSimulador, HasGrupal, TiempoPaso, NombrePaso, FechaCreacion) VALUES (@usuario, @seccion, @simulador, @grupal, @tiempo, @paso, NOW())",
                    ("@usuario", model.IdUsuario), ("@seccion", model.IdSeccion), ("@simulador", model.IdSimulador),
                    ("@grupal", model.HasGrupal), ("@tiempo", model.TiempoPaso), ("@paso", model.NombrePaso)).ExecuteNonQuery() == 1;
            }
        }

        public bool ValidTokenUser(string token, string idUser)
        {
            using (var connection = AdoConnection.Open())
            {
                // COUNT(*) comes back as a 64-bit number, hence Convert.ToInt32; any matching
                // token and user pair gives true.
                return Convert.ToInt32(AdoConnection.Command(connection,
                    "SELECT COUNT(*) FROM TokenUsuario t WHERE t.Token = @token AND t.IdUsuario = @usuario",
                    ("@token", token), ("@usuario", idUser)).ExecuteScalar()) > 0;
            }
        }

        /// <summary>The full name of the user with that e-mail, or "" when there is none.</summary>
        public string SelectUsuarioByID(string email)
        {
            using (var connection = AdoConnection.Open())
            {
                // The lookup is by e-mail despite the method name. CONCAT yields NULL when either
                // name part is NULL, and "as string" turns that into "" as well. With several
                // matching users, the first row is used.
                return AdoConnection.Command(connection, "SELECT CONCAT(u.Nombre, ' ', u.Apellido) FROM Usuario u WHERE u.Correo = @correo", ("@correo", email)).ExecuteScalar() as string ?? "";
            }
        }

        private static UserDto ReadUser(MySqlDataReader reader)
        {
            // SubGrupo is the only column read with a NULL check, so it alone may come back null.
            return new UserDto
            {
                Id = reader.GetString(0),
                Nombre = reader.GetString(1),
                Apellido = reader.GetString(2),
                Correo = reader.GetString(3),
                RolId = reader.GetInt32(4),
                Rol = reader.GetString(5),
                Guid = reader.GetString(6),
                Grupo = reader.GetString(7),
                SubGrupo = reader.IsDBNull(8) ? null : reader.GetString(8),
                IsGrupal = reader.GetBoolean(9)
            };
        }
    }
}
