/*
 * Data shapes for recording plays of the management game and their projections. JugadaGerencialDto
 * carries one play as typed sections for marketing, production and logistics, finance, human
 * talent and estimates. Jugada carries a play with its contents as a JSON string, plus grading
 * fields. SimulacionJuegoGerencialDto groups one parameterisation, one last close, one play and
 * one set of projections for a single simulation step. All members are auto-properties with no
 * logic.
 */
using System.Collections.Generic;

namespace Cytevia.Dto.JuegoGerencialFinanciero
{
    public class JugadaGerencialDto
    {
        public int IdSimulador { get; set; }
        public string FechaCreacion { get; set; }
        public int PasoId { get; set; }

        public int NumeroJugada { get; set; }

        public bool Finalizada { get; set; }
        /// <summary>
        /// Nullable, so it has three states: null when never set, true and false; readers must
        /// treat null separately from false.
        /// </summary>
        public bool? Guardado { get; set; }

        public MarketingDto Marketing { get; set; }
        public ProduccionLogisticaDto ProduccionLogistica { get; set; }
        public FinanzasDto Finanzas { get; set; }
        public TalentoHumanoDto TalentoHumano { get; set; }
        public EstimacionesDto Estimaciones { get; set; }
    }
    /// <summary>
    /// Unlike JugadaGerencialDto, the play contents sit in DatosJson as raw text, so nothing here
    /// checks that the text is valid JSON or matches any shape.
    /// </summary>
    public class Jugada
    {
        public int IdSimulador { get; set; }
        public string FechaCreacion { get; set; }
        public int PasoId { get; set; }

        public int NumeroJugada { get; set; }
        /// <summary>
        /// NumeroPasoJugada is a separate counter from NumeroJugada and PasoId, and nothing here
        /// ties their values together.
        /// </summary>
        public int NumeroPasoJugada { get; set; }
        public string DatosJson { get; set; }
        public decimal Calificacion { get; set; }
        public bool Finalizada { get; set; }

        /// <summary>
        /// Per-step grades sit beside the overall Calificacion, and nothing here derives one from
        /// the other.
        /// </summary>
        public List<CalificacionDto> CalificacionPasos { get; set; }
    }
    public class MarketingDto
    {
        public ItemJugadaDto PrecioVentaLocal { get; set; }
        public ItemJugadaDto PrecioVentaMexico { get; set; }
        public ItemJugadaDto PrecioVentaBrasil { get; set; }
        public ItemJugadaDto PrecioVentaEstadosUnidos { get; set; }
        public ItemJugadaDto TasaCambio { get; set; }
        public ItemJugadaDto InversionPublicidad { get; set; }
        public ItemJugadaDto ComisionVendedores { get; set; }
        /// <summary>
        /// Actualizar is a plain int among the paired items, and no allowed values for it are
        /// defined here.
        /// </summary>
        public int Actualizar { get; set; }
    }
    public class ProduccionLogisticaDto
    {
        public ItemJugadaDto InversionCalidadProducto { get; set; }
        public ItemJugadaDto InversionInnovacionProducto { get; set; }
        public ItemJugadaDto CompraMaquinaria { get; set; }
        public ItemJugadaDto VentaMaquinaria { get; set; }
        /// <summary>
        /// Shipping methods use the string pair type, so each one keeps its initial choice and its
        /// play choice as text rather than as a number.
        /// </summary>
        public ItemJugadaStringDto MetodoEnvioMexico { get; set; }
        public ItemJugadaStringDto MetodoEnvioBrasil { get; set; }
        public ItemJugadaStringDto MetodoEnvioEstadosUnidos { get; set; }
    }

    public class ProyeccionesGerencialDto
    {
        /// <summary>
        /// NumeroJugada links a projection to a play by number only; no reference to the play
        /// object is held.
        /// </summary>
        public int NumeroJugada { get; set; }
        public EstimacionVentasDto EstimacionVentas { get; set; }
        public EstadosResultadosGerencialDto EstadosResultados { get; set; }
        public FlujoCajaDto FlujoCaja { get; set; }
        public ProyeccionFinancieraDto ProyeccionFinanciera { get; set; }
    }
    public class SimulacionJuegoGerencialDto
    {
        public ParametrizacionJuegoGerencialDto Parametrizacion { get; set; }
        public UltimoCierreDto UltimoCierre { get; set; }
        public JugadaGerencialDto Jugada { get; set; }
        public ProyeccionesGerencialDto Proyecciones { get; set; }
    }

    /// <summary>
    /// Each balance-sheet line is its own list of decimals. Nothing keeps the lists the same length
    /// or aligned by index, and totals such as TotalActivos are stored values, not sums computed
    /// here.
    /// </summary>
    public class SituacionFinancieraRealDto
    {
        public List<decimal> ActivoCorriente { get; set; }
        public List<decimal> ActivoNoCorriente { get; set; }
        public List<decimal> EfectivoEquivalente { get; set; }
        public List<decimal> DeudoresLocales { get; set; }
        public List<decimal> DeudoresBrasil { get; set; }
        public List<decimal> DeudoresMexico { get; set; }
        public List<decimal> DeudoresUSA { get; set; }
        public List<decimal> InventarioProducto { get; set; }
        public List<decimal> InventarioMateriasPrimas { get; set; }
        public List<decimal> ActivosInversion { get; set; }
        public List<decimal> Activo { get; set; }
        public List<decimal> Construcciones { get; set; }
        public List<decimal> DepreciacionConstrucciones { get; set; }
        public List<decimal> Maquinaria { get; set; }
        public List<decimal> DepreciacionMaquinaria { get; set; }
        public List<decimal> Muebles { get; set; }
        public List<decimal> DepreciacionMuebles { get; set; }
        public List<decimal> DepreciacionAcumulada { get; set; }
        public List<decimal> TotalActivos { get; set; }

        public List<decimal> PasivoCorriente { get; set; }
        public List<decimal> CuentasPorPagar { get; set; }
        public List<decimal> Sobregiro { get; set; }
        public List<decimal> Iva { get; set; }
        public List<decimal> ImpuestoRenta { get; set; }
        public List<decimal> PasivoNoCorriente { get; set; }
        public List<decimal> ObligacionesLaborales { get; set; }
        public List<decimal> ProvisionImpuestoRenta { get; set; }
        public List<decimal> ObligacionesBancarias { get; set; }
        public List<decimal> TotalPasivos { get; set; }

        public List<decimal> Capital { get; set; }
        public List<decimal> ReservaLegalAcumulada { get; set; }
        public List<decimal> UtilidadEjercicio { get; set; }
        public List<decimal> UtilidadEjerciciosAnteriores { get; set; }
        public List<decimal> TotalPatrimonio { get; set; }
        public List<decimal> TotalPasivoPatrimonio { get; set; }
    }

    /// <summary>
    /// Human-talent decisions are single decimals, without the initial and play pairs that
    /// MarketingDto uses.
    /// </summary>
    public class TalentoHumanoDto
    {
        public decimal Capacitacion { get; set; }
        public decimal BeneficiosExtracontractuales { get; set; }
        public decimal InversionDesarrollo { get; set; }
        public decimal ContratacionOperarios { get; set; }
        public decimal InnovacionEquipoTrabajo { get; set; }
        public decimal DespidoOperarios { get; set; }
    }
}
