/*
 * Declares loading and updating a user's fiscal-policy simulation, selecting a country from the
 * user's data, and listing a group's students.
 */
using System.Collections.Generic;
using Cytevia.Dto;

namespace Cytevia.Bl
{
    public interface IPoliticaFiscalBl
    {
        DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio);

        void ActualizarSimulacion(DatosUserDto data);

        PoliticaFiscalDto SelectCountry(DatosUserDto data);

        List<JugadorDto> SelectGrupoEstudiantes(int idSimulador, string idGrupo);
    }
}
