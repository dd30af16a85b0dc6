/*
 * Holds one saved simulation: DatosVarsJson text for a student (IdentAlumno), simulator, PasoId,
 * Anio and Periodo, with group and subgroup ids and the Grupal and SimulacionPrueba flags.
 */
namespace Cytevia.Dal
{
    public partial class Sp_User_SelectSimulacion_Result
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
