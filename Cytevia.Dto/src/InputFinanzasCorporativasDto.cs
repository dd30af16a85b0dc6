/*
 * Extends ValoresEmpresaDto with the simulator id, student identifier and group, so one object
 * carries both the values and their owner.
 */
using Cytevia.Dto;

namespace Cytevia.Dto
{
    public class InputFinanzasCorporativasDto: ValoresEmpresaDto  {
        public int SimuladorId { get; set; }
        public string IdentAlumno { get; set; }
        public string Grupo { get; set; }

    }
}
