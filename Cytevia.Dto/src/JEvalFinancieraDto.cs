/*
 * Carries the state of one financial-evaluation exchange. First come the identifiers: user,
 * section, subgroup, simulator, step, a test-run flag and the step's justification. Then it holds
 * lists of company types, companies, fixed and intangible assets, products, per-period economic
 * variables, debts and their conditions, cost summaries, percentages and step justifications.
 * Beside those lists sit single fields of the same element types, and pessimistic and optimistic
 * scenarios. Every list and object starts as null and numbers start at zero, so code reading it
 * must cope with partly filled instances.
 */
using Cytevia.Dto.EvaluacionFinanciera;
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class JEvalFinancieraDto  {

        public string IdUsuario { get; set; }
        public string IdSeccion { get; set; }
        public string IdSubGrupo { get; set; }
        public int IdSimulador { get; set; }
        public int PasoId { get; set; }
        public bool SimulacionPrueba { get; set; }
        public string PasoJustificacion { get; set; }


        //Listas
        public List<TipoEmpresaDto> ListTipoEmpresa { get; set; }
        public List<ActivoFijoDto> ListActivoFijo { get; set; }
        public List<ProductoDto> ListProducto { get; set; }
        public List<VariableEconomicaDto> ListUnidadesProducto { get; set; }
        public List<EmpresaDto> ListEmpresa { get; set; }
        public List<EmpresaDto> ListEmpresaSimulacion { get; set; }
        public List<VariableEconomicaDto> ListDepreciacion { get; set; }
        public List<VariableEconomicaDto> ListCapitalTrabajo { get; set; }
        public List<VariableEconomicaDto> ListCostoVariable { get; set; }
        public List<VariableEconomicaDto> ListTotalCvu { get; set; }
        public List<VariableEconomicaDto> ListCostoGastoFijo { get; set; }
        public List<ActivoIntangibleDto> ListActivoIntangible { get; set; }
        public List<DeudaDto> ListDeuda { get; set; }
        /// <summary>
        /// A flat condition list beside the ones nested inside each DeudaDto; this type does not
        /// link the two.
        /// </summary>
        public List<CondicionDeudaDto> ListCondicionDeuda { get; set; }
        public List<ResumenCostoDto> ListResumenCosto { get; set; }
        public List<VariableEconomicaDto> ListResumenAnioNuevo { get; set; }
        public InversionDto Inversion { get; set; }
        public List<JustificacionPasoDto> ListJustificacionPaso { get; set; }
        public List<PorcentajeDto> ListPorcentaje { get; set; }
        
        /// <summary>
        /// Single instances of the list element types above; nothing here ties any of them to an
        /// entry in the matching list.
        /// </summary>
        public TipoEmpresaDto EmpresaInicial { get; set; }
        public ActivoFijoDto ActivoFijo { get; set; }
        public ActivoIntangibleDto ActivoIntangible { get; set; }
        public ProductoDto Producto { get; set; }
        public VariableEconomicaDto CapitalTrabajo { get; set; }
        public VariableEconomicaDto CostoVariable { get; set; }
        public VariableEconomicaDto GastoCostoFijo { get; set; }
        public VariableEconomicaDto PagoDividendo { get; set; }
        public DeudaDto Deuda { get; set; }
        /// <summary>
        /// Plain int selectors with no range enforced here; they read zero when unset.
        /// </summary>
        public int TipoProceso { get; set; }
        public int Escenario { get; set; }
        public CondicionDeudaDto CondicionDeuda { get; set; }
        /// <summary>
        /// Both scenarios use EscenarioProbableDto, so each carries its own percentages, variable
        /// lists and CostoPromedio_B.
        /// </summary>
        public EscenarioProbableDto EscenarioPesimista { get; set; }
        public EscenarioProbableDto EscenarioOptimista { get; set; }
        /// <summary>
        /// Same B-typed field as in EscenarioProbableDto, held separately at this level.
        /// </summary>
        public B CostoPromedio_B { get; set; }
    }
}
