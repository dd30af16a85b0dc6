/*
 * Carries one user's saved simulation state. It holds ids for the simulation, student, step,
 * simulator and role, plus group and subgroup, flags for group and test runs, a year and period,
 * and a string payload in DatosVarsJson. Both timestamps are nullable, so they stay null until
 * set.
 */
using System;

namespace Cytevia.Dto
{
    public class DatosUserDto { 
        public int IdSimulacion { get; set; }
        public string IdentAlumno { get; set; }
        public string DatosVarsJson { get; set; }
        public string Grupo { get; set; }
        public string SubGrupo { get; set; }
        public bool Grupal { get; set; }
        public bool SimulacionPrueba { get; set; }
        public int Anio { get; set; }
        public int Periodo { get; set; }
        public int PasoId { get; set; }
        public int SimuladorId { get; set; }
        public int RolId { get; set; }
        public DateTime? SisFechaCreacion { get; set; }
        public DateTime? SisFechaActualizacion { get; set; }
    }
}
