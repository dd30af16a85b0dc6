/*
 * Declares a corporate-finance simulation's operations: loading simulation data with a first-start
 * flag, updating it, selecting or modifying a company result, and listing a group's students.
 */
using Cytevia.Dto;
using System.Collections.Generic;

namespace Cytevia.Bl
{
    public interface IFinanzasCorporativasBl
    {
        DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio);

        void ActualizarSimulacion(DatosUserDto data);

        FinanzasCorporativasDto SeleccionEmpresa(DatosUserDto data);

        FinanzasCorporativasDto ModificaDatos(DatosUserDto data);

        List<JugadorDto> SelectGrupoEstudiantes(int idSimulador, string idGrupo);
    }
}
