/*
 * Holds rueda settings under the names NumeroRueda, CreadoEn and CreadoPor rather than NumRueda
 * and the Sis_ fields, so mapping from Sp_Rueda_Result is done by hand. All value fields are
 * non-nullable, and there are no modification fields.
 */
namespace Cytevia.Dal
{
    using System;
    
    public partial class Sp_Rueda_Select_Result
    {
        public int Id { get; set; }
        public decimal CapitalPortafolio { get; set; }
        public System.DateTime FechaApertura { get; set; }
        public System.DateTime FechaCierre { get; set; }
        public bool HasLarga { get; set; }
        public System.TimeSpan HoraApertura { get; set; }
        public System.TimeSpan HoraCierre { get; set; }
        public int NumeroRueda { get; set; }
        public string DiasFestivos { get; set; }
        public System.DateTime CreadoEn { get; set; }
        public string CreadoPor { get; set; }
    }
}
