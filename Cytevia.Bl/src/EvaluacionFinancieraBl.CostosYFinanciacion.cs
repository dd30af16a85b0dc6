/*
 * Saves parts of a user's financial evaluation, which is stored as one JSON document per
 * simulator, user and section. Each public Save method reads that document through
 * _genericDal.ExistUser and deserializes it with Util.GetJsonEvaluacionFinanciera. It then changes
 * one part: variable costs, fixed costs, debts, dividend payment, scenario percentages or average
 * cost. Finally it serializes the whole document again and writes it back with UpdateUser,
 * together with the current PasoId. Escenario 1 targets the base figures, 2 targets
 * EscenarioPesimista and 3 targets EscenarioOptimista. Two private helpers spread annual
 * depreciation across five periods and zero five period accumulators.
 */
using Cytevia.Dal;
using System;
using System.Collections.Generic;
using System.Linq;
using Cytevia.Dto;
using Cytevia.Ado;
using System.ComponentModel.DataAnnotations;

namespace Cytevia.Bl
{
    public partial class EvaluacionFinancieraBl : IEvaluacionFinancieraBl
    {
        /// <summary>
        /// Data-access objects are created with each instance; the methods in this part read and
        /// write only through _genericDal.
        /// </summary>
        private readonly EvaluacionFinancieraDal _evaluacionFinanciera = new EvaluacionFinancieraDal();
        private readonly GenericDal _genericDal = new GenericDal();
        private readonly UsuarioAdo _usuarioAdo = new UsuarioAdo();

        /// <summary>
        /// Upserts one variable cost, keyed by the pair Id and IdProducto, then replaces the CVU
        /// totals and persists the document. It returns true whenever no exception is thrown.
        /// </summary>
        public bool SaveCostoVariable(JEvalFinancieraDto input)
        {
            //Obtener el Json de los usuarios
            var resultDatosUser = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion);
            // The stored row must exist for this simulator, user and section, because its
            // DatosVarsJson is read without a null check.
            var datosJson = Util.GetJsonEvaluacionFinanciera(resultDatosUser.DatosVarsJson);

            List<VariableEconomicaDto> lstVar = new List<VariableEconomicaDto>();

            // A null or empty stored list is replaced by a new list that holds only the incoming
            // cost.
            if (datosJson.ListCostoVariable != null && datosJson.ListCostoVariable.Count > 0)
            {
                // There is no break in the loop below, so every stored entry that matches Id and
                // IdProducto is updated. Only Nombre and the five periods are copied; any other
                // field of the stored entry keeps its old value.
                if (datosJson.ListCostoVariable.Count(x => x.Id == input.CostoVariable.Id && x.IdProducto == input.CostoVariable.IdProducto) > 0)
                {
                    foreach (var item in datosJson.ListCostoVariable)
                    {
                        if (item.Id == input.CostoVariable.Id && item.IdProducto == input.CostoVariable.IdProducto)
                        {
                            item.Nombre = input.CostoVariable.Nombre;
                            item.Periodo1 = input.CostoVariable.Periodo1;
                            item.Periodo2 = input.CostoVariable.Periodo2;
                            item.Periodo3 = input.CostoVariable.Periodo3;
                            item.Periodo4 = input.CostoVariable.Periodo4;
                            item.Periodo5 = input.CostoVariable.Periodo5;

                        }
                    }
                }
                else
                {
                    // No match: the input object itself is appended.
                    datosJson.ListCostoVariable.Add(input.CostoVariable);
                }

            }
            else
            {
                lstVar.Add(input.CostoVariable);
                datosJson.ListCostoVariable = lstVar;

            }

            // The totals list is taken wholesale from the input, not merged with the stored
            // totals.
            datosJson.ListTotalCvu = input.ListTotalCvu;
            foreach (var item in datosJson.ListTotalCvu)
            {
                // Math.Round with no mode uses banker's rounding: 1234.5 becomes 1234, 1235.5
                // becomes 1236, and 1235.4 becomes 1235.
                item.Periodo1 = Math.Round((double)item.Periodo1);
                item.Periodo2 = Math.Round((double)item.Periodo2);
                item.Periodo3 = Math.Round((double)item.Periodo3);
                item.Periodo4 = Math.Round((double)item.Periodo4);
                item.Periodo5 = Math.Round((double)item.Periodo5);
            }


