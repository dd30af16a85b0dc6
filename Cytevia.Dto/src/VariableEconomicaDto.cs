/*
 * One row of an economic variable for periods 0 to 5, with an optional id, product id, name,
 * tooltip and audit fields. Every number is nullable, so an empty period reads null rather than
 * zero. In C#, adding null to a number gives null, so a sum over periods stays null if any period
 * is null unless each null is handled.
 */
using System;

namespace Cytevia.Dto
{
    public class VariableEconomicaDto {
        public int? Id { get; set; }
        public int? IdProducto { get; set; }
        public string Nombre { get; set; }
        public string ToolTip { get; set; }
        public double? Periodo0 { get; set; }
        public double? Periodo1 { get; set; }
        public double? Periodo2 { get; set; }
        public double? Periodo3 { get; set; }
        public double? Periodo4 { get; set; }
        public double? Periodo5 { get; set; }
        public string CreadoPor { get; set; }
        public DateTime? CreadoEn { get; set; }
        public string ModificadoPor { get; set; }
        public DateTime? ModificadoEn { get; set; }

    }
}
