/*
 * Holds one grade row: the student, group and subgroup ids, the grade as text, who created it, a
 * required creation time and an optional update time.
 */
namespace Cytevia.Dal
{
    using System;
    
    public class Calificaciones
    {
        public int ID { get; set; }
        public string Id_Estudiante { get; set; }
        public string Id_Grupo { get; set; }
        public string SubGrupo { get; set; }
        public string Calificacion { get; set; }
        public string Creado_Por { get; set; }
        public System.DateTime Fecha_Creacion { get; set; }
        public Nullable<System.DateTime> Fecha_Actualizacion { get; set; }
    }
}