            _genericDal.UpdateUser(new DatosUserDto()
            {
                Grupo = input.IdSeccion,
                IdentAlumno = input.IdUsuario,
                DatosVarsJson = Util.SetJsonEvaluacionFinanciera(datosJson),
                PasoId = input.PasoId,
                SimuladorId = input.IdSimulador
            });

            return true;
        }

        /// <summary>
        /// Stores the fixed-cost list for the scenario chosen by input.Escenario. An Escenario
        /// other than 1, 2 or 3 changes nothing, but the document is still written back.
        /// </summary>
        public bool SaveGastoFijo(JEvalFinancieraDto input)
        {
            //Obtener el Json de los usuarios
            var resultDatosUser = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion);
            var datosJson = Util.GetJsonEvaluacionFinanciera(resultDatosUser.DatosVarsJson);

            switch (input.Escenario)
            {
                case 1:
                    // Base scenario: the list replaces the stored one. Afterwards, any missing
                    // alternative scenario is given empty lists, so later code finds them
                    // non-null.
                    datosJson.ListCostoGastoFijo = input.ListCostoGastoFijo;
                    var itemTemporal = new EscenarioProbableDto { ListUnidadesProducto = new List<VariableEconomicaDto>(), ListResumenAnioNuevo = new List<VariableEconomicaDto>(), ListCostoGastoFijo = new List<VariableEconomicaDto>() };
                    if (datosJson.EscenarioPesimista == null)
                    {
                        // If both alternatives are null, both properties receive the same
                        // itemTemporal instance.
                        datosJson.EscenarioPesimista = itemTemporal;
                    }
                    if (datosJson.EscenarioOptimista == null)
                    {
                        datosJson.EscenarioOptimista = itemTemporal;
                    }

                    break;
                case 2:
                    if (datosJson.EscenarioPesimista != null)
                    {
                        // Only the list and PorcentajeCostoFijo are replaced; the scenario's other
                        // stored values stay. input.EscenarioPesimista must be non-null here and
                        // in the else branch.
                        datosJson.EscenarioPesimista.ListCostoGastoFijo = input.ListCostoGastoFijo;
                        datosJson.EscenarioPesimista.PorcentajeCostoFijo = input.EscenarioPesimista.PorcentajeCostoFijo;
                    }
                    else
                    {
                        // A newly created scenario has only these two values set; its other lists
                        // stay null, unlike the empty lists made in case 1.
                        datosJson.EscenarioPesimista = new EscenarioProbableDto
                        {
                            ListCostoGastoFijo = input.ListCostoGastoFijo,
                            PorcentajeCostoFijo = input.EscenarioPesimista.PorcentajeCostoFijo
                        };
                    }

                    break;
                case 3:
                    if (datosJson.EscenarioOptimista != null)
                    {
                        datosJson.EscenarioOptimista.ListCostoGastoFijo = input.ListCostoGastoFijo;
                        // Reads input.EscenarioOptimista, so the caller must send that object for
                        // Escenario 3.
                        datosJson.EscenarioOptimista.PorcentajeCostoFijo = input.EscenarioOptimista.PorcentajeCostoFijo;
                    }
                    else
                    {
                        datosJson.EscenarioOptimista = new EscenarioProbableDto
                        {
                            ListCostoGastoFijo = input.ListCostoGastoFijo,
                            PorcentajeCostoFijo = input.EscenarioOptimista.PorcentajeCostoFijo

                        };
                    }

                    break;

            }



            _genericDal.UpdateUser(new DatosUserDto()
            {
                Grupo = input.IdSeccion,
                IdentAlumno = input.IdUsuario,
                DatosVarsJson = Util.SetJsonEvaluacionFinanciera(datosJson),
                PasoId = input.PasoId,
                SimuladorId = input.IdSimulador
            });

