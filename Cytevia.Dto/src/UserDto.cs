/*
 * One user with a string id, name and surname, email, role id and role name, a Guid string, group
 * and subgroup. IsGrupal is nullable, so null stays distinct from false.
 */
using System;

namespace Cytevia.Dto
{
    public class UserDto  {

        public string Id { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public string  Correo { get; set; }
        public int RolId { get; set; }
        public string Rol { get; set; }
        public string Guid { get; set; }
        public string Grupo { get; set; }
        public string SubGrupo { get; set; }
        public bool? IsGrupal { get; set; }
    }
}
