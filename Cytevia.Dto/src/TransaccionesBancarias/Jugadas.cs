/*
 * One play within a week, with nullable start and end times that stay null when unset, plus status
 * and modified flags.
 */
using System;
namespace Cytevia.Dto.TransaccionesBancarias
{
    public class Jugadas
    {
        public int Semana { get; set; }
        public int Jugada { get; set; }
        public DateTime? FechaInicio { get; set; }
        public DateTime? FechaFin { get; set; }
        public Boolean Estado { get; set; }
        public Boolean Modificado { get; set; }
    }
}
