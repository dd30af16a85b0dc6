/*
 * Bundles five statements, each a list of VariableEconomicaDto rows with values for periods 0 to
 * 5. They cover income, financial position, indirect-method cash, weighted average cost and the
 * probable scenario.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class EstadoFinancieroDto  {
        public List<VariableEconomicaDto> EstadoResultados  { get; set; }
        public List<VariableEconomicaDto> SituacionFinanciera  { get; set; }
        public List<VariableEconomicaDto> CajaMetodoIndirecto  { get; set; }
        public List<VariableEconomicaDto> CostoPromedioPonderado  { get; set; }
        public List<VariableEconomicaDto> EscenarioProbable  { get; set; }
    }
}
