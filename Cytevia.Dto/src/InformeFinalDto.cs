/*
 * Carries a final report for a user, section and simulator: the report text, a finished flag, and
 * a path with a file name.
 */
namespace Cytevia.Dto
{
    public class InformeFinalDto  {
        public string IdUsuario { get; set; }
        public string IdSeccion { get; set; }
        public bool SimulacionTerminada { get; set; }
        public int IdSimulador { get; set; }
        public string InformeFinal { get; set; }
        public string Path { get; set; }
        public string NombreArchivo { get; set; }
    }
}
