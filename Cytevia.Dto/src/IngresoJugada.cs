/*
 * Holds one access record for a play; the finished flag and last-access time are nullable and may
 * be absent.
 */
using System;

namespace Cytevia.Dto
{
    public class IngresoJugada
    {
        public int IdJugada { get; set; }
        public string NombreEscenario { get; set; }
        public bool? JugadaFinalizada { get; set; }
        public DateTime FechaIngreso { get; set; }
        public DateTime? FechaUltimoIngreso { get; set; }
    }
}
