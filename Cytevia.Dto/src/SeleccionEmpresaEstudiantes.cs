/*
 * Pairs a list of students with the int Empresa they chose.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class SeleccionEmpresaEstudiantes
    {
        public List<UserDto> Estudiantes { get; set; }
        public int Empresa { get; set; }
    }
}