            return true;
        }

        /// <summary>
        /// Upserts one debt, keyed by Id only.
        /// </summary>
        public bool SaveDeuda(JEvalFinancieraDto input)
        {
            //Obtener el Json de los usuarios
            var resultDatosUser = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion);
            var datosJson = Util.GetJsonEvaluacionFinanciera(resultDatosUser.DatosVarsJson);
            List<DeudaDto> lstDeuda = new List<DeudaDto>();
            if (datosJson.ListDeuda != null && datosJson.ListDeuda.Count > 0)
            {
                // Matching by Id: the first match gets the term, rate, initial value and condition
                // list from the input, and then the loop stops. Any later duplicate with the same
                // Id is left unchanged.
                if (datosJson.ListDeuda.Count(x => x.Id == input.Deuda.Id ) > 0)
                {
                    foreach (var item in datosJson.ListDeuda)
                    {
                        if (item.Id == input.Deuda.Id )
                        {
                            item.PlazoCredito = input.Deuda.PlazoCredito;
                            item.TasaInteres = input.Deuda.TasaInteres;
                            item.ValorInicial = input.Deuda.ValorInicial;
                            item.ListCondicionDeuda = input.Deuda.ListCondicionDeuda;
                            break;

                        }
                    }
                }
                else
                {
                    datosJson.ListDeuda.Add(input.Deuda);
                }

            }
            else
            {
                // When no debts are stored yet, the list starts with just this debt.
                lstDeuda.Add(input.Deuda);
                datosJson.ListDeuda = lstDeuda;

            }
            _genericDal.UpdateUser(new DatosUserDto()
            {
                Grupo = input.IdSeccion,
                IdentAlumno = input.IdUsuario,
                DatosVarsJson = Util.SetJsonEvaluacionFinanciera(datosJson),
                PasoId = input.PasoId,
                SimuladorId = input.IdSimulador
            });

            return true;
        }

        /// <summary>
        /// Replaces PagoDividendo wholesale with the input value, including when that value is
        /// null.
        /// </summary>
        public bool SavePagoDividendo(JEvalFinancieraDto input)
        {
            //Obtener el Json de los usuarios
            var resultDatosUser = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion);
            var datosJson = Util.GetJsonEvaluacionFinanciera(resultDatosUser.DatosVarsJson);

            datosJson.PagoDividendo = input.PagoDividendo;

            _genericDal.UpdateUser(new DatosUserDto()
            {
                Grupo = input.IdSeccion,
                IdentAlumno = input.IdUsuario,
                DatosVarsJson = Util.SetJsonEvaluacionFinanciera(datosJson),
                PasoId = input.PasoId,
                SimuladorId = input.IdSimulador
            });

            return true;

        }
        /// <summary>
        /// Stores a percentage list in an alternative scenario, using the scenario object sent by
        /// the caller rather than the stored one.
        /// </summary>
        public bool SavePorcentaje(JEvalFinancieraDto input)
        {
            //Obtener el Json de los usuarios
            var resultDatosUser = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion);
            var datosJson = Util.GetJsonEvaluacionFinanciera(resultDatosUser.DatosVarsJson);

            // Escenario 2 selects the pessimistic input; any other value, 1 included, selects the
            // optimistic input.
            var itemTemporal = input.Escenario == 2 ? input.EscenarioPesimista : input.EscenarioOptimista;

            // The target field depends on the stored TipoProceso, not on the input. 1 fills
            // PorcentajeProducto and 4 fills PorcentajeCostoVariable. Any other value stores the
            // scenario with no percentage change.
            switch (datosJson.TipoProceso)
            {
                case 1:
                    itemTemporal.PorcentajeProducto = input.ListPorcentaje;
                    break;
                case 4:
                    itemTemporal.PorcentajeCostoVariable = input.ListPorcentaje;
                    break;
            }

            // The stored scenario is replaced by the input object as a whole, so stored fields the
            // caller did not send are lost. Example: Escenario 3 with TipoProceso 4 puts
            // ListPorcentaje into input.EscenarioOptimista.PorcentajeCostoVariable and saves that
            // object as EscenarioOptimista.
            if (input.Escenario == 2)
            {
                datosJson.EscenarioPesimista = itemTemporal;
            }
            else
            {
                datosJson.EscenarioOptimista = itemTemporal;

            }

            _genericDal.UpdateUser(new DatosUserDto()
            {
                Grupo = input.IdSeccion,
                IdentAlumno = input.IdUsuario,
                DatosVarsJson = Util.SetJsonEvaluacionFinanciera(datosJson),
                PasoId = input.PasoId,
                SimuladorId = input.IdSimulador
            });

            return true;
        }

        /// <summary>
        /// Stores CostoPromedio_B at the base level or in one alternative scenario. A missing
        /// scenario is created holding only this value.
        /// </summary>
        public bool SaveResumenCostoPromedio(JEvalFinancieraDto input)
        {
            //Obtener el Json de los usuarios
            var resultDatosUser = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion);
            var datosJson = Util.GetJsonEvaluacionFinanciera(resultDatosUser.DatosVarsJson);

            switch (input.Escenario)
            {
                case 1:
                    datosJson.CostoPromedio_B = input.CostoPromedio_B;
                    break;
                case 2:
                    if (datosJson.EscenarioPesimista != null)
                    {
                        datosJson.EscenarioPesimista.CostoPromedio_B = input.CostoPromedio_B;
                    }
                    else
                    {
                        datosJson.EscenarioPesimista = new EscenarioProbableDto() { CostoPromedio_B = input.CostoPromedio_B };
                    }
                    break;

                case 3:
                    if (datosJson.EscenarioOptimista != null)
                    {
                        datosJson.EscenarioOptimista.CostoPromedio_B = input.CostoPromedio_B;

                    }
                    else
                    {
                        datosJson.EscenarioOptimista = new EscenarioProbableDto() { CostoPromedio_B = input.CostoPromedio_B };

                    }
                    break;
            }

            _genericDal.UpdateUser(new DatosUserDto()
            {
                Grupo = input.IdSeccion,
                IdentAlumno = input.IdUsuario,
                DatosVarsJson = Util.SetJsonEvaluacionFinanciera(datosJson),
                PasoId = input.PasoId,
                SimuladorId = input.IdSimulador
            });

            return true;
        }

        #region METODOS PRIVADOS

        /// <summary>
        /// Builds five-period depreciation: each of the first N periods gets the annual value,
        /// where N is AniosDepreciaciacion capped at 5, and the rest stay 0. Example: 3 years at
        /// 1000 gives 1000, 1000, 1000, 0, 0; 7 years gives 1000 in all five periods.
        /// </summary>
        private VariableEconomicaDto ProcessVariable(ActivoFijoDto item)
        {
            // Every period starts at zero, so a value of zero or a negative count yields an
            // all-zero row, because the default branch fills only when the count is 5 or more.
            var periodDepre = new VariableEconomicaDto()
            {
                Id = item.Id,
                Nombre = item.Nombre,
                Periodo1 = 0,
                Periodo2 = 0,
                Periodo3 = 0,
                Periodo4 = 0,
                Periodo5 = 0
            };

            switch (item.AniosDepreciaciacion)
            {
                case 1:
                    // The annual value goes through ToString and double.Parse; both use the
                    // current culture, so the text round-trips to a double.
                    periodDepre.Periodo1 = double.Parse(item.ValorAnualDepreciacion.ToString());
                    break;
                case 2:
                    periodDepre.Periodo1 = double.Parse(item.ValorAnualDepreciacion.ToString());
                    periodDepre.Periodo2 = double.Parse(item.ValorAnualDepreciacion.ToString());
                    break;
                case 3:
                    periodDepre.Periodo1 = double.Parse(item.ValorAnualDepreciacion.ToString());
                    periodDepre.Periodo2 = double.Parse(item.ValorAnualDepreciacion.ToString());
                    periodDepre.Periodo3 = double.Parse(item.ValorAnualDepreciacion.ToString());
                    break;
                case 4:
                    periodDepre.Periodo1 = double.Parse(item.ValorAnualDepreciacion.ToString());
                    periodDepre.Periodo2 = double.Parse(item.ValorAnualDepreciacion.ToString());
                    periodDepre.Periodo3 = double.Parse(item.ValorAnualDepreciacion.ToString());
                    periodDepre.Periodo4 = double.Parse(item.ValorAnualDepreciacion.ToString());
                    break;
                default:
                    // Inside default this check separates counts of 5 or more from counts of 0 or
                    // less.
                    if (item.AniosDepreciaciacion >= 5)
                    {
                        periodDepre.Periodo1 = double.Parse(item.ValorAnualDepreciacion.ToString());
                        periodDepre.Periodo2 = double.Parse(item.ValorAnualDepreciacion.ToString());
                        periodDepre.Periodo3 = double.Parse(item.ValorAnualDepreciacion.ToString());
                        periodDepre.Periodo4 = double.Parse(item.ValorAnualDepreciacion.ToString());
                        periodDepre.Periodo5 = double.Parse(item.ValorAnualDepreciacion.ToString());
                    }
                    break;

            }

            return periodDepre;
        }

        /// <summary>
        /// Sets all five out values to 0; the out modifiers require every one to be assigned before
        /// returning.
        /// </summary>
        private void ResetGenericVal(out double? periodo1, out double? periodo2, out double? periodo3, out double? periodo4, out double? periodo5)
        {
            periodo1 = 0;
            periodo2 = 0;
            periodo3 = 0;
            periodo4 = 0;
            periodo5 = 0;
        }


        #endregion

    }
}
