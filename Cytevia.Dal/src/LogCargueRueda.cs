/*
 * Log row recording a Nemotecnico with its ValorCierre, the load, rueda and record ids, a rueda
 * number, status text and creator audit fields; every column but the key is nullable.
 */
namespace Cytevia.Dal
{
    using System;
    
    public partial class LogCargueRueda
    {
        public int IdLogCargueRueda { get; set; }
        public Nullable<int> Id_Pk { get; set; }
        public string Nemotecnico { get; set; }
        public Nullable<decimal> ValorCierre { get; set; }
        public Nullable<int> IdCargue { get; set; }
        public Nullable<int> IdRuedaFk { get; set; }
        public string Sis_CreadoPor { get; set; }
        public Nullable<System.DateTime> Sis_CreadoEn { get; set; }
        public Nullable<int> NumeroRueda { get; set; }
        public string Estado { get; set; }
    }
}
