/*
 * Each method opens its own SimuladoresEntities context, calls one stored-procedure function and
 * disposes it, so calls share no state and need no order; rows travel in and out as
 * CondicionesInicialesDto.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Cytevia.Dto;

namespace Cytevia.Dal
{
    public class IndustrialDal
    {
        public void UpdJugadas(CondicionesInicialesDto input)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                // Unlike the insert, FechaRegistro is passed third and SimuladorId fourth, so keep
                // this order matched to the procedure.
                Db.Sp_Jugadas_Update(input.FechaInicial, input.FechaFinal, input.FechaRegistro, input.SimuladorId, input.Orden, input.DineroInicial);
            }
        }

        public void InsertCondicionesIniciales(CondicionesInicialesDto input)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                Db.Sp_Jugadas_Insert(input.FechaInicial, input.FechaFinal, input.Orden, input.DineroInicial, input.SimuladorId);
            }
        }

        public List<CondicionesInicialesDto> SelectJugadas(int simulador)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                // ToList reads every row before the context is disposed; SimuladorId is not copied
                // and keeps the DTO default.
                return Db.Sp_Jugadas_SelectToTutor(simulador).Select(a => new CondicionesInicialesDto { FechaRegistro = a.FechaRegistro, FechaInicial = a.FechaInicial, FechaFinal = a.FechaFinal, Orden = a.Orden,
                DineroInicial = a.DineroInicial
                }).ToList();
            }
        }

        public void RestaurarParametrizacion()
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                Db.Sp_UpdJsonByDefault(9);
            }
        }
    }
}
