/*
 * Wraps the play and play-group stored procedures. Writers return the procedure's first string
 * result as a bool, and readers map rows into JugadaGrupoDto or JugadaGenericDto. Each method
 * opens and disposes its own SimuladoresEntities context, so no state or call order is shared
 * between methods.
 */
using Cytevia.Dto.Generic;
using System.Linq;
using System.Collections.Generic;

namespace Cytevia.Dal
{
    public class JugadaDal
    {
        public bool InsertJugadaGrupo(JugadaGrupoDto input)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                var result = Db.Sp_JugadaGrupo_Create(input.IdJugada, input.IdGrupo, input.FechaInicio, input.FechaFin, input.Estado, input.DineroInicial, input.CreadoPor)
                    .FirstOrDefault();

                // The procedure's first value is text. Null or empty gives false, and "True" or
                // "False" parse in any letter case. Any other text, such as "1", makes bool.Parse
                // throw FormatException. The same rule holds for every writer below.
                return !string.IsNullOrEmpty(result) ? bool.Parse(result) : false;
            }
        }
        public bool UpdateJugadaGrupo(JugadaGrupoDto input)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                // The update keys on Id rather than IdJugada, and it records ModificadoPor where
                // the insert records CreadoPor.
                var result = Db.Sp_JugadaGrupo_Update(input.Id, input.IdGrupo, input.FechaInicio, input.FechaFin, input.Estado, input.DineroInicial, input.ModificadoPor)
                    .FirstOrDefault();

                return !string.IsNullOrEmpty(result) ? bool.Parse(result) : false;
            }
        }
        public bool DeleteJugadaGrupo(int id)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                var result = Db.Sp_JugadaGrupo_Delete(id)
                    .FirstOrDefault();

                return !string.IsNullOrEmpty(result) ? bool.Parse(result) : false;
            }
        }
        public List<JugadaGrupoDto> SelectJugadaGrupo(string idGrupo)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                // Filters by a string group id and copies IdJugadaFk into IdJugada; ToList reads
                // the rows before the context closes.
                return Db.Sp_JugadaGrupo_Select(idGrupo)
                    .Select(x => new JugadaGrupoDto
                    {
                        CreadoPor = x.CreadoPor,
                        DineroInicial = x.DineroInicial,
                        Estado = x.Estado,
                        FechaFin = x.FechaFin,
                        FechaInicio = x.FechaInicio,
                        Id = x.Id,
                        IdGrupo = x.IdGrupo,
                        IdJugada = x.IdJugadaFk,
                        CreadoEn = x.CreadoEn,
                        ModificadoEn = x.ModificadoEn,
                        ModificadoPor = x.ModificadoPor
                    })
                    .ToList();
            }
        }

        public bool InsertJugada(JugadaGenericDto input)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                // The insert passes IdSimulador before Orden; the update below passes Id, Orden,
                // then IdSimulador.
                var result = Db.Sp_Jugada_Insert(input.IdSimulador, input.Orden)
                    .FirstOrDefault();

                return !string.IsNullOrEmpty(result) ? bool.Parse(result) : false;
            }
        }

        public bool UpdateJugada(JugadaGenericDto input)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                var result = Db.Sp_Jugada_Update(input.Id, input.Orden, input.IdSimulador)
                        .FirstOrDefault();

                return !string.IsNullOrEmpty(result) ? bool.Parse(result) : false;
            }
        }

        public List<JugadaGenericDto> SelectListJugada(int idSimulador)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                // Returns an empty list, not null, when the simulator has no plays.
                return Db.Sp_Jugada_SelectByIdSimulador(idSimulador)
                         .Select(x => new JugadaGenericDto
                         {
                             Id = x.Id,
                             IdSimulador = x.IdSimulador,
                             Orden = x.Orden
                         }).ToList();
            }
        }
        public bool DeleteJugada(int id)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                // Deletes by play id; the result follows the same bool parsing rule as the writers
                // above.
                var result = Db.Sp_Jugada_Delete(id)
                    .FirstOrDefault();

                return !string.IsNullOrEmpty(result) ? bool.Parse(result) : false;
            }
        }

        public JugadaGenericDto SelectPlaySimulator(int idSimulator)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                // Uses the same procedure as SelectListJugada but keeps only the first row, or the
                // default when there are none. Which play comes back therefore depends on the
                // procedure's row order.
                return Db.Sp_Jugada_SelectByIdSimulador(idSimulator)
                        .Select(x => new JugadaGenericDto
                        {
                            Id = x.Id,
                            IdSimulador = x.IdSimulador,
                            Orden = x.Orden
                        })
                        .FirstOrDefault();

            }
        }
    }
}
