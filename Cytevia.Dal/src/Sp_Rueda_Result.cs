/*
 * Holds one rueda's settings: NumRueda, opening and closing dates with separate TimeSpan times of
 * day, CapitalPortafolio, HasLarga, DiasFestivos text and audit fields. The Sis_Modificado fields
 * are nullable, and IdGrupo ties the rueda to a group.
 */
namespace Cytevia.Dal
{
    using System;
    
    public partial class Sp_Rueda_Result
    {
        public int Id_Pk { get; set; }
        public int NumRueda { get; set; }
        public System.DateTime FechaApertura { get; set; }
        public System.TimeSpan HoraApertura { get; set; }
        public System.DateTime FechaCierre { get; set; }
        public System.TimeSpan HoraCierre { get; set; }
        public decimal CapitalPortafolio { get; set; }
        public bool HasLarga { get; set; }
        public string DiasFestivos { get; set; }
        public string Sis_CreadoPor { get; set; }
        public System.DateTime Sis_CreadoEn { get; set; }
        public string Sis_ModificadoPor { get; set; }
        public Nullable<System.DateTime> Sis_ModificadoEn { get; set; }
        public string IdGrupo { get; set; }
    }
}
