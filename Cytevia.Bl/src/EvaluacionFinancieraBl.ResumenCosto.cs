/*
 * Builds a per-product cost summary for one user's financial evaluation: variable cost, fixed cost
 * per unit, total cost and price. The user's stored variables JSON is parsed once. If it already
 * holds a non-empty summary, scenario 1 returns that summary unchanged. Scenarios 2 and 3
 * recompute fixed cost per unit and price from the pessimistic or optimistic fixed costs. Any
 * other scenario id, or a missing or empty stored summary, falls through to a rebuild from the
 * product and cost lists, with margin and price set to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cytevia.Dto;
using Cytevia.Dal;

namespace Cytevia.Bl
{
    public partial class EvaluacionFinancieraBl : IEvaluacionFinancieraBl
    {
        public List<ResumenCostoDto> GetListResumenCosto(int idSimulator, String idUser, String idSeccion, int idEscenario)
        {
            var datosUser = _genericDal.ExistUser(idSimulator, idUser, idSeccion);
            var jsonEvaluacionFinanciera = datosUser?.DatosVarsJson != null ? Util.GetJsonEvaluacionFinanciera(datosUser.DatosVarsJson) : null;
            

            // The stored summary drives scenarios 1 to 3 only when it has at least one item;
            // otherwise control drops to the rebuild below.
            if (jsonEvaluacionFinanciera?.ListResumenCosto != null && jsonEvaluacionFinanciera.ListResumenCosto.Count > 0)
            {
                var listCostoProducto = new List<ResumenCostoDto>();
                switch (idEscenario)
                {
                    case 1:

                        // Returns the stored list instance itself, so the caller receives the same
                        // object held by the parsed evaluation.
                        return jsonEvaluacionFinanciera.ListResumenCosto;

                    case 2:
                        foreach (var item in jsonEvaluacionFinanciera.ListResumenCosto)
                        {
                            double? costoGastoFijo = jsonEvaluacionFinanciera.EscenarioPesimista?.ListCostoGastoFijo == null ? 0 : jsonEvaluacionFinanciera.EscenarioPesimista.ListCostoGastoFijo.Sum(x => x.Periodo1);
                            double? sumCostoGastoFijoProyecto = jsonEvaluacionFinanciera.ListCostoGastoFijo.Sum(x => x.Periodo1);

                            // The pessimistic fixed-cost total is used only when that scenario and
                            // its list both exist. Otherwise the project-level Periodo1 sum is
                            // used.
                            var costoGastoFijoMaximo = jsonEvaluacionFinanciera.EscenarioPesimista != null && jsonEvaluacionFinanciera.EscenarioPesimista.ListCostoGastoFijo != null
                                ? costoGastoFijo
                                : sumCostoGastoFijoProyecto;

                            var producto = jsonEvaluacionFinanciera.ListProducto.Find(x => x.Id == item.IdProducto);
                            var ventaProducto = jsonEvaluacionFinanciera.ListProducto.Find(x => x.Id == item.IdProducto).VentaProducto;
                            // The scenario's total fixed cost is split by the product's sales
                            // share, then spread over its yearly units. For example, 1000 × 0.4 =
                            // 400, and 400 / 50 units = 8 per unit.
                            double? costoGastoFijoTotal = costoGastoFijoMaximo * ventaProducto;
                            double prodcutoUnidadesAnio = producto.UnidadesAnio;
                            double? costoGastoFijoTotalPorUnidad = prodcutoUnidadesAnio == 0 ? 0 : costoGastoFijoTotal / prodcutoUnidadesAnio;
                            // As in the rebuild path, zero UnidadesAnio gives a fixed cost of 0.
                            var costoFijoUnidad = Math.Round(costoGastoFijoTotalPorUnidad.Value);
                            if (jsonEvaluacionFinanciera.EscenarioPesimista?.PorcentajeCostoVariable != null)
                            {
                                Convert.ToDouble(jsonEvaluacionFinanciera.EscenarioPesimista.PorcentajeCostoVariable.Where(x => x.Id == item.IdProducto).FirstOrDefault()?.Porcentaje);
                            }
                            // The stored variable cost per unit is kept; only the fixed part comes
                            // from the scenario.
                            double totalCostos = item.CostoVariableUnidad + costoFijoUnidad;
                            // The margin amount is rounded to a whole number before the total cost
                            // is added back. For example, a total of 20 with margin 0.33 gives
                            // 6.6, rounded to 7, so the price is 27. Math.Round uses banker's
                            // rounding, so 2.5 becomes 2.
                            double precioDouble = Math.Round(totalCostos * item.MargenUtilidad) + totalCostos;

                            listCostoProducto.Add(new ResumenCostoDto
                            {
                                MargenUtilidad = item.MargenUtilidad,
                                IdProducto = item.IdProducto,
                                CostoVariableUnidad = item.CostoVariableUnidad,
                                CostoFijoUnidad = costoFijoUnidad,
                                TotalCostos = totalCostos,
                                Precio = precioDouble
                            });
                        }

                        return listCostoProducto;

                    case 3:
                        foreach (var item in jsonEvaluacionFinanciera.ListResumenCosto)
                        {
                            double? costoGastoFijo = jsonEvaluacionFinanciera.EscenarioOptimista?.ListCostoGastoFijo == null ? 0 : jsonEvaluacionFinanciera.EscenarioOptimista.ListCostoGastoFijo.Sum(x => x.Periodo1);
                            double? sumCostoGastoFijoProyecto = jsonEvaluacionFinanciera.ListCostoGastoFijo.Sum(x => x.Periodo1);

                            // Same selection as the pessimistic case, using the optimistic
                            // scenario's fixed costs.
                            var costoGastoFijoMinimo = jsonEvaluacionFinanciera.EscenarioOptimista != null && jsonEvaluacionFinanciera.EscenarioOptimista.ListCostoGastoFijo != null
                                ? costoGastoFijo
                                : sumCostoGastoFijoProyecto;

                            var producto = jsonEvaluacionFinanciera.ListProducto.Find(x => x.Id == item.IdProducto);
                            var ventaProducto = jsonEvaluacionFinanciera.ListProducto.Find(x => x.Id == item.IdProducto).VentaProducto;
                            double? costoGastoFijoTotal = costoGastoFijoMinimo * ventaProducto;
                            double prodcutoUnidadesAnio = producto.UnidadesAnio;
                            double? costoGastoFijoTotalPorUnidad = prodcutoUnidadesAnio == 0 ? 0 : costoGastoFijoTotal / prodcutoUnidadesAnio;
                            var costoFijoUnidad = Math.Round(costoGastoFijoTotalPorUnidad.Value);
                            if (jsonEvaluacionFinanciera.EscenarioOptimista?.PorcentajeCostoVariable != null)
                            {
                                Convert.ToDouble(jsonEvaluacionFinanciera.EscenarioOptimista.PorcentajeCostoVariable.Where(x => x.Id == item.IdProducto).FirstOrDefault()?.Porcentaje);
                            }

                            double totalCostos = item.CostoVariableUnidad + costoFijoUnidad;
                            // Here the margin amount is truncated rather than rounded. With a
                            // total of 20 and margin 0.33, 6.6 becomes 6, so the price is 26
                            // instead of the pessimistic path's 27.
                            double precioDouble = Math.Truncate(totalCostos * item.MargenUtilidad) + totalCostos;

                            listCostoProducto.Add(new ResumenCostoDto
                            {
                                MargenUtilidad = item.MargenUtilidad,
                                IdProducto = item.IdProducto,
                                CostoVariableUnidad = item.CostoVariableUnidad,
                                CostoFijoUnidad = costoFijoUnidad,
                                TotalCostos = totalCostos,
                                Precio = precioDouble
                            });
                        }

                        return listCostoProducto;
                }
            }

            var listCosto = new List<ResumenCostoDto>();

            // Reached on the rebuild path. It also throws when no evaluation could be parsed at
            // all, because the null-conditional yields null.
            if (jsonEvaluacionFinanciera?.ListProducto == null || jsonEvaluacionFinanciera.ListCostoGastoFijo == null)
            {
                throw new Exception("Recuerde que la lista de productos y la lista de costo gasto fijo no puede ser nulo");
            }

            // Builds one summary row per product, so products without a stored summary row still
            // appear.
            foreach (var item in jsonEvaluacionFinanciera.ListProducto)
            {
                // Adds up all variable-cost rows for this product. If the variable-cost list is
                // null, the sum is null and is treated as 0 below.
                double? sumCostoVarita = jsonEvaluacionFinanciera.ListCostoVariable?.Where(x => x.IdProducto == item.Id).ToList().Sum(x => x.Periodo1);
                // The project's total Periodo1 fixed cost is weighted by VentaProducto and divided
                // by yearly units. For example, 1000 × 0.4 / 50 = 8.
                double? costoGastoFijoUnidadValue = item.UnidadesAnio == 0 ? 0 : jsonEvaluacionFinanciera.ListCostoGastoFijo.Sum(x => x.Periodo1) * item.VentaProducto / item.UnidadesAnio;
                // Rounds to two decimals, unlike the scenario paths, which round to whole numbers.
                var costoGastoFijoUnidad = Math.Round(double.Parse(costoGastoFijoUnidadValue.ToString()), 2);
                double costoTotal = sumCostoVarita.GetValueOrDefault() + costoGastoFijoUnidad;

                // Margin and price are left at 0 because this path has no stored margin to price
                // from.
                listCosto.Add(new ResumenCostoDto
                {
                    IdProducto = item.Id,
                    CostoVariableUnidad = sumCostoVarita.GetValueOrDefault(),
                    MargenUtilidad = 0,
                    Precio = 0,
                    CostoFijoUnidad = costoGastoFijoUnidad,
                    TotalCostos = costoTotal
                });
            }

            return listCosto;
        }
    }
}
