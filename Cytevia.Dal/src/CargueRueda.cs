/*
 * Holds one uploaded row that pairs a Nemotecnico code with a decimal closing value and a load id.
 * The link to Rueda is optional, as are the creation stamp and the round number.
 */
namespace Cytevia.Dal
{
    using System;
    
    public class CargueRueda
    {
        public int Id_Pk { get; set; }
        public string Nemotecnico { get; set; }
        public decimal ValorCierre { get; set; }
        public int IdCargue { get; set; }
        public Nullable<int> IdRuedaFk { get; set; }
        public string Sis_CreadoPor { get; set; }
        public Nullable<System.DateTime> Sis_CreadoEn { get; set; }
        public Nullable<int> NumeroRueda { get; set; }
    
        public virtual Rueda Rueda { get; set; }
    }
}
