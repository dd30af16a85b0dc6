/*
 * Holds Result and Message status text followed by the same rueda fields as
 * SP_ValidaRuedaInicial_Result, all nullable here. A row can therefore carry only a status, so
 * check HasValue before reading values such as FechaApertura or CapitalPortafolio.
 */
namespace Cytevia.Dal
{
    using System;
    
    public partial class Sp_Rueda_SelectToEstudiante_Result
    {
        public string Result { get; set; }
        public string Message { get; set; }
        public Nullable<int> DiaRueda { get; set; }
        public Nullable<int> Id_Pk { get; set; }
        public Nullable<int> NumRueda { get; set; }
        public Nullable<System.DateTime> FechaApertura { get; set; }
        public Nullable<System.TimeSpan> HoraApertura { get; set; }
        public Nullable<System.DateTime> FechaCierre { get; set; }
        public Nullable<System.TimeSpan> HoraCierre { get; set; }
        public Nullable<decimal> CapitalPortafolio { get; set; }
        public Nullable<bool> HasLarga { get; set; }
        public string DiasFestivos { get; set; }
        public string Sis_CreadoPor { get; set; }
        public Nullable<System.DateTime> Sis_CreadoEn { get; set; }
    }
}
