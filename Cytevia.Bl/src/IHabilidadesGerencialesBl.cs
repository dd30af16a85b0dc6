/*
 * Declares operations for a managerial-skills simulation: fetching a test, validating a user,
 * saving simulation and finished-test models, running an evaluation, and reading tutor reports and
 * finished tests.
 */
using Cytevia.Dto;
using Cytevia.Dto.HabilidadesGerenciales;
using System.Collections.Generic;

namespace Cytevia.Bl
{
    public interface IHabilidadesGerencialesBl
    {
        TestDto GetTest(int idSimulator, int idTest, UserDto user);

        /// <summary>
        /// Returns validity as a bool and a genero flag through the out parameter, which every
        /// implementation must assign before returning.
        /// </summary>
        bool ValidUser(int idSimulador, string idUser, string idSeccion, out bool genero);

        bool SaveSimulacion(JHabilidadesGerenciales model);

        object ProcesoEvaluacion(CalificacionEvalDto input);

        List<ReportDto> SelectReportTutor(string idGrupo, int idSimulador);

        bool SaveTestFinalizado(JHabilidadesGerenciales model);

        List<TestFinalizadoDto> SelectPathTestFinalizado(
          string idUsuario,
          string idGrupo,
          int idSimulador,
          int indexInit,
          int indexLast);
    }
}
