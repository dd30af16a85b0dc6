/*
 * Dates for a simulator and a cohort, packed into the single string Fechas, plus an optional
 * registration date.
 */
using System;

namespace Cytevia.Dto
{
    public class ParametrizacionFechasDto
    {
        public int SimuladorId { get; set; }
        public string Cohorte { get; set; }
        public string Fechas { get; set; }
        public DateTime? FechaRegistro { get; set; }
    }
}
