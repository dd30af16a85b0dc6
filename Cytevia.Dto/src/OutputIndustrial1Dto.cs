/*
 * Result shape for an industrial simulator: nullable start, end and registration dates, the list
 * of group plays, and three bool switches for the call-center, diagnosis and textile parameters.
 */
using Cytevia.Dto.Generic;
using System;
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class OutputIndustrial1Dto
    {
        public Nullable<DateTime> FechaInicial { get; set; }
        public Nullable<DateTime> FechaFinal { get; set; }
        public Nullable<DateTime> FechaRegistro { get; set; }
        public List<JugadaGrupoDto> ListaJugadas { get; set; }
        public bool ParamCallCenter { get; set; }
        public bool ParamDiagnostico { get; set; }
        public bool ParamTextil { get; set; }
    }
}
