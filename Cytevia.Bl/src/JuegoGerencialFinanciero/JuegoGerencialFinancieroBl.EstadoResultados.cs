/*
 * Projects one play's sales and builds an income statement for plays 1 to 8. GetSalesEstimates
 * turns a play's prices, staffing, machinery and inventory policy into demand per market,
 * production, inventory and sold units. GetResultStates finds those estimates in the projections
 * list for each play number. It combines them with the play, the matching last closure, game info
 * and general info to derive revenue, costs, expenses, financial items, income tax and net profit.
 * Results are appended play by play into parallel lists on one EstadosResultadosGerencialDto, so
 * index k of every list belongs to play k+1.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Linq;
using Cytevia.Ado;
using Cytevia.Dal.JuegoGerencialFinanciero;
using Cytevia.Dto.JuegoGerencialFinanciero;
using Cytevia.Dto;
using Cytevia.Dto.Comun;
using Cytevia.Bl.ModeloComun;

#endregion

namespace Cytevia.Bl.JuegoGerencialFinanciero
{
    public partial class JuegoGerencialFinancieroBl : IJuegoGerencialFinancieroBl
    {
        /// <summary>
        ///     Método para calcular las estimaciones de venta
        /// </summary>
        private EstimacionVentasDto GetSalesEstimates(
            JugadaGerencialDto play,
            InformacionGeneralDto generalInfo,
            EstimacionVentasDto previousEstimates,
            InfoJuegoGerencialDto infoGame,
            decimal realProduction = 0m)
        {
            // Starts empty: when play is null, or its Estimaciones or Marketing is null, the
            // matching fields are returned unset.
            var salesEstimates = new EstimacionVentasDto();
            if (play != null)
            {
                // Many inputs below use ValorJugada when it is nonzero and ValorInicial otherwise,
                // so a zero entry in the play means the initial value applies.
                var estimates = play.Estimaciones;
                var marketing = play.Marketing;
                var logistics = play.ProduccionLogistica;
                var humanTalent = play.TalentoHumano;
                if (estimates != null)
                {
                    // Average demand per market, in the order local, Mexico, Brazil, USA. The
                    // export markets open at plays 2, 4 and 6 with fixed demand and are 0 before
                    // that. Local demand on play 1 is 100000 + 100000 × PIB × 2/100, so PIB 3
                    // gives 106000. From play 2 on, PIB is first reduced by 100, so PIB 102 gives
                    // 104000.
                    salesEstimates.DemandaPromedio = new List<decimal>()
                    {
                        play.NumeroJugada < 2
                            ? 100000 + 100000
                              * (estimates.PIB.ValorJugada == 0 ? estimates.PIB.ValorInicial : estimates.PIB.ValorJugada)
                              * 2 / 100
                            : 100000 + 100000 *
                              ((estimates.PIB.ValorJugada == 0 ? estimates.PIB.ValorInicial : estimates.PIB.ValorJugada) -
                               100) * 2 / 100,
                        play.NumeroJugada > 1 ? 30000 : 0,
                        play.NumeroJugada > 3 ? 50000 : 0,
                        play.NumeroJugada > 5 ? 80000 : 0
                    };
                }
                // This block also reads estimates, humanTalent, logistics and play.Finanzas
                // without null checks, so each of them must be present whenever Marketing is.
                if (marketing != null)
                {
                    // Reference local price is the game's Precio on play 1. On later plays it is
                    // 5000 + (PIB − 80) × 0.25, so PIB 100 gives 5005.
                    var localPrice = play.NumeroJugada < 2
                        ? infoGame.Precio
                        : 5000 + (((estimates.PIB.ValorJugada == 0
                            ? estimates.PIB.ValorInicial
                            : estimates.PIB.ValorJugada) - 80) * 0.25m);
                    // Reference export prices are fixed and stay zero until each market opens,
                    // using the same play thresholds as the demand list.
                    var mexicoPrice = play.NumeroJugada > 1 ? 2 : 0;
                    var brazilPrice = play.NumeroJugada > 3 ? 2 : 0;
                    var eeuuPrice = play.NumeroJugada > 5 ? 0.25m : 0;
                    var pricesVentas = new List<decimal>()
                    {
                        localPrice,
                        mexicoPrice,
                        brazilPrice,
                        eeuuPrice
                    };
                    // Prices the player actually set, in the same market order as pricesVentas so
                    // that indexes line up.
                    var pricesMarketing = new List<decimal>()
                    {
                        marketing.PrecioVentaLocal.ValorJugada,
                        marketing.PrecioVentaMexico.ValorJugada,
                        marketing.PrecioVentaBrasil.ValorJugada,
                        marketing.PrecioVentaEstadosUnidos.ValorJugada
                    };
                    // Demand each market takes at the player's price is demand × (1 + k ×
                    // (reference − set) / reference), with k = 3 for Mexico and 2 elsewhere. For
                    // example, 4500 against a reference of 5000 gives 1 + 2 × 0.1 = 1.2 times
                    // demand, and pricing above the reference shrinks it. Closed markets give 0
                    // and so skip dividing by their zero reference price.
                    var percents = new List<decimal>()
                    {
                        ((pricesVentas[0] - pricesMarketing[0]) / pricesVentas[0] * 2
                         + 1) * salesEstimates.DemandaPromedio[0],
                        play.NumeroJugada > 1
                            ? ((pricesVentas[1] - pricesMarketing[1]) / pricesVentas[1] * 3 + 1) *
                              salesEstimates.DemandaPromedio[1]
                            : 0,
                        play.NumeroJugada > 3
                            ? ((pricesVentas[2] - pricesMarketing[2]) / pricesVentas[2] * 2 + 1) *
                              salesEstimates.DemandaPromedio[2]
                            : 0,
                        play.NumeroJugada > 5
                            ? ((pricesVentas[3] - pricesMarketing[3]) / pricesVentas[3] * 2 + 1) *
                              salesEstimates.DemandaPromedio[3]
                            : 0
                    };
                    // Appends the sum as index 4. This total demand is used both for the market
                    // shares and as the cap on units sold.
                    percents.Add(percents.Aggregate((acc, next) => acc + next));
                    // Each market's share of total demand, in percent. All shares are 0 when total
                    // demand is 0, which avoids a division by zero.
                    var percentsProbability = new List<decimal>()
                    {
                        percents[4] == 0 ? 0m : (percents[0] / percents[4]) * 100,
                        percents[4] == 0 ? 0m : (percents[1] / percents[4]) * 100,
                        percents[4] == 0 ? 0m : (percents[2] / percents[4]) * 100,
                        percents[4] == 0 ? 0m : (percents[3] / percents[4]) * 100
                    };

                    var hiredEmployees = humanTalent.ContratacionOperarios;
                    var firedEmployees = humanTalent.DespidoOperarios;
                    // Headcount after hires and layoffs. It is stored so GetResultStates can price
                    // labour from it.
                    salesEstimates.TotalEmpleados = generalInfo.Produccion.NumeroOperarios + hiredEmployees - firedEmployees;
                    var machineryPurchase = logistics.CompraMaquinaria.ValorJugada == 0
                        ? logistics.CompraMaquinaria.ValorInicial
                        : logistics.CompraMaquinaria.ValorJugada;
                    var machinerySale = logistics.VentaMaquinaria.ValorJugada == 0
                        ? logistics.VentaMaquinaria.ValorInicial
                        : logistics.VentaMaquinaria.ValorJugada;
                    // Machinery after the purchase and the sale; activeMachinery subtracts the
                    // sale a second time. For example, current 10, buying 2 and selling 1 gives
                    // machinery 11 and activeMachinery 10.
                    var machinery = generalInfo.Produccion.MaquinariaActual + (machineryPurchase - machinerySale);
                    var activeMachinery = machinery - machinerySale;
                    // A negative freeEmployees means too few operators, and usedMachinery drops by
                    // the shortfall. With 12 employees and the example above, freeEmployees = 12 −
                    // 13 = −1, so usedMachinery = 11 − 1 = 10. With enough staff usedMachinery is
                    // activeMachinery.
                    var freeEmployees = salesEstimates.TotalEmpleados - (machinery + machineryPurchase);
                    var usedMachinery = freeEmployees < 0 ? machinery + freeEmployees : activeMachinery;
                    var productionPerMachine = estimates.ProduccionPorMaquina.ValorJugada == 0
                        ? estimates.ProduccionPorMaquina.ValorInicial
                        : estimates.ProduccionPorMaquina.ValorJugada;
                    var production = (usedMachinery * productionPerMachine);
                    // Any nonzero realProduction switches to activeMachinery times the general
                    // info's per-machine output. Only whether it is nonzero matters; its amount is
                    // not used.
                    salesEstimates.ProduccionPeriodo = realProduction != 0
                        ? (activeMachinery * generalInfo.Produccion.ProduccionMaquina)
                        : production;
                    // Opening inventory is copied from previousEstimates.InventarioInicial, and is
                    // 0 when there are no previous estimates.
                    salesEstimates.InventarioInicial =
                        previousEstimates == null ? 0m : previousEstimates.InventarioInicial;
                    // PoliticaInventarios is a percentage of period production kept as closing
                    // inventory. A value of 10 with production 1000 gives 100 units.
                    salesEstimates.InventarioFinal = salesEstimates.ProduccionPeriodo
                                                     * (play.Finanzas.PoliticaInventarios / 100);
                    // Units available to sell are production minus the inventory build-up, capped
                    // by total demand. Continuing the example: 1000 − (100 − 0) = 900, and a
                    // demand of 1200 does not limit it, so 900 units are sold.
                    var totalSales = Math.Min(salesEstimates.ProduccionPeriodo
                                              - (salesEstimates.InventarioFinal -
                                                 salesEstimates.InventarioInicial), percents[4]);
                    // Splits the sold units by each market's demand share, with the total at index
                    // 4, the same layout as percents.
                    salesEstimates.VentaReal = new List<decimal>()
                    {
                        (totalSales * percentsProbability[0] / 100),
                        (totalSales * percentsProbability[1] / 100),
                        (totalSales * percentsProbability[2] / 100),
                        (totalSales * percentsProbability[3] / 100),
                        totalSales
                    };
                }
            }
            return salesEstimates;
        }

        /// <summary>
        ///     Método para calcular los estados de resultado
        /// </summary>
        private EstadosResultadosGerencialDto GetResultStates(
            List<ProyeccionesGerencialDto> projections,
            List<JugadaGerencialDto> plays,
            InfoJuegoGerencialDto gameInfo,
            CicloEconomicoDto economicCycle,
            List<UltimoCierreDto> lastClosures,
            InformacionGeneralDto generalInfo)
        {
            // Each play appends exactly one value to every list filled below, so each of those
            // lists grows by eight entries.
            var resultsStates = new EstadosResultadosGerencialDto();
            // Plays 1 to 8 are fixed. Every iteration resets all totals to zero, so a play with
            // missing data adds zeros and keeps list positions aligned.
            for (var i = 1; i <= 8; i++)
            {
                var totalInvestigation = (decimal)0m;
                var totalQuality = (decimal)0m;
                var totalTaxes = (decimal)0m;
                var totalProduction = (decimal)0m;
                var totalRawMatPrice = (decimal)0m;
                var totalAssets = (decimal)0m;
                var totalLabours = (decimal)0m;
                var totalInventory = (decimal)0m;
                var totalGrossEarnings = (decimal)0m;
                var totalSalesExpenses = (decimal)0m;
                var totalShippingSales = (decimal)0m;
                var totalMexico = (decimal)0m;
                var totalBrazil = (decimal)0m;
                var totalEEUU = (decimal)0m;
                var totalProduccionCost = (decimal)0m;
                var totalHumanTalentCost = (decimal)0m;
                var operativeEarnings = (decimal)0m;
                var totalInvestment = (decimal)0m;
                var totalSharesProject = (decimal)0m;
                var totalExtraBenefits = (decimal)0m;
                var totalHumanTalent = (decimal)0m;
                var totalExpansionUnitBuilding = (decimal)0m;
                var totalMaintenanceInventory = (decimal)0m;
                var totalBuildingDepreciation = (decimal)0m;
                var totalAppliancesDepreciation = (decimal)0m;
                var totalUtilityBeforeInterest = (decimal)0m;
                var totalInterests = (decimal)0m;
                var totalBankInterests = (decimal)0m;
                var totalOverdraftInterest = (decimal)0m;
                var totalReturn = (decimal)0d;
                var shippingSalesMexico = 0m;
                var shippingSalesBrazil = 0m;
                var shippingSalesUSA = 0m;
                var humanTalent = 0m;
                var benefits = 0m;
                var invTeams = 0m;
                var invTeamsJobs = 0m;
                var checkSalesDiscount = 0m;
                var checkPurchaseDiscount = 0m;
                var totalBeforeTaxes = 0m;

                //Estados
                var salesEstimates = projections == null
                    ? null
                    : projections.FirstOrDefault(x => x.NumeroJugada == i);
                // Projection and play are matched by NumeroJugada, not by their position in the
                // lists.
                var play = plays == null ? null : plays.FirstOrDefault(x => x.NumeroJugada == i);
                // A closure is found only when lastClosures has at least i entries and entry i − 1
                // is not null; it is then searched by NumeroJugada == i. Failing any of these
                // gives null.
                var latestClosures = lastClosures != null && lastClosures.Count >= i
                    ? (lastClosures == null ? null : lastClosures[i - 1] == null ? null : lastClosures.FirstOrDefault(x => x.NumeroJugada == i))
                    : null;

                // Projection, play and closure must all exist; otherwise every value for this play
                // stays 0.
                if (salesEstimates != null && play != null && latestClosures != null)
                {
                    //Ventas desagregadas
                    totalMexico = salesEstimates.EstimacionVentas.VentaReal[0] *
                                   play.Marketing.PrecioVentaLocal.ValorJugada;
                    // Revenue per market is VentaReal units × the price the player set. Export
                    // revenue is also multiplied by Estimaciones.TRM. totalMexico holds local
                    // revenue (VentaLocal), totalBrazil holds Mexico revenue, totalEEUU holds
                    // Brazil revenue and totalHumanTalentCost holds US revenue.
                    totalBrazil = salesEstimates.EstimacionVentas.VentaReal[1] *
                                   play.Marketing.PrecioVentaMexico.ValorJugada *
                                   play.Estimaciones.TRM.ValorJugada;
                    totalEEUU = salesEstimates.EstimacionVentas.VentaReal[2] *
                                 play.Marketing.PrecioVentaBrasil.ValorJugada *
                                 play.Estimaciones.TRM.ValorJugada;
                    totalHumanTalentCost = salesEstimates.EstimacionVentas.VentaReal[3] *
                                           play.Marketing.PrecioVentaEstadosUnidos.ValorJugada *
                                           play.Estimaciones.TRM.ValorJugada;
                    //Ventas totales
                    totalProduction = totalMexico + totalBrazil + totalEEUU + totalHumanTalentCost;

                    //Depreciación maquinaria

                    if (i == 1)
                    {
                        // Machinery depreciation (DepreciacionActivos) is the machinery value
                        // divided by 40. Play 1 uses the last closure's value, so 400000 gives
                        // 10000.
                        totalLabours = latestClosures.EstadosFinancieros.Maquinaria / 40;
                    }
                    else if (salesEstimates.ProyeccionFinanciera != null)
                    {
                        // Later plays use the previous play's projected machinery at index i − 2.
                        // Without ProyeccionFinanciera the depreciation stays 0.
                        totalLabours = salesEstimates.ProyeccionFinanciera.Maquinaria[i - 2] / 40;
                    }

                    // Labour, raw materials, IVA and closing inventory are computed only when
                    // economicCycle and gameInfo are both given; otherwise they stay 0.
                    if (economicCycle != null && gameInfo != null)
                    {
                        // Labour cost is headcount × SalarioMinimo and is stored in ManoObra. The
                        // next line stores raw materials (production × unit raw-material value) in
                        // CostoMateriasPrimas.
                        totalRawMatPrice = salesEstimates.EstimacionVentas.TotalEmpleados * gameInfo.SalarioMinimo;

                        //Consumo de materias primas
                        totalAssets = salesEstimates.EstimacionVentas.ProduccionPeriodo
                                      * generalInfo.Produccion.ValorUnitarioMateriPrima;

                        //IVA
                        totalTaxes = 0.19m / 1.19m * (totalProduction - totalAssets);

                        //Inventario final
                        if (salesEstimates.EstimacionVentas.ProduccionPeriodo != 0)
                        {
                            // Closing inventory is valued at unit cost: (raw materials + labour +
                            // depreciation + IVA) / units produced × closing units. For example,
                            // 900000 over 1000 units with 100 units left gives 90000.
                            totalInventory = (totalAssets + totalRawMatPrice + totalLabours + totalTaxes) /
                                              salesEstimates.EstimacionVentas.ProduccionPeriodo *
                                              salesEstimates.EstimacionVentas.InventarioFinal;
                        }
                        else
                        {
                            // With no production there is no unit cost, so the closing inventory
                            // units are used directly as the value.
                            totalInventory = salesEstimates.EstimacionVentas.InventarioFinal;
                        }
                    }

                    //Inversión innovación
                    totalInvestigation = totalMexico *
                        ((play.ProduccionLogistica.InversionInnovacionProducto.ValorJugada == 0
                             ? play.ProduccionLogistica.InversionInnovacionProducto.ValorInicial
                             : play.ProduccionLogistica.InversionInnovacionProducto.ValorJugada) / 100);

                    //Inversión calidad
                    totalQuality = totalMexico *
                                   ((play.ProduccionLogistica.InversionCalidadProducto.ValorJugada == 0
                                        ? play.ProduccionLogistica.InversionCalidadProducto.ValorInicial
                                        : play.ProduccionLogistica.InversionCalidadProducto.ValorJugada) / 100);

                    //Costo ventas
                    totalProduccionCost = totalAssets + totalRawMatPrice + totalLabours + totalInvestigation +
                                          totalQuality + totalTaxes - totalInventory;

                    //Utilidad bruta
                    totalGrossEarnings = totalProduction - totalProduccionCost;

                    //Gastos venta
                    if (i < 6)
                    {
                        //Publicidad maxima
                        var maxAdvertising = salesEstimates.EstimacionVentas.VentaReal[0] * 135;
                        //Comision venta
                        var saleCommission = totalMexico *
                                             (play.Marketing.ComisionVendedores.ValorJugada /
                                              100);

                        //Otros gastos venta
                        var otherSalesExpenses = totalMexico /
                                                  100;

                        //Inversión en publicidad
                        var advertisingInvestment = totalMexico *
                                                     (play.Marketing.InversionPublicidad.ValorJugada /
                                                      100);

                        //Actualizar gasto ventas
                        totalSalesExpenses = (maxAdvertising + saleCommission + otherSalesExpenses + advertisingInvestment);
                    }
                    //Envíos ventas México
                    shippingSalesMexico = totalBrazil *
                                               (play.ProduccionLogistica.MetodoEnvioMexico.ValorJugada == ""
                                                    ? 0.19m
                                                    : 0.12m);
                    //Envíos ventas Brasil
                    shippingSalesBrazil = totalEEUU *
                                               (play.ProduccionLogistica.MetodoEnvioBrasil.ValorJugada == ""
                                                    ? 0.25m
                                                    : 0.15m);
                    //Envíos ventas eeuu
                    shippingSalesUSA = totalHumanTalentCost *
                                            (play.ProduccionLogistica.MetodoEnvioEstadosUnidos.ValorJugada == ""
                                                 ? 0.12m
                                                 : 0.06m);

                    //Gastos exportaciones
                    totalShippingSales = shippingSalesMexico + shippingSalesBrazil + shippingSalesUSA;

                    //Gastos generales (El gasto de dirección y administración va el 15% con respecto al valor de ventas Totales)
                    totalInterests = totalProduction * 0.15m;

                    //Talento humano
                    humanTalent = totalMexico *
                                      (play.TalentoHumano.Capacitacion / 100);
                    // Benefits, development and team innovation are each a percentage of local
                    // revenue, as training is above. A value of 2 on local revenue of 1000000
                    // gives 20000.
                    benefits = totalMexico *
                                          (play.TalentoHumano.BeneficiosExtracontractuales / 100);
                    invTeams = totalMexico *
                                      (play.TalentoHumano.InversionDesarrollo / 100);
                    invTeamsJobs = totalMexico *
                                           (play.TalentoHumano.InnovacionEquipoTrabajo / 100);

                    //Mantenimiento inventario
                    if (salesEstimates.EstimacionVentas.ProduccionPeriodo != 0)
                    {
                        // Inventory carrying cost is 5% of the closing units valued at the
                        // raw-material cost per produced unit. For example, 100 units at 150 each
                        // gives 750.
                        totalMaintenanceInventory = 0.05m * (salesEstimates.EstimacionVentas.InventarioFinal *
                                                             (totalAssets /
                                                              salesEstimates.EstimacionVentas.ProduccionPeriodo));
                    }
                    else
                    {
                        // ProduccionPeriodo is 0 on this branch, so the carrying cost is 0.
                        totalMaintenanceInventory = salesEstimates.EstimacionVentas.ProduccionPeriodo;
                    }

                    // Building depreciation (/80), furniture depreciation (/20), bank interest and
                    // overdraft interest are computed only when the closure has
                    // EstadosFinancieros; otherwise they stay 0.
                    if (latestClosures != null && latestClosures.EstadosFinancieros != null)
                    {
                        //Depreciación edificaciones
                        totalBuildingDepreciation = latestClosures.EstadosFinancieros.Construcciones / 80;

                        //Depreciación muebles
                        totalAppliancesDepreciation = latestClosures.EstadosFinancieros.Muebles / 20;

                        //Intereses bancarios
                        var bankInterests = Math.Pow(Convert.ToDouble(1 - (play.Estimaciones.TasaInteresBancario.ValorJugada == 0
                                          ? play.Estimaciones.TasaInteresBancario.ValorInicial
                                          : play.Estimaciones.TasaInteresBancario.ValorJugada) / 100 / 12), -12) - 1;

                        // The annual bank rate r is converted with (1 − r/12)^−12 − 1 and then to
                        // a quarterly rate by a fourth root. With 12%: 0.99^−12 − 1 ≈ 0.1282, and
                        // 1.1282^(1/4) − 1 ≈ 0.0306.
                        var trimestralBankInterest = Math.Pow(Convert.ToDouble(1 + bankInterests), 1 / 4.0) - 1;
                        // The interest base is the first closure's bank obligations
                        // (lastClosures[0] on every play) plus this play's projected loan when
                        // FlujoCaja exists. FlujoCaja arrays are indexed by i − 1. Overdraft
                        // interest below uses a quarter of TasaInteresSobregiro. It is charged on
                        // Sobregiro, plus the projected closing cash when that cash is negative.
                        totalBankInterests = (lastClosures[0].EstadosFinancieros.ObligacionesBancarias
                                             + (salesEstimates.FlujoCaja != null ? salesEstimates.FlujoCaja.PrestamoBancario[i - 1] : 0))
                                             * Convert.ToDecimal(trimestralBankInterest);

                        //Intereses sobregiro
                        totalOverdraftInterest = salesEstimates.FlujoCaja == null ? 0 : salesEstimates.FlujoCaja.CajaFinal[i - 1] < 0
                        ?  (latestClosures.EstadosFinancieros.Sobregiro + salesEstimates.FlujoCaja.CajaFinal[i - 1])
                                                      * (play.Estimaciones.TasaInteresSobregiro.ValorJugada / 4)
                        : latestClosures.EstadosFinancieros.Sobregiro
                                                      * (play.Estimaciones.TasaInteresSobregiro.ValorJugada / 4);
                    }

                    //Gastos generales
                    totalSharesProject =
                        totalInterests
                        + humanTalent
                        + benefits
                        + invTeams
                        + invTeamsJobs
                        + totalMaintenanceInventory
                        + totalBuildingDepreciation
                        + totalAppliancesDepreciation;

                    //Utilidad operacional
                    operativeEarnings = totalGrossEarnings
                                         - totalSalesExpenses
                                         - totalShippingSales
                                         - totalSharesProject;

                    //Descuento financiero a clientes
                    checkSalesDiscount = salesEstimates.FlujoCaja == null ? 0 : salesEstimates.FlujoCaja.VentasContadoLocal[i - 1] * (play.Finanzas.DescuentoVentas / 100);

                    //Intereses
                    totalUtilityBeforeInterest = totalBankInterests + totalOverdraftInterest + checkSalesDiscount;

                    //Rendimientos CDTs
                    var cdtYield = ((play.Estimaciones.RentabilidadCDTS.ValorJugada == 0 ? play.Estimaciones.RentabilidadCDTS.ValorInicial : play.Estimaciones.RentabilidadCDTS.ValorJugada) / 1 / 4 / 100);
                    // The annual CDT rate divided by 4 and 100 gives a quarterly rate q, which is
                    // converted to q / (1 − q). A rate of 8 gives q = 0.02 and 0.0204, so 1000000
                    // in CDTs yields about 20408.
                    var cdtsYield = cdtYield / (1 - cdtYield);
                    //Rendimiento CDTS
                    totalReturn = play.Finanzas.InversionCDTs * cdtsYield;

                    //Descuento financiero de proveedores
                    checkPurchaseDiscount = salesEstimates.FlujoCaja == null ? 0 :  salesEstimates.FlujoCaja.CompraMateriasPrima[i - 1] * 0.08m;

                    //Ingresos financieros
                    totalInvestment = totalReturn + checkPurchaseDiscount;

                    //Utilidad antes de impuesto
                    totalBeforeTaxes = operativeEarnings - totalUtilityBeforeInterest + totalInvestment;

                    //impuesto de renta
                    totalExtraBenefits = totalBeforeTaxes <= 0
                        ? 0
                        : (totalBeforeTaxes * (gameInfo.TarifaImpuesto / 100));

                    //Utilidad neta
                    totalHumanTalent = totalBeforeTaxes - totalExtraBenefits;
                }
                // Appends this play's values. Several variables land in lists with a different
                // name: totalLabours goes to DepreciacionActivos, totalRawMatPrice to ManoObra,
                // totalAssets to CostoMateriasPrimas, totalInterests to DireccionAdministracion
                // and totalHumanTalent to UtilidadNeta. Follow these assignments when changing a
                // calculation.
                resultsStates.Ventas.Add(totalProduction);
                resultsStates.VentaLocal.Add(totalMexico);
                resultsStates.VentasMexico.Add(totalBrazil);
                resultsStates.VentasBrasil.Add(totalEEUU);
                resultsStates.VentasEEUU.Add(totalHumanTalentCost);
                resultsStates.ManoObra.Add(totalRawMatPrice);
                resultsStates.CostoMateriasPrimas.Add(totalAssets);
                // Cost of sales is raw materials + labour + depreciation + innovation and quality
                // (percentages of local revenue) + IVA − closing inventory. Gross profit is sales
                // minus this cost.
                resultsStates.CostoVentas.Add(totalProduccionCost);
                resultsStates.DepreciacionActivos.Add(totalLabours);
                resultsStates.InventarioFinal.Add(totalInventory);
                resultsStates.InvestigacionDesarrollo.Add(totalInvestigation);
                resultsStates.InversionCalidad.Add(totalQuality);
                // IVA is 0.19/1.19 of sales minus raw materials. For example, 1190000 − 190000 =
                // 1000000 gives about 159664.
                resultsStates.ImpuestoVentas.Add(totalTaxes);
                resultsStates.UtilidadBruta.Add(totalGrossEarnings);
                // Sales expenses are 0 from play 6 on. For plays 1 to 5 they are local units ×
                // 135, plus commission, 1% and advertising as percentages of local revenue.
                resultsStates.GastosVentas.Add(totalSalesExpenses);
                // Export expenses are Mexico, Brazil and US revenue times 0.19, 0.25 and 0.12 when
                // the shipping method value is empty, and 0.12, 0.15 and 0.06 otherwise.
                resultsStates.GastosExportacion.Add(totalShippingSales);
                resultsStates.MercadoMexico.Add(shippingSalesMexico);
                resultsStates.MercadoBrasil.Add(shippingSalesBrazil);
                resultsStates.MercadoEEUU.Add(shippingSalesUSA);
                // General expenses are 15% of total sales (DireccionAdministracion) plus the four
                // talent items, inventory maintenance, and building and furniture depreciation.
                resultsStates.GastosGenerales.Add(totalSharesProject);
                resultsStates.DireccionAdministracion.Add(totalInterests);
                resultsStates.CapacitacionTalentoHumano.Add(humanTalent);
                resultsStates.InversionProyecto.Add(totalExpansionUnitBuilding);
                resultsStates.BeneficiosExtracontractuales.Add(benefits);
                resultsStates.DesarrolloTalentoHumano.Add(invTeams);
                resultsStates.DesarrolloPropuestas.Add(invTeamsJobs);
                resultsStates.MantenimientoInventario.Add(totalMaintenanceInventory);
                resultsStates.DepreciacionEdificaciones.Add(totalBuildingDepreciation);
                resultsStates.DepreciacionMuebles.Add(totalAppliancesDepreciation);
                // Operating profit is gross profit minus sales, export and general expenses.
                resultsStates.UtilidadOperacional.Add(operativeEarnings);
                // Financial expenses are bank interest plus overdraft interest plus the discount
                // granted on projected local cash sales at DescuentoVentas percent.
                resultsStates.GastosFinancieros.Add(totalUtilityBeforeInterest);
                resultsStates.InteresesBancarios.Add(totalBankInterests);
                resultsStates.InteresesSobregiro.Add(totalOverdraftInterest);
                resultsStates.DescuentoFinanciero.Add(checkSalesDiscount);
                // Financial income is the CDT yield plus 8% of projected raw-material purchases,
                // which is 0 without FlujoCaja.
                resultsStates.IngresosFinancieros.Add(totalInvestment);
                resultsStates.RendimientoCDTs.Add(totalReturn);
                resultsStates.DescuentoCompras.Add(checkPurchaseDiscount);
                resultsStates.UtilidadAntesImpuestos.Add(totalBeforeTaxes);
                // Income tax applies only to a positive pre-tax profit, at TarifaImpuesto percent.
                // For example, 100000 at 35 gives 35000 tax and 65000 net profit.
                resultsStates.ImpuestoRenta.Add(totalExtraBenefits);
                resultsStates.UtilidadNeta.Add(totalHumanTalent);
            }
            // Each list filled above now holds eight more entries, in play order.
            return resultsStates;
        }
    }
}
