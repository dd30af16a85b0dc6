/*
 * Holds one Fecha with HoraInicio and HoraCierre. Every field may be null, and the hours are
 * strings rather than TimeSpan values.
 */
namespace Cytevia.Dal
{
    using System;
    
    public partial class Sp_Rueda_Rueda_SelectDiaHabil_Result
    {
        public Nullable<int> Id { get; set; }
        public Nullable<System.DateTime> Fecha { get; set; }
        public string HoraInicio { get; set; }
        public string HoraCierre { get; set; }
    }
}
