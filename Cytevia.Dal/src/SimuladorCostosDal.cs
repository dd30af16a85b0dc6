/*
 * Saves and reads a cost simulator's play conditions through stored procedures. Every call opens
 * and disposes its own entities context, so there is no shared state or required call order.
 */
using System.Collections.Generic;
using System.Linq;
using Cytevia.Dto;

namespace Cytevia.Dal
{
    public class SimuladorCostosDal
    {
       /// <summary>
       /// Sends the date range, registration date, simulator id, order and starting money to the
       /// update procedure.
       /// </summary>
       public void UpdJugadas(Cytevia.Dto.CondicionesInicialesDto input)
        {
            using (SimuladoresEntities conn = new SimuladoresEntities())
            {
                conn.Sp_Jugadas_Update(input.FechaInicial, input.FechaFinal, input.FechaRegistro, input.SimuladorId, input.Orden, input.DineroInicial);
            }
        }
        
        public void InsertCondicionesIniciales(Cytevia.Dto.CondicionesInicialesDto input)
        {
            using (SimuladoresEntities conn = new SimuladoresEntities())
            {
                // The argument order here (Orden and DineroInicial before SimuladorId) differs
                // from the update procedure, so keep each as written.
                conn.Sp_Jugadas_Insert(input.FechaInicial, input.FechaFinal, input.Orden, input.DineroInicial, input.SimuladorId);
            }
        }

        /// <summary>
        /// Maps each row for the simulator into a DTO without setting SimuladorId. The result is an
        /// empty list when there are no rows.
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
