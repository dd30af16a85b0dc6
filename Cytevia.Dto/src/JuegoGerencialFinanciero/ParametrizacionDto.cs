/*
 * Plain data shapes for setting up a management game and reporting company results.
 * ParametrizacionJuegoGerencialDto bundles game info, base scenarios and an economic cycle, and
 * EstructuraJuegoGerencialDto nests that with lists of closes, plays and projections plus the
 * current play number. Every member is an auto-property with no logic or checks, so unset
 * reference members stay null and numeric ones stay zero. Many values come as ItemJugadaDto pairs
 * of a starting decimal and a play decimal, and EstimacionesDto and CifrasComparadasDto are built
 * entirely from them.
 */
using System.Collections.Generic;

namespace Cytevia.Dto.JuegoGerencialFinanciero
{
    /// <summary>
    /// One base scenario; Estado is a bare flag, and nothing here limits how many scenarios in a
    /// list may have it set.
    /// </summary>
    public class EscenarioBaseDto
    {
        public int Id { get; set; }
        public int IdSimulador { get; set; }
        public string Nombre { get; set; }
        public string ActividadEconomica { get; set; }
        public SituacionFinancieraDto SituacionFinanciera { get; set; }
        public InformacionGeneralDto InformacionGeneral { get; set; }
        public bool Estado { get; set; }
    }
    /// <summary>
    /// Each estimate keeps both an initial value and a play value through ItemJugadaDto.
    /// </summary>
    public class EstimacionesDto
    {
        public ItemJugadaDto TRM { get; set; }
        public ItemJugadaDto PIB { get; set; }
        public ItemJugadaDto ProduccionPorMaquina { get; set; }
        public ItemJugadaDto TasaInteresBancario { get; set; }
        public ItemJugadaDto RentabilidadCDTS { get; set; }
        public ItemJugadaDto TasaInteresSobregiro { get; set; }
    }
    public class InfoJuegoGerencialDto
    {
        public int IdSimulador { get; set; }
        /// <summary>
        /// Dates are held as strings, so their format is whatever the caller writes; nothing here
        /// parses or checks them.
        /// </summary>
        public string FechaInicial { get; set; }
        /// <summary>
        /// FechasLimite, Fechas and JugadasActivas are separate lists, and nothing here keeps their
        /// lengths or index positions matched.
        /// </summary>
        public List<string> FechasLimite { get; set; }
        public List<Fechas> Fechas { get; set; }
        public List<bool> JugadasActivas { get; set; }
        public decimal TasaCambio { get; set; }
        public decimal Precio { get; set; }
        public decimal SalarioMinimo { get; set; }
        public decimal TarifaImpuesto { get; set; }
        public decimal CostoPromedioPonderado { get; set; }
        public string CicloEconomico { get; set; }
        public int IdCaso { get; set; }
    }
    public class ParametrizacionJuegoGerencialDto
    {
        public InfoJuegoGerencialDto InformacionJuego { get; set; }
        public List<EscenarioBaseDto> EscenariosBase { get; set; }
        /// <summary>
        /// Holds a single cycle, whereas ParametrizacionJuegoGerencialDto2 holds a list of them.
        /// </summary>
        public CicloEconomicoDto CiclosEconomicos { get; set; }
    }

    public class ParametrizacionJuegoGerencialDto2
    {
        public List<CicloEconomicoDto> CiclosEconomicos { get; set; }
    }

