/*
 * Holds one scenario's adjustments: four lists of id-keyed percentages for product, fixed cost,
 * variable cost and price, and three lists of per-period economic variables. It also holds a
 * CostoPromedio_B of type B. JEvalFinancieraDto uses this type for both its pessimistic and its
 * optimistic scenario.
 */
using Cytevia.Dto.EvaluacionFinanciera;
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class EscenarioProbableDto  {
        public List<PorcentajeDto> PorcentajeProducto { get; set; }
        public List<PorcentajeDto> PorcentajeCostoFijo { get; set; }
        public List<PorcentajeDto> PorcentajeCostoVariable { get; set; }
        public List<PorcentajeDto> PorcentajeVariablePrecio { get; set; }

        public List<VariableEconomicaDto> ListCostoGastoFijo { get; set; }
        public List<VariableEconomicaDto> ListUnidadesProducto { get; set; }
        public List<VariableEconomicaDto> ListResumenAnioNuevo { get; set; }
        public B CostoPromedio_B { get; set; }
    }
}
