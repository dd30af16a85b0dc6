/*
 * Holds one company's balance-sheet lines for one year: current and non-current assets,
 * liabilities and equity, each group with its subtotal, plus the grand totals. Every amount is
 * stored as a string.
 */
namespace Cytevia.Dal
{
    public class EstadosFinancieros
    {
        public int Id { get; set; }
        /// <summary>
        /// Company id as an int. The Empresas navigation below points to the same company.
        /// </summary>
        public int Empresa { get; set; }
        /// <summary>
        /// Free-text tag stored with each row next to Anio. This class does not check its values.
        /// </summary>
        public string TipoVariacion { get; set; }
        public int Anio { get; set; }
        /// <summary>
        /// Amounts are strings from here on, so this class never computes or checks a total. For
        /// example, TotalActivo is not derived from TotalActivoCorriente plus
        /// TotalActivoNoCorriente. Callers parse each value with their own format and culture.
        /// </summary>
        public string Disponible { get; set; }
        public string InversionesCP { get; set; }
        public string DeudoresCP { get; set; }
        public string InventariosCP { get; set; }
        public string OtrosActivosCp { get; set; }
        public string TotalActivoCorriente { get; set; }
        public string InversionesLp { get; set; }
        public string DeudoresLp { get; set; }
        public string PropiedadesPlantaYEquipo { get; set; }
        public string OtrosActivosLp { get; set; }
        public string TotalActivoNoCorriente { get; set; }
        public string TotalActivo { get; set; }
        public string ObligacionesBancarias { get; set; }
        public string Proveedores { get; set; }
        public string OtrosPasivosCp { get; set; }
        public string ObligacionesLaboralesCp { get; set; }
        public string EstimadosYProvisionesCp { get; set; }
        public string TotalPasivoCorriente { get; set; }
        public string ObligacionesFinancieras { get; set; }
        public string CtasXPagarLp { get; set; }
        public string EstimadosYProvisionesLp { get; set; }
        public string OtrosPasivosLp { get; set; }
        public string TotalPasivoNoCorriente { get; set; }
        public string TotalPasivo { get; set; }
        public string CapitalSocial { get; set; }
        public string SuperavitDeCapital { get; set; }
        public string Reservas { get; set; }
        public string RevalorizacionDelPatrimonio { get; set; }
        public string UtilidadesDelEjercicio { get; set; }
        public string UtilidadesRetenidas { get; set; }
        public string SuperavitPorValorizaciones { get; set; }
        public string TotalPatrimonio { get; set; }
        public string TotalPasivoYPatrimonio { get; set; }
    
        /// <summary>
        /// Navigation to the owning company, matching Empresa. It is virtual so Entity Framework
        /// can load it lazily.
        /// </summary>
        public virtual Empresas Empresas { get; set; }
    }
}
