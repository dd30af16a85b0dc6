/*
 * Holds a snapshot of a DataSimulacion row, linked by IdSimulacion and the DataSimulacion
 * navigation. Here Anio, Periodo, PasoId, SimuladorId, Grupal and SimulacionPrueba are nullable,
 * although DataSimulacion requires them.
 */
namespace Cytevia.Dal
{
    using System;
    
    public class HistoricoDataSimulacion
    {
        public int IdHistorico { get; set; }
        public int IdSimulacion { get; set; }
        public string IdentAlumno { get; set; }
        public string DatosVarsJson { get; set; }
        public string IdGrupo { get; set; }
        public Nullable<int> Anio { get; set; }
        public Nullable<int> Periodo { get; set; }
        public Nullable<int> PasoId { get; set; }
        public Nullable<int> SimuladorId { get; set; }
        public string IdSubGrupo { get; set; }
        public Nullable<bool> Grupal { get; set; }
        public Nullable<bool> SimulacionPrueba { get; set; }
        public Nullable<System.DateTime> Sis_FechaCreacion { get; set; }
        public Nullable<System.DateTime> Sis_FechaActualizacion { get; set; }
    
        public virtual DataSimulacion DataSimulacion { get; set; }
    }
}
