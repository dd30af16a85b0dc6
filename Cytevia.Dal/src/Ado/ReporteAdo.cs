/*
 * Fills the report filter lists with id and name pairs. Each query returns two text columns, which
 * SelectDiccionario reads by position.
 */
using System.Collections.Generic;
using Cytevia.Dto;

namespace Cytevia.Ado
{
    /// <summary>The lists the report's filters offer: simulators and groups.</summary>
    public class ReporteAdo
    {
        public List<DiccionarioDto> SelectListaSimuladores()
        {
            // The id is cast to CHAR so that GetString can read column 0.
            return SelectDiccionario("SELECT CAST(s.IdSimulador AS CHAR), s.NomSimulador FROM Simulador s ORDER BY s.IdSimulador");
        }

        public List<DiccionarioDto> SelectListaGrupos()
        {
            // A group has no separate name, so its value serves as both id and name; DISTINCT
            // leaves one entry per group.
            return SelectDiccionario("SELECT DISTINCT u.Grupo, u.Grupo FROM Usuario u ORDER BY u.Grupo");
        }

        private static List<DiccionarioDto> SelectDiccionario(string sql)
        {
            using (var connection = AdoConnection.Open())
            using (var reader = AdoConnection.Command(connection, sql).ExecuteReader())
            {
                var list = new List<DiccionarioDto>();
                while (reader.Read())
                {
                    list.Add(new DiccionarioDto { Id = reader.GetString(0), Nombre = reader.GetString(1) });
                }
                return list;
            }
        }
    }
}
