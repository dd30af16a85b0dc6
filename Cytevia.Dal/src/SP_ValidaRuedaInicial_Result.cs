/*
 * Holds the result of a rueda check: Result and Message status text followed by the rueda's
 * settings. Unlike Sp_Rueda_SelectToEstudiante_Result, all value-type fields here are
 * non-nullable.
 */
using System;

namespace Cytevia.Dal
{
    public class SP_ValidaRuedaInicial_Result
    {
        public string Result { get; set; }
        public string Message { get; set; }
        public int DiaRueda { get; set; }
        public int Id_Pk { get; set; }
        public int NumRueda { get; set; }
        public System.DateTime FechaApertura { get; set; }
        /// <summary>
        /// Time of day kept apart from FechaApertura; the full opening instant is
        /// FechaApertura.Date + HoraApertura.
        /// </summary>
        public System.TimeSpan HoraApertura { get; set; }
        public System.DateTime FechaCierre { get; set; }
        public System.TimeSpan HoraCierre { get; set; }
        public decimal CapitalPortafolio { get; set; }
        public bool HasLarga { get; set; }
        public string DiasFestivos { get; set; }
        public string Sis_CreadoPor { get; set; }
        public System.DateTime Sis_CreadoEn { get; set; }
    }
}
