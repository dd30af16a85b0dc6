/*
 * Holds settings for rounds in the MercadoCapital namespace. Settings wraps two RuedaSetting
 * objects, Entrenamiento and Simulacion, with boolean flags whose Ent/Sim suffixes match those
 * two. ProcesoFechaDto and StartRuedaDto carry date-processing and round-start values. The types
 * only store data.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Cytevia.Dto.MercadoCapital
{
    public class ProcesoFechaDto
    {
        public DateTime FechaApertura { get; set; }
        public int CountRueda { get; set; }
        public string DiasFestivos { get; set; }
        public bool EsFechaCierre { get; set; }
    }

    public class RuedaSetting
    {
        public int Id { get; set; }
        public string IdGrupo { get; set; }
        public int NumeroRuedas { get; set; }
        public DateTime FechaApertura { get; set; }
        public TimeSpan HoraApertura { get; set; }
        /// <summary>
        /// The closing date is held both as a DateTime and as StrFechaCierre, and the class does
        /// not keep them in sync. Times of day are kept separately in HoraApertura and HoraCierre.
        /// </summary>
        public DateTime FechaCierre { get; set; }
        public string StrFechaCierre { get; set; }
        public TimeSpan HoraCierre { get; set; }
        public string DiasFestivos { get; set; }
        /// <summary>
        /// Nullable, so portfolio capital that was never set stays distinct from zero.
        /// </summary>
        public decimal? CapitalPortafolio { get; set; }
        public string IdCreator { get; set; }
        public bool HasLarga { get; set; }
    }

    public class Settings
    {
        public RuedaSetting Entrenamiento { get; set; }
        public RuedaSetting Simulacion { get; set; }
        public bool ReturnInfoEnt { get; set; }
        public bool ReturnInfoSim { get; set; }
        public bool FormEntDisabled { get; set; }
        public bool FormSimDisabled { get; set; }
        public bool LimpiarEntrenamiento { get; set; }
        public bool LimpiarSimulacion { get; set; }
        public bool MostrarSimulacion { get; set; }
    }

    public class StartRuedaDto
    {
        public int Id { get; set; }
        public int DiaRueda { get; set; }
        public bool HasLarga { get; set; }
        public bool VideoIntroduccion { get; set; }
    }
}
