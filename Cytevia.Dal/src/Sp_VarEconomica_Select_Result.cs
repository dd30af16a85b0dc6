/*
 * Holds one economic variable by Nombre with up to five period values, plus creation and
 * modification audit fields. Each period is a nullable double, so a missing period stays null
 * rather than zero.
 */
namespace Cytevia.Dal
{
    using System;
    
    public partial class Sp_VarEconomica_Select_Result
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
        public Nullable<double> Periodo1 { get; set; }
        public Nullable<double> Periodo2 { get; set; }
        public Nullable<double> Periodo3 { get; set; }
        public Nullable<double> Periodo4 { get; set; }
        public Nullable<double> Periodo5 { get; set; }
        public string CreadoPor { get; set; }
        public System.DateTime CreadoEn { get; set; }
        public Nullable<System.DateTime> ModificadoEn { get; set; }
        public string ModificadoPor { get; set; }
    }
}
