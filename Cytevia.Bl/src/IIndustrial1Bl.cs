/*
 * Declares operations for an industrial simulation: loading and updating a user's simulation and
 * restoring its initial data. It also compares a submitted Industrial1Dto against the group's
 * original parameters, reads the group's JSON structure, manages play dates, restores or changes
 * group parameterisation, and reports a group's selected companies and student plays.
 */
using Cytevia.Dto;
using Cytevia.Dto.Generic;
using System.Collections.Generic;

namespace Cytevia.Bl
{
    public interface IIndustrial1Bl
    {
        DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio);

        Industrial1Dto CompararConParametrosOriginales(string IdGrupo, int IdSimulador, Industrial1Dto simulationDto);

        string GetEstructJson(string idGrupo, int idSimulador);

        void ActualizarSimulacion(DatosUserDto data);

        void RestaurarADatosIniciales(DatosUserDto data);

        void UpdJugadas(List<CondicionesInicialesDto> input);

        void InsertFechasJugadas(List<CondicionesInicialesDto> input);

        void RestaurarParametrizacion(EstructuJsonGrupoDto input);

        void ModificarParametrizacionGrupo(EstructuJsonGrupoDto input);

        List<JugadaGrupoDto> SelectJugadas(string Grupo, int SimuladorId);

        SeleccionEmpresaEstudiantes SelectEmpresaGrupo(DatosUserDto data, int rolId);

        List<ReporteSimulacionEstudiante> SelectJugadasEstudiantesGrupo(string grupo, int simuladorid);
    }
}
