/*
 * Writes and reads CondicionesInicialesDto rows through three stored-procedure functions, the same
 * calls IndustrialDal makes. Each call runs on a fresh SimuladoresEntities context that is
 * disposed before returning, so nothing is shared between calls.
 */
using System.Collections.Generic;
using System.Linq;
using Cytevia.Dto;

namespace Cytevia.Dal
{
    public class JuegoComercialMercadeoDal
    {
        public void UpdJugadas(CondicionesInicialesDto input)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                // FechaRegistro goes third and SimuladorId fourth here, unlike in the insert
                // below.
                Db.Sp_Jugadas_Update(input.FechaInicial, input.FechaFinal, input.FechaRegistro, input.SimuladorId, input.Orden, input.DineroInicial);
            }
        }

        public void InsertCondicionesIniciales(CondicionesInicialesDto input)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
            Db.Sp_Jugadas_Insert(input.FechaInicial, input.FechaFinal, input.Orden, 
                input.DineroInicial, input.SimuladorId);
            }
        }
        public List<CondicionesInicialesDto> SelectJugadas(int simulador) {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                // Rows are materialized with ToList while the context is still open; SimuladorId
                // is left unset.
                return Db.Sp_Jugadas_SelectToTutor(simulador).Select(a => new CondicionesInicialesDto {
                    FechaRegistro = a.FechaRegistro, FechaInicial = a.FechaInicial, FechaFinal = a.FechaFinal,
                    Orden = a.Orden,
                    DineroInicial = a.DineroInicial
                }).ToList();
            }
        }
    }
}
