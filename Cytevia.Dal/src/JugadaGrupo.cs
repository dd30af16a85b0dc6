/*
 * Play-group entity: a string group id linked to a play by JUGrup_IdJugada_FK and the Jugada
 * navigation, a required date range and status flag, an optional starting amount, and audit fields
 * whose modification time may be null.
 */
namespace Cytevia.Dal
{
    using System;
    
    public partial class JugadaGrupo
    {
        public int JuGrup_Id_PK { get; set; }
        public int JUGrup_IdJugada_FK { get; set; }
        public string JuGrup_IdGrupo { get; set; }
        public System.DateTime JuGrup_FechaInicio { get; set; }
        public System.DateTime JuGrup_FechaFin { get; set; }
        public bool JuGrup_Estado { get; set; }
        public Nullable<decimal> JuGrup_DineroInicial { get; set; }
        public System.DateTime Sis_CreadoEn { get; set; }
        public string Sis_CreadoPor { get; set; }
        public Nullable<System.DateTime> Sis_ModificadoEn { get; set; }
        public string Sis_ModificadoPor { get; set; }
    
        public virtual Jugada Jugada { get; set; }
    }
}
