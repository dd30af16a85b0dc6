/*
 * Carries report request parameters (string group and subgroup ids plus an int simulator id) and
 * per-user rows whose progress is text.
 */
namespace Cytevia.Dto.Reporte
{
    public class ReporteParametroDto
    {
        public string IdGrupo { get; set; }
        public string IdSubgrupo { get; set; }
        public int IdSimulador { get; set; }
    }

    public class UserReporteDto
    {
        public string IdUsuario { get; set; }
        public string Usuario { get; set; }
        public string Progreso { get; set; }
    }
}
