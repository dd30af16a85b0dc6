/*
 * Contract for the financial analysis simulator's business layer. It covers reading, creating and
 * saving a student's simulation state, assigning companies to a student or subgroup, and fetching
 * statement and results data for one or several analysis types. It also draws questions and
 * answers, lists group members and looks up a user by guid.
 */
using System.Collections.Generic;
using Cytevia.Dto;

namespace Cytevia.Bl
{
    public interface IAnalisisFinancieroBl
    {
        DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio);
        void ActualizarSimulacion(DatosUserDto data);
        EmpresaEstudianteDto SelectEmpresaEstudiante(DatosUserDto data, bool prueba);
        ListaEstadosFinancierosDto SelectInformacionEmpresa(int empresaId, string tipovariacion);
        ListaEstadosFinancierosDto SelectInformacionEmpresaList(int empresaId, List<string> analisisList);
        List<EstadosResultadosDto> SelectEstadosResultados(int empresaId, string analisis);
        List<EstadosResultadosDto> SelectEstadosResultadosList(int empresaId, List<string> analisis);
        List<CuestionarioDto> SelectPregruntas(int cantidad, string banco);
        PreguntasDto SelectRespuestas(CuestionarioDto data);
        List<JugadorDto> SelectGrupoEstudiantes(int idSimulador, string idGrupo);
        SeleccionEmpresaEstudiantes SelectEmpresaGrupo(DatosUserDto data);
        UserDto InformationUser(string guid);
    }
}
