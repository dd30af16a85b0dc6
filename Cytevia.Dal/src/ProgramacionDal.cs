/*
 * Stores and lists a simulator's play conditions (date range, order, starting money) through three
 * stored procedures. Each method uses a short-lived context, and nothing is kept between calls.
 */
using Cytevia.Dto;
using System.Collections.Generic;
using System.Linq;

namespace Cytevia.Dal
{
    public class ProgramacionDal
    {
        /// <summary>
        /// Passes FechaRegistro along with SimuladorId and the date range; the insert does not take
        /// it.
        /// </summary>
        public void UpdJugadas(Cytevia.Dto.CondicionesInicialesDto input)
        {
            using (SimuladoresEntities conn = new SimuladoresEntities())
            {
                conn.Sp_Jugadas_Update(input.FechaInicial, input.FechaFinal, input.FechaRegistro, input.SimuladorId, input.Orden, input.DineroInicial);
            }
        }
        public void InsertCondicionesIniciales(CondicionesInicialesDto input)
        {
            using (SimuladoresEntities conn = new SimuladoresEntities())
            {
                // The procedure's argument order is dates, then Orden, DineroInicial and
                // SimuladorId. It differs from the update call, so keep it as is.
                conn.Sp_Jugadas_Insert(input.FechaInicial, input.FechaFinal, input.Orden, input.DineroInicial, input.SimuladorId);
            }
        }

        /// <summary>
        /// Returns one DTO per row for the simulator, or an empty list. SimuladorId is not filled
        /// in on the results.
        /// </summary>
        public List<Cytevia.Dto.CondicionesInicialesDto> SelectJugadas(int simulador)
        {
            using (SimuladoresEntities conn = new SimuladoresEntities())
            {
                return conn.Sp_Jugadas_SelectToTutor(simulador)
                    .Select(a => new Cytevia.Dto.CondicionesInicialesDto
                    {
                        FechaRegistro=a.FechaRegistro,
                        FechaInicial=a.FechaInicial,
                        FechaFinal=a.FechaFinal,
                        Orden=a.Orden,
                        DineroInicial=a.DineroInicial
                    }).ToList();
            }
        }
    }
}
