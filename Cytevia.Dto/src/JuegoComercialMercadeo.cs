/*
 * Data shapes for a commercial and marketing game, with no logic of their own.
 * ModelJuegoComercialDto carries a raw string payload with a simulator id.
 * JuegoComercialMercadeoDto groups general data, products, rounds of plays and evaluation tables.
 * Most evaluation tables are keyed by a Ciudad string, but SegmentoMercadoDto uses one fixed float
 * field per city. The date, start-condition, simulation and player types hold scheduling and
 * per-student state, partly as raw JSON strings.
 */
using System;
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class ModelJuegoComercialDto
    {
        /// <summary>
        /// An untyped string payload; its structure is not declared here and is left to the code
        /// that reads it.
        /// </summary>
        public string Data { get; set; }
        public int SimuladorId { get; set; }
    }
    public class JuegoComercialMercadeoDto
    {
        public DatosGeneralesComercialYMercadeoDto DatosGeneralesComercialYMercadeo { get; set; }
        public List<ProductoComercialMercadeoDto> Productos { get; set; }
        public List<JugadasComercialMercadeoDto> Jugadas { get; set; }
        public DatosDeEvaluacionJuegoComercialDto DatosDeEvaluacionJuegoComercial { get; set; }
    }
    public class DatosGeneralesComercialYMercadeoDto
    {
        /// <summary>
        /// VentasTotales, CiudadesAsignadas and NombreProductos are bare arrays, so nothing here
        /// ties an index to a city or product; positions carry meaning only by agreement with their
        /// users.
        /// </summary>
        public double[] VentasTotales { get; set; }
        public List<SegmentoMercadoDto> SegmentoMercado { get; set; }
        public bool[] CiudadesAsignadas { get; set; }
        public int PasoID { get; set; }
        public string Escena { get; set; }
        public string Empresa { get; set; }
        public string[] NombreProductos { get; set; }
    }
    public class ProductoComercialMercadeoDto
    {
        public int PosicionMercado { get; set; }
        public string Marca { get; set; }
        public string NombreProducto { get; set; }
        /// <summary>
        /// Share and Ventas use double while Margen is float, so arithmetic mixing them promotes
        /// Margen to double.
        /// </summary>
        public double Share { get; set; }
        public double Ventas { get; set; }
        public float Margen { get; set; }
        public string Ciudad { get; set; }
    }
    public class JugadasComercialMercadeoDto
    {
        /// <summary>
        /// Each entry groups the product decisions of one round with the product results recorded
        /// for it.
        /// </summary>
        public List<JugadaComercialMercadeoDto> Jugada { get; set; }
        public List<ProductoComercialMercadeoDto> ResultadoProductos { get; set; }
    }
    public class DatosDeEvaluacionJuegoComercialDto
    {
        public List<PreciosIngredientesDto> Precios { get; set; }
        public List<ComportamientoIngredientesDto> Comportamiento { get; set; }
        public List<RangoCalificacionDto> RangoComportamiento { get; set; }
        public List<RangoCalificacionDto> ValoracionPrecios { get; set; }
        public List<SegmentoJuegoComercialDto> Segmento { get; set; }
        public List<RangoPreciosDto> RangoPrecios { get; set; }
        public List<PronosticosDto> Pronosticos { get; set; }
        /// <summary>
        /// JugadaActual and JugadaSeleccionada are separate ints, so the round being viewed can
        /// differ from the current one.
        /// </summary>
        public int JugadaActual { get; set; }
        public int JugadaSeleccionada { get; set; }
        public List<InversionMarketingDto> InversionMarketing { get; set; }
    }
    public class SegmentoMercadoDto
    {
        public string Variable { get; set; }
        /// <summary>
        /// One float per city as a fixed field; adding a city means adding a property here, unlike
        /// the tables that use a Ciudad string.
        /// </summary>
        public float Bogota { get; set; }
        public float Medellin { get; set; }
        public float Cali { get; set; }
        public float Barranquilla { get; set; }
    }
    public class JugadaComercialMercadeoDto
    {
        public ProductoComercialMercadeoDto Producto { get; set; }
        /// <summary>
        /// Ingredientes and Marketing are flag arrays whose index meanings are not defined in this
        /// class.
        /// </summary>
        public bool[] Ingredientes { get; set; }
        public string Sabor { get; set; }
        public string Segmento { get; set; }
        /// <summary>
        /// Price and production cost are ints, while contribution, units and valuations are double
        /// and the margin is float.
        /// </summary>
        public int Precio { get; set; }
        public double ValoracionSegmento { get; set; }
        public double ValoracionPrecio { get; set; }
        public int CostoProduccion { get; set; }
        public double Contribucion { get; set; }
        public double UnidadesVendidas { get; set; }
        public float MargenContribucion { get; set; }
        public bool[] Marketing { get; set; }
        public int PrecioMarketing { get; set; }
        public double ProductoMarketing { get; set; }
        public int NumeroJugada { get; set; }
        public int CheckPoint { get; set; }
        public float Tiempo { get; set; }
    }
    public class PreciosIngredientesDto
    {
        public string Ciudad { get; set; }
        public int Base { get; set; }
        public int Electrolitos { get; set; }
        public int Azucares { get; set; }
        public int Calorias { get; set; }
        public int Sodio { get; set; }
        /// <summary>
        /// Ingredient prices as ints, with Sabores holding one int per flavour in list order.
        /// </summary>
        public List<int> Sabores { get; set; }
    }
    public class ComportamientoIngredientesDto
    {
        public string Ciudad { get; set; }
        public string Deportista { get; set; }
        /// <summary>
        /// Per-ingredient lists of strings, matched to a city and a Deportista value.
        /// </summary>
        public List<string> Electrolitos { get; set; }
        public List<string> Azucares { get; set; }
        public List<string> Calorias { get; set; }
        public List<string> Sodio { get; set; }
        public List<string> Sabores { get; set; }
    }
    public class RangoCalificacionDto
    {
        public string Variable { get; set; }
        /// <summary>
        /// A float range per Variable; whether the bounds are inclusive is decided by the code that
        /// reads them.
        /// </summary>
        public float RangoMin { get; set; }
        public float RangoMax { get; set; }
    }
    public class SegmentoJuegoComercialDto
    {
        public string Segmento { get; set; }
        /// <summary>
        /// Price levels are stored here as strings per segment, whereas RangoPreciosDto keeps int
        /// lists per city.
        /// </summary>
        public string PrecioAlto { get; set; }
        public string PrecioMedio { get; set; }
        public string PrecioBajo { get; set; }
    }
    public class RangoPreciosDto
    {
        public string Ciudad { get; set; }
        public List<int> PrecioAlto { get; set; }
        public List<int> PrecioMedio { get; set; }
        public List<int> PrecioBajo { get; set; }
    }
    public class PronosticosDto
    {
        public string Ciudad { get; set; }
        public float AltoRendimiento { get; set; }
        public float Aficionados { get; set; }
        public float NoDeportistas { get; set; }
    }
    public class InversionMarketingDto
    {
        public string Ciudad { get; set; }
        public float TvRegional { get; set; }
        public float Radio { get; set; }
        public float Internet { get; set; }
        public float POP { get; set; }
        public float Promos { get; set; }
        public float OOH { get; set; }
        public float PrensaRegional { get; set; }
        /// <summary>
        /// Free text stored alongside the per-channel float amounts.
        /// </summary>
        public string Descripcion { get; set; }

    }
    public class FechasJuegoComercialDto
    {
        public List<CondicionesInicialesDto> Fechas { get; set; }
    }

    public class CondicionesInicialesDto
    {
        public DateTime FechaInicial { get; set; }
        public DateTime FechaFinal { get; set; }
        public int Orden { get; set; }
        /// <summary>
        /// Nullable&lt;long&gt; and Nullable&lt;DateTime&gt; are the same as long? and DateTime?,
        /// so DineroInicial and FechaRegistro may be null.
        /// </summary>
        public Nullable<long> DineroInicial { get; set; }
        public Nullable<DateTime> FechaRegistro { get; set; }
        public int SimuladorId { get; set; }
        /// <summary>
        /// Dias is a double and CantJugadas an int; nothing here derives either from FechaInicial
        /// and FechaFinal.
        /// </summary>
        public double Dias { get; set; }
        public int CantJugadas { get; set; }
    }
    public class DatosSimulacionDto
    {
        public string IdentAlumno { get; set; }
        public int IdSimulacion { get; set; }
        /// <summary>
        /// Simulation variables as a raw JSON string; PrimerInicio is a bare flag set by the
        /// caller.
        /// </summary>
        public string DatosVarsJson { get; set; }
        public bool PrimerInicio { get; set; }
        public int PasoId { get; set; }
    }

    public class JugadaDto
    {
        /// <summary>
        /// Same nullable starting money and order as CondicionesInicialesDto, without the start
        /// date or registration fields.
        /// </summary>
        public Nullable<long> DineroInicial { get; set; }
        public int Orden { get; set; }
        public DateTime FechaFinal { get; set; }
        public int SimuladorId { get; set; }
    }
    public class JugadorDto
    {
        public string Id { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public int IdSimulacion { get; set; }
        /// <summary>
        /// Same raw DatosVarsJson string as DatosSimulacionDto, here with the player's name and
        /// subgroup.
        /// </summary>
        public string DatosVarsJson { get; set; }
        public string SubGrupo { get; set; }
    }
}
