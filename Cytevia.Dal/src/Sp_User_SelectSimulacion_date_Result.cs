/*
 * Has the same fields as Sp_User_SelectSimulacion_Result but is a separate class, so a value of
 * one cannot be passed where the other is expected without copying it field by field.
 */
namespace Cytevia.Dal
{
    public partial class Sp_User_SelectSimulacion_date_Result
    {
        public int IdSimulacion { get; set; }
        public string DatosVarsJson { get; set; }
        public int Anio { get; set; }
        public string IdentAlumno { get; set; }
        public int PasoId { get; set; }
        public int Periodo { get; set; }
        public int SimuladorId { get; set; }
        public string IdGrupo { get; set; }
        public string IdSubGrupo { get; set; }
        public bool Grupal { get; set; }
        public bool SimulacionPrueba { get; set; }
    }
}
