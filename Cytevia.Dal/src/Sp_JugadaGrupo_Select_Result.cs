/*
 * Holds a group's run of one jugada (IdJugadaFk): its FechaInicio-to-FechaFin window, an Estado
 * flag and audit fields. DineroInicial is a nullable decimal here but a nullable long in
 * Sp_Jugadas_Select_Result, so moving it between the two needs an explicit conversion.
 */
namespace Cytevia.Dal
{
    using System;
    
    public partial class Sp_JugadaGrupo_Select_Result
    {
        public int Id { get; set; }
        public System.DateTime FechaInicio { get; set; }
        public System.DateTime FechaFin { get; set; }
        public int IdJugadaFk { get; set; }
        public bool Estado { get; set; }
        public Nullable<decimal> DineroInicial { get; set; }
        public string IdGrupo { get; set; }
        public System.DateTime CreadoEn { get; set; }
        public string CreadoPor { get; set; }
        public Nullable<System.DateTime> ModificadoEn { get; set; }
        public string ModificadoPor { get; set; }
    }
}
