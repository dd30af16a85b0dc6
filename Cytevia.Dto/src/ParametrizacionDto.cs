/*
 * Settings that list roles by name and description, plus a Prueba flag that is false unless set.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class ParametrizacionDto
    {
        public List<RolesDto> Roles { get; set; }
        public bool Prueba { get; set; }
    }

    public class RolesDto
    {
        public string Nombre { get; set; }

        public string Descripcion { get; set; }
    }
}
