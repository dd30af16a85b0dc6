/*
 * Holds one closing value: a Nemotecnico with its decimal ValorCierre, the IdCague key, and an
 * IdRueda that may be null.
 */
using System;

namespace Cytevia.Dal
{
    public class Sp_CargueRueda_Select_Result
    {
        public int Id { get; set; }
        public string Nemotecnico { get; set; }
        public decimal ValorCierre { get; set; }
        public int IdCague { get; set; }
        public Nullable<int> IdRueda { get; set; }
        public string CreadoPor { get; set; }
        public Nullable<System.DateTime> CreadoEn { get; set; }
    }
}
