/*
 * Holds one balance-sheet row for a company and an optional year. Every line item is a string,
 * grouped into current and non-current assets, current and non-current liabilities, and equity,
 * and each group ends with its total. TipoVariacion labels the row's kind of variation. Totals are
 * stored as given, so nothing here checks a total against its items, or total assets against
 * liabilities plus equity.
 */
namespace Cytevia.Dto
{
    public class EstadosFinancierosDto
    {
        //Encabezado
        public int Empresa { get; set; }
        /// <summary>
        /// Nullable, unlike Empresa, so a row can carry no year.
        /// </summary>
        public int? Anio { get; set; }

        public string TipoVariacion { get; set; }
        //Activos
        public string Disponible { get; set; }
        public string InversionesCp { get; set; }
        public string DeudoresCp { get; set; }
        public string InventariosCp { get; set; }
        public string OtrosActivosCp { get; set; }
        /// <summary>
        /// For example, items of 100, 50, 30, 20 and 0 call for 200 here, but the field holds
        /// whatever the caller wrote.
        /// </summary>
        public string TotalActivoCorriente { get; set; }

        public string InversionesLp { get; set; }
        public string DeudoresLp { get; set; }
        public string PropiedadesPlantayEquipo { get; set; }
        public string OtrosActivosLp { get; set; }
        public string TotalActivoNoCorriente { get; set; }

        public string Totalactivo { get; set; }

        //Pasivos
        public string ObligacionesBancarias { get; set; }
        public string Proveedores { get; set; }
        public string OtrosPasivosCp { get; set; }
        public string ObligacionesLaboralesCp { get; set; }
        public string EstimadosProvisionesCp { get; set; }
        public string TotalPasivoCorriente { get; set; }
        public string ObligacionesFinancieras { get; set; }
        public string CuentasPorPagarLp { get; set; }
        public string EstimadosProvisionesLp { get; set; }
        public string OtrosPasivosLp { get; set; }
        public string TotalPasivoNoCorriente { get; set; }
        public string TotalPasivo { get; set; }

        //Patrimonio
        public string CapitalSocial { get; set; }
        public string SuperavitDeCapital { get; set; }
        public string Reservas { get; set; }
        public string RevalorizacionDelPatrimonio { get; set; }
        public string UtilidadesDelEjercicio { get; set; }
        public string UtilidadesRetenidas { get; set; }
        public string SuperavitPorValorizaciones { get; set; }
        public string TotalPatrimonio { get; set; }

        public string TotalPasivoyPatrimonio { get; set; }
    }
}
