/*
 * One objective with its quantification, indicator list, tactical plan, investment details and
 * amount, and owner; every field except the indicator list is text.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class ObjetivoDto
    {
        public string Objetivo { get; set; }
        public string CuantificacionObjetivo { get; set; }

        public List<IndicadorDto> Indicadores { get; set; }

        public string PlanTactico { get; set; }
        public string DetalleInversiones { get; set; }
        public string InversionRequerida { get; set; }
        public string Responsable { get; set; }
    }
}
