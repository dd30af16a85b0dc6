/*
 * One grade record with an int ID, string student, group and subgroup ids, and the grade as text.
 * Its creation and update dates read DateTime.MinValue until set.
 */
using System;

namespace Cytevia.Dto
{
    public class CalificacionGenericDto  {
        public int ID { get; set; }
        public string Id_Estudiante { get; set; }
        public string Id_Grupo { get; set; }
        public string SubGrupo { get; set; }
        public string Calificacion { get; set; }
        public string Creado_Por { get; set; }
        public DateTime Fecha_Creacion { get; set; }
        public DateTime Fecha_Actualizacion { get; set; }
    }
}
