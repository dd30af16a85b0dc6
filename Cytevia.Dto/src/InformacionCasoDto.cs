/*
 * Describes the case at one step: scenario name, company number, a Bonos amount, and yearly rows
 * for PIB, Conjugada and Ventas. It also holds named result values for obligation rates and the
 * obtained WACC.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class InformacionCasoDto  {
        public int PasoId { get; set; }
        public string NombreEscenario { get; set; }
        public int NumeroEmpresa { get; set; }
        public decimal Bonos { get; set; }
        public List<PIBDto> PIB { get; set; }
        public List<PIBDto> Conjugada { get; set; }
        public List<PIBDto> Ventas { get; set; }
        public List<ResultadosAnalisisDto> TasaObligaciones { get; set; }
        public List<ResultadosAnalisisDto> WaccObtenido { get; set; }

    }
}
