/*
 * Carries a production simulation between layers: ProduccionDto gathers one company's plays, its
 * parameter blocks, forecast results, per-station data, sales history and downloadable documents.
 * EmpresaProdDto splits the parameters into forecast, capacity, fixed-cost and aggregate-planning
 * groups. EstacionesProdDto mixes station inputs with computed MRP lists and nests scheduling
 * metrics and planning costs. Only CostosPlaneacionProdDto has a constructor, so every other list
 * or nested object starts null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class ProduccionDto
    {
        public int EmpresaId { get; set; }
        public int JugadaActualId { get; set; }
        public int AleatorioId { get; set; }
        public string Nombre { get; set; }
        public bool Parametrizado { get; set; }
        /// <summary>
        /// Jugadas and the other lists below start null, so readers must check before iterating.
        /// </summary>
        public List<JugadasEstudianteDto> Jugadas { get; set; }

        /// <summary>
        /// Parametros stays null until assigned even when Parametrizado is true; nothing here ties
        /// the flag to the object.
        /// </summary>
        public EmpresaProdDto Parametros { get; set; }
        public CalculosPronosticosProdDto CalculosPronosticos { get; set; }
        public List<EstacionesProdDto> Estaciones { get; set; }
        public List<HistoricoVentasProdDto> HistoricoVentas { get; set; }
        /// <summary>
        /// Each download entry carries its document in the Pdf string, with an int id and a name.
        /// </summary>
        public List<PdfProduccionDto> DescargaInfo { get; set; }
        public bool VerTutorial { get; set; }
        public bool SimulacionPrueba { get; set; }
    }
    public class ParametrosFechasDto
    {
        public int SimuladorId { get; set; }
        public string Grupo { get; set; }
        /// <summary>
        /// Fechas is a single string, so any set of dates travels as one text value.
        /// </summary>
        public string Fechas { get; set; }
        public bool Actualizacion { get; set; }
        /// <summary>
        /// Nullable, so a missing starting amount stays null and can be told apart from an explicit
        /// zero.
        /// </summary>
        public decimal? DineroInicial { get; set; }
        public string Usuario { get; set; }
    }
    /// <summary>
    /// A single chart point with double coordinates.
    /// </summary>
    public class DataPointDto
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
    public class EmpresaProdDto
    {
        public PronosticosProdDto Pronosticos { get; set; }
        public CapacidadProdDto Capacidad { get; set; }
        public CostosProduccionDto CostosProduccion { get; set; }
        public PlaneacionAgregadaProdDto PlaneacionAgregada { get; set; }
    }
    public class PronosticosProdDto
    {
        /// <summary>
        /// PromedioMovil is a whole number while SesAlfa is a double; this type does not tie the
        /// lengths of the three lists to each other.
        /// </summary>
        public int PromedioMovil { get; set; }
        public double SesAlfa { get; set; }
        public List<double> Sed { get; set; }
        public List<double> Set { get; set; }
        public List<double> PromedioPonderado { get; set; }
    }
    /// <summary>
    /// Every capacity figure is an int, so fractional days or hours cannot be held.
    /// </summary>
    public class CapacidadProdDto
    {
        public int DiasPeriodo { get; set; }
        public int DiasAnio { get; set; }
        public int TurnosDia { get; set; }
        public int HorasTurno { get; set; }
        public int HorasEventos { get; set; }
        public int HorasFacExternos { get; set; }
    }
    /// <summary>
    /// Costs are long, which holds amounts above the int limit of 2,147,483,647.
    /// </summary>
    public class CostosProduccionDto
    {
        public long Arriendo { get; set; }
        public long CostosServicios { get; set; }
        public long CafeteriaPapeleria { get; set; }
        public long Administrativo { get; set; }
        public long Logistica { get; set; }
        public long Mantenimientos { get; set; }
        public long Seguridad { get; set; }
        public long Amortizaciones { get; set; }
    }
    public class PlaneacionAgregadaProdDto
    {
        /// <summary>
        /// The stock percentage is a double beside whole-number long costs.
        /// </summary>
        public double PorcentajeStockSeguridad { get; set; }
        public long CostoContratar { get; set; }
        public long CostoDespedir { get; set; }
        public long CostoMantenerInventario { get; set; }
        public long CostoSubcontratar { get; set; }
        public long CostoHoraExtra { get; set; }
    }
    public class CostosPlaneacionProdDto
    {
        /// <summary>
        /// Sets all six lists to empty instances, so a new object can be appended to at once. The
        /// public setters still allow null to be assigned later, and the scalar results start at 0.
        /// </summary>
        public CostosPlaneacionProdDto()
        {
            Inventario = new List<int>();
            CostoMod = new List<long>();
            CostoContratar = new List<long>();
            CostoInventarios = new List<long>();
            CostoSubcontratar = new List<long>();
            CostoPeriodo = new List<long>();
        }
        public List<int> Inventario { get; set; }
        public List<long> CostoMod { get; set; }
        public List<long> CostoContratar { get; set; }
        public List<long> CostoInventarios { get; set; }
        public List<long> CostoSubcontratar { get; set; }
        public List<long> CostoPeriodo { get; set; }

        /// <summary>
        /// Scalar summaries held beside the per-period lists; nothing in this type keeps them
        /// consistent with those lists.
        /// </summary>
        public long CostoTotal { get; set; }
        public long CostoUnitarioPromedio { get; set; }
        public double TasaUtilizacion { get; set; }
        public double TasaEficiencia { get; set; }
        public double ColchonCapacidad { get; set; }
    }
    public class HistoricoVentasProdDto
    {
        public int AnioId { get; set; }
        /// <summary>
        /// Dt and Ft are parallel int lists for the year in AnioId; nothing enforces that they have
        /// equal length.
        /// </summary>
        public List<int> Dt { get; set; }
        public List<int> Ft { get; set; }
    }
    public class CalculosPronosticosProdDto
    {
        /// <summary>
        /// Each forecast method keeps its own int series, so forecasts are whole units, while
        /// ErrorMetrics holds doubles.
        /// </summary>
        public List<int> FtPronosticoAutomatico { get; set; }
        public List<int> FtPromedioSimple { get; set; }
        public List<int> FtPromedioMovil { get; set; }
        public List<int> FtPromedioPonderado { get; set; }
        public List<int> FtRegresionLineal { get; set; }
        public List<int> FtExponencialSimple { get; set; }
        public List<int> FtExponencialDoble { get; set; }
        public List<int> FtExponencialTriple { get; set; }
        public List<double> ErrorMetrics { get; set; }
    }

    /// <summary>
    /// Station record mixing int inputs, double results and many lists. It has no constructor, so
    /// its lists, ProgramacionMrp and CostosPlaneacion are null until set, even though
    /// CostosPlaneacionProdDto fills its own lists once built.
    /// </summary>
    public class EstacionesProdDto
    {
        public int CantTrabajadores { get; set; }
        public int Salario { get; set; }
        public int TamBodega { get; set; }
        public int RollosCarnaza { get; set; }
        public int RollosVaqueta { get; set; }
        public int Hilo { get; set; }
        public int TrabajadoresIniciales { get; set; }
        public int CantMaquinas { get; set; }
        /// <summary>
        /// The only float among the station inputs, so processing time may be fractional.
        /// </summary>
        public float TiempoProcMaquina { get; set; }
        public int InventarioPlaneacion { get; set; }
        public int TiempoAliMaquina { get; set; }
        public int FrecAlistamiento { get; set; }
        public int FrecMantenimiento { get; set; }
        public int DurMantenimientoPrev { get; set; }
        public int CantMantenimientoCorr { get; set; }
        public int DurMantenimientoCorr { get; set; }
        public int HorasPerAusentismo { get; set; }
        public int CostoManoDirecta { get; set; }
        public int CostoMateriaPrima { get; set; }
        public int PrecioVentaUnitario { get; set; }
        public int CostosUnitariosProdFinal { get; set; }
        public int InventarioInicialProdFinal { get; set; }
        public int ReglaDespacho { get; set; }
        public int CostosInventariosProdFinal { get; set; }

        public double CostosFijos { get; set; }
        public double CostoVariable { get; set; }
        public double PuntoEquilibrio { get; set; }
        public double StockSeguridad { get; set; }
        public string ProductoMrp { get; set; }

        public List<int> CantOperarios { get; set; }
        public List<int> HorasExtra { get; set; }
        public List<int> UniSubcontrataciones { get; set; }

        public List<double> TiposDimensiones { get; set; }
        public List<int> CantidadRequeridaInsumos { get; set; }
        public List<int> InventarioInicialSubEnsambles { get; set; }
        public List<int> InventarioInicialInsumos { get; set; }
        public List<int> CostosUnitariosSubEnsambles { get; set; }
        public List<int> CostosUnitariosInsumos { get; set; }
        public List<int> CostosInventariosSubEnsambles { get; set; }
        public List<int> CostosInventariosInsumos { get; set; }

        /// <summary>
        /// TjList and WjList hold ints, while the MRP series that follow hold doubles.
        /// </summary>
        public List<int> TjList { get; set; }
        public List<int> WjList { get; set; }
        public List<double> CostosFijosReales { get; set; }
        public List<double> ReqBrutos { get; set; }
        public List<double> StockSegMrp { get; set; }
        public List<double> InvDisponible { get; set; }
        public List<double> ReqNetos { get; set; }
        public List<double> PlanRecibir { get; set; }
        public List<double> PlanColocar { get; set; }
        public List<double> CostosInsumo { get; set; }
        public List<double> CostosInventario { get; set; }
        public List<double> CostosTotales { get; set; }
        public List<string> DjList { get; set; }
        public List<string> DiasHorasList { get; set; }

        public List<string> Secuencia { get; set; }
        public List<string> TiempoEntrega { get; set; }
        public ProgramacionProduccionDto ProgramacionMrp { get; set; }
        public CostosPlaneacionProdDto CostosPlaneacion { get; set; }
    }
    public class ProgramacionProduccionDto
    {
        /// <summary>
        /// Makespan is a string while the other four metrics are doubles.
        /// </summary>
        public string Makespan { get; set; }
        public double TiempoPromedio { get; set; }
        public double Retardo { get; set; }
        public double TardanzaMedia { get; set; }
        public double TardanzaPonderada { get; set; }
    }
    public class PdfProduccionDto
    {
        public string Pdf { get; set; }
        public int Id { get; set; }
        public string Nombre { get; set; }
    }
    public class JugadasEstudianteDto
    {
        public int IdJugada { get; set; }
        /// <summary>
        /// These non-nullable DateTime fields default to DateTime.MinValue when never set, unlike
        /// the nullable DineroInicial.
        /// </summary>
        public DateTime FechaInicio { get; set; }
        public DateTime FechaFin { get; set; }
        public DateTime CreadoEn { get; set; }
        public decimal? DineroInicial { get; set; }
        public bool Jugo { get; set; }
        public int Orden { get; set; }
    }

    public class ReporteJugadasEstudianteProduccion
    {
        /// <summary>
        /// Id is a string here, while IdJugada in each listed play is an int.
        /// </summary>
        public string Id { get; set; }
        public string Nombre { get; set; }
        public string SubGrupo { get; set; }
        public string Empresa { get; set; }
        public List<JugadasEstudianteDto> ListaJugadas { get; set; }
    }
}
