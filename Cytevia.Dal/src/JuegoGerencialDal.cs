/*
 * Reads, inserts, updates and deletes simulator play records through stored-procedure functions,
 * each on its own SimuladoresEntities context that is disposed before returning. The three readers
 * use either the plain select or the tutor select. They differ only in which row they keep and
 * which fields they copy: the first row, the first row with fewer fields, or the last row. Nothing
 * is cached, so callers see the database as it stands at call time.
 */
using Cytevia.Dto;
using System;
using System.Linq;

namespace Cytevia.Dal
{
    public class JuegoGerencialDal
    {
        public JugadaDto SelectJugadas(int SimuladorId)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                // Keeps only the first row, or the default when no rows come back; a null
                // DineroInicial becomes 0.
                return Db.Sp_Jugadas_Select(SimuladorId).Select(a => new JugadaDto
                {
                    DineroInicial = a.DineroInicial ?? 0,
                    Orden = a.Orden,
                    FechaFinal = a.FechaFinal
                }).FirstOrDefault();
            }
        }

        public void InsertCondicionesIniciales(CondicionesInicialesDto input)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                Db.Sp_Jugadas_Insert(input.FechaInicial, input.FechaFinal, input.Orden, input.DineroInicial, input.SimuladorId);
            }
        }

        public CondicionesInicialesDto SelectJugadaValidation(int SimuladorId)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                // FechaFinal and Orden are not copied, so they keep the DTO defaults.
                return Db.Sp_Jugadas_SelectToTutor(SimuladorId).Select(a => new CondicionesInicialesDto
                {
                    FechaRegistro = a.FechaRegistro,
                    FechaInicial = a.FechaInicial,
                    DineroInicial = a.DineroInicial
                }).FirstOrDefault();
            }
        }

        public void UpdSimulacion(CondicionesInicialesDto input)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                Db.Sp_Jugadas_Update(input.FechaInicial, input.FechaFinal, input.FechaRegistro, input.SimuladorId, input.Orden, input.DineroInicial);
            }
        }

        public void DeleteCondicionesIniciales(DateTime? FechaRegistro, int SimuladorId)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                Db.Sp_Jugadas_Delete(FechaRegistro, SimuladorId);
            }
        }

        public CondicionesInicialesDto SelectJugadaLast(int SimuladorId)
        {
            using (SimuladoresEntities Db = new SimuladoresEntities())
            {
                // LastOrDefault reads every row to keep the final one, so "last" means whatever
                // order the procedure returns.
                return Db.Sp_Jugadas_SelectToTutor(SimuladorId).Select(a => new CondicionesInicialesDto
                {
                    FechaRegistro = a.FechaRegistro,
                    FechaInicial = a.FechaInicial,
                    DineroInicial = a.DineroInicial,
                    FechaFinal = a.FechaFinal
                }).LastOrDefault();
            }
        }
    }
}
