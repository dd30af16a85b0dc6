/*
 * Builds the "real" report DTOs for a player's played periods: an income statement, a cash flow
 * statement and a statement of financial position, each as parallel lists with one entry per
 * period. The two income statement builders read a projection's EstadosResultados series. They
 * recompute total sales, cost of sales, a sales tax line, gross profit and ending inventory, and
 * copy the other lines. FlujoCajaReales and EstadoDeSituacionReales copy at most eight periods,
 * deriving only non-current assets. The methods share no state, so call order does not matter.
 */
using Cytevia.Dto.JuegoGerencialFinanciero;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cytevia.Bl.JuegoGerencialFinanciero
{
    public partial class JuegoGerencialFinancieroBl : IJuegoGerencialFinancieroBl
    {
        /// <summary>
        /// Method to obtain the Twoth edition of income statements
        /// </summary>
        /// <param name="user">User access data </param>
        /// <param name="actualPlayNumber">Number of the current game </param>
        /// <param name="estructuGame">Structure of the game</param>
        /// <returns>A dto with the data of the templates</returns>
        public EstadosResultadosRealesDto EstadoResultadoRealesTwo(ProyeccionesGerencialDto user, int actualPlayNumber, JugadaGerencialDto estructuGame)
        {
            // Every line item of this DTO is filled with Add, so the code relies on the DTO having
            // created its lists. Each pass of the loop appends one value per line item, so index i
            // of every list except InventarioFinal belongs to period i.
            EstadosResultadosRealesDto resultadosWhitGerencia = new EstadosResultadosRealesDto();
            // Runs once per played period, from 0 to actualPlayNumber - 1. Every per-period series
            // read below by [i] must hold at least actualPlayNumber entries, or the indexer throws
            // an out-of-range exception. With actualPlayNumber at zero or below, the loop is
            // skipped and an empty DTO is returned.
            for (int i = 0; i < actualPlayNumber; i++)
            {
                // Sums the whole Ventas series with Aggregate, not just the periods up to i, so
                // every pass appends the same total; for Ventas 100, 120 and 190, each entry is
                // 410. Aggregate without a seed throws InvalidOperationException on an empty
                // series, and the same holds for every other Aggregate total in this loop.
                decimal ventasAcumuladas = System.Convert.ToDecimal(user.EstadosResultados.Ventas.Aggregate((a, b) => a + b));
                resultadosWhitGerencia.VentasAcumuladas.Add(ventasAcumuladas);
                // All four market sales are read in every period, even when the branch below
                // ignores some of them, so the Mexico, Brazil and USA series also need an entry at
                // i.
                decimal venta = System.Convert.ToDecimal(user.EstadosResultados.VentaLocal[i]);
                decimal ventaMex = System.Convert.ToDecimal(user.EstadosResultados.VentasMexico[i]);
                decimal ventaBra = System.Convert.ToDecimal(user.EstadosResultados.VentasBrasil[i]);
                decimal ventaEsta = System.Convert.ToDecimal(user.EstadosResultados.VentasEEUU[i]);
                // The markets counted grow with the period: period 0 takes only local sales,
                // period 1 adds Mexico, and from period 2 on all four markets count. With local
                // 100, Mexico 20, Brazil 30 and USA 40, the appended values are 100, 120 and 190.
                // The sales tax and gross profit lines later in the pass read Ventas[i] back from
                // this list, so this append has to come first.
                if (i == 0)
                {
                    resultadosWhitGerencia.Ventas.Add(venta);
                }
                else if (i == 1)
                {
                    resultadosWhitGerencia.Ventas.Add(venta + ventaMex);
                }
                else
                {
                    resultadosWhitGerencia.Ventas.Add(venta + ventaMex + ventaBra + ventaEsta);
                }
                //  //Ventas Local
                decimal ventasLocal = System.Convert.ToDecimal(estructuGame.Marketing.PrecioVentaLocal.ValorInicial) * System.Convert.ToDecimal(user.EstimacionVentas.VentaReal[4]);
                // Local revenue is the play structure's initial local price times VentaReal[4].
                // Neither factor depends on i, so every period receives the same value; a price of
                // 10 and a quantity of 500 give 5000 each time.
                resultadosWhitGerencia.VentaLocal.Add(ventasLocal);
                ////Ventas México
                decimal ventasMexico = System.Convert.ToDecimal(estructuGame.Marketing.PrecioVentaMexico.ValorInicial) * System.Convert.ToDecimal(user.EstimacionVentas.VentaReal[4]);
                // Same rule as the local line, using the Mexico price and the same VentaReal[4]
                // quantity.
                resultadosWhitGerencia.VentasMexico.Add(ventasMexico);
                ////Ventas Brasil
                decimal ventaBrasil = System.Convert.ToDecimal(estructuGame.Marketing.PrecioVentaBrasil.ValorInicial) * System.Convert.ToDecimal(user.EstimacionVentas.VentaReal[4]);
                // Brazil price times the same VentaReal[4] quantity, equal in every period.
                resultadosWhitGerencia.VentasBrasil.Add(ventaBrasil);
                ////Ventas Estados Unidos
                decimal ventasUsa = System.Convert.ToDecimal(estructuGame.Marketing.PrecioVentaEstadosUnidos.ValorInicial) * System.Convert.ToDecimal(user.EstimacionVentas.VentaReal[4]);
                // United States price times VentaReal[4]; all four market revenue lines share one
                // quantity and differ only by price.
                resultadosWhitGerencia.VentasEEUU.Add(ventasUsa);
                //  //Costo de Ventas
                decimal costoVentasCalculo = System.Convert.ToDecimal(user.EstadosResultados.CostoMateriasPrimas[i]) + System.Convert.ToDecimal(user.EstadosResultados.ManoObra[i])
                    + System.Convert.ToDecimal(user.EstadosResultados.DepreciacionActivos[i]) 
                    + System.Convert.ToDecimal(user.EstadosResultados.InvestigacionDesarrollo[i])
                    + System.Convert.ToDecimal(user.EstadosResultados.InversionCalidad[i])
                    - System.Convert.ToDecimal(user.EstadosResultados.InventarioFinal[i]);
                // Cost of sales adds raw materials, labour, asset depreciation, research and
                // development and quality investment for period i, then subtracts that period's
                // ending inventory: 100 + 50 + 20 + 10 + 5 - 30 = 155. Gross profit later in the
                // pass is Ventas[i] minus this entry. The sales tax line is the fixed decimal
                // constant times (Ventas[i] - CostoMateriasPrimas[i]), both read back from this
                // DTO. For that reason, those appends must stay before them.
                resultadosWhitGerencia.CostoVentas.Add(costoVentasCalculo);
                ////CostoMateriasPrimas
                resultadosWhitGerencia.CostoMateriasPrimas.Add(System.Convert.ToDecimal(user.EstadosResultados.CostoMateriasPrimas[i]));
                ////ManoObra
                resultadosWhitGerencia.ManoObra.Add(System.Convert.ToDecimal(user.EstadosResultados.ManoObra[i]));
                ////DepreciacionActivos
                resultadosWhitGerencia.DepreciacionActivos.Add(System.Convert.ToDecimal(user.EstadosResultados.DepreciacionActivos[i]));
                // Production asset depreciation is the total of the whole DepreciacionActivos
                // series, so each period gets the same figure rather than a running sum up to i.
                decimal DepreciacionActivosProduccionCalculo = System.Convert.ToDecimal(user.EstadosResultados.DepreciacionActivos.Aggregate((a, b) => a + b));
                resultadosWhitGerencia.DepreciacionActivosProduccion.Add(DepreciacionActivosProduccionCalculo);
                ////Inventario Final
                if (System.Convert.ToDecimal(user.EstimacionVentas.InventarioFinal) != 0 && System.Convert.ToDecimal(user.EstimacionVentas.ProduccionPeriodo) != 0)
                {
                    // Values ending inventory at unit production cost: inventory units times (raw
                    // materials + labour + asset depreciation) divided by units produced, e.g. 10
                    // × (100 + 50 + 20) / 100 = 17. The guard skips the append when inventory or
                    // production is zero, which avoids a DivideByZeroException. It then leaves
                    // this list shorter than the others, so InventarioFinal[i] need not belong to
                    // period i. Both quantities come from EstimacionVentas and do not vary with i.
                    resultadosWhitGerencia.InventarioFinal.Add(
                        System.Convert.ToDecimal(user.EstimacionVentas.InventarioFinal)
                        * (System.Convert.ToDecimal(user.EstadosResultados.CostoMateriasPrimas[i])
                        + System.Convert.ToDecimal(user.EstadosResultados.ManoObra[i])
                        + System.Convert.ToDecimal(user.EstadosResultados.DepreciacionActivos[i])) / System.Convert.ToDecimal(user.EstimacionVentas.ProduccionPeriodo));
                }
                ////Investigacion Desarrollo
                resultadosWhitGerencia.InvestigacionDesarrollo.Add(System.Convert.ToDecimal(user.EstadosResultados.InvestigacionDesarrollo[i]));
                ////Inversion en cualidad
                resultadosWhitGerencia.InversionCalidad.Add(System.Convert.ToDecimal(user.EstadosResultados.InversionCalidad[i]));
                //  ////Impuesto Ventas
                resultadosWhitGerencia.ImpuestoVentas.Add(0.1596638655462184873949579832m * (System.Convert.ToDecimal(resultadosWhitGerencia.Ventas[i]) - System.Convert.ToDecimal(resultadosWhitGerencia.CostoMateriasPrimas[i])));
                //  ////UtilidadBruta
                resultadosWhitGerencia.UtilidadBruta.Add(System.Convert.ToDecimal(resultadosWhitGerencia.Ventas[i]) - System.Convert.ToDecimal(resultadosWhitGerencia.CostoVentas[i]));
                ////GastosVentas
                resultadosWhitGerencia.GastosVentas.Add(System.Convert.ToDecimal(user.EstadosResultados.GastosVentas[i]));
                ////GastosExportacion
                resultadosWhitGerencia.GastosExportacion.Add(System.Convert.ToDecimal(user.EstadosResultados.GastosExportacion[i]));
                ////MercadoMexico
                resultadosWhitGerencia.MercadoMexico.Add(System.Convert.ToDecimal(user.EstadosResultados.MercadoMexico[i]));
                ////MercadoBrasil
                resultadosWhitGerencia.MercadoBrasil.Add(System.Convert.ToDecimal(user.EstadosResultados.MercadoBrasil[i]));
                ////MercadoEEUU
                resultadosWhitGerencia.MercadoEEUU.Add(System.Convert.ToDecimal(user.EstadosResultados.MercadoEEUU[i]));
                //  ////GastosGenerales
                resultadosWhitGerencia.GastosGenerales.Add(System.Convert.ToDecimal(user.EstadosResultados.GastosGenerales[i]));
                ////CapacitacionTalentoHumano
                resultadosWhitGerencia.CapacitacionTalentoHumano.Add(System.Convert.ToDecimal(user.EstadosResultados.CapacitacionTalentoHumano[i]));
                ////BeneficiosExtracontractuales
                resultadosWhitGerencia.BeneficiosExtracontractuales.Add(System.Convert.ToDecimal(user.EstadosResultados.BeneficiosExtracontractuales[i]));
                ////DesarrolloTalentoHumano
                resultadosWhitGerencia.DesarrolloTalentoHumano.Add(System.Convert.ToDecimal(user.EstadosResultados.DesarrolloTalentoHumano[i]));
                ////MantenimientoInventario
                resultadosWhitGerencia.MantenimientoInventario.Add(System.Convert.ToDecimal(user.EstadosResultados.MantenimientoInventario[i]));
                ////DepreciacionEdificaciones
                resultadosWhitGerencia.DepreciacionEdificaciones.Add(System.Convert.ToDecimal(user.EstadosResultados.DepreciacionEdificaciones[i]));
                ////DepreciacionMuebles
                resultadosWhitGerencia.DepreciacionMuebles.Add(System.Convert.ToDecimal(user.EstadosResultados.DepreciacionMuebles[i]));
                // Building and furniture depreciation are also totals of their whole series,
                // appended unchanged in every pass next to the per-period values added just above.
                decimal DepreciacionEdificacionesAcmuladaCalculo = System.Convert.ToDecimal(user.EstadosResultados.DepreciacionEdificaciones.Aggregate((a, b) => a + b));
                resultadosWhitGerencia.DepreciacionEdificacionesAcmulada.Add(DepreciacionEdificacionesAcmuladaCalculo);
                decimal DepreciacionMueblesAcumuladaCalculo = System.Convert.ToDecimal(user.EstadosResultados.DepreciacionMuebles.Aggregate((a, b) => a + b));
                resultadosWhitGerencia.DepreciacionMueblesAcumulada.Add(DepreciacionMueblesAcumuladaCalculo);
                ////UtilidadOperacional
                resultadosWhitGerencia.UtilidadOperacional.Add(System.Convert.ToDecimal(user.EstadosResultados.UtilidadOperacional[i]));
                // The operating profit total covers the whole UtilidadOperacional series, as the
                // other accumulated lines do. Both it and the per-period value are copied from the
                // projection, not recomputed from the sales and expense lines built earlier in
                // this loop.
                decimal utilidadOperacionalAcumuladaCalculo = System.Convert.ToDecimal(user.EstadosResultados.UtilidadOperacional.Aggregate((a, b) => a + b));
                resultadosWhitGerencia.UtilidadOperacionalAcumulada.Add(utilidadOperacionalAcumuladaCalculo);
                ////GastosFinancieros
                resultadosWhitGerencia.GastosFinancieros.Add(System.Convert.ToDecimal(user.EstadosResultados.GastosFinancieros[i]));
                //  ////InteresesBancarios
                resultadosWhitGerencia.InteresesBancarios.Add(System.Convert.ToDecimal(user.EstadosResultados.InteresesBancarios[i]));
                ////InteresesSobregiro
                resultadosWhitGerencia.InteresesSobregiro.Add(System.Convert.ToDecimal(user.EstadosResultados.InteresesSobregiro[i]));
                ////Descuento
                resultadosWhitGerencia.DescuentoFinanciero.Add(System.Convert.ToDecimal(user.EstadosResultados.DescuentoFinanciero[i]));
                ////Ingresos
                resultadosWhitGerencia.IngresosFinancieros.Add(System.Convert.ToDecimal(user.EstadosResultados.IngresosFinancieros[i]));
                //  ////RendimientoCDTS
                resultadosWhitGerencia.RendimientoCDTs.Add(System.Convert.ToDecimal(user.EstadosResultados.RendimientoCDTs[i]));
                ////Descuentos por Compras
                resultadosWhitGerencia.DescuentoCompras.Add(System.Convert.ToDecimal(user.EstadosResultados.DescuentoCompras[i]));
                ////UtilidadAntesImpuestos
                resultadosWhitGerencia.UtilidadAntesImpuestos.Add(System.Convert.ToDecimal(user.EstadosResultados.UtilidadAntesImpuestos[i]));
                ////ImpuestoRenta
                resultadosWhitGerencia.ImpuestoRenta.Add(System.Convert.ToDecimal(user.EstadosResultados.ImpuestoRenta[i]));
                ////UtilidadNeta
                resultadosWhitGerencia.UtilidadNeta.Add(System.Convert.ToDecimal(user.EstadosResultados.UtilidadNeta[i]));
                // Net profit total: the sum of the full UtilidadNeta series, repeated in each
                // period like the other accumulated entries.
                decimal utilidadNetaAcumuladaCalculo = System.Convert.ToDecimal(user.EstadosResultados.UtilidadNeta.Aggregate((a, b) => a + b));
                resultadosWhitGerencia.UtilidadNetaAcumulada.Add(utilidadNetaAcumuladaCalculo);
                // Records, once per period, the VentaReal[4] quantity used for the four market
                // revenue lines.
                resultadosWhitGerencia.TotalVentaReal.Add(System.Convert.ToDecimal(user.EstimacionVentas.VentaReal[4]));
            }
            // When the loop ran, every list except possibly InventarioFinal holds actualPlayNumber
            // entries.
            return resultadosWhitGerencia;
        }
        /// <summary>
        /// Method to obtain the elements of the income statements before the Twoth edition
        /// </summary>
        /// <param name="user">User access data </param>
        /// <param name="actualPlayNumber">Number of the current game </param>
        /// <param name="estructuGame">Structure of the game</param>
        /// <returns>A dto with the data of the templates</returns>
        public EstadosResultadosRealesDto EstadoResultadoReales(EstructuraJuegoGerencialDto user, int actualPlayNumber, EstructuraJuegoGerencialDto estructuGame)
        {
            // Same output layout as EstadoResultadoRealesTwo, but built from a whole game
            // structure. Statement values come from one chosen projection, while prices and sold
            // quantities come per period from Jugadas[i] and Proyecciones[i].
            EstadosResultadosRealesDto resultadosWhitGerencia = new EstadosResultadosRealesDto();
            // After this decrement, actualPlayNumber is both the loop bound and the index of the
            // projection whose EstadosResultados series are read. For play 4 the value becomes 3,
            // periods 0 to 2 are built, and every statement value comes from Proyecciones[3].
            // Proyecciones therefore needs at least as many entries as the play number passed in.
            // A play number of 1 or less builds nothing.
            actualPlayNumber--;
            for (int i = 0; i < actualPlayNumber; i++)
            {
                // The null check sits inside the loop, so when Proyecciones is null every pass is
                // skipped and an empty DTO is returned instead of an exception.
                if (user.Proyecciones != null)
                {
                    // Total of the chosen projection's entire Ventas series, appended unchanged in
                    // each pass; an empty series makes Aggregate throw.
                    decimal ventasAcumuladas = System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.Ventas.Aggregate((a, b) => a + b));
                    resultadosWhitGerencia.VentasAcumuladas.Add(ventasAcumuladas);
                    // Market sales of period i from the chosen projection. All four series need an
                    // entry at i, even in periods where the branch below ignores some markets.
                    decimal venta = System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.VentaLocal[i]);
                    decimal ventaMex = System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.VentasMexico[i]);
                    decimal ventaBra = System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.VentasBrasil[i]);
                    decimal ventaEsta = System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.VentasEEUU[i]);
                    // Same market rule as the other builder: local only in period 0, local plus
                    // Mexico in period 1, and all four markets afterwards.
                    if (i == 0)
                    {
                        resultadosWhitGerencia.Ventas.Add(venta);
                    }
                    else if (i == 1)
                    {
                        resultadosWhitGerencia.Ventas.Add(venta + ventaMex);
                    }
                    else
                    {
                        resultadosWhitGerencia.Ventas.Add(venta + ventaMex + ventaBra + ventaEsta);
                    }

                    ////Ventas Local
                    decimal ventasLocal = System.Convert.ToDecimal(user.Jugadas[i].Marketing.PrecioVentaLocal.ValorInicial) * System.Convert.ToDecimal(user.Proyecciones[i].EstimacionVentas.VentaReal[4]);
                    // Unlike EstadoResultadoRealesTwo, price and quantity here vary by period: the
                    // initial local price of play i times VentaReal[4] of projection i. Jugadas
                    // and Proyecciones therefore both need an entry at every i in the loop.
                    resultadosWhitGerencia.VentaLocal.Add(ventasLocal);
                    //Ventas México
                    decimal ventasMexico = System.Convert.ToDecimal(user.Jugadas[i].Marketing.PrecioVentaMexico.ValorInicial) * System.Convert.ToDecimal(user.Proyecciones[i].EstimacionVentas.VentaReal[4]);
                    // Mexico price of play i times the quantity of projection i.
                    resultadosWhitGerencia.VentasMexico.Add(ventasMexico);
                    //Ventas Brasil
                    decimal ventaBrasil = System.Convert.ToDecimal(user.Jugadas[i].Marketing.PrecioVentaBrasil.ValorInicial) * System.Convert.ToDecimal(user.Proyecciones[i].EstimacionVentas.VentaReal[4]);
                    // Brazil price of play i times VentaReal[4] of projection i.
                    resultadosWhitGerencia.VentasBrasil.Add(ventaBrasil);
                    //Ventas Estados Unidos
                    decimal ventasUsa = System.Convert.ToDecimal(user.Jugadas[i].Marketing.PrecioVentaEstadosUnidos.ValorInicial) * System.Convert.ToDecimal(user.Proyecciones[i].EstimacionVentas.VentaReal[4]);
                    // United States price of play i times VentaReal[4] of projection i.
                    resultadosWhitGerencia.VentasEEUU.Add(ventasUsa);
                    //Costo de Ventas
                    decimal costoVentasCalculo = (System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.CostoMateriasPrimas[i]) + System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.ManoObra[i])
                         + System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.DepreciacionActivos[i])
                         + System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.InvestigacionDesarrollo[i])
                         + System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.InversionCalidad[i])
                         - System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.InventarioFinal[i]));
                    // Cost of sales takes period i of raw materials, labour, asset depreciation,
                    // research and development and quality investment from the chosen projection,
                    // minus its ending inventory. Gross profit and the sales tax line further on
                    // read CostoVentas and CostoMateriasPrimas back at index i, so their appends
                    // must stay in this order.
                    resultadosWhitGerencia.CostoVentas.Add(costoVentasCalculo);
                    ////CostoMateriasPrimas
                    resultadosWhitGerencia.CostoMateriasPrimas.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.CostoMateriasPrimas[i]));
                    ////ManoObra
                    resultadosWhitGerencia.ManoObra.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.ManoObra[i]));
                    ////DepreciacionActivos
                    resultadosWhitGerencia.DepreciacionActivos.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.DepreciacionActivos[i]));
                    // Whole-series depreciation total of the chosen projection, the same figure
                    // for every period.
                    decimal DepreciacionActivosProduccionCalculo = System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.DepreciacionActivos.Aggregate((a, b) => a + b));
                    resultadosWhitGerencia.DepreciacionActivosProduccion.Add(DepreciacionActivosProduccionCalculo);
                    ////Inventario Final
                    if (System.Convert.ToDecimal(user.Proyecciones[i].EstimacionVentas.ProduccionPeriodo) != 0)
                    {
                        // Ending inventory mixes sources: inventory and production quantities come
                        // from Proyecciones[i], and the unit cost parts come from the chosen
                        // projection. Only zero production is guarded, so zero inventory still
                        // appends 0, while zero production skips the append and shortens the list.
                        // For example, 10 × (100 + 50 + 20) / 100 = 17.
                        resultadosWhitGerencia.InventarioFinal.Add(System.Convert.ToDecimal(user.Proyecciones[i].EstimacionVentas.InventarioFinal)
                            * (System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.CostoMateriasPrimas[i]) + System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.ManoObra[i])
                            + System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.DepreciacionActivos[i])) / System.Convert.ToDecimal(user.Proyecciones[i].EstimacionVentas.ProduccionPeriodo));
                    }

                    ////Investigacion Desarrollo
                    resultadosWhitGerencia.InvestigacionDesarrollo.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.InvestigacionDesarrollo[i]));
                    ////Inversion en cualidad
                    resultadosWhitGerencia.InversionCalidad.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.InversionCalidad[i]));
                    //Impuesto Ventas
                    resultadosWhitGerencia.ImpuestoVentas.Add(0.1596638655462184873949579832m * (System.Convert.ToDecimal(resultadosWhitGerencia.Ventas[i]) - System.Convert.ToDecimal(resultadosWhitGerencia.CostoMateriasPrimas[i])));
                    //UtilidadBruta
                    resultadosWhitGerencia.UtilidadBruta.Add(System.Convert.ToDecimal(resultadosWhitGerencia.Ventas[i]) - System.Convert.ToDecimal(resultadosWhitGerencia.CostoVentas[i]));
                    ////GastosVentas
                    resultadosWhitGerencia.GastosVentas.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.GastosVentas[i]));
                    ////GastosExportacion
                    resultadosWhitGerencia.GastosExportacion.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.GastosExportacion[i]));
                    ////MercadoMexico
                    resultadosWhitGerencia.MercadoMexico.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.MercadoMexico[i]));
                    ////MercadoBrasil
                    resultadosWhitGerencia.MercadoBrasil.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.MercadoBrasil[i]));
                    ////MercadoEEUU
                    resultadosWhitGerencia.MercadoEEUU.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.MercadoEEUU[i]));
                    ////GastosGenerales
                    resultadosWhitGerencia.GastosGenerales.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.GastosGenerales[i]));
                    ////CapacitacionTalentoHumano
                    resultadosWhitGerencia.CapacitacionTalentoHumano.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.CapacitacionTalentoHumano[i]));
                    ////BeneficiosExtracontractuales
                    resultadosWhitGerencia.BeneficiosExtracontractuales.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.BeneficiosExtracontractuales[i]));
                    ////DesarrolloTalentoHumano
                    resultadosWhitGerencia.DesarrolloTalentoHumano.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.DesarrolloTalentoHumano[i]));
                    ////MantenimientoInventario
                    resultadosWhitGerencia.MantenimientoInventario.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.MantenimientoInventario[i]));
                    ////DepreciacionEdificaciones
                    resultadosWhitGerencia.DepreciacionEdificaciones.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.DepreciacionEdificaciones[i]));
                    ////DepreciacionMuebles
                    resultadosWhitGerencia.DepreciacionMuebles.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.DepreciacionMuebles[i]));
                    // Building depreciation total across the chosen projection's whole series,
                    // repeated in each period.
                    decimal DepreciacionEdificacionesAcmuladaCalculo = System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.DepreciacionEdificaciones.Aggregate((a, b) => a + b));
                    resultadosWhitGerencia.DepreciacionEdificacionesAcmulada.Add(DepreciacionEdificacionesAcmuladaCalculo);
                    // Furniture depreciation total, computed the same way.
                    decimal DepreciacionMueblesAcumuladaCalculo = System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.DepreciacionMuebles.Aggregate((a, b) => a + b));
                    resultadosWhitGerencia.DepreciacionMueblesAcumulada.Add(DepreciacionMueblesAcumuladaCalculo);
                    //UtilidadOperacional
                    resultadosWhitGerencia.UtilidadOperacional.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.UtilidadOperacional[i]));
                    // Operating profit is copied for period i, and its whole-series total is
                    // appended alongside; neither is derived from the lines built above.
                    decimal utilidadOperacionalAcumuladaCalculo = System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.UtilidadOperacional.Aggregate((a, b) => a + b));
                    resultadosWhitGerencia.UtilidadOperacionalAcumulada.Add(utilidadOperacionalAcumuladaCalculo);
                    ////GastosFinancieros
                    resultadosWhitGerencia.GastosFinancieros.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.GastosFinancieros[i]));
                    ////InteresesBancarios
                    resultadosWhitGerencia.InteresesBancarios.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.InteresesBancarios[i]));
                    ////InteresesSobregiro
                    resultadosWhitGerencia.InteresesSobregiro.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.InteresesSobregiro[i]));
                    ////Descuento
                    resultadosWhitGerencia.DescuentoFinanciero.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.DescuentoFinanciero[i]));
                    ////Ingresos
                    resultadosWhitGerencia.IngresosFinancieros.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.IngresosFinancieros[i]));
                    ////RendimientoCDTS
                    resultadosWhitGerencia.RendimientoCDTs.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.RendimientoCDTs[i]));
                    ////Descuentos por Compras
                    resultadosWhitGerencia.DescuentoCompras.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.DescuentoCompras[i]));
                    ////UtilidadAntesImpuestos
                    resultadosWhitGerencia.UtilidadAntesImpuestos.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.UtilidadAntesImpuestos[i]));
                    ////ImpuestoRenta
                    resultadosWhitGerencia.ImpuestoRenta.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.ImpuestoRenta[i]));
                    ////UtilidadNeta
                    resultadosWhitGerencia.UtilidadNeta.Add(System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.UtilidadNeta[i]));
                    // Net profit total of the chosen projection, the same in every pass.
                    decimal utilidadNetaAcumuladaCalculo = System.Convert.ToDecimal(user.Proyecciones[actualPlayNumber].EstadosResultados.UtilidadNeta.Aggregate((a, b) => a + b));
                    resultadosWhitGerencia.UtilidadNetaAcumulada.Add(utilidadNetaAcumuladaCalculo);
                    // The quantity comes from projection i, the same one used by this period's
                    // four market revenue lines.
                    resultadosWhitGerencia.TotalVentaReal.Add(System.Convert.ToDecimal(user.Proyecciones[i].EstimacionVentas.VentaReal[4]));
                }
            }


            // Empty when Proyecciones is null or the decremented play number is zero or less.
            return resultadosWhitGerencia;
        }
        /// <summary>
        /// Method to obtain the elements of the cash flow statement
        /// </summary>
        /// <param name="actualPlayNumber">Number of the current game </param>
        /// <param name="user">User access data</param>
        /// <returns>A dto with the data of the templates</returns>
        public FlujoCajaRealesDto FlujoCajaReales(int actualPlayNumber, ProyeccionesGerencialDto user)
        {
            // Copies the projection's cash flow lines for each period without converting or
            // recomputing them, so every entry matches its source value exactly.
            FlujoCajaRealesDto flujoCajaRealesDtoWhitGerencia = new FlujoCajaRealesDto();

            // Loops over every played period, but the guard below keeps only periods 0 to 7. With
            // actualPlayNumber 10 the lists get 8 entries; with 5 they get 5. Each source series
            // needs at least min(actualPlayNumber, 8) entries.
            for (int i = 0; i < actualPlayNumber; i++)
            {
                if (i < 8)
                {
                    // Starting cash, each inflow, each outflow and ending cash are appended in the
                    // same pass, so index i of every list refers to the same period.
                    flujoCajaRealesDtoWhitGerencia.CajaInicial.Add(user.FlujoCaja.CajaInicial[i]);
                    ////Ingresos
                    flujoCajaRealesDtoWhitGerencia.Ingresos.Add(user.FlujoCaja.Ingresos[i]);
                    //VentasContados Local
                    flujoCajaRealesDtoWhitGerencia.VentasContadoLocal.Add(user.FlujoCaja.VentasContadoLocal[i]);
                    ////VentasContado México
                    flujoCajaRealesDtoWhitGerencia.VentasContadoMexico.Add(user.FlujoCaja.VentasContadoMexico[i]);
                    ////VentasContados Brasil
                    flujoCajaRealesDtoWhitGerencia.VentasContadoBrasil.Add(user.FlujoCaja.VentasContadoBrasil[i]);
                    ////VentasContados EEUU
                    flujoCajaRealesDtoWhitGerencia.VentasContadoEEUU.Add(user.FlujoCaja.VentasContadoEEUU[i]);
                    ////CarteraRecaudador
                    flujoCajaRealesDtoWhitGerencia.CarteraRecaudador.Add(user.FlujoCaja.CarteraRecaudador[i]);
                    ////Redencion CDT
                    flujoCajaRealesDtoWhitGerencia.RedencionCDT.Add(user.FlujoCaja.RedencionCDT[i]);
                    ////Venta Maquinaria
                    flujoCajaRealesDtoWhitGerencia.VentaMaquinaria.Add(user.FlujoCaja.VentaMaquinaria[i]);
                    ////Prestamo Bancario
                    flujoCajaRealesDtoWhitGerencia.PrestamoBancario.Add(user.FlujoCaja.PrestamoBancario[i]);
                    ////Colocacion de Acciones
                    flujoCajaRealesDtoWhitGerencia.ColocacionAcciones.Add(user.FlujoCaja.ColocacionAcciones[i]);
                    ////IngresosFinancieros
                    flujoCajaRealesDtoWhitGerencia.IngresosFinancieros.Add(user.FlujoCaja.IngresosFinancieros[i]);
                    ////Egresos
                    flujoCajaRealesDtoWhitGerencia.Egresos.Add(user.FlujoCaja.Egresos[i]);
                    ////CompraMateriasPrima
                    flujoCajaRealesDtoWhitGerencia.CompraMateriasPrima.Add(user.FlujoCaja.CompraMateriasPrima[i]);
                    //PagoCartera
                    flujoCajaRealesDtoWhitGerencia.PagoCartera.Add(user.FlujoCaja.PagoCartera[i]);
                    ////ManoObra
                    flujoCajaRealesDtoWhitGerencia.ManoObra.Add(user.FlujoCaja.ManoObra[i]);
                    ////GastosVentas
                    flujoCajaRealesDtoWhitGerencia.GastosVentas.Add(user.FlujoCaja.GastosVentas[i]);
                    ////GastosExportacion
                    flujoCajaRealesDtoWhitGerencia.GastosExportacion.Add(user.FlujoCaja.GastosExportacion[i]);
                    ////InvestigacionDesarrollo
                    flujoCajaRealesDtoWhitGerencia.InvestigacionDesarrollo.Add(user.FlujoCaja.InvestigacionDesarrollo[i]);
                    ////InversionCalidad
                    flujoCajaRealesDtoWhitGerencia.InversionCalidad.Add(user.FlujoCaja.InversionCalidad[i]);
                    ////GastosGenerales
                    flujoCajaRealesDtoWhitGerencia.GastosGenerales.Add(user.FlujoCaja.GastosGenerales[i]);
                    ////GastosFinancieros
                    flujoCajaRealesDtoWhitGerencia.GastosFinancieros.Add(user.FlujoCaja.GastosFinancieros[i]);
                    ////Compra Maquinaria
                    flujoCajaRealesDtoWhitGerencia.CompraMaquinaria.Add(user.FlujoCaja.CompraMaquinaria[i]);
                    ////Inversion CDT´S
                    flujoCajaRealesDtoWhitGerencia.InversionCDTS.Add(user.FlujoCaja.InversionCDTS[i]);
                    ////Recompra de Acciones
                    flujoCajaRealesDtoWhitGerencia.RecompraAcciones.Add(user.FlujoCaja.RecompraAcciones[i]);
                    ////Amortizacion de Deudas
                    flujoCajaRealesDtoWhitGerencia.AmortizacionDeudas.Add(user.FlujoCaja.AmortizacionDeudas[i]);
                    ////Pago de Sobregiro
                    flujoCajaRealesDtoWhitGerencia.PagoSobregiro.Add(user.FlujoCaja.PagoSobregiro[i]);
                    ////Pago de IVA
                    flujoCajaRealesDtoWhitGerencia.PagoIva.Add(user.FlujoCaja.PagoIva[i]);
                    ////PagoImpuestoRenta
                    flujoCajaRealesDtoWhitGerencia.PagoImpuestoRenta.Add(user.FlujoCaja.PagoImpuestoRenta[i]);
                    ////PagoDividendos
                    flujoCajaRealesDtoWhitGerencia.PagoDividendos.Add(user.FlujoCaja.PagoDividendos[i]);
                    ////CajaFinal
                    flujoCajaRealesDtoWhitGerencia.CajaFinal.Add(user.FlujoCaja.CajaFinal[i]);
                }
            }
            // Empty when actualPlayNumber is zero or negative.
            return flujoCajaRealesDtoWhitGerencia;
        }

        /// <summary>
        /// Method to obtain the data of the financial situationr eports
        /// </summary>
        /// <param name="actualPlayNumber">Number of the current game </param>
        /// <param name="user">User access data</param>
        /// <returns>A dto with all the data of the financial situation</returns>
        public SituacionFinancieraRealDto EstadoDeSituacionReales(int actualPlayNumber, ProyeccionesGerencialDto user)
        {
            // The lists are created here explicitly, so each Add in the loop has a list to append
            // to; each one filled below grows by one entry per kept period.
            SituacionFinancieraRealDto estadoSituacionWhitGerencia = new SituacionFinancieraRealDto()
            {
                ActivoCorriente = new List<decimal>(),
                ActivoNoCorriente = new List<decimal>(),
                EfectivoEquivalente = new List<decimal>(),
                DeudoresLocales = new List<decimal>(),
                DeudoresBrasil = new List<decimal>(),
                DeudoresMexico = new List<decimal>(),
                DeudoresUSA = new List<decimal>(),
                InventarioProducto = new List<decimal>(),
                InventarioMateriasPrimas = new List<decimal>(),
                ActivosInversion = new List<decimal>(),
                Activo = new List<decimal>(),
                Construcciones = new List<decimal>(),
                DepreciacionConstrucciones = new List<decimal>(),
                Maquinaria = new List<decimal>(),
                DepreciacionMaquinaria = new List<decimal>(),
                Muebles = new List<decimal>(),
                DepreciacionMuebles = new List<decimal>(),
                DepreciacionAcumulada = new List<decimal>(),
                TotalActivos = new List<decimal>(),
                PasivoCorriente = new List<decimal>(),
                CuentasPorPagar = new List<decimal>(),
                Sobregiro = new List<decimal>(),
                Iva = new List<decimal>(),
                ImpuestoRenta = new List<decimal>(),
                PasivoNoCorriente = new List<decimal>(),
                ObligacionesLaborales = new List<decimal>(),
                ProvisionImpuestoRenta = new List<decimal>(),
                ObligacionesBancarias = new List<decimal>(),
                TotalPasivos = new List<decimal>(),
                Capital = new List<decimal>(),
                ReservaLegalAcumulada = new List<decimal>(),
                UtilidadEjercicio = new List<decimal>(),
                UtilidadEjerciciosAnteriores = new List<decimal>(),
                TotalPatrimonio = new List<decimal>(),
                TotalPasivoPatrimonio = new List<decimal>()
            };
            // Same eight-period cap as the cash flow: periods from 8 on are ignored.
            // ProyeccionFinanciera series must hold at least min(actualPlayNumber, 8) entries.
            for (int i = 0; i < actualPlayNumber; i++)
            {
                if (i < 8)
                {
                    // Current assets are copied as stored, not rebuilt from the cash, debtor,
                    // inventory and investment lines appended next.
                    estadoSituacionWhitGerencia.ActivoCorriente.Add(user.ProyeccionFinanciera.ActivoCorriente[i]);
                    estadoSituacionWhitGerencia.EfectivoEquivalente.Add(user.ProyeccionFinanciera.EfectivoEquivalente[i]);
                    estadoSituacionWhitGerencia.DeudoresLocales.Add(user.ProyeccionFinanciera.DeudoresLocales[i]);
                    estadoSituacionWhitGerencia.DeudoresMexico.Add(user.ProyeccionFinanciera.DeudoresMexico[i]);
                    estadoSituacionWhitGerencia.DeudoresBrasil.Add(user.ProyeccionFinanciera.DeudoresBrasil[i]);
                    estadoSituacionWhitGerencia.DeudoresUSA.Add(user.ProyeccionFinanciera.DeudoresUSA[i]);
                    estadoSituacionWhitGerencia.InventarioProducto.Add(user.ProyeccionFinanciera.InventarioProducto[i]);
                    estadoSituacionWhitGerencia.ActivosInversion.Add(user.ProyeccionFinanciera.ActivosInversion[i]);
                    // Non-current assets are the only derived line: buildings + machinery +
                    // furniture + accumulated depreciation. Depreciation is added as stored, so it
                    // lowers the total only when it holds a negative value; for example, 500 + 300
                    // + 100 + (-150) = 750.
                    decimal ActivonoCorriente = (user.ProyeccionFinanciera.Construcciones[i] + user.ProyeccionFinanciera.Maquinaria[i]
                        + user.ProyeccionFinanciera.Muebles[i] + user.ProyeccionFinanciera.DepreciacionAcumulada[i]);
                    estadoSituacionWhitGerencia.ActivoNoCorriente.Add(ActivonoCorriente);
                    estadoSituacionWhitGerencia.Construcciones.Add(user.ProyeccionFinanciera.Construcciones[i]);
                    estadoSituacionWhitGerencia.Maquinaria.Add(user.ProyeccionFinanciera.Maquinaria[i]);
                    estadoSituacionWhitGerencia.Muebles.Add(user.ProyeccionFinanciera.Muebles[i]);
                    estadoSituacionWhitGerencia.DepreciacionAcumulada.Add(user.ProyeccionFinanciera.DepreciacionAcumulada[i]);
                    // Total assets are copied from the projection, not summed from the asset
                    // groups built above.
                    estadoSituacionWhitGerencia.TotalActivos.Add(user.ProyeccionFinanciera.TotalActivos[i]);
                    // Current and non-current liability lines and their total are copied per
                    // period, each from the same-named projection series except the one noted
                    // below.
                    estadoSituacionWhitGerencia.PasivoCorriente.Add(user.ProyeccionFinanciera.PasivoCorriente[i]);
                    estadoSituacionWhitGerencia.CuentasPorPagar.Add(user.ProyeccionFinanciera.CuentasPorPagar[i]);
                    estadoSituacionWhitGerencia.Sobregiro.Add(user.ProyeccionFinanciera.Sobregiro[i]);
                    estadoSituacionWhitGerencia.Iva.Add(user.ProyeccionFinanciera.Iva[i]);
                    estadoSituacionWhitGerencia.ImpuestoRenta.Add(user.ProyeccionFinanciera.ImpuestoRenta[i]);
                    estadoSituacionWhitGerencia.PasivoNoCorriente.Add(user.ProyeccionFinanciera.PasivoNoCorriente[i]);
                    estadoSituacionWhitGerencia.ObligacionesLaborales.Add(user.ProyeccionFinanciera.ObligacionesLaborales[i]);
                    estadoSituacionWhitGerencia.ProvisionImpuestoRenta.Add(user.ProyeccionFinanciera.ProvisionImpuestoRenta[i]);
                    // The DTO's ObligacionesBancarias line is filled from ObligacionesFinancieras
                    // in the projection; the names differ, but the value is copied unchanged.
                    estadoSituacionWhitGerencia.ObligacionesBancarias.Add(user.ProyeccionFinanciera.ObligacionesFinancieras[i]);
                    estadoSituacionWhitGerencia.TotalPasivos.Add(user.ProyeccionFinanciera.TotalPasivos[i]);
                    estadoSituacionWhitGerencia.Capital.Add(user.ProyeccionFinanciera.Capital[i]);
                    estadoSituacionWhitGerencia.ReservaLegalAcumulada.Add(user.ProyeccionFinanciera.ReservaLegalAcumulada[i]);
                    estadoSituacionWhitGerencia.UtilidadEjercicio.Add(user.ProyeccionFinanciera.UtilidadEjercicio[i]);
                    estadoSituacionWhitGerencia.UtilidadEjerciciosAnteriores.Add(user.ProyeccionFinanciera.UtilidadEjerciciosAnteriores[i]);
                    // Equity and liabilities-plus-equity totals are copied as stored, like the
                    // other totals; no sum is recomputed here.
                    estadoSituacionWhitGerencia.TotalPatrimonio.Add(user.ProyeccionFinanciera.TotalPatrimonio[i]);
                    estadoSituacionWhitGerencia.TotalPasivoPatrimonio.Add(user.ProyeccionFinanciera.TotalPasivoPatrimonio[i]);

                }
            }
            // Every list filled in the loop holds min(actualPlayNumber, 8) entries, or none when
            // actualPlayNumber is zero or less.
            return estadoSituacionWhitGerencia;
        }
    }
}
