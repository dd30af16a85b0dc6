/*
 * Simulation results per play: Resultados wraps a list of ItemResult, each keyed by idJugada. Each
 * ItemResult holds six decimal sections: income statement, financial position, the three totals
 * and internal indicators. No totals are computed here, so subtotals such as UtilidadBruta, Ebit
 * or Ebt agree with their lines only if the producer fills them that way.
 */
using System.Collections.Generic;

namespace Cytevia.Dto.TransaccionesBancarias
{
    public class Resultados
    {
        public List<ItemResult> jugada { get; set; }
    }
    public class ItemResult
    {
        public int idJugada { get; set; }
        public EstadoResultadoIntegral estadoResultadoIntegral { get; set; }
        public EstadoSituacionFinanciera estadoSituacionFinanciera { get; set; }
        public TotalActivos TotalActivos { get; set; }
        public TotalPasivos TotalPasivos { get; set; }
        public TotalPatrimonio TotalPatrimonio { get; set; }
        public IndicadoresInternos IndicadoresInternos { get; set; }
    }
    /// <summary>
    /// Income statement lines, from revenue through per-line income, cost items, gross profit,
    /// EBIT, other income and expenses, EBT, taxes and Unf.
    /// </summary>
    public class EstadoResultadoIntegral
    {
        public decimal Ingresos { get; set; }
        public decimal Consumo { get; set; }
        public decimal Ordinario { get; set; }
        public decimal Microcredito { get; set; }
        public decimal Corporativo { get; set; }
        public decimal Tesoreria { get; set; }
        public decimal TarjetasCredito { get; set; }
        public decimal Vivienda { get; set; }
        public decimal Tes { get; set; }
        public decimal CostoVentas { get; set; }
        public decimal CuentasAhorros { get; set; }
        public decimal CuentaCorriente { get; set; }
        public decimal Captacion6Meses { get; set; }
        public decimal Captacion12Meses { get; set; }
        public decimal Papeleria { get; set; }
        public decimal GastoCarteraVencida { get; set; }
        public decimal UtilidadBruta { get; set; }
        public decimal GastosAdministrativos { get; set; }
        public decimal Depreciaciones { get; set; }
        public decimal Ebit { get; set; }
        public decimal OtrosIngresos { get; set; }
        public decimal OtrosEgresos { get; set; }
        public decimal GastosFinancieros { get; set; }
        public decimal Ebt { get; set; }
        public decimal Impuestos { get; set; }
        public decimal Unf { get; set; }
    }

    public class EstadoSituacionFinanciera
    {
        public decimal DisponibleCaja { get; set; }
        public decimal Encaje { get; set; }
        public decimal TitulosDeudaPublica { get; set; }
        public decimal Cartera { get; set; }
        public decimal Consumo { get; set; }
        public decimal Ordinario { get; set; }
        public decimal Microcredito { get; set; }
        public decimal Corporativo { get; set; }
        public decimal Tesoreria { get; set; }
        public decimal TarjetasCredito { get; set; }
        public decimal Vivienda { get; set; }
        public decimal CuentaAhorros { get; set; }
        /// <summary>
        /// Each Icv field parallels the credit-line balance of the same name above.
        /// </summary>
        public decimal ConsumoIcv { get; set; }
        public decimal OrdinarioIcv { get; set; }
        public decimal MicrocreditoIcv { get; set; }
        public decimal CorporativoIcv { get; set; }
        public decimal TesoreriaIcv { get; set; }
        public decimal TarjetasCreditoIcv { get; set; }
        public decimal ViviendaIcv { get; set; }
    }

    /// <summary>
    /// Holds its total plus central bank credits, taxes payable, provisions and the deposit lines.
    /// </summary>
    public class TotalActivos
    {
        public decimal TotalActivosVal { get; set; }
        public decimal CreditosBancoRepublica { get; set; }
        public decimal ImpuestosPagar { get; set; }
        public decimal Provisiones { get; set; }
        public decimal Captaciones { get; set; }
        public decimal CuentasAhorros { get; set; }
        public decimal CuentasCorrientes { get; set; }

        /// <summary>
        /// Spelled Capatacion6Meses here, while EstadoResultadoIntegral uses Captacion6Meses, so
        /// name-based mapping between them must handle both spellings.
        /// </summary>
        public decimal Capatacion6Meses { get; set; }

        public decimal Captacion12Meses { get; set; }
    }

    public class TotalPasivos
    {
        public decimal CapitalSocial { get; set; }
        public decimal UtilidadesAcumuladas { get; set; }
        public decimal ResultadoEjercicio { get; set; }
        public decimal TotalPatrimonio { get; set; }
        public decimal PasivoPatrimonio { get; set; }
        /// <summary>
        /// DineroInicio, DineroCaptacion and DineroTotal also appear in TotalPatrimonio; nothing
        /// keeps the two copies equal.
        /// </summary>
        public decimal Dinero { get; set; }
        public decimal DineroInicio { get; set; }
        public decimal DineroCaptacion { get; set; }
        public decimal DineroTotal { get; set; }
    }

    public class TotalPatrimonio
    {
        public decimal TotalPatrimonioVal { get; set; }
        public decimal TotalPasivoPatrimonio { get; set; }
        public decimal DineroCero { get; set; }
        public decimal DineroInicio { get; set; }
        public decimal DineroCaptacion { get; set; }
        public decimal DineroTotal { get; set; }
    }

    /// <summary>
    /// Internal indicators as decimals, including a separate RelacionRoaRoe value that is stored as
    /// given, not derived from Roa and Roe.
    /// </summary>
    public class IndicadoresInternos
    {
        public decimal MargenSolvencia { get; set; }
        public decimal Roe { get; set; }
        public decimal Roa { get; set; }
        public decimal RelacionRoaRoe { get; set; }
    }
}
