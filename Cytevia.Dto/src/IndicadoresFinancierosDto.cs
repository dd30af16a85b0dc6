/*
 * Sixteen financial ratios, all held as strings: turnover of receivables, inventory and suppliers,
 * liquidity, working capital, debt level, growth, margin, returns, interest coverage, and Gao, Gaf
 * and Gat. Nothing here computes them from the statement DTOs.
 */
namespace Cytevia.Dto
{
    public class IndicadoresFinancierosDto
    {
        public string RotacionDeCartera { get; set; }
        public string RotacionInventarios { get; set; }
        public string RotacionProveedores { get; set; }
        public string RazonCorriente { get; set; }
        public string PruebaAcida { get; set; }
        public string CapitalDeTrabajo { get; set; }
        public string NivelDeEndeudamiento { get; set; }
        public string CrecimientoVentas { get; set; }
        public string CrecimientoUtilidad { get; set; }
        public string MargenDeUtilidad { get; set; }
        public string RentabilidadDelActivo { get; set; }
        public string RentabilidadDelPatrimonio { get; set; }
        public string CoberturaDeIntereses { get; set; }
        public string Gao { get; set; }
        public string Gaf { get; set; }
        public string Gat { get; set; }



    }
}
