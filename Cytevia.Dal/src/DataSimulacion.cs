/*
 * Holds one saved simulation state. It stores the student id, the variables serialized as JSON in
 * DatosVarsJson, the group and subgroup, the step, year and period, and flags for group play and
 * test runs.
 */
namespace Cytevia.Dal
{
    using System;
    using System.Collections.Generic;
    
    public class DataSimulacion
    {
        public DataSimulacion()
        {
            this.HistoricoDataSimulacion = new HashSet<HistoricoDataSimulacion>();
        }
    
        public int IdSimulacion { get; set; }
        public string IdentAlumno { get; set; }
        public string DatosVarsJson { get; set; }
        public string IdGrupo { get; set; }
        public int Anio { get; set; }
        public int Periodo { get; set; }
        public int PasoId { get; set; }
        public int SimuladorId { get; set; }
        public string IdSubGrupo { get; set; }
        public bool Grupal { get; set; }
        public bool SimulacionPrueba { get; set; }
        public Nullable<System.DateTime> Sis_FechaCreacion { get; set; }
        public Nullable<System.DateTime> Sis_FechaActualizacion { get; set; }
    
        public virtual Simulador Simulador { get; set; }
        /// <summary>
        /// The constructor starts this as an empty set. Entity Framework can fill it with the
        /// history rows tied to this simulation.
        /// </summary>
        public virtual ICollection<HistoricoDataSimulacion> HistoricoDataSimulacion { get; set; }
    }
}
