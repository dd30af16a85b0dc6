/*
 * Describes a quality simulation for one company. It holds the parameter set (stations, input
 * data, a per-station feed of rates, queue times and weights, satisfaction per play, improvements,
 * impacts and queue-time snapshots), the plays and the current one, and companies that carry only
 * improvements and stations. Outside EstacionesCalidadDto, stations are referred to only by
 * integer id, so feed, impact and improvement entries match a station only through equal Id
 * values.
 */
using System;
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class CalidadDto
    {
        public EmpresaCalidadDto Parametros { get; set; }
        public int EmpresaId { get; set; }
        public string Nombre { get; set; }
        public List<JugadasCalidadDto> Jugadas { get; set; }
        /// <summary>
        /// JugadasCalidadDto has Orden but no id field, so this value does not index Jugadas
        /// through any field shown.
        /// </summary>
        public int JugadaActualId { get; set; }
        public List<EmpresasCalidadDataDto> EmpresasSoloApi { get; set; }
        public bool Parametrizado { get; set; }
        public bool VerTutorial { get; set; }
        public bool SimulacionPrueba { get; set; }
    }

    public class EmpresaCalidadDto
    {
        public List<EstacionesCalidadDto> Estaciones { get; set; }
        public List<DataEntradaCalidadDto> DatosEntrada { get; set; }
        public List<AlimentacionDbCalidadDto> AlimentacionDb { get; set; }

        //Para la ejecución del simulador
        public List<List<double>> NivelSatisfacionJugadas { get; set; } //es por cada jugada
        public List<MejorasCalidadDto> Mejoras { get; set; }
        public ImpactosCalidadDto Impactos { get; set; }

        /// <summary>
        /// Each snapshot carries its own Jugada number, so look it up by that number and not by
        /// list position.
        /// </summary>
        public List<DataTiemposEnCola> DataTiemposEnCola { get; set; }
    }

    public class EmpresasCalidadDataDto
    {
        public int EmpresaId { get; set; }
        public string Nombre { get; set; }
        public List<MejorasCalidadDto> Mejoras { get; set; }
        public List<EstacionesCalidadDto> Estaciones { get; set; }
    }

    public class EstacionesCalidadDto
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
        /// <summary>
        /// Report rows, each with a code, TimeSpan clock times and wait, and two double values R0
        /// and R1.
        /// </summary>
        public List<ExcelCalidadData> InformeExcel { get; set; }
    }

    public class ExcelCalidadData
    {
        public int Codigo { get; set; }
        /// <summary>
        /// TimeSpan does not wrap at one day, so a value past 24 hours keeps its full length.
        /// </summary>
        public TimeSpan HoraInicio { get; set; }
        public TimeSpan HoraFin { get; set; }
        public TimeSpan TiempoCola { get; set; }
        public double R0 { get; set; }
        public double R1 { get; set; }

        public TimeSpan HoraArribo { get; set; }
        public TimeSpan TiempoServicio { get; set; }
    }

    public class DataEntradaCalidadDto
    {
        public double TiempoEntreArribos { get; set; }
        public double TiempoServicioData { get; set; }
        public int TamanoServidor { get; set; }
    }

    public class AlimentacionDbCalidadDto
    {
        public int EstacionId { get; set; }
        public int CantServidores { get; set; }
        public double MejoraLlegada { get; set; }
        public double MediaLlegada { get; set; }
        public double MejoraServicio { get; set; }
        public double MediaServicio { get; set; }
        /// <summary>
        /// The mean wait is a TimeSpan, but its deviation is a plain double with no unit attached.
        /// </summary>
        public TimeSpan TiempoPromedioCola { get; set; }
        public double DesvEstTiempoCola { get; set; }
        public TimeSpan DatosIniciales { get; set; }
        public double Impacto { get; set; }
        public double Ponderacion { get; set; }
        public double NivelSatisfaccion { get; set; }

        /// <summary>
        /// These limits are int, unlike the double means above, so they hold whole numbers only.
        /// </summary>
        public int MaxMediaServicio { get; set; }
        public int MinMediaServicio { get; set; }
        public int MaxServidores { get; set; }

    }

    public class ImpactosCalidadDto
    {
        public List<ListImpactosCalidadDto> ServicioImpactoSumatoria { get; set; }

        public List<ListImpactosCalidadDto> ArriboImpactoSumatoria { get; set; }
    }

    public class ListImpactosCalidadDto
    {
        public int EstacionId { get; set; }
        public double Impacto { get; set; }
    }

    public class MejorasCalidadDto
    {
        public int MejoraId { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public long Costo { get; set; }

        /// <summary>
        /// Both flags start false; with JugadaId they record this improvement's state for one play.
        /// </summary>
        public bool Realizada { get; set; }
        public bool Computada { get; set; }
        public int JugadaId { get; set; }

        public int AsignacionImpactoEstacionId { get; set; }

        /// <summary>
        /// Lists of station ids that start null, so check them before iterating; no count ties them
        /// to PorcentajesMejora.
        /// </summary>
        public List<int> ServicioImpactoEstacionId { get; set; }
        public List<int> ArriboImpactoEstacionId { get; set; }

        public List<double> PorcentajesMejora { get; set; }
    }
}
