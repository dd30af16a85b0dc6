/*
 * Plain data holders for a game built around cases, plays and diagnosis factors, with no logic of
 * their own. EntidadProcesoEstrategicoDto pairs the setup (ParametrizacionProcesoDto: simulator,
 * start date, per-play date windows, cases, diagnosis types and play sections) with the game data
 * (DataJuegoDto: chosen case, plays made, access records). Each JugadaProcesoDto keeps its payload
 * as a raw JSON string next to a decimal grade. The feedback, analysis, DOFA matrix, SPACE chart
 * and report types hold other shapes of play data, and code outside these classes fills and reads
 * them all.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class MatrizDofaProcesoDto
    {
        public List<FactorDofaProcesoDto> Factores { get; set; }
        public List<string> EstrategiasSeleccionables { get; set; }
        public List<EstrategiasDofaProcesoDto> EstrategiasCorrectas { get; set; }
    }
    public class FactorDofaProcesoDto
    {
        public string IdTipoDofa { get; set; }
        public List<ListStringDto> Factores { get; set; }
    }
    public class EstrategiasDofaProcesoDto
    {
        public string Estrategia { get; set; }
        /// <summary>
        /// Integer factor ids split into an upper and a lower group, with the same top/bottom split
        /// as the ListaSuperior/ListaInferior pairs of AnalisisDto and AnalisisListDto; nothing
        /// here checks that the ids exist.
        /// </summary>
        public List<int> IdFactoresTop { get; set; }
        public List<int> IdFactoresBottom { get; set; }
    }
    public class GraficoSpaceProcesoDto
    {
        public List<ListStringDto> ValoresSpace { get; set; }
        /// <summary>
        /// xValor and yValor are strings, so any numeric coordinate must be parsed by the consumer;
        /// Cuadrante and Estrategias are also free text.
        /// </summary>
        public string xValor { get; set; }
        public string yValor { get; set; }
        public string Cuadrante { get; set; }
        public string Estrategias { get; set; }
    }
    public class EntidadProcesoEstrategicoDto
    {
        public ParametrizacionProcesoDto Parametrizacion { get; set; }
        public DataJuegoDto DataJuego { get; set; }
    }
    public class DataJuegoDto
    {
        /// <summary>
        /// A plain int: these classes keep no link to CasoDto, so matching it against Casos is up
        /// to the caller.
        /// </summary>
        public int IdCaso { get; set; }
        public List<JugadaProcesoDto> Jugadas { get; set; }
        public List<IngresoJugada> IngresoJugada { get; set; }
    }
    public class RetroalimentacionAnalisisDto
    {
        public JugadaProcesoDto JugadaRealizada { get; set; }
        public List<FactorDiagnosticoDto> FactoresCorrectos { get; set; }
    }
    public class ParametrizacionProcesoDto
    {
        public int IdSimulador { get; set; }
        /// <summary>
        /// FechaInicio is a string while ListFechas uses DateTime, so formatting and parsing this
        /// value is left to the caller.
        /// </summary>
        public string FechaInicio { get; set; }
        public List<ListFechas> Fechas { get; set; }
        public List<CasoDto> Casos { get; set; }
        public List<TipoDiagnosticoDto> Tipos { get; set; }
        public List<SeccionJugadaDto> SeccionJugadas { get; set; }
        public List<ListaDto> TipoJugadas { get; set; }
    }
    /// <summary>
    /// Inherits from PasoDto, so each section also carries the members that base declares, besides
    /// its play number, diagnosis type and steps.
    /// </summary>
    public class SeccionJugadaDto: PasoDto
    {
        public int NumeroJugada { get; set; }
        public TipoDiagnosticoDto Tipo { get; set; }
        public List<PasosJugadasDto> Pasos { get; set; }
    }
    public class PasosJugadasDto
    {
        public int Numero { get; set; }
        public string Titulo { get; set; }
        public string Descripcion { get; set; }
        public int IdTipoJugada { get; set; }
    }
    public class CasoDto
    {
        public int Id { get; set; }
        public int IntervaloJugadas { get; set; }
        public string Nombre { get; set; }
        public string RutaPdf { get; set; }
        public string RutaExcel { get; set; }
        /// <summary>
        /// Nothing in these classes increments VecesAsignado or toggles Activo; they are plain
        /// stored values.
        /// </summary>
        public int VecesAsignado { get; set; }
        public bool Activo { get; set; }
    }

    public class JugadaProcesoDto
    {
        public int IdSimulador { get; set; }
        public string FechaCreacion { get; set; }
        public int PasoId { get; set; }
        public int NumeroJugada { get; set; }
        public int NumeroPasoJugada { get; set; }
        /// <summary>
        /// The step's payload as an unparsed JSON string; its shape is not typed here, so readers
        /// deserialize it themselves.
        /// </summary>
        public string DatosJson { get; set; }
        /// <summary>
        /// The overall decimal grade, while CalificacionPasos holds per-step grades; nothing here
        /// keeps the two consistent.
        /// </summary>
        public decimal Calificacion { get; set; }
        public List<CalificacionDto> CalificacionPasos { get; set; }
    }
    public class AnalisisDto
    {
        public List<FactorDiagnosticoDto> ListaSuperior { get; set; }
        public List<FactorDiagnosticoDto> ListaInferior { get; set; }
    }
    public class AnalisisListDto
    {
        /// <summary>
        /// Same upper/lower shape as AnalisisDto, but with plain strings instead of
        /// FactorDiagnosticoDto entries.
        /// </summary>
        public List<string> ListaSuperior { get; set; }
        public List<string> ListaInferior { get; set; }
    }

    public class ReporteProcesoDto
    {
        public string Id  { get; set; }
        public string Nombre  { get; set; }
        /// <summary>
        /// One Calificacion per play, pairing the play number Jugada with its decimal Rating.
        /// </summary>
        public List<Calificacion> Ratings { get; set; }
    }

    public class Calificacion
    {
        public int Jugada  { get; set; }
        public decimal Rating  { get; set; }
    }

    public class ListFechas
    {
        /// <summary>
        /// One window per play number; Estado is a bare flag whose meaning is set by the code that
        /// fills it.
        /// </summary>
        public int Jugada { get; set; }
        public DateTime FechaInicio { get; set; }
        public DateTime FechaFin { get; set; }
        public bool Estado { get; set; }
    }

    public class RetroalimentacionTutorUserDto
    {
        public List<RetroalimentacionAnalisisUserDto> Jugada { get; set; }
    }
    public class RetroalimentacionAnalisisUserDto
    {
        public List<FactorDiagnosticoUserDto> JugadaRealizada { get; set; }
        public List<FactorDiagnosticoDto> FactoresCorrectos { get; set; }
        /// <summary>
        /// Here Jugada is a play number, while RetroalimentacionTutorUserDto.Jugada is the list of
        /// these entries.
        /// </summary>
        public int Jugada { get; set; }
        /// <summary>
        /// Newtonsoft.Json's JsonIgnore makes its serializer skip JsonJugadaUsuario on write and
        /// leave it unset on read, so the raw JSON lives only in memory.
        /// </summary>
        [JsonIgnore]
        public string JsonJugadaUsuario { get; set; }
    }
}
