/*
 * Declares the business operations of a financial-evaluation simulation. Reads cover economic
 * variables, sector companies, investments, assets, costs, debts, cash flow and products, and most
 * are keyed by the same triple of idSimulator, idUser and idSeccion, which identifies one user's
 * simulation. The Save methods each take a JEvalFinancieraDto and report their outcome as a bool.
 */
using System.Collections.Generic;
using Cytevia.Dto;

namespace Cytevia.Bl
{
    public interface IEvaluacionFinancieraBl
    {
        VariableEconomicaDto SelectVarEconomicaById(int id);

        List<EmpresaDto> SelectListSectorEconomico(int idSimulator);

        /// <summary>
        /// Unlike the other save methods, takes an EstructJsonDto and returns nothing, so a caller
        /// gets no success flag.
        /// </summary>
        void SaveSectorEconomico(EstructJsonDto input);

        InversionDto SelectInversionUser(
          int idSimulator,
          string idUser,
          string idSeccion);

        /// <summary>
        /// Returns object instead of a typed list, so callers cast the result.
        /// </summary>
        object GetListEmpresa(int idSimulator);

        VariableEconomicaDto GetPagoDividendo(
          int idSimulator,
          string idUser,
          string idSeccion);

        JEvalFinancieraDto GetSimulacionUser(
          int idSimulator,
          string idUser,
          string idSeccion);

        List<VariableEconomicaDto> SelectListVariableEconomica();

        /// <summary>
        /// Takes an idSubGrupo on top of the usual user triple and returns an untyped object.
        /// </summary>
        object EmpresaInicial(
          int idSimulator,
          string idUser,
          string idSeccion,
          string idSubGrupo);

        List<ActivoFijoDto> GetListActivoFijo(int idSimulator);

        List<ActivoFijoDto> GetListActivoFijoByUser(
          int idSimulator,
          string idUser,
          string idSeccion);

        List<VariableEconomicaDto> GetListMercadoCapital(int idSimulator);

        List<VariableEconomicaDto> GetListCapitalTrabajoUser(
          int idSimulator,
          string idUser,
          string idSeccion);

        List<JustificacionPasoDto> GetListJustificacionPaso(
          int idSimulator,
          string idUser,
          string idSeccion);

        List<VariableEconomicaDto> GetListCostoVariable(
          int idSimulator,
          string idUser,
          string idSeccion);

        List<VariableEconomicaDto> GetListGastoFijo(
          int idSimulator,
          string idUser,
          string idSeccion);

        List<DeudaDto> GetListDeuda(
          int idSimulator,
          string idUser,
          string idSeccion);

        /// <summary>
        /// GetListResumenCosto and GetFlujoCaja add an idEscenario to the user triple, so the same
        /// user can have results for each scenario.
        /// </summary>
        List<ResumenCostoDto> GetListResumenCosto(
          int idSimulator,
          string idUser,
          string idSeccion,
          int idEscenario);

        List<ActivoIntangibleDto> GetListActivoIntangible(
          int idSimulator,
          string idUser,
          string idSeccion);

        EstadoFinancieroDto GetFlujoCaja(
          int idSimulator,
          string idUser,
          string idSeccion,
          int idEscenario);

        List<ProductoDto> SelectListProduct(
          int idSimulator,
          string idUser,
          string idSeccion);

        /// <summary>
        /// Every Save method from here on shares one input type, so each implementation reads only
        /// the part of JEvalFinancieraDto it needs; apart from exceptions, the bool is the only way
        /// the outcome is reported.
        /// </summary>
        bool SaveJustificacionPaso(JEvalFinancieraDto input);

        bool SaveProducto(JEvalFinancieraDto input);

        bool SaveInversionEstudiante(JEvalFinancieraDto input);

        bool SaveActivoFijo(JEvalFinancieraDto input);

        bool SaveActivoIntangible(JEvalFinancieraDto input);

        bool SaveWorkCapital(JEvalFinancieraDto input);

        bool SaveCostoVariable(JEvalFinancieraDto input);

        bool SaveDeuda(JEvalFinancieraDto input);

        bool SavePagoDividendo(JEvalFinancieraDto input);

        bool SaveGastoFijo(JEvalFinancieraDto input);

        bool SaveResumenCosto(JEvalFinancieraDto input);

        /// <summary>
        /// Takes a single VariableEconomicaDto, unlike the JEvalFinancieraDto-based saves around
        /// it.
        /// </summary>
        bool UpdateVariableEconomica(VariableEconomicaDto input);

        bool SavePorcentaje(JEvalFinancieraDto input);

        bool SaveResumenCostoVariable(JEvalFinancieraDto input);

        bool SaveResumenCostoPromedio(JEvalFinancieraDto input);
    }
}
