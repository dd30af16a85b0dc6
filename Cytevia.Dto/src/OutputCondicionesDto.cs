/*
 * Optional start, end and registration dates around a list of plays of type
 * CondicionesInicialesDto.
 */
using System;
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class OutputCondicionesDto
    {
        public DateTime? FechaInicial { get; set; }
        public DateTime? FechaFinal { get; set; }
        public DateTime? FechaRegistro { get; set; }

        public List<CondicionesInicialesDto> ListaJugadas { get; set; }
    }
}
