/*
 * Log row where opening and closing are each split into a nullable date and a separate TimeSpan
 * hour. It also holds portfolio capital, a HasLarga flag, DiasFestivos as one string and creator
 * audit fields; every column but IdLog is nullable.
 */
namespace Cytevia.Dal
{
    using System;
    
    public partial class LogRueda
    {
        public int IdLog { get; set; }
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
