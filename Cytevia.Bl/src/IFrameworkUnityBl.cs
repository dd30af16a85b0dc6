/*
 * Declares loading a user's simulation data, inserting, updating and reading a group's play dates
 * for a simulator, and listing the students of a group.
 */
using Cytevia.Dto;
using Cytevia.Dto.Generic;
using System.Collections.Generic;

namespace Cytevia.Bl
{
    public interface IFrameworkUnityBl
    {
        DatosSimulacionDto SelectDataSimulation(DatosUserDto data);

        void InsertDates(List<JugadaGrupoDto> listdates);

        void UpdateDates(List<JugadaGrupoDto> listdates);

        List<JugadaGrupoDto> SelectDates(string idGroup, int idSimulator);

        List<JugadorDto> SelectStudents(int idSimulator, string idGroup);
    }
}
