/*
 * Stores one student's answers for several steps of a financial evaluation, kept as a single JSON
 * document on that student's record. Each Save method finds the record with ExistUser, turns
 * DatosVarsJson into an object through Util.GetJsonEvaluacionFinanciera, changes one section,
 * serializes the whole object again and writes it with UpdateUser. Each call therefore rewrites
 * the full document, so every section survives only because it is read back before being written.
 * Escenario values 1, 2 and 3 select the base lists, EscenarioPesimista and EscenarioOptimista.
 * SaveInversionEstudiante is the one method here that inserts a record when it has no JSON; the
 * other Save methods read result.DatosVarsJson directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cytevia.Dal;
using Cytevia.Dto;

namespace Cytevia.Bl
{
    public partial class EvaluacionFinancieraBl : IEvaluacionFinancieraBl
    {
        /// <summary>
        /// Sets the text for step input.PasoId in ListJustificacionPaso, then writes the document
        /// back. If ExistUser returns null, nothing is stored, yet the method still returns true.
        /// </summary>
        public bool SaveJustificacionPaso(JEvalFinancieraDto input)
        {
            // The trailing false is passed straight to ExistUser; the same argument is used by
            // every lookup in this file.
            var result = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion,false);
            var listJustificacionPaso = new List<JustificacionPasoDto>();

            if (result != null)
            {
                var datosVar = Util.GetJsonEvaluacionFinanciera(result.DatosVarsJson);
                // A null list and an empty list are handled alike: both lead to the else branch,
                // which attaches a new one-entry list.
                if (datosVar.ListJustificacionPaso != null && datosVar.ListJustificacionPaso.Count > 0)
                {
                    // The Count pass only chooses between updating and adding. The loop below has
                    // no break, so if several entries share this IdPaso, every one of them gets
                    // the new text.
                    if (datosVar.ListJustificacionPaso.Count(x => x.IdPaso == input.PasoId) > 0)
                    {
                        foreach (var item in (datosVar.ListJustificacionPaso))
                        {
                            if (item.IdPaso == input.PasoId)
                            {
                                item.Justificacion = input.PasoJustificacion;
                            }
                        }
                    }
                    else
                    {
                        // A step not yet in the list is appended, so entries stay in the order
                        // their steps were first saved, not in step order.
                        datosVar.ListJustificacionPaso.Add(new JustificacionPasoDto()
                        {
                            Justificacion = input.PasoJustificacion,
                            IdPaso = input.PasoId
                        });
                    }
                }
                else
                {
                    listJustificacionPaso.Add(new JustificacionPasoDto() { Justificacion = input.PasoJustificacion, IdPaso = input.PasoId });
                    datosVar.ListJustificacionPaso = listJustificacionPaso;
                }

                // The record written here is new and carries only the identifiers and the JSON,
                // with PasoId set to the step just justified.
                _genericDal.UpdateUser(new DatosUserDto
                {
                    DatosVarsJson = Util.SetJsonEvaluacionFinanciera(datosVar),
                    PasoId = input.PasoId,
                    IdentAlumno = input.IdUsuario,
                    SimuladorId = input.IdSimulador,
                    Grupo = input.IdSeccion
                });

            }

            return true;
        }

        /// <summary>
        /// Saves the investment answer. With existing JSON, only Inversion is replaced and the
        /// record that was loaded is written back unchanged otherwise. Without JSON, a new record
        /// is inserted. Either way it returns true.
        /// </summary>
        public bool SaveInversionEstudiante(JEvalFinancieraDto input)
        {
            var result = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion, false);
            // This reads DatosVarsJson directly, so a user with no record at all does not reach
            // the insert branch; only a record whose JSON is null does.
            if (result.DatosVarsJson != null)
            {
                var datosVar = Util.GetJsonEvaluacionFinanciera(result.DatosVarsJson);
                datosVar.Inversion = input.Inversion;
                result.DatosVarsJson = Util.SetJsonEvaluacionFinanciera(datosVar);
                // The loaded object is passed back as it is, so SubGrupo, SimulacionPrueba and any
                // other fields it holds are kept.
                _genericDal.UpdateUser(result);
                return true;
            }
            else
            {
                var resultNew = new DatosUserDto();
                // The first document stored is the serialized input itself, including its
                // Inversion and whatever else the request carried, not an empty evaluation.
                resultNew.DatosVarsJson = Util.SetJsonEvaluacionFinanciera(input);
                resultNew.IdentAlumno = input.IdUsuario;
                resultNew.SimuladorId = input.IdSimulador;
                resultNew.PasoId = input.PasoId;
                resultNew.Grupo = input.IdSeccion;
                // SubGrupo and SimulacionPrueba are set only here, when the record is created. The
                // UpdateUser calls in the other Save methods do not fill them.
                resultNew.SubGrupo = input.IdSubGrupo;
                resultNew.SimulacionPrueba = input.SimulacionPrueba;
                _genericDal.InsertSimulacion(resultNew);

                return true;
            }
        }

        /// <summary>
        /// Adds or updates one fixed asset in ListActivoFijo and keeps ListDepreciacion in step
        /// with it. ProcessVariable turns each asset into a depreciation row, and rows are matched
        /// to their assets by the Id that ProcessVariable returns.
        /// </summary>
        public bool SaveActivoFijo(JEvalFinancieraDto input)
        {
            var result = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion, false);
            var datosVar = Util.GetJsonEvaluacionFinanciera(result.DatosVarsJson);
            var listActivoFijo = new List<ActivoFijoDto>();
            // This empty list is attached as ListDepreciacion whenever the document has none,
            // whether in the update branch, the append branch or the first-asset branch.
            var ListVariableEconomica = new List<VariableEconomicaDto>();
            if (datosVar.ListActivoFijo != null && datosVar.ListActivoFijo.Count > 0)
            {
                // Assets are matched by Id. The loop below has no break, so every asset with this
                // Id is updated, and each one gets its depreciation row synced.
                if (datosVar.ListActivoFijo.Count(x => x.Id == input.ActivoFijo.Id) > 0)
                {
                    foreach (var item in datosVar.ListActivoFijo)
                    {
                        if (item.Id == input.ActivoFijo.Id)
                        {
                            item.AniosDepreciaciacion = input.ActivoFijo.AniosDepreciaciacion;
                            item.Valor = input.ActivoFijo.Valor;
                            item.ValorAnualDepreciacion = input.ActivoFijo.ValorAnualDepreciacion;
                            // Depreciation is worked out again from the asset's values just
                            // updated, so the row below shows the new value and the new years.
                            var itemProcess = ProcessVariable(item);
                            if (datosVar.ListDepreciacion != null && datosVar.ListDepreciacion.Count > 0)
                            {
                                // Only the five period values are copied onto the existing row.
                                // Its Id, its creation stamp and any other fields stay as they
                                // were.
                                if (datosVar.ListDepreciacion.Count(x => x.Id == itemProcess.Id) > 0)
                                {
                                    foreach (var itemVariable in datosVar.ListDepreciacion)
                                    {
                                        if (itemVariable.Id == itemProcess.Id)
                                        {
                                            itemVariable.Periodo1 = itemProcess.Periodo1;
                                            itemVariable.Periodo2 = itemProcess.Periodo2;
                                            itemVariable.Periodo3 = itemProcess.Periodo3;
                                            itemVariable.Periodo4 = itemProcess.Periodo4;
                                            itemVariable.Periodo5 = itemProcess.Periodo5;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // ProcessVariable is called again rather than reusing
                                    // itemProcess; the row comes from the same updated item.
                                    var itemVailableNew = ProcessVariable(item);
                                    datosVar.ListDepreciacion.Add(itemVailableNew);
                                }
                            }
                            else
                            {
                                // This branch is reached when assets exist but ListDepreciacion is
                                // null or empty, so it starts a new depreciation list holding only
                                // this asset's row.
                                var itemVailable = ProcessVariable(item);
                                ListVariableEconomica.Add(itemVailable);
                                datosVar.ListDepreciacion = ListVariableEconomica;
                            }
                        }
                    }
                }
                else
                {
                    var vEconomica = ProcessVariable(input.ActivoFijo);
                    // The input object itself goes into the list. Unlike the first-asset branch,
                    // no CreadoEn or CreadoPor is stamped on its depreciation row.
                    datosVar.ListActivoFijo.Add(input.ActivoFijo);
                    // Only a null list is replaced here; an empty list is kept and the row is
                    // appended to it.
                    if (datosVar.ListDepreciacion == null)
                        datosVar.ListDepreciacion = ListVariableEconomica;
                    datosVar.ListDepreciacion.Add(vEconomica);
                }
            }
            else
            {

                listActivoFijo.Add(input.ActivoFijo);
                var itemVailable = ProcessVariable(input.ActivoFijo);
                // DateTime.Now is local server time. Only the depreciation row is stamped; the
                // asset object is stored as it arrived.
                itemVailable.CreadoEn = DateTime.Now;
                itemVailable.CreadoPor = input.IdUsuario;
                ListVariableEconomica.Add(itemVailable);
                datosVar.ListActivoFijo = listActivoFijo;
                datosVar.ListDepreciacion = ListVariableEconomica;
            }
            // The section is written back under input.PasoId together with the user, simulator and
            // section identifiers.
            _genericDal.UpdateUser(new DatosUserDto
            {
                DatosVarsJson = Util.SetJsonEvaluacionFinanciera(datosVar),
                PasoId = input.PasoId,
                IdentAlumno = input.IdUsuario,
                SimuladorId = input.IdSimulador,
                Grupo = input.IdSeccion
            });

            return true;
        }

        /// <summary>
        /// Adds or updates one intangible asset in ListActivoIntangible. Values are copied field by
        /// field into the stored entry or into a new DTO, so the input object never becomes part of
        /// the document.
        /// </summary>
        public bool SaveActivoIntangible(JEvalFinancieraDto input)
        {
            var result = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion, false);
            var datosVar = Util.GetJsonEvaluacionFinanciera(result.DatosVarsJson);
            var listActivoIntangible = new List<ActivoIntangibleDto>();
            if (datosVar.ListActivoIntangible != null && datosVar.ListActivoIntangible.Count > 0)
            {
                // Entries are matched by Id. The break below means only the first match is
                // updated, unlike the loops in SaveJustificacionPaso and SaveActivoFijo.
                if (datosVar.ListActivoIntangible.Count(x => x.Id == input.ActivoIntangible.Id) > 0)
                {
                    foreach (var item in datosVar.ListActivoIntangible)
                    {
                        if (item.Id == input.ActivoIntangible.Id)
                        {
                            // Both sides are already equal here, so assigning the Id leaves it
                            // unchanged.
                            item.Id = input.ActivoIntangible.Id;
                            item.AnioMortizacion = input.ActivoIntangible.AnioMortizacion;
                            item.Nombre = input.ActivoIntangible.Nombre;
                            item.Periodo1 = input.ActivoIntangible.Periodo1;
                            item.Periodo2 = input.ActivoIntangible.Periodo2;
                            item.Periodo3 = input.ActivoIntangible.Periodo3;
                            item.Periodo4 = input.ActivoIntangible.Periodo4;
                            item.Periodo5 = input.ActivoIntangible.Periodo5;
                            item.Valor = input.ActivoIntangible.Valor;
                            item.ValorAmortizacionAnual = input.ActivoIntangible.ValorAmortizacionAnual;
                            break;
                        }
                    }
                }
                else
                {
                    // The five period values come from the request as they are; nothing here works
                    // out the amortization.
                    datosVar.ListActivoIntangible.Add(new ActivoIntangibleDto()
                    {
                        Id = input.ActivoIntangible.Id,
                        AnioMortizacion = input.ActivoIntangible.AnioMortizacion,
                        Nombre = input.ActivoIntangible.Nombre,
                        Periodo1 = input.ActivoIntangible.Periodo1,
                        Periodo2 = input.ActivoIntangible.Periodo2,
                        Periodo3 = input.ActivoIntangible.Periodo3,
                        Periodo4 = input.ActivoIntangible.Periodo4,
                        Periodo5 = input.ActivoIntangible.Periodo5,
                        Valor = input.ActivoIntangible.Valor,
                        ValorAmortizacionAnual = input.ActivoIntangible.ValorAmortizacionAnual
                    });
                }
            }
            else
            {
                // This builds the same copy as the append branch, for a document with no
                // intangible list yet, or an empty one.
                listActivoIntangible.Add(new ActivoIntangibleDto()
                {
                    Id = input.ActivoIntangible.Id,
                    AnioMortizacion = input.ActivoIntangible.AnioMortizacion,
                    Nombre = input.ActivoIntangible.Nombre,
                    Periodo1 = input.ActivoIntangible.Periodo1,
                    Periodo2 = input.ActivoIntangible.Periodo2,
                    Periodo3 = input.ActivoIntangible.Periodo3,
                    Periodo4 = input.ActivoIntangible.Periodo4,
                    Periodo5 = input.ActivoIntangible.Periodo5,
                    ValorAmortizacionAnual = input.ActivoIntangible.ValorAmortizacionAnual,
                    Valor = input.ActivoIntangible.Valor
                });
                datosVar.ListActivoIntangible = listActivoIntangible;
            }

            _genericDal.UpdateUser(new DatosUserDto
            {
                DatosVarsJson = Util.SetJsonEvaluacionFinanciera(datosVar),
                PasoId = input.PasoId,
                IdentAlumno = input.IdUsuario,
                SimuladorId = input.IdSimulador,
                Grupo = input.IdSeccion
            });

            return true;
        }

        /// <summary>
        /// Replaces ListProducto with the input's list and stores the input's unit forecast for one
        /// scenario, rounded to whole units by Redondear.
        /// </summary>
        public bool SaveProducto(JEvalFinancieraDto input)
        {
            var result = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion, false);
            var datosVar = Util.GetJsonEvaluacionFinanciera(result.DatosVarsJson);
            // ListProducto is replaced for every Escenario value. An Escenario other than 1, 2 or
            // 3 changes only this list.
            datosVar.ListProducto = input.ListProducto;
            //unidades roundear
            switch (input.Escenario)
            {
                case 1:
                    // Redondear rounds the input's own list in place and returns that same list,
                    // so the stored list and input.ListUnidadesProducto are one object.
                    datosVar.ListUnidadesProducto = Redondear(input.ListUnidadesProducto);
                    break;
                case 2:
                    // When a pessimistic scenario already exists, only its percentage and units
                    // are replaced; every other field it holds is kept.
                    if (datosVar.EscenarioPesimista != null)
                    {
                        datosVar.EscenarioPesimista.PorcentajeProducto = input.EscenarioPesimista.PorcentajeProducto;
                        datosVar.EscenarioPesimista.ListUnidadesProducto = Redondear(input.ListUnidadesProducto);

                    }
                    else
                    {
                        // A missing scenario is created with just units and PorcentajeProducto;
                        // its other fields stay unset until their own steps save them.
                        datosVar.EscenarioPesimista = new EscenarioProbableDto()
                        {
                            ListUnidadesProducto = Redondear(input.ListUnidadesProducto),
                            PorcentajeProducto = input.EscenarioPesimista.PorcentajeProducto
                        };

                    }
                    break;
                case 3:
                    // This mirrors case 2, but for EscenarioOptimista and the input's optimistic
                    // percentage.
                    if (datosVar.EscenarioOptimista != null)
                    {
                        datosVar.EscenarioOptimista.ListUnidadesProducto = Redondear(input.ListUnidadesProducto);
                        datosVar.EscenarioOptimista.PorcentajeProducto = input.EscenarioOptimista.PorcentajeProducto;
                    }
                    else
                    {
                        datosVar.EscenarioOptimista = new EscenarioProbableDto()
                        {
                            ListUnidadesProducto = Redondear(input.ListUnidadesProducto),
                            PorcentajeProducto = input.EscenarioOptimista.PorcentajeProducto
                        };

                    }
                    break;
            }

            _genericDal.UpdateUser(new DatosUserDto
            {
                DatosVarsJson = Util.SetJsonEvaluacionFinanciera(datosVar),
                PasoId = input.PasoId,
                IdentAlumno = input.IdUsuario,
                SimuladorId = input.IdSimulador,
                Grupo = input.IdSeccion
            });

            return true;
        }

        /// <summary>
        /// Rounds Periodo0 through Periodo4 of each row to whole numbers in place and returns the
        /// same list. Periodo5 is left as it is. Math.Round with no mode rounds halves to the even
        /// neighbour, so 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        public List<VariableEconomicaDto> Redondear(List<VariableEconomicaDto> List)
        {
            foreach (var item in List)
            {
                item.Periodo0 = Math.Round((double)item.Periodo0);
                item.Periodo1 = Math.Round((double)item.Periodo1);
                item.Periodo2 = Math.Round((double)item.Periodo2);
                item.Periodo3 = Math.Round((double)item.Periodo3);
                item.Periodo4 = Math.Round((double)item.Periodo4);
            }
            return List;
        }
        /// <summary>
        /// Adds or updates one working-capital row in ListCapitalTrabajo, matched by Id. An update
        /// overwrites Periodo1 to Periodo5 and stamps ModificadoEn/ModificadoPor, while a new row
        /// is stamped with CreadoEn/CreadoPor.
        /// </summary>
        public bool SaveWorkCapital(JEvalFinancieraDto input)
        {
            var result = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion, false);
            var datosVar = Util.GetJsonEvaluacionFinanciera(result.DatosVarsJson);
            var listWorkCapital = new List<VariableEconomicaDto>();
            if (datosVar.ListCapitalTrabajo != null && datosVar.ListCapitalTrabajo.Count > 0)
            {
                // Only the first row with this Id is updated, because of the break below.
                if (datosVar.ListCapitalTrabajo.Count(x => x.Id == input.CapitalTrabajo.Id) > 0)
                {
                    foreach (var item in datosVar.ListCapitalTrabajo)
                    {
                        if (item.Id == input.CapitalTrabajo.Id)
                        {
                            item.Periodo1 = input.CapitalTrabajo.Periodo1;
                            item.Periodo2 = input.CapitalTrabajo.Periodo2;
                            item.Periodo3 = input.CapitalTrabajo.Periodo3;
                            item.Periodo4 = input.CapitalTrabajo.Periodo4;
                            item.Periodo5 = input.CapitalTrabajo.Periodo5;
                            item.ModificadoEn = DateTime.Now;
                            item.ModificadoPor = input.IdUsuario;
                            break;
                        }
                    }
                }
                else
                {
                    // The input object is stamped and appended as it is, so the fields it carried
                    // besides the stamps are stored unchanged.
                    input.CapitalTrabajo.CreadoEn = DateTime.Now;
                    input.CapitalTrabajo.CreadoPor = input.IdUsuario;
                    datosVar.ListCapitalTrabajo.Add(input.CapitalTrabajo);
                }
            }
            else
            {
                input.CapitalTrabajo.CreadoEn = DateTime.Now;
                input.CapitalTrabajo.CreadoPor = input.IdUsuario;
                listWorkCapital.Add(input.CapitalTrabajo);
                datosVar.ListCapitalTrabajo = listWorkCapital;
            }
            _genericDal.UpdateUser(new DatosUserDto { Grupo = input.IdSeccion, IdentAlumno = input.IdUsuario, DatosVarsJson = Util.SetJsonEvaluacionFinanciera(datosVar), PasoId = input.PasoId, SimuladorId = input.IdSimulador });
            return true;
        }

        /// <summary>
        /// Stores the cost summary and works out the projected prices by year for one scenario. A
        /// client list is accepted as the projection for Escenario 1 when it has at least one row,
        /// but for 2 and 3 only when it has more than one.
        /// </summary>
        public bool SaveResumenCosto(JEvalFinancieraDto input)
        {
            var result = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion, false);
            var datosVar = Util.GetJsonEvaluacionFinanciera(result.DatosVarsJson);

            // This has to be set before case 1, which projects from datosVar.ListResumenCosto.
            datosVar.ListResumenCosto = input.ListResumenCosto;

            switch (input.Escenario)
            {
                case 1:
                    // input.ListResumenAnioNuevo is read without a null check, here and in cases 2
                    // and 3, so callers must send at least an empty list.
                    if (input.ListResumenAnioNuevo.Count > 0)
                    {
                        datosVar.ListResumenAnioNuevo = input.ListResumenAnioNuevo;
                    }
                    else
                    {
                        // A null percentage list selects the base formula in
                        // CalculateResumenAnioNuevo.
                        datosVar.ListResumenAnioNuevo = CalculateResumenAnioNuevo(datosVar.ListResumenCosto, null);
                    }
                    break;
                case 2:
                    //Obtengo la lista
                    datosVar.ListResumenCosto = GetListResumenCosto(input.IdSimulador, input.IdUsuario, input.IdSeccion, input.Escenario);
                    // Creating an empty scenario first lets the else branch below copy its fields
                    // without a null check.
                    if (datosVar.EscenarioPesimista == null)
                        datosVar.EscenarioPesimista = new EscenarioProbableDto();
                    // The stored scenario is kept and updated only when it already has both a
                    // percentage list and a projection. Otherwise it is rebuilt, with the five
                    // unit and cost fields copied over from the object being replaced.
                    if (datosVar.EscenarioPesimista.PorcentajeVariablePrecio != null && datosVar.EscenarioPesimista.ListResumenAnioNuevo != null)
                    {
                        // A single-row input is not enough to skip the calculation: with Count 1
                        // the projection is worked out again from the new percentages.
                        datosVar.EscenarioPesimista.ListResumenAnioNuevo = input.ListResumenAnioNuevo.Count > 1 ? input.ListResumenAnioNuevo : CalculateResumenAnioNuevo(datosVar.ListResumenCosto, input.EscenarioPesimista.PorcentajeVariablePrecio, 2);
                        // The percentages are saved after the projection, which uses the input's
                        // values rather than the stored ones, so both stay consistent.
                        datosVar.EscenarioPesimista.PorcentajeVariablePrecio = input.EscenarioPesimista.PorcentajeVariablePrecio;
                    }
                    else
                    {
                        datosVar.EscenarioPesimista = new EscenarioProbableDto
                        {
                            ListResumenAnioNuevo = input.ListResumenAnioNuevo.Count > 1 ? input.ListResumenAnioNuevo : CalculateResumenAnioNuevo(datosVar.ListResumenCosto, input.EscenarioPesimista.PorcentajeVariablePrecio, 2),
                            PorcentajeVariablePrecio = input.EscenarioPesimista.PorcentajeVariablePrecio,
                            ListCostoGastoFijo = datosVar.EscenarioPesimista.ListCostoGastoFijo,
                            ListUnidadesProducto = datosVar.EscenarioPesimista.ListUnidadesProducto,
                            PorcentajeCostoFijo = datosVar.EscenarioPesimista.PorcentajeCostoFijo,
                            PorcentajeCostoVariable = datosVar.EscenarioPesimista.PorcentajeCostoVariable,
                            PorcentajeProducto = datosVar.EscenarioPesimista.PorcentajeProducto
                        };
                    }
                    break;
                case 3:
                    // This mirrors case 2, with EscenarioOptimista and Escenario 3, which raises
                    // the starting price instead of lowering it.
                    datosVar.ListResumenCosto = GetListResumenCosto(input.IdSimulador, input.IdUsuario, input.IdSeccion, input.Escenario);
                    // EscenarioOptimista is read here without first being created, so the document
                    // must already hold one; SaveResumenCostoVariable case 1 fills one in when it
                    // is missing.
                    if (datosVar.EscenarioOptimista.PorcentajeVariablePrecio != null && datosVar.EscenarioOptimista.ListResumenAnioNuevo != null)
                    {
                        datosVar.EscenarioOptimista.ListResumenAnioNuevo = input.ListResumenAnioNuevo.Count > 1 ? input.ListResumenAnioNuevo : CalculateResumenAnioNuevo(datosVar.ListResumenCosto, input.EscenarioOptimista.PorcentajeVariablePrecio, 3);
                        datosVar.EscenarioOptimista.PorcentajeVariablePrecio = input.EscenarioOptimista.PorcentajeVariablePrecio;
                    }
                    else
                    {
                        datosVar.EscenarioOptimista = new EscenarioProbableDto
                        {
                            ListResumenAnioNuevo = input.ListResumenAnioNuevo.Count > 1 ? input.ListResumenAnioNuevo : CalculateResumenAnioNuevo(datosVar.ListResumenCosto, input.EscenarioOptimista.PorcentajeVariablePrecio, 3),
                            PorcentajeVariablePrecio = input.EscenarioOptimista.PorcentajeVariablePrecio,
                            ListCostoGastoFijo = datosVar.EscenarioOptimista.ListCostoGastoFijo,
                            ListUnidadesProducto = datosVar.EscenarioOptimista.ListUnidadesProducto,
                            PorcentajeCostoFijo = datosVar.EscenarioOptimista.PorcentajeCostoFijo,
                            PorcentajeCostoVariable = datosVar.EscenarioOptimista.PorcentajeCostoVariable,
                            PorcentajeProducto = datosVar.EscenarioOptimista.PorcentajeProducto
                        };

                    }
                    break;

            }

            _genericDal.UpdateUser(new DatosUserDto()
            {
                Grupo = input.IdSeccion,
                IdentAlumno = input.IdUsuario,
                DatosVarsJson = Util.SetJsonEvaluacionFinanciera(datosVar),
                PasoId = input.PasoId,
                SimuladorId = input.IdSimulador
            });
            return true;
        }

        /// <summary>
        /// Projects each product's price over five periods. Periodo1 holds the starting price, and
        /// each later period compounds the one before by the growth rates in ListVE[1].Periodo2
        /// through Periodo5, truncating toward zero at every step. The result has one row per cost
        /// row, in the same order, keyed by IdProducto.
        /// </summary>
        public List<VariableEconomicaDto> CalculateResumenAnioNuevo(List<ResumenCostoDto> ListResumenCosto, List<PorcentajeDto> PorcentajeVariablePrecio, int Escenario = 0)
        {
            var Lista = new List<VariableEconomicaDto>();
            // SelectListVariableEconomica must return at least two rows; only the second row,
            // index 1, is read, and its four period values are used as rates.
            var ListVE = SelectListVariableEconomica();
            // cont walks PorcentajeVariablePrecio in step with ListResumenCosto, so the percentage
            // list must have at least as many entries as there are cost rows.
            int cont = 0;
            if (PorcentajeVariablePrecio == null)
            {
                foreach (var item in ListResumenCosto)
                {
                    // Example: with Precio 1000.7 and rates 0.05 then 0.04, p0 = 1000, p1 =
                    // trunc(1000 × 1.05) = 1050 and p2 = trunc(1050 × 1.04) = 1092.
                    var p0 = Math.Truncate(item.Precio);
                    // Each period builds on the truncated value before it, so the cents dropped
                    // early are not recovered later.
                    var p1 = Math.Truncate(p0 * (1 + (double)ListVE[1].Periodo2));
                    var p2 = Math.Truncate(p1 * (1 + (double)ListVE[1].Periodo3));
                    var p3 = Math.Truncate(p2 * (1 + (double)ListVE[1].Periodo4));
                    var p4 = Math.Truncate(p3 * (1 + (double)ListVE[1].Periodo5));
                    var itemNew = new VariableEconomicaDto()
                    {
                        IdProducto = item.IdProducto,
                        Periodo1 = p0,
                        Periodo2 = p1,
                        Periodo3 = p2,
                        Periodo4 = p3,
                        Periodo5 = p4
                    };
                    cont++;
                    Lista.Add(itemNew);
                }
            }
            else
            {
                // With a percentage list present and an Escenario other than 2 or 3, neither loop
                // runs and an empty list is returned.
                if (Escenario == 2)
                {
                    foreach (var item in ListResumenCosto)
                    {
                        // The pessimistic start lowers the price by the product's percentage,
                        // given as a fraction: Precio 1000 with Porcentaje 0.1 gives trunc(1000 ×
                        // 0.9) = 900. The percentage is converted through its string form with
                        // double.Parse, so that text must parse as a double under the current
                        // culture.
                        var p0 = Math.Truncate(item.Precio * (1 - double.Parse(PorcentajeVariablePrecio[cont].Porcentaje.ToString())));
                        var p1 = Math.Truncate(p0 * (1 + (double)ListVE[1].Periodo2));
                        var p2 = Math.Truncate(p1 * (1 + (double)ListVE[1].Periodo3));
                        var p3 = Math.Truncate(p2 * (1 + (double)ListVE[1].Periodo4));
                        var p4 = Math.Truncate(p3 * (1 + (double)ListVE[1].Periodo5));
                        var itemNew = new VariableEconomicaDto()
                        {
                            IdProducto = item.IdProducto,
                            Periodo1 = p0,
                            Periodo2 = p1,
                            Periodo3 = p2,
                            Periodo4 = p3,
                            Periodo5 = p4
                        };
                        cont++;
                        Lista.Add(itemNew);
                    }
                }
                if (Escenario == 3)
                {
                    foreach (var item in ListResumenCosto)
                    {
                        // The optimistic start raises the price instead: Precio 1000 with
                        // Porcentaje 0.1 gives trunc(1000 × 1.1) = 1100, and the later periods
                        // compound from there as in the other branches.
                        var p0 = Math.Truncate(item.Precio * (1 + double.Parse(PorcentajeVariablePrecio[cont].Porcentaje.ToString())));
                        var p1 = Math.Truncate(p0 * (1 + (double)ListVE[1].Periodo2));
                        var p2 = Math.Truncate(p1 * (1 + (double)ListVE[1].Periodo3));
                        var p3 = Math.Truncate(p2 * (1 + (double)ListVE[1].Periodo4));
                        var p4 = Math.Truncate(p3 * (1 + (double)ListVE[1].Periodo5));
                        var itemNew = new VariableEconomicaDto()
                        {
                            IdProducto = item.IdProducto,
                            Periodo1 = p0,
                            Periodo2 = p1,
                            Periodo3 = p2,
                            Periodo4 = p3,
                            Periodo5 = p4
                        };
                        cont++;
                        Lista.Add(itemNew);
                    }
                }
            }

            return Lista;
        }

        /// <summary>
        /// Stores the cost summary and the variable-cost projection from the request as sent; no
        /// projection is worked out here. The scenario's percentages arrive in the input's
        /// PorcentajeVariablePrecio field and are stored as PorcentajeCostoVariable.
        /// </summary>
        public bool SaveResumenCostoVariable(JEvalFinancieraDto input)
        {
            var result = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion, false);
            var datosVar = Util.GetJsonEvaluacionFinanciera(result.DatosVarsJson);
            // The cost summary from the request is stored for every Escenario value, and an
            // Escenario other than 1, 2 or 3 stores only this list.
            datosVar.ListResumenCosto = input.ListResumenCosto;
            switch (input.Escenario)
            {
                case 1:
                    // The base projection is taken as it arrives, without the Count checks used in
                    // SaveResumenCosto.
                    datosVar.ListResumenAnioNuevo = input.ListResumenAnioNuevo;
                    // Missing scenario objects are filled in with empty unit, projection and
                    // fixed-cost lists, so later scenario steps find them already present;
                    // existing scenarios are left as they are.
                    var escenarioNew = new EscenarioProbableDto
                    {
                        ListUnidadesProducto = new List<VariableEconomicaDto>(),
                        ListResumenAnioNuevo = new List<VariableEconomicaDto>(),
                        ListCostoGastoFijo = new List<VariableEconomicaDto>()
                    };

                    if (datosVar.EscenarioPesimista == null)
                        datosVar.EscenarioPesimista = escenarioNew;
                    if (datosVar.EscenarioOptimista == null)
                        datosVar.EscenarioOptimista = escenarioNew;
                    break;
                case 2:
                    // An existing pessimistic scenario keeps its other fields; only the projection
                    // and the variable-cost percentages are replaced.
                    if (datosVar.EscenarioPesimista != null)
                    {
                        datosVar.EscenarioPesimista.ListResumenAnioNuevo = input.ListResumenAnioNuevo;
                        datosVar.EscenarioPesimista.PorcentajeCostoVariable = input.EscenarioPesimista.PorcentajeVariablePrecio;
                    }
                    else
                    {
                        // A new scenario created here holds only these two fields.
                        datosVar.EscenarioPesimista = new EscenarioProbableDto
                        {
                            ListResumenAnioNuevo = input.ListResumenAnioNuevo,
                            PorcentajeCostoVariable = input.EscenarioPesimista.PorcentajeVariablePrecio
                        };
                    }
                    break;
                case 3:
                    // This mirrors case 2 for EscenarioOptimista, reading the percentages from
                    // input.EscenarioOptimista.
                    if (datosVar.EscenarioOptimista != null)
                    {
                        datosVar.EscenarioOptimista.ListResumenAnioNuevo = input.ListResumenAnioNuevo;
                        datosVar.EscenarioOptimista.PorcentajeCostoVariable = input.EscenarioOptimista.PorcentajeVariablePrecio;
                    }
                    else
                    {
                        datosVar.EscenarioOptimista = new EscenarioProbableDto
                        {
                            ListResumenAnioNuevo = input.ListResumenAnioNuevo,
                            PorcentajeCostoVariable = input.EscenarioOptimista.PorcentajeVariablePrecio
                        };
                    }
                    break;

            }

            // The whole document, including the scenario objects created in case 1, is serialized
            // and written back in this single call.
            _genericDal.UpdateUser(new DatosUserDto()
            {
                Grupo = input.IdSeccion,
                IdentAlumno = input.IdUsuario,
                DatosVarsJson = Util.SetJsonEvaluacionFinanciera(datosVar),
                PasoId = input.PasoId,
                SimuladorId = input.IdSimulador
            });
            return true;
        }
    }
}
