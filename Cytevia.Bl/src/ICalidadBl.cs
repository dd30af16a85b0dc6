/*
 * Contract for loading quality-simulator state, getting a group's company by role and restoring
 * tutor data.
 */
using Cytevia.Dto;

namespace Cytevia.Bl
{
    public interface ICalidadBl
    {
        DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio);
        CalidadDto SelectEmpresaGrupo(DatosUserDto data, int rolId);
        void RestaurarDatosTutor(DatosUserDto data);
    }
}
