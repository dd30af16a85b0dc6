/*
 * Builds a five-period income statement for one user's financial evaluation as an ordered list of
 * VariableEconomicaDto rows, for the base, pessimistic or optimistic scenario. GetEstadoResultados
 * loads the user's stored evaluation JSON. It computes sales revenue and variable cost product by
 * product, compounding unit and price growth, and then sums fixed cost and expense lines from
 * ListCostoGastoFijo. When idEscenario selects a scenario, that scenario's own lists replace the
 * base ones. Each later row is derived from earlier rows found in the result list by Id, so rows
 * must be added in this order. If the stored year summary is empty, it is calculated and written
 * back to the user record through _genericDal.UpdateUser.
 */
using System;
using System.Collections.Generic;
using Ade.Bl.Services;
using Cytevia.Bl.Helpers;
using Cytevia.Dal.Helpers;
using Cytevia.Dal.Services;
using Cytevia.Dto;

using System.Linq;
using Cytevia.Dto.Validators;

namespace Cytevia.Bl
{
    public partial class EvaluacionFinancieraBl : IEvaluacionFinancieraBl
    {


        /// <summary>
        /// Returns up to sixteen rows in a fixed order: IngVentas, CVariableVenta, CFGastoVenta,
        /// TCostoVenta, UBruta, GAdm, the Id 7 administration row, GDepreciacion, GDifAm, UOpe,
        /// GFinancieros, UApi, PI, UNeta, RLegal and UEjercicio. The list is empty when the user
        /// has no stored data. It holds only the first two rows when ListCostoGastoFijo is null or
        /// empty.
        /// </summary>
        private List<VariableEconomicaDto> GetEstadoResultados(int idSimulator, string idUser, string idSeccion, int idEscenario)
        {
            // Looks up the user's record for this simulator, user and section. A missing record or
            // a null DatosVarsJson leaves evalFinancieraRefDto null, and the method then returns
            // the empty list.
            var rUser = _genericDal.ExistUser(idSimulator, idUser, idSeccion, false);
            // The evaluation model is built from the stored JSON. Every list read below comes from
            // this object, and for a scenario, from its EscenarioPesimista or EscenarioOptimista
            // members.
            var evalFinancieraRefDto = rUser?.DatosVarsJson == null ? null : Util.GetJsonEvaluacionFinanciera(rUser.DatosVarsJson);
            var res = new List<VariableEconomicaDto>();
            // Only the entry at index 1 of this default list is read. Its PeriodoN values are the
            // per-period price growth rates applied to every product, so the list needs at least
            // two entries.
            var listDefaultVariablesEconomica = this.SelectListVariableEconomica();
            // These five nullable accumulators start at 0 and are reused by the revenue section,
            // the variable cost section and the final profit rows. Adding a null into them would
            // make the total null.
            double? totalPeriodo1 = 0;
            double? totalPeriodo2 = 0;
            double? totalPeriodo3 = 0;
            double? totalPeriodo4 = 0;
            double? totalPeriodo5 = 0;


            // No stored evaluation means nothing is calculated.
            if (evalFinancieraRefDto != null)
            {
                // A null product unit list or a null year summary list stops the calculation with
                // an exception, not an empty result.
                if (evalFinancieraRefDto.ListUnidadesProducto == null || evalFinancieraRefDto.ListResumenAnioNuevo == null) throw new Exception("La lista de unidades y resumenes anio no pueden ser nulas");

                //generate resumenes anio nuevo when is empty
                var resumenAnioNuevo = new List<VariableEconomicaDto>();
                // One pass per product. The index i also addresses ListResumenAnioNuevo,
                // ListProducto and the scenario lists, so each must have at least as many entries
                // as ListUnidadesProducto.
                for (int i = 0; i < evalFinancieraRefDto.ListUnidadesProducto.Count; i++)
                {
                    // Base units for the starting period are rounded to whole units. The cast from
                    // the nullable value throws if Periodo0 is null.
                    var unidadesProducector0 = Math.Round((double)evalFinancieraRefDto.ListUnidadesProducto[i].Periodo0);

                    // This runs only while the summary list is empty, in practice on the first
                    // product. The calculated summary is assigned and saved to the user record at
                    // once, so later passes and later calls reuse it. If the calculation returns
                    // fewer entries than there are products, the read at index i below fails.
                    if (evalFinancieraRefDto.ListResumenAnioNuevo.Count == 0)
                    {
                        evalFinancieraRefDto.ListResumenAnioNuevo =
                            this.CalculateResumenAnioNuevo(this.GetListResumenCosto(idSimulator, idUser, idSeccion, idEscenario));
                        _genericDal.UpdateUser(new DatosUserDto()
                        {
                            DatosVarsJson = Util.SetJsonEvaluacionFinanciera(evalFinancieraRefDto),
                            PasoId = evalFinancieraRefDto.PasoId,
                            IdentAlumno = idUser, SimuladorId = idSimulator, Grupo = idSeccion
                        });
                    }
                    // The product's base unit price for the first period, taken from the year
                    // summary.
                    var resumenAnioNuevoC1 = evalFinancieraRefDto.ListResumenAnioNuevo[i].Periodo1;

                    // The pessimistic branch and the optimistic branch below work the same way and
                    // differ only in which scenario object they read.
                    if (idEscenario == (int)Evaluacion.Pesimista)
                    {
                        if (resumenAnioNuevo.Count == 0)
                        {
                            // The scenario summary is recalculated once per call. The Count check
                            // keeps later products from calling GetListResumenCosto again. The
                            // result stays local and is not saved.
                            resumenAnioNuevo = this.CalculateResumenAnioNuevo(this.GetListResumenCosto(idSimulator, idUser, idSeccion, idEscenario),
                          evalFinancieraRefDto.EscenarioPesimista.PorcentajeVariablePrecio, idEscenario);
                        }
                        // A scenario's own unit list is used when it has any entry.
                        // With no entry, the base units stay in place.
                        unidadesProducector0 = evalFinancieraRefDto.EscenarioPesimista.ListUnidadesProducto.Count > 0 ?
                            (double)evalFinancieraRefDto.EscenarioPesimista.ListUnidadesProducto[i].Periodo0 : unidadesProducector0;

                        // The same non-empty rule applies here. Otherwise the price comes from
                        // the summary recalculated with the scenario's price percentage.
                        resumenAnioNuevoC1 = evalFinancieraRefDto.EscenarioPesimista.ListResumenAnioNuevo.Count > 0
                            ? evalFinancieraRefDto.EscenarioPesimista.ListResumenAnioNuevo[i].Periodo1
                            : resumenAnioNuevo[i].Periodo1;
                    }

                    // Same replacement as the pessimistic branch, using the optimistic scenario's
                    // units, price percentage and summary.
                    if (idEscenario == (int)Evaluacion.Optimista)
                    {
                        if (resumenAnioNuevo.Count == 0)
                        {
                            resumenAnioNuevo = this.CalculateResumenAnioNuevo(this.GetListResumenCosto(idSimulator, idUser, idSeccion, idEscenario),
                            evalFinancieraRefDto.EscenarioOptimista.PorcentajeVariablePrecio, idEscenario);
                        }
                        unidadesProducector0 = evalFinancieraRefDto.EscenarioOptimista.ListUnidadesProducto.Count > 0
                            ? (double)evalFinancieraRefDto.EscenarioOptimista.ListUnidadesProducto[i].Periodo0
                            : unidadesProducector0;

                        resumenAnioNuevoC1 = evalFinancieraRefDto.EscenarioOptimista.ListResumenAnioNuevo.Count > 0
                            ? evalFinancieraRefDto.EscenarioOptimista.ListResumenAnioNuevo[i].Periodo1
                            : resumenAnioNuevo[i].Periodo1;
                    }

                    // First-period revenue is units times price, with no rounding of the product.
                    // Scenario units taken from a scenario list are not rounded either, unlike
                    // base units.
                    totalPeriodo1 += (unidadesProducector0 * resumenAnioNuevoC1);
                    // Periods 2 to 5 compound from the previous period's rounded units and price.
                    // Example: 100 units with IncrementoAnual.Periodo2 = 0.1 gives 110, and price
                    // 20 with a rate of 0.05 gives 21, so period 2 adds 2310. Period 3 then uses
                    // 110 × 1.1 = 121 units and 21 × 1.05 = 22.05, rounded to 22, giving 2662.
                    var calculationRound1 = Math.Round((double)(unidadesProducector0 * (1 + (evalFinancieraRefDto.ListProducto[i].IncrementoAnual.Periodo2))));
                    // Math.Round defaults to rounding half to even, so a price of 22.5 becomes 22
                    // and 23.5 becomes 24.
                    var calculationRound2 = Math.Round((double)(resumenAnioNuevoC1 * (1 + (listDefaultVariablesEconomica[1].Periodo2))));
                    totalPeriodo2 += (double)Math.Round((double)(calculationRound1 * calculationRound2));

                    // Period 3 grows from calculationRound1 and calculationRound2, not from the
                    // unrounded values, so rounding error carries forward through every later
                    // period.
                    var calculationRound3 = Math.Round((double)(calculationRound1 * (1 + (evalFinancieraRefDto.ListProducto[i].IncrementoAnual.Periodo3))));
                    var calculationRound4 = Math.Round((double)(calculationRound2 * (1 + (listDefaultVariablesEconomica[1].Periodo3))));
                    totalPeriodo3 += Math.Round((double)(calculationRound3 * calculationRound4));

                    var calculationRound5 = Math.Round((double)(calculationRound3 * (1 + (evalFinancieraRefDto.ListProducto[i].IncrementoAnual.Periodo4))));
                    var calculationRound6 = Math.Round((double)(calculationRound4 * (1 + (listDefaultVariablesEconomica[1].Periodo4))));
                    totalPeriodo4 += Math.Round((double)(calculationRound5 * calculationRound6));

                    var calculationRound7 = Math.Round((double)(calculationRound5 * (1 + (evalFinancieraRefDto.ListProducto[i].IncrementoAnual.Periodo5))));
                    var calculationRound8 = Math.Round((double)(calculationRound6 * (1 + (listDefaultVariablesEconomica[1].Periodo5))));
                    totalPeriodo5 += Math.Round((double)(calculationRound7 * calculationRound8));
                }

                // The sales revenue row is the sum over all products of the per-period revenues
                // built above.
                res.Add(new VariableEconomicaDto()
                {
                    Id = Evaluacion.IngVentas.ToNumber(),
                    Nombre = Evaluacion.IngVentas.ToEnumMemberAttrValue(),
                    Periodo1 = totalPeriodo1,
                    Periodo2 = totalPeriodo2,
                    Periodo3 = totalPeriodo3,
                    Periodo4 = totalPeriodo4,
                    Periodo5 = totalPeriodo5
                   
                });

                // Reassigns the five accumulators through out parameters so the variable cost
                // section adds into fresh totals.
                this.ResetGenericVal(out totalPeriodo1, out totalPeriodo2, out totalPeriodo3, out totalPeriodo4, out totalPeriodo5);


                //(-) Costo de ventas variables
                //total cvu producto
                if (evalFinancieraRefDto.ListTotalCvu == null) throw new Exception("El modelo de list total Cvu no puede ser nulo");
                // Variable cost for each product and period. ListTotalCvu and, in scenario
                // branches, PorcentajeCostoVariable are indexed by the same i, so they need an
                // entry per product.
                for (int i = 0; i < evalFinancieraRefDto.ListUnidadesProducto.Count; i++)
                {
                    // Each cost period pairs the previous period's units with the current period's
                    // unit cost. Periodo0 units go with CVU Periodo1, and Periodo4 units go with
                    // CVU Periodo5.
                    var r1 = evalFinancieraRefDto.ListUnidadesProducto[i].Periodo0 * evalFinancieraRefDto.ListTotalCvu[i].Periodo1;
                    var r2 = evalFinancieraRefDto.ListUnidadesProducto[i].Periodo1 * evalFinancieraRefDto.ListTotalCvu[i].Periodo2;
                    var r3 = evalFinancieraRefDto.ListUnidadesProducto[i].Periodo2 * evalFinancieraRefDto.ListTotalCvu[i].Periodo3;
                    var r4 = evalFinancieraRefDto.ListUnidadesProducto[i].Periodo3 * evalFinancieraRefDto.ListTotalCvu[i].Periodo4;
                    var r5 = evalFinancieraRefDto.ListUnidadesProducto[i].Periodo4 * evalFinancieraRefDto.ListTotalCvu[i].Periodo5;

                    // Any scenario Id numerically below Pesimista takes the base figures
                    // unchanged, so this depends on the numeric order of the Evaluacion values.
                    if (idEscenario < (int)Evaluacion.Pesimista)
                    {
                        // .Value throws when either factor of the product was null.
                        totalPeriodo1 += Math.Round((double)r1.Value);
                        totalPeriodo2 += Math.Round((double)r2.Value);
                        totalPeriodo3 += Math.Round((double)r3.Value);
                        totalPeriodo4 += Math.Round((double)r4.Value);
                        totalPeriodo5 += Math.Round((double)r5.Value);
                    }

                    if (idEscenario == (int)Evaluacion.Pesimista)
                    {
                        // The scenario's variable cost percentage for product i, applied as a
                        // fraction. For example, 0.2 means 20 percent.
                        var perPorcCVaridable =
                           Convert.ToDouble(evalFinancieraRefDto.EscenarioPesimista.PorcentajeCostoVariable[i].Porcentaje);

                        // This branch needs a non-empty scenario unit list (Count() > 0),
                        // the same rule used for revenue. When the list is empty, the base
                        // units are multiplied by the raised cost.
                        r1 = evalFinancieraRefDto.EscenarioPesimista.ListUnidadesProducto.Count() > 0
                            ? evalFinancieraRefDto.EscenarioPesimista.ListUnidadesProducto[i].Periodo0
                            : evalFinancieraRefDto.ListUnidadesProducto[i].Periodo0;

                        // The pessimistic unit cost is raised by the percentage and rounded before
                        // it multiplies the units. Example: CVU 10 with 0.2 gives 12, and 100
                        // units give 1200.
                        var rd1 = (evalFinancieraRefDto.ListTotalCvu[i].Periodo1 *
                                   (1 + perPorcCVaridable));

                        // r1 now holds the scenario or base units from the line above, so this
                        // multiplication replaces the cost computed before the branch.
                        r1 *= Math.Round((double)rd1.Value);

                        r2 = evalFinancieraRefDto.EscenarioPesimista.ListUnidadesProducto.Count() > 0
                            ? evalFinancieraRefDto.EscenarioPesimista.ListUnidadesProducto[i].Periodo1
                            : evalFinancieraRefDto.ListUnidadesProducto[i].Periodo1;

                        var rd2 = (evalFinancieraRefDto.ListTotalCvu[i].Periodo2 *
                                   (1 + perPorcCVaridable));

                        r2 *= Math.Round((double)rd2);

                        r3 = evalFinancieraRefDto.EscenarioPesimista.ListUnidadesProducto.Count() > 0
                            ? evalFinancieraRefDto.EscenarioPesimista.ListUnidadesProducto[i].Periodo2
                            : evalFinancieraRefDto.ListUnidadesProducto[i].Periodo2;

                        var rd3 = (evalFinancieraRefDto.ListTotalCvu[i].Periodo3 *
                                   (1 + perPorcCVaridable));

                        r3 *= Math.Round((double)rd3);

                        r4 = evalFinancieraRefDto.EscenarioPesimista.ListUnidadesProducto.Count() > 0
                            ? evalFinancieraRefDto.EscenarioPesimista.ListUnidadesProducto[i].Periodo3
                            : evalFinancieraRefDto.ListUnidadesProducto[i].Periodo3;

                        var rd4 = (evalFinancieraRefDto.ListTotalCvu[i].Periodo4 *
                                   (1 + perPorcCVaridable));

                        r4 *= Math.Round((double)rd4);

                        r5 = evalFinancieraRefDto.EscenarioPesimista.ListUnidadesProducto.Count() > 0
                            ? evalFinancieraRefDto.EscenarioPesimista.ListUnidadesProducto[i].Periodo4
                            : evalFinancieraRefDto.ListUnidadesProducto[i].Periodo4;

                        var rd5 = (evalFinancieraRefDto.ListTotalCvu[i].Periodo5 *
                                   (1 + perPorcCVaridable));

                        r5 *= Math.Round((double)rd5);

                        totalPeriodo1 += Math.Round((double)r1);
                        totalPeriodo2 += Math.Round((double)r2);
                        totalPeriodo3 += Math.Round((double)r3);
                        totalPeriodo4 += Math.Round((double)r4);
                        totalPeriodo5 += Math.Round((double)r5);
                    }

                    if (idEscenario == (int)Evaluacion.Optimista)
                    {
                        var perPorcCVaridable =
                          Convert.ToDouble(evalFinancieraRefDto.EscenarioOptimista.PorcentajeCostoVariable[i].Porcentaje);

                        // This uses the same non-empty rule and the same fallback to the base
                        // units as the pessimistic branch.
                        r1 = evalFinancieraRefDto.EscenarioOptimista.ListUnidadesProducto.Count() > 0
                            ? evalFinancieraRefDto.EscenarioOptimista.ListUnidadesProducto[i].Periodo0
                            : evalFinancieraRefDto.ListUnidadesProducto[i].Periodo0;

                        // The optimistic unit cost is lowered by the percentage and is not rounded
                        // before multiplying. Example: CVU 10 with 0.2 gives 8, and 100 units give
                        // 800. Only the product is rounded when it is added to the total.
                        var rd1 = (evalFinancieraRefDto.ListTotalCvu[i].Periodo1 *
                                   (1 - perPorcCVaridable));

                        r1 *= rd1;

                        r2 = evalFinancieraRefDto.EscenarioOptimista.ListUnidadesProducto.Count() > 0
                            ? evalFinancieraRefDto.EscenarioOptimista.ListUnidadesProducto[i].Periodo1
                            : evalFinancieraRefDto.ListUnidadesProducto[i].Periodo1;

                        var rd2 = (evalFinancieraRefDto.ListTotalCvu[i].Periodo2 *
                                   (1 - perPorcCVaridable));

                        r2 *= rd2;

                        r3 = evalFinancieraRefDto.EscenarioOptimista.ListUnidadesProducto.Count() > 0
                            ? evalFinancieraRefDto.EscenarioOptimista.ListUnidadesProducto[i].Periodo2
                            : evalFinancieraRefDto.ListUnidadesProducto[i].Periodo2;

                        var rd3 = (evalFinancieraRefDto.ListTotalCvu[i].Periodo3 *
                                   (1 - perPorcCVaridable));

                        r3 *= rd3;

                        r4 = evalFinancieraRefDto.EscenarioOptimista.ListUnidadesProducto.Count() > 0
                            ? evalFinancieraRefDto.EscenarioOptimista.ListUnidadesProducto[i].Periodo3
                            : evalFinancieraRefDto.ListUnidadesProducto[i].Periodo3;

                        var rd4 = (evalFinancieraRefDto.ListTotalCvu[i].Periodo4 *
                                   (1 - perPorcCVaridable));

                        r4 *= rd4;

                        r5 = evalFinancieraRefDto.EscenarioOptimista.ListUnidadesProducto.Count() > 0
                            ? evalFinancieraRefDto.EscenarioOptimista.ListUnidadesProducto[i].Periodo4
                            : evalFinancieraRefDto.ListUnidadesProducto[i].Periodo4;

                        var rd5 = (evalFinancieraRefDto.ListTotalCvu[i].Periodo5 *
                                   (1 - perPorcCVaridable));

                        r5 *= rd5;

                        totalPeriodo1 += Math.Round((double)r1);
                        totalPeriodo2 += Math.Round((double)r2);
                        totalPeriodo3 += Math.Round((double)r3);
                        totalPeriodo4 += Math.Round((double)r4);
                        totalPeriodo5 += Math.Round((double)r5);
                    }
                }

                // The variable cost of sales row. The section after it reassigns the accumulators
                // again, but later rows use their own locals instead.
                res.Add(new VariableEconomicaDto()
                {
                    Id = Evaluacion.CVariableVenta.ToNumber(),
                    Nombre = Evaluacion.CVariableVenta.ToEnumMemberAttrValue(),
                    Periodo1 = totalPeriodo1,
                    Periodo2 = totalPeriodo2,
                    Periodo3 = totalPeriodo3,
                    Periodo4 = totalPeriodo4,
                    Periodo5 = totalPeriodo5
                });

                //(-) Costo de venta fijo
                this.ResetGenericVal(out totalPeriodo1, out totalPeriodo2, out totalPeriodo3, out totalPeriodo4, out totalPeriodo5);
                
                
                // All rows from fixed cost onward depend on this list. A null or empty list ends
                // the statement after the two rows above.
                if (evalFinancieraRefDto.ListCostoGastoFijo != null && evalFinancieraRefDto.ListCostoGastoFijo.Count>0)
                {
                    // The first period sums only the three Ids named here.
                    var costoFijoActual = evalFinancieraRefDto.ListCostoGastoFijo
                        .Where(x => x.Id == (int) Evaluacion.MateriaPrima || x.Id == (int) Evaluacion.ManoObra ||
                                    x.Id == (int) Evaluacion.CostosFabricacion)
                        .Sum(x => x.Periodo1);
                    
                    // Periods 2 to 5 take every Id in the inclusive range from MateriaPrima to
                    // CostosFabricacion. That range covers any Id numerically between them, not
                    // just the three named.
                    var costoFijoExpr = evalFinancieraRefDto.ListCostoGastoFijo.Where(x =>
                        x.Id >= (int) Evaluacion.MateriaPrima && x.Id <= (int) Evaluacion.CostosFabricacion).ToList();

                    // Enumerable.Sum over nullable doubles skips nulls, so a null period counts as
                    // 0 here rather than nulling the total.
                    var costoFijo2 = costoFijoExpr.Sum(x => x.Periodo2);
                    var costoFijo3 = costoFijoExpr.Sum(x => x.Periodo3);
                    var costoFijo4 = costoFijoExpr.Sum(x => x.Periodo4);
                    var costoFijo5 = costoFijoExpr.Sum(x => x.Periodo5);

                    // A scenario replaces all five periods with its own list, matching the three
                    // Ids exactly for every period. It reads
                    // EscenarioPesimista.ListCostoGastoFijo, so that list must be non-null.
                    if (idEscenario == (int)Evaluacion.Pesimista)
                    {
                        var pesimistaCostoGastoFijo =
                            evalFinancieraRefDto.EscenarioPesimista.ListCostoGastoFijo.Where(x =>
                                x.Id == (int) Evaluacion.MateriaPrima || x.Id == (int) Evaluacion.ManoObra ||
                                x.Id == (int) Evaluacion.CostosFabricacion).ToList();
                        costoFijoActual = pesimistaCostoGastoFijo.Sum(x => x.Periodo1);
                        costoFijo2 = pesimistaCostoGastoFijo.Sum(x => x.Periodo2);
                        costoFijo3 = pesimistaCostoGastoFijo.Sum(x => x.Periodo3);
                        costoFijo4 = pesimistaCostoGastoFijo.Sum(x => x.Periodo4);
                        costoFijo5 = pesimistaCostoGastoFijo.Sum(x => x.Periodo5);
                    }

                    if (idEscenario == (int) Evaluacion.Optimista)
                    {
                        var optimistaCostoGastoFijo =
                            evalFinancieraRefDto.EscenarioOptimista.ListCostoGastoFijo.Where(x =>
                                x.Id == (int) Evaluacion.MateriaPrima || x.Id == (int) Evaluacion.ManoObra ||
                                x.Id == (int) Evaluacion.CostosFabricacion).ToList();
                        costoFijoActual = optimistaCostoGastoFijo.Sum(x => x.Periodo1);
                        costoFijo2 = optimistaCostoGastoFijo.Sum(x => x.Periodo2);
                        costoFijo3 = optimistaCostoGastoFijo.Sum(x => x.Periodo3);
                        costoFijo4 = optimistaCostoGastoFijo.Sum(x => x.Periodo4);
                        costoFijo5 = optimistaCostoGastoFijo.Sum(x => x.Periodo5);
                    }

                    // The fixed cost of sales row.
                    res.Add(new VariableEconomicaDto()
                    {
                        Id = Evaluacion.CFGastoVenta.ToNumber(),
                        Nombre = Evaluacion.CFGastoVenta.ToEnumMemberAttrValue(),
                        Periodo1 = costoFijoActual,
                        Periodo2 = costoFijo2,
                        Periodo3 = costoFijo3,
                        Periodo4 = costoFijo4,
                        Periodo5 = costoFijo5
                    });
                    
                    
                    // Total cost of sales is the per-period sum of the variable and fixed cost
                    // rows just added.
                    var totalCosto = res.Where(x => x.Id == (int) Evaluacion.CVariableVenta
                                                    || x.Id == (int) Evaluacion.CFGastoVenta).ToList();
                    
                    res.Add(new VariableEconomicaDto()
                    {
                        Id = Evaluacion.TCostoVenta.ToNumber(),
                        Nombre = Evaluacion.TCostoVenta.ToEnumMemberAttrValue(),
                        Periodo1 = totalCosto.Sum(x=> x.Periodo1),
                        Periodo2 = totalCosto.Sum(x=> x.Periodo2),
                        Periodo3 = totalCosto.Sum(x=> x.Periodo3),
                        Periodo4 = totalCosto.Sum(x=> x.Periodo4),
                        Periodo5 = totalCosto.Sum(x=> x.Periodo5)
                    });


                    //calcula e anota (=) UTILIDAD BRUTA
                    var ingVentas = res.FirstOrDefault(x =>
                        x.Id == (int) Evaluacion.IngVentas);
                    // Gross profit is revenue minus total cost. With lifted nullable subtraction,
                    // a null on either side makes that period null.
                    var tCosto = res.FirstOrDefault(x =>
                        x.Id == (int) Evaluacion.TCostoVenta);

                    res.Add(new VariableEconomicaDto()
                    {
                        Id = Evaluacion.UBruta.ToNumber(),
                        Nombre = Evaluacion.UBruta.ToEnumMemberAttrValue(),
                        Periodo1 = ingVentas?.Periodo1 - tCosto?.Periodo1,
                        Periodo2 = ingVentas?.Periodo2 - tCosto?.Periodo2,
                        Periodo3 = ingVentas?.Periodo3 - tCosto?.Periodo3,
                        Periodo4 = ingVentas?.Periodo4 - tCosto?.Periodo4,
                        Periodo5 = ingVentas?.Periodo5 - tCosto?.Periodo5,
                    });


                    //--calcula GASTOS DE VENTAS
                    costoFijoActual = evalFinancieraRefDto.ListCostoGastoFijo.Where(x =>
                        x.Id == (int) Evaluacion.GastosVentas || x.Id == (int) Evaluacion.GastosAdministrativos ||
                        x.Id == (int) Evaluacion.GastosGenerales).Sum(x => x.Periodo1);
                 
                    // For the base case, periods 2 to 5 also include GastosAdminis1, while period
                    // 1 uses only three Ids. The scenario lists below use the same three Ids for
                    // every period.
                    var gAdm = evalFinancieraRefDto.ListCostoGastoFijo.Where(x =>
                        x.Id == (int) Evaluacion.GastosVentas || x.Id == (int) Evaluacion.GastosAdministrativos ||
                        x.Id == (int) Evaluacion.GastosGenerales || x.Id == (int)Evaluacion.GastosAdminis1            
                        ).ToList();

                    //--ingresa mallas en escenarios con variables
                    if (idEscenario == (int) Evaluacion.Pesimista)
                    {
                        costoFijoActual = evalFinancieraRefDto.EscenarioPesimista.ListCostoGastoFijo.Where(x =>
                            x.Id == (int) Evaluacion.GastosVentas ||
                            x.Id == (int) Evaluacion.GastosAdministrativos ||
                            x.Id == (int) Evaluacion.GastosGenerales
                        ).Sum(x => x.Periodo1);
                        gAdm = evalFinancieraRefDto.EscenarioPesimista.ListCostoGastoFijo.Where(x =>
                            x.Id == (int) Evaluacion.GastosVentas || x.Id == (int) Evaluacion.GastosAdministrativos ||
                            x.Id == (int) Evaluacion.GastosGenerales
                        ).ToList();
                    }

                    if (idEscenario == (int) Evaluacion.Optimista)
                    {
                        costoFijoActual = evalFinancieraRefDto.EscenarioOptimista.ListCostoGastoFijo.Where(x =>
                            x.Id == (int) Evaluacion.GastosVentas ||
                            x.Id == (int) Evaluacion.GastosAdministrativos ||
                            x.Id == (int) Evaluacion.GastosGenerales
                        ).Sum(x => x.Periodo1);
                        gAdm = evalFinancieraRefDto.EscenarioOptimista.ListCostoGastoFijo.Where(x =>
                            x.Id == (int) Evaluacion.GastosVentas || x.Id == (int) Evaluacion.GastosAdministrativos ||
                            x.Id == (int) Evaluacion.GastosGenerales
                        ).ToList();
                    }

                    // The GAdm row is added with only Periodo1 filled. The next four lines fill
                    // the other periods through res.Last(), which is this row only because nothing
                    // else is added in between.
                    res.Add(new VariableEconomicaDto()
                    {
                        Id = Evaluacion.GAdm.ToNumber(),
                        Nombre = Evaluacion.GAdm.ToEnumMemberAttrValue(),
                        Periodo1 = costoFijoActual
                    });
                    res.Last().Periodo2 = gAdm.Sum(x => x.Periodo2);
                    res.Last().Periodo3 = gAdm.Sum(x => x.Periodo3);
                    res.Last().Periodo4 = gAdm.Sum(x => x.Periodo4);
                    res.Last().Periodo5 = gAdm.Sum(x => x.Periodo5);

                    //--calcula GASTOS ADMINISTRACIÓN
                    costoFijoActual = evalFinancieraRefDto.ListCostoGastoFijo.Where(x =>
                        x.Id == 1 || x.Id == 2 || x.Id == 4).Sum(x => x.Periodo1);

                    // The administration row uses literal Ids. Period 1 sums Ids 1, 2 and 4, and
                    // periods 2 to 5 take the range 1 to 4, which also includes Id 3.
                    var gAdministracion = evalFinancieraRefDto.ListCostoGastoFijo.Where(x =>
                        x.Id >= 1 && x.Id < 5).ToList();

                    // The scenarios apply the same Id selection to their own cost lists.
                    if (idEscenario == (int) Evaluacion.Pesimista)
                    {
                        costoFijoActual = evalFinancieraRefDto.EscenarioPesimista.ListCostoGastoFijo.Where(x =>
                            x.Id == 1 || x.Id == 2 || x.Id == 4).Sum(x => x.Periodo1);
                        gAdministracion = evalFinancieraRefDto.EscenarioPesimista.ListCostoGastoFijo.Where(x =>
                            x.Id >= 1 && x.Id < 5).ToList();
                    }

                    if (idEscenario == (int) Evaluacion.Optimista)
                    {
                        costoFijoActual = evalFinancieraRefDto.EscenarioOptimista.ListCostoGastoFijo.Where(x =>
                            x.Id == 1 || x.Id == 2 || x.Id == 4).Sum(x => x.Periodo1);
                        gAdministracion = evalFinancieraRefDto.EscenarioOptimista.ListCostoGastoFijo.Where(x =>
                            x.Id >= 1 && x.Id < 5).ToList();
                    }

                    // This row is identified by the literal Id 7 and a fixed name, not by an
                    // Evaluacion value. The operating profit lookup below finds it by that same
                    // literal.
                    res.Add(new VariableEconomicaDto()
                    {
                        Id = 7,
                        Nombre = "GASTOS ADMINISTRACIÓN",
                        Periodo1 = costoFijoActual,
                        Periodo2 = gAdministracion.Sum(x => x.Periodo2),
                        Periodo3 = gAdministracion.Sum(x => x.Periodo3),
                        Periodo4 = gAdministracion.Sum(x => x.Periodo4),
                        Periodo5 = gAdministracion.Sum(x => x.Periodo5)
                    });

                    // Depreciation comes from the base ListDepreciacion for every scenario. Sum
                    // throws if the list is null.
                    res.Add(new VariableEconomicaDto()
                    {
                        Id = Evaluacion.GDepreciacion.ToNumber(),
                        Nombre = Evaluacion.GDepreciacion.ToEnumMemberAttrValue(),
                        Periodo1 = evalFinancieraRefDto.ListDepreciacion.Sum(x => x.Periodo1),
                        Periodo2 = evalFinancieraRefDto.ListDepreciacion.Sum(x => x.Periodo2),
                        Periodo3 = evalFinancieraRefDto.ListDepreciacion.Sum(x => x.Periodo3),
                        Periodo4 = evalFinancieraRefDto.ListDepreciacion.Sum(x => x.Periodo4),
                        Periodo5 = evalFinancieraRefDto.ListDepreciacion.Sum(x => x.Periodo5),
                    });

                    // The deferred and amortization row sums ListActivoIntangible the same way,
                    // also without scenario variation.
                    res.Add(new VariableEconomicaDto()
                    {
                        Id = Evaluacion.GDifAm.ToNumber(),
                        Nombre = Evaluacion.GDifAm.ToEnumMemberAttrValue(),
                        Periodo1 = evalFinancieraRefDto.ListActivoIntangible.Sum(x => x.Periodo1),
                        Periodo2 = evalFinancieraRefDto.ListActivoIntangible.Sum(x => x.Periodo2),
                        Periodo3 = evalFinancieraRefDto.ListActivoIntangible.Sum(x => x.Periodo3),
                        Periodo4 = evalFinancieraRefDto.ListActivoIntangible.Sum(x => x.Periodo4),
                        Periodo5 = evalFinancieraRefDto.ListActivoIntangible.Sum(x => x.Periodo5)
                    });


                    // FirstOrDefault returns the earliest row added with each Id, or null when
                    // there is none. A null row makes the dependent periods null.
                    var uBruta = res.FirstOrDefault(x => x.Id == (int) Evaluacion.UBruta);
                    // The local names here do not match the rows they hold. gDepreciacion holds
                    // the GAdm row, gDiferidos holds the GDepreciacion row and gAdministrativos
                    // holds the GDifAm row.
                    var gDepreciacion = res.FirstOrDefault(x => x.Id == (int) Evaluacion.GAdm);
                    var gAdministracionTotal = res.FirstOrDefault(x => x.Id == 7);
                    var gDiferidos = res.FirstOrDefault(x => x.Id == (int) Evaluacion.GDepreciacion);
                    var gAdministrativos = res.FirstOrDefault(x => x.Id == (int) Evaluacion.GDifAm);


                    // Operating profit is gross profit minus the GAdm, Id 7, GDepreciacion and
                    // GDifAm rows, period by period.
                    res.Add(new VariableEconomicaDto()
                    {
                        Id = Evaluacion.UOpe.ToNumber(),
                        Nombre = Evaluacion.UOpe.ToEnumMemberAttrValue(),
                        Periodo1 = uBruta?.Periodo1 - gDepreciacion?.Periodo1 - gAdministracionTotal?.Periodo1 -
                                   gDiferidos?.Periodo1 - gAdministrativos?.Periodo1,
                        Periodo2 = uBruta?.Periodo2 - gDepreciacion?.Periodo2 - gAdministracionTotal?.Periodo2 -
                                   gDiferidos?.Periodo2 - gAdministrativos?.Periodo2,
                        Periodo3 = uBruta?.Periodo3 - gDepreciacion?.Periodo3 - gAdministracionTotal?.Periodo3 -
                                   gDiferidos?.Periodo3 - gAdministrativos?.Periodo3,
                        Periodo4 = uBruta?.Periodo4 - gDepreciacion?.Periodo4 - gAdministracionTotal?.Periodo4 -
                                   gDiferidos?.Periodo4 - gAdministrativos?.Periodo4,
                        Periodo5 = uBruta?.Periodo5 - gDepreciacion?.Periodo5 - gAdministracionTotal?.Periodo5 -
                                   gDiferidos?.Periodo5 - gAdministrativos?.Periodo5,
                    });


                    // The accumulators are reassigned so they can carry the pre-tax profit below.
                    this.ResetGenericVal(out totalPeriodo1, out totalPeriodo2, out totalPeriodo3, out totalPeriodo4,
                        out totalPeriodo5);

                    //---(-) GASTOS FINANCIEROS
                    res.Add(new VariableEconomicaDto()
                    {
                        Id = Evaluacion.GFinancieros.ToNumber(),
                        Nombre = Evaluacion.GFinancieros.ToEnumMemberAttrValue(),
                        Periodo1 =evalFinancieraRefDto.ListDeuda?.FirstOrDefault()?.ListCondicionDeuda?.ElementAtOrDefault(0)?.Interes ?? 0,
                        Periodo2 =evalFinancieraRefDto.ListDeuda?.FirstOrDefault()?.ListCondicionDeuda?.ElementAtOrDefault(1)?.Interes ?? 0,
                        Periodo3 =evalFinancieraRefDto.ListDeuda?.FirstOrDefault()?.ListCondicionDeuda?.ElementAtOrDefault(2)?.Interes ?? 0,
                        Periodo4 =evalFinancieraRefDto.ListDeuda?.FirstOrDefault()?.ListCondicionDeuda?.ElementAtOrDefault(3)?.Interes ?? 0,
                        Periodo5 =evalFinancieraRefDto.ListDeuda?.FirstOrDefault()?.ListCondicionDeuda?.ElementAtOrDefault(4)?.Interes ?? 0

                        
                    });

                    //-------(=) UTILIDAD ANTES DE IMPUESTOS

                    var uOpe = res.FirstOrDefault(x => x.Id == (int) Evaluacion.UOpe);
                    // gFinan is the row added just above. Its periods take Interes from the first
                    // five ListCondicionDeuda entries of the first debt, in order, and become 0
                    // whenever the debt list, the first debt, the condition list or that entry is
                    // missing.
                    var gFinan = res.FirstOrDefault(x => x.Id == (int) Evaluacion.GFinancieros);

                    // Profit before taxes is operating profit minus interest. The result is held
                    // in the accumulators because the tax row also reads it.
                    totalPeriodo1 = uOpe?.Periodo1 - gFinan?.Periodo1;
                    totalPeriodo2 = uOpe?.Periodo2 - gFinan?.Periodo2;
                    totalPeriodo3 = uOpe?.Periodo3 - gFinan?.Periodo3;
                    totalPeriodo4 = uOpe?.Periodo4 - gFinan?.Periodo4;
                    totalPeriodo5 = uOpe?.Periodo5 - gFinan?.Periodo5;

                    res.Add(new VariableEconomicaDto()
                    {
                        Id = Evaluacion.UApi.ToNumber(),
                        Nombre = Evaluacion.UApi.ToEnumMemberAttrValue(),
                        Periodo1 = totalPeriodo1,
                        Periodo2 = totalPeriodo2,
                        Periodo3 = totalPeriodo3,
                        Periodo4 = totalPeriodo4,
                        Periodo5 = totalPeriodo5,
                    });

                    // Tax is a flat 34 percent of profit before taxes, with no floor. A negative
                    // pre-tax profit gives a negative tax row. For example, 1000 gives 340.
                    var tax = 0.34d;
                    res.Add(new VariableEconomicaDto()
                    {
                        Id = Evaluacion.PI.ToNumber(),
                        Nombre = Evaluacion.PI.ToEnumMemberAttrValue(),
                        Periodo1 = totalPeriodo1 * tax,
                        Periodo2 = totalPeriodo2 * tax,
                        Periodo3 = totalPeriodo3 * tax,
                        Periodo4 = totalPeriodo4 * tax,
                        Periodo5 = totalPeriodo5 * tax
                    });

                    // The accumulators are reassigned once more to carry net profit.
                    this.ResetGenericVal(out totalPeriodo1, out totalPeriodo2, out totalPeriodo3, out totalPeriodo4,
                        out totalPeriodo5);

                    var uApi = res.FirstOrDefault(x => x.Id == (int) Evaluacion.UApi);
                    var pImp = res.FirstOrDefault(x => x.Id == (int) Evaluacion.PI);
                    // Legal reserve rate of 10 percent, applied to net profit.
                    var tRet = 0.1;

                    // Net profit is pre-tax profit minus tax. Continuing the example, 1000 − 340 =
                    // 660, and the reserve is then 66.
                    totalPeriodo1 = uApi?.Periodo1 - pImp?.Periodo1;
                    totalPeriodo2 = uApi?.Periodo2 - pImp?.Periodo2;
                    totalPeriodo3 = uApi?.Periodo3 - pImp?.Periodo3;
                    totalPeriodo4 = uApi?.Periodo4 - pImp?.Periodo4;
                    totalPeriodo5 = uApi?.Periodo5 - pImp?.Periodo5;

                    res.Add(new VariableEconomicaDto()
                    {
                        Id = Evaluacion.UNeta.ToNumber(),
                        Nombre = Evaluacion.UNeta.ToEnumMemberAttrValue(),
                        Periodo1 = totalPeriodo1,
                        Periodo2 = totalPeriodo2,
                        Periodo3 = totalPeriodo3,
                        Periodo4 = totalPeriodo4,
                        Periodo5 = totalPeriodo5,
                    });

                    //---(-) RESERVA LEGAL

                    res.Add(new VariableEconomicaDto()
                    {
                        Id = Evaluacion.RLegal.ToNumber(),
                        Nombre = Evaluacion.RLegal.ToEnumMemberAttrValue(),
                        Periodo1 = totalPeriodo1 * tRet,
                        Periodo2 = totalPeriodo2 * tRet,
                        Periodo3 = totalPeriodo3 * tRet,
                        Periodo4 = totalPeriodo4 * tRet,
                        Periodo5 = totalPeriodo5 * tRet
                    });

                    // The accumulators are reassigned, although the last row below reads only the
                    // list.
                    this.ResetGenericVal(out totalPeriodo1, out totalPeriodo2, out totalPeriodo3, out totalPeriodo4,
                        out totalPeriodo5);

                    // Profit for the year is net profit minus the legal reserve. In the running
                    // example, 660 − 66 = 594.
                    var uNeta = res.FirstOrDefault(x => x.Id == (int) Evaluacion.UNeta);
                    var rLegal = res.FirstOrDefault(x => x.Id == (int) Evaluacion.RLegal);

                    res.Add(new VariableEconomicaDto()
                    {
                        Id = Evaluacion.UEjercicio.ToNumber(),
                        Nombre = Evaluacion.UEjercicio.ToEnumMemberAttrValue(),
                        Periodo1 = uNeta?.Periodo1 - rLegal?.Periodo1,
                        Periodo2 = uNeta?.Periodo2 - rLegal?.Periodo2,
                        Periodo3 = uNeta?.Periodo3 - rLegal?.Periodo3,
                        Periodo4 = uNeta?.Periodo4 - rLegal?.Periodo4,
                        Periodo5 = uNeta?.Periodo5 - rLegal?.Periodo5
                    });
                }
            }
            // Callers get the rows in insertion order, and any later lookups by Id depend on it.
            return res;
        }


    }
}
