/*
 * Records time spent on a named step for a user, section and simulator; HasGrupal is an int, not a
 * bool.
 */
using System;

namespace Cytevia.Dto
{
    public class TiempoDto  {
        public string IdUsuario { get; set; }
        public string IdSeccion { get; set; }
        public int IdSimulador { get; set; }
        public int HasGrupal { get; set; }
        public TimeSpan TiempoPaso { get; set; }
        public string NombrePaso { get; set; }

    }
}