    public class EstructuraJuegoGerencialDto
    {
        public ParametrizacionJuegoGerencialDto Parametrizacion { get; set; }
        public List<UltimoCierreDto> UltimosCierres { get; set; }
        public List<JugadaGerencialDto> Jugadas { get; set; }
        public List<ProyeccionesGerencialDto> Proyecciones { get; set; }
        /// <summary>
        /// NumeroJugada is set independently of the Jugadas list, so it need not equal that list's
        /// count.
        /// </summary>
        public int NumeroJugada { get; set; }
        public int IdSimulador { get; set; }
    }
    /// <summary>
    /// Unlike the marketing and estimate groups, these finance fields are single decimals with no
    /// initial and play pair.
    /// </summary>
    public class FinanzasDto
    {
        public decimal PoliticaInventarios { get; set; }
        public decimal DescuentoVentas { get; set; }
        public decimal PrestamosBancarios { get; set; }
        public decimal EmisionAcciones { get; set; }
        public decimal RecompraAcciones { get; set; }
        public decimal InversionCDTs { get; set; }
        public decimal CompraMateriaPrima { get; set; }
        public decimal UtilidadEjerciciosAnteriores { get; set; }
        public decimal PagoDividendos { get; set; }
        public decimal TotalPasivoAnterior { get; set; }
        public decimal TotalPatrimonioAnterior { get; set; }
    }
    
    public class InformacionGeneralDto
    {
        public IndicadoresEconomicosDto IndicadoresEconomicos{ get; set; }
        public ProduccionEscenarioBaseDto Produccion{ get; set; }
    }
    public class IndicadoresEconomicosDto
    {
        public decimal PrecioComercial { get; set; }
        public decimal AccionesCirculacion { get; set; }
    }
    public class ProduccionEscenarioBaseDto
    {
        public decimal MaquinariaActual { get; set; }
        public decimal NumeroOperarios { get; set; }
        public decimal ProduccionMaquina { get; set; }
        public decimal InventarioInicial { get; set; }
        public decimal ValorUnitarioMateriPrima { get; set; }
        public decimal SalarioMinimoPeriodo { get; set; }
    }
    /// <summary>
    /// Company indicators for a period; the ranking fields are decimals, and Cifras keeps an
    /// initial value and a play value for each compared item.
    /// </summary>
    public class IndicadoresEmpresaDto
    {
        public decimal PrecioAccion { get; set; }
        public decimal EVA { get; set; }
        public decimal DemandaInsatisfecha { get; set; }
        public decimal EficienciaProduccion { get; set; }
        public decimal MargenEbitda { get; set; }
        public decimal MargenNeto { get; set; }
        public decimal EndeudamientoTotal { get; set; }
        public decimal DeudaFinanciera { get; set; }
        public decimal CreditoExtrabancario { get; set; }
        public decimal RankingAnio { get; set; }
        public decimal RankingTrimestre { get; set; }
        public decimal SaldoFinaldeCaja { get; set; }
        public decimal UtilidadAccion { get; set; }
        public CifrasComparadasDto Cifras { get; set; }
    }
    public class CifrasComparadasDto
    {
        public ItemJugadaDto PrecioVentaLocal { get; set; }
        public ItemJugadaDto PrecioVentaMexico { get; set; }
        public ItemJugadaDto PrecioVentaBrasil { get; set; }
        public ItemJugadaDto PrecioVentaEEUU { get; set; }
        public ItemJugadaDto InversionPublicidad { get; set; }
        public ItemJugadaDto ComisionVendedores { get; set; }
        public ItemJugadaDto InversionCalidadPoductos { get; set; }
        public ItemJugadaDto InversionInnovacionProducto { get; set; }
        public ItemJugadaDto InversionCapacitacionTalento { get; set; }
        public ItemJugadaDto InversionExtracontractuales { get; set; }
        public ItemJugadaDto InversionDesarrolloTalento { get; set; }
        public ItemJugadaDto InversionPropuestaTrabajo { get; set; }
        public ItemJugadaDto CapacidadProduccion { get; set; }
    }
    /// <summary>
    /// ValorInicial and ValorJugada are independent decimals; nothing here computes one from the
    /// other, and both default to zero.
    /// </summary>
    public class ItemJugadaDto
    {
        public decimal ValorInicial { get; set; }
        public decimal ValorJugada { get; set; }
    }
    /// <summary>
    /// Same pair shape as ItemJugadaDto but with string values, so no numeric range applies and
    /// either side may be null.
    /// </summary>
    public class ItemJugadaStringDto
    {
        public string ValorInicial { get; set; }
        public string ValorJugada { get; set; }
    }
}
