/*
 * Declares what a business-layer class must provide for a diagnostic simulation. It loads and
 * resets a user's simulation data, reads steps, lists and user reports, and builds rankings and
 * several matrix results from an EntidadDiagnosticoDto. It also saves simulation,
 * balanced-scorecard, indicator and trace data, and returns an Excel file as a byte array. Callers
 * depend only on these signatures, so an implementation must supply every member.
 */
using System.Collections.Generic;
using Cytevia.Dto;

namespace Cytevia.Bl
{
    public interface IDiagnosticoEmpresarialBl
    {
        DatosUserDto SelectDatosSimulation(DatosUserDto data);

        bool RestartDataSimulation(DatosUserDto data);

        /// <summary>
        /// Returns one step for a simulator and step number; GetSteps returns the list for the same
        /// simulator and user without a step number.
        /// </summary>
        EscenarioDiagnosticoDto GetStep(
          int idSimulator,
          int stepNumber,
          DatosUserDto data);

        List<EscenarioDiagnosticoDto> GetSteps(
          int idSimulator,
          DatosUserDto data);

        List<ListaDto> GetList(int id, int idTipo);

        List<ReporteDiagnosticoDto> SelectUsers(string idGrupo, int idSimulador);

        List<FactorDiagnosticoDto> GetRankings(
          EntidadDiagnosticoDto entityDiagnostico,
          int idTipo);

        MatrizDto GetMatrix(
          EntidadDiagnosticoDto entityDiagnostico,
          int idTipo,
          int paso);

        MatrizMPCDto GetMatrixMPC(EntidadDiagnosticoDto entityDiagnostico, int paso);

        MatrizDOFADto GetMatrixDOFA(EntidadDiagnosticoDto entityDiagnostico, int paso);

        MatrizSpaceDto GetMatrixSpace(EntidadDiagnosticoDto entityDiagnostico, int paso);

        GraficoSpaceDto GetGraphicSpace(EntidadDiagnosticoDto entityDiagnostico);

        MatrizCpeDto GetMatrixCpe(EntidadDiagnosticoDto entityDiagnostico, int paso);

        /// <summary>
        /// Returns object, so callers must check or cast the result themselves.
        /// </summary>
        object AddUpdateSimulation(
          EntidadDiagnosticoDto entityDiagnostic,
          DatosUserDto dataSimulation,
          string dataJson,
          ModelPrincipal model);

        bool AddUpdateBalanced(
          DatosUserDto dataSimulation,
          BalancedScoreCardDto balancedModel);

        bool AddIndicator(
          DatosUserDto dataSimulation,
          IndicadorListaDto balancedModel);

        bool AddTrace(DatosUserDto dataSimulation, BSCSeguimientoDto balancedModel);

        byte[] GenerateExcel(string fileName, DatosUserDto dataSimulation, int evaluatedPeriod);
    }
}
