/*
 * Generic records: a simulator error report holding the exception and its JSON input, a play row
 * with its order, and a group's timed play with audit fields.
 */
using System;

namespace Cytevia.Dto.Generic
{
    public class ErrorSimulatorDto
    {
        public int SimulatorId { get; set; }
        public string Error { get; set; }
        public Exception Exception { get; set; }
        public string JsonData { get; set; }
    }

    public class JugadaGenericDto
    {
         
        public int Id { get; set; }
         
        public int Orden { get; set; }
         
        public int IdSimulador { get; set; }
    }

    public class JugadaGrupoDto
    {
        public int Id { get; set; }
        public int IdJugada { get; set; }
        public string IdGrupo { get; set; }
        /// <summary>
        /// FechaInicio and FechaFin are non-nullable, so when unset they hold DateTime.MinValue
        /// rather than null, unlike CreadoEn and ModificadoEn.
        /// </summary>
        public DateTime FechaInicio { get; set; }
        public DateTime FechaFin { get; set; }
        public bool Estado { get; set; }
        public decimal? DineroInicial { get; set; }
        public string CreadoPor { get; set; }
        public DateTime? CreadoEn { get; set; }
        public string ModificadoPor { get; set; }
        public DateTime? ModificadoEn { get; set; }
    }
}
