/*
 * Reports one student's plays: id, name, subgroup and a JugadasDto list that starts as null.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class ReporteSimulacionEstudiante
    {
        public string Id { get; set; }
        public string Nombre { get; set; }
        public string SubGrupo { get; set; }

        public List<JugadasDto> ListaJugadas { get; set; }
    }
}
