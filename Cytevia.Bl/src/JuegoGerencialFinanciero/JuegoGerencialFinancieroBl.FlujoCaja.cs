/*
 * Computes, for plays 1 to 8, a projected cash flow and a projected balance sheet, each returned
 * as a DTO of parallel lists holding one entry per play. Each method finds, per play, the play
 * record and the closure whose NumeroJugada matches, then takes per-play series from
 * projections.EstadosResultados at index i - 1. When any of the three inputs is missing, every
 * figure for that play stays zero but is still appended, so the lists keep their positions.
 * GetCashFlow carries each play's closing cash into the next play's opening cash.
 * GetFinancialProjection reads its cash figures from projections.FlujoCaja and books a negative
 * closing cash as overdraft debt.
 */
using Cytevia.Dal.JuegoGerencialFinanciero;
using Cytevia.Dto.JuegoGerencialFinanciero;
using Cytevia.Transversal.Helpers;
using Cytevia.Transversal.Helpers.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.HtmlControls;
using Cytevia.Transversal.Entidades;

namespace Cytevia.Bl.JuegoGerencialFinanciero
{
    public partial class JuegoGerencialFinancieroBl : IJuegoGerencialFinancieroBl
    {
        /// <summary>
        /// Gets the cash flow.
        /// </summary>
        /// <param name="lastClosures">The last closures.</param>
        /// <param name="plays">The plays.</param>
        /// <param name="projections">The projections.</param>
        /// <returns></returns>
        private FlujoCajaDto GetCashFlow(List<UltimoCierreDto> lastClosures,List<JugadaGerencialDto> plays,
            ProyeccionesGerencialDto projections)
        {
            var result = new FlujoCajaDto {
                
            };

            //método encargado de calcular el flujo de caja
            for (var i = 1; i <= 8; i++)
            {
                // A closure is used only if the list has at least i items, item i - 1 is non-null,
                // and some closure has NumeroJugada equal to i. With three closures numbered 1 to
                // 3, play 4 finds none and its whole column stays zero.
                UltimoCierreDto lastClosure =lastClosures.Count >= i ? (lastClosures?[i-1] == null ? null : lastClosures.FirstOrDefault(x => x.NumeroJugada == i)) :null;
                // FirstOrDefault takes the first match, so when NumeroJugada values repeat, the
                // later plays with that number are ignored.
                JugadaGerencialDto play= plays?.FirstOrDefault(x => x.NumeroJugada == i);
                ProyeccionesGerencialDto projection = projections;
                decimal
                    cajaInicial = 0,
                    ingresos = 0,
                    ventasContadoLocal = 0,
                    ventasContadoMexico = 0,
                    ventasContadoBrasil = 0,
                    ventasContadoEEUU = 0,
                    carteraRecaudador = 0,
                    redencionCDT = 0,
                    ventaMaquinaria = 0,
                    prestamoBancario = 0,
                    colocacionAcciones = 0,
                    ingresosFinancieros = 0,
                    egresos = 0,
                    compraMateriasPrima = 0,
                    pagoCartera = 0,
                    manoObra = 0,
                    gastosVentas = 0,
                    gastosExportacion = 0,
                    investigacionDesarrollo = 0,
                    inversionCalidad = 0,
                    gastosGenerales = 0,
                    desarrolloPersonal = 0,
                    pagoObligaciones = 0,
                    gastosFinancieros = 0,
                    compraMaquinaria = 0,
                    inversionCDTS = 0,
                    recompraAcciones = 0,
                    amortizacionDeudas = 0,
                    pagoSobregiro = 0,
                    pagoIva = 0,
                    pagoImpuestoRenta = 0,
                    pagoDividendos = 0,
                    cajaFinal = 0;
                // When this fails, all the zeros declared above are appended below, so every list
                // still gains exactly one entry per pass. Inside this block lastClosure is
                // non-null, which implies lastClosures.Count >= i >= 1, so the lastClosures[0]
                // reads below always have an item to index.
                if (projection != null && play != null && lastClosure != null)
                {
                    // This sets IndicadoresEmpresa on the caller's closure object, so after the
                    // call that closure has a non-null indicator set. A missing one gives
                    // PrecioAccion of zero for share issues and buybacks.
                    if (lastClosure.IndicadoresEmpresa == null) lastClosure.IndicadoresEmpresa = new IndicadoresEmpresaDto();
                    var ultimoCierreFinanciero = lastClosure.EstadosFinancieros;
                    var estadosFinancierosProyectado = projection.EstadosResultados;
                   
                    // From the second play on, opening cash is the previous play's closing cash;
                    // only play 1 reads its own closure.
                    cajaInicial = play.NumeroJugada > 1 ? result.CajaFinal[i - 2] : ultimoCierreFinanciero.EfectivoEquivalente;
                    ventasContadoLocal = estadosFinancierosProyectado.VentaLocal[i - 1] * (play.Finanzas.DescuentoVentas * 5 / 100) * 1.19M;
                    // Export cash sales count only when the shipping method string is exactly
                    // "AEREO"; any other value, including another casing, gives zero cash sales
                    // for that market.
                    ventasContadoMexico = play.ProduccionLogistica.MetodoEnvioMexico.ValorJugada != "AEREO" ? 0 : estadosFinancierosProyectado.VentasMexico[i - 1];
                    ventasContadoBrasil = play.ProduccionLogistica.MetodoEnvioBrasil.ValorJugada != "AEREO" ? 0 : estadosFinancierosProyectado.VentasBrasil[i - 1];
                    ventasContadoEEUU = play.ProduccionLogistica.MetodoEnvioEstadosUnidos.ValorJugada != "AEREO" ? 0 : estadosFinancierosProyectado.VentasEEUU[i - 1];
                    // This collects 95% of the first closure's receivables across the four
                    // markets, whatever the current play. For example, receivables totalling
                    // 1,000,000 give 950,000 in every play that has data.
                    carteraRecaudador = (lastClosures[0].EstadosFinancieros.DeudoresLocales + lastClosures[0].EstadosFinancieros.DeudoresMexico
                        + lastClosures[0].EstadosFinancieros.DeudoresBrasil + lastClosures[0].EstadosFinancieros.DeudoresUSA) * 0.95M;
                    // The first closure's investment assets come back as cash in every play, not
                    // only once.
                    redencionCDT = lastClosures[0].EstadosFinancieros.ActivosInversion;
                    // A ValorJugada of zero means the initial value is used, so a played zero
                    // can't be told apart from an unplayed field. For example, 2 units with a TRM
                    // of 1.5 give 2 * 0.8 * 20000 * 1.5 = 48,000.
                    ventaMaquinaria = (play.ProduccionLogistica.VentaMaquinaria.ValorJugada == 0 ? play.ProduccionLogistica.VentaMaquinaria.ValorInicial : play.ProduccionLogistica.VentaMaquinaria.ValorJugada)
                                      * 0.8M * 20000 * (play.Estimaciones.TRM.ValorJugada == 0 ? play.Estimaciones.TRM.ValorInicial : play.Estimaciones.TRM.ValorJugada);
                    prestamoBancario = play.Finanzas.PrestamosBancarios;
                    // Shares issued are valued at the price from this play's closure, not from the
                    // first closure.
                    colocacionAcciones = play.Finanzas.EmisionAcciones * lastClosure.IndicadoresEmpresa.PrecioAccion;
                    ingresosFinancieros = estadosFinancierosProyectado.RendimientoCDTs[i - 1] + estadosFinancierosProyectado.DescuentoCompras[i - 1];
                    // Total inflows are the sum of the ten inflow lines computed above.
                    ingresos = ventasContadoLocal + ventasContadoMexico + ventasContadoBrasil + ventasContadoEEUU + carteraRecaudador + redencionCDT + ventaMaquinaria + prestamoBancario +
                               colocacionAcciones + ingresosFinancieros;

                    // CompraMateriaPrima acts as a percentage of the projected raw-material cost
                    // paid in cash, grossed up by 1.19. For example, a cost of 100,000 at 60 gives
                    // 100,000 * 0.6 * 1.19 = 71,400.
                    compraMateriasPrima =
                        estadosFinancierosProyectado.CostoMateriasPrimas[i - 1] *
                        (play.Finanzas.CompraMateriaPrima / 100) * 1.19M;
                    // The first closure's payables are paid in full in every play.
                    pagoCartera = lastClosures[0].EstadosFinancieros.CuentasPorPagar;
                    // Only 92% of projected labour cost leaves as cash. GetFinancialProjection
                    // books 8% of labour, sales expense and administration as labour obligations.
                    manoObra = estadosFinancierosProyectado.ManoObra[i - 1] * 0.92M;
                    gastosVentas = estadosFinancierosProyectado.GastosVentas[i - 1] * 0.92M;
                    gastosExportacion = estadosFinancierosProyectado.GastosExportacion[i - 1];
                    investigacionDesarrollo = estadosFinancierosProyectado.InvestigacionDesarrollo[i - 1];
                    inversionCalidad = estadosFinancierosProyectado.InversionCalidad[i - 1];
                    // Administration is paid at 92%, plus the whole inventory maintenance cost.
                    gastosGenerales = estadosFinancierosProyectado.DireccionAdministracion[i - 1] * 0.92M + estadosFinancierosProyectado.MantenimientoInventario[i - 1];
                    desarrolloPersonal = estadosFinancierosProyectado.CapacitacionTalentoHumano[i - 1] + estadosFinancierosProyectado.BeneficiosExtracontractuales[i - 1]
                                         + estadosFinancierosProyectado.DesarrolloTalentoHumano[i - 1] + estadosFinancierosProyectado.DesarrolloPropuestas[i - 1];
                    // The first closure's labour obligations are paid in plays 1 to 4 and are zero
                    // in plays 5 to 8.
                    pagoObligaciones = (i > 0 && i < 5) ? lastClosures[0].EstadosFinancieros.ObligacionesLaborales : 0;

                    // The CDT investment is taken straight from the play's finance decisions. The
                    // balance sheet reports the same figure as investment assets.
                    inversionCDTS = play.Finanzas.InversionCDTs;
                    recompraAcciones = play.Finanzas.RecompraAcciones * lastClosure.IndicadoresEmpresa.PrecioAccion;
                    // This converts the bank rate, used as a nominal monthly rate, into an
                    // effective annual rate through (1 - r/12)^-12 - 1. For example, 12 gives
                    // 0.99^-12 - 1, about 0.1282.
                    double tasaEfectivaAnual = Math.Pow(Convert.ToDouble(1 -
                        ((play.Estimaciones.TasaInteresBancario.ValorJugada == 0 ? play.Estimaciones.TasaInteresBancario.ValorInicial
                            : play.Estimaciones.TasaInteresBancario.ValorJugada) / 100 / 12)), -12) - 1;
                    // The annual rate is turned into an effective quarterly percentage by taking
                    // its fourth root. For example, 1.1282^0.25 - 1 is about 0.0306, stored as
                    // 3.06.
                    double tasaEfectivaTrimestral =
                        (Math.Pow(Convert.ToDouble(1 + tasaEfectivaAnual), 0.25) - 1) * 100;
                    decimal tasaEfectivaTrimestralValor =
                        (play.Estimaciones.TasaInteresBancario.ValorJugada == 0 ? play.Estimaciones.TasaInteresBancario.ValorInicial
                            : play.Estimaciones.TasaInteresBancario.ValorJugada) / 100 / 4;
                    // This divides the quarterly share of the nominal rate by one minus itself.
                    // For example, 12 gives v = 0.03 and 0.03 / 0.97 * 100, about 3.093. The
                    // result is used only in the play-1 branch of compraMaquinaria.
                    decimal tasaEfectivaTrimestralDescuento = tasaEfectivaTrimestralValor / (1 - tasaEfectivaTrimestralValor) * 100;

                    // Bank debt for plays after the first is the first closure's bank obligations
                    // plus this play's new loans.
                    decimal obligacionesBancarias = lastClosures[0].EstadosFinancieros.ObligacionesBancarias + prestamoBancario;
                    // This value reads the first closure's labour obligations.
                    decimal obligacionesLaboralesDosUltimosTrimestres =
                        lastClosures[0].EstadosFinancieros.ObligacionesLaborales;
                    decimal descuentoFinanciero = estadosFinancierosProyectado.DescuentoFinanciero[i - 1];
                    // On play 1 the financial expense is the quarterly interest on the closure's
                    // bank debt plus new loans; later plays apply the quarterly rate to that
                    // debt plus the projected financial discount.
                    gastosFinancieros = play.NumeroJugada == 1 ? (ultimoCierreFinanciero.ObligacionesBancarias + play.Finanzas.PrestamosBancarios) * Convert.ToDecimal(tasaEfectivaTrimestral / 100) :
                        obligacionesBancarias * Convert.ToDecimal(tasaEfectivaTrimestral / 100) +
                        obligacionesLaboralesDosUltimosTrimestres * Convert.ToDecimal(tasaEfectivaTrimestral / 100) +
                        descuentoFinanciero;
                    // Each market's discount is its cash sales times the DescuentoVentas
                    // percentage. The total feeds only the play-1 branch of compraMaquinaria.
                    decimal descuentoVentaslocal = ventasContadoLocal * (play.Finanzas.DescuentoVentas / 100);
                    decimal descuentoVentasMexico = ventasContadoMexico * (play.Finanzas.DescuentoVentas / 100);
                    decimal descuentoVentasBrasil = ventasContadoBrasil * (play.Finanzas.DescuentoVentas / 100);
                    decimal descuentoVentasEEUU = ventasContadoEEUU * (play.Finanzas.DescuentoVentas / 100);
                    decimal descuentoVentasTotal = descuentoVentaslocal + descuentoVentasMexico + descuentoVentasBrasil + descuentoVentasEEUU;
                    // trm scales the played or initial TRM estimate by 25,000, falling back on
                    // zero as the other estimates do.
                    decimal trm = 25000M * (play.Estimaciones.TRM.ValorJugada == 0 ? play.Estimaciones.TRM.ValorInicial
                        : play.Estimaciones.TRM.ValorJugada);
                    decimal ventaMaquinariaValor = trm * (play.ProduccionLogistica.VentaMaquinaria.ValorInicial * 100) * 0;
                    decimal compraMaquinariaValor = play.ProduccionLogistica.CompraMaquinaria.ValorInicial * 100;
                    compraMaquinaria = play.NumeroJugada == 1 ? trm * Convert.ToDecimal(tasaEfectivaTrimestral) *
                        tasaEfectivaTrimestralDescuento + descuentoVentasTotal : compraMaquinariaValor * ventaMaquinariaValor;
                    // The first closure's bank debt plus new loans is repaid in 24 equal parts per
                    // play. For example, 2,400,000 gives 100,000 each play.
                    amortizacionDeudas = (lastClosures[0].EstadosFinancieros.ObligacionesBancarias + play.Finanzas.PrestamosBancarios) / 24;
                    // The first closure's IVA balance is paid in every play.
                    pagoIva = lastClosures[0].EstadosFinancieros.Iva;
                    // Overdraft repayment reads this play's closure and stays zero when its
                    // financial statements are missing.
                    if (ultimoCierreFinanciero != null) pagoSobregiro = ultimoCierreFinanciero.Sobregiro;
                    pagoDividendos = play.Finanzas.PagoDividendos;

                    // Total outflows are the sum of the nineteen outflow lines. pagoImpuestoRenta
                    // is still at its initial zero here.
                    egresos = compraMateriasPrima + pagoCartera + manoObra + gastosVentas + gastosExportacion + investigacionDesarrollo +
                              inversionCalidad + gastosGenerales + desarrolloPersonal + pagoObligaciones + gastosFinancieros + compraMaquinaria +
                              inversionCDTS + recompraAcciones + amortizacionDeudas + pagoSobregiro + pagoIva + pagoImpuestoRenta + pagoDividendos;

                    // Closing cash may be negative. It is stored as is and becomes the next play's
                    // opening cash.
                    cajaFinal = cajaInicial + ingresos - egresos;
                }
                
                // The appends follow the same order every pass, so index i - 1 of each list always
                // belongs to play i.
                result.CajaInicial.Add(cajaInicial);
                result.Ingresos.Add(ingresos);
                result.VentasContadoLocal.Add(ventasContadoLocal);
                result.VentasContadoMexico.Add(ventasContadoMexico);
                result.VentasContadoBrasil.Add(ventasContadoBrasil);
                result.VentasContadoEEUU.Add(ventasContadoEEUU);
                result.CarteraRecaudador.Add(carteraRecaudador);
                result.RedencionCDT.Add(redencionCDT);
                result.VentaMaquinaria.Add(ventaMaquinaria);
                result.PrestamoBancario.Add(prestamoBancario);
                result.ColocacionAcciones.Add(colocacionAcciones);
                result.IngresosFinancieros.Add(ingresosFinancieros);
                result.Egresos.Add(egresos);
                result.CompraMateriasPrima.Add(compraMateriasPrima);
                result.PagoCartera.Add(pagoCartera);
                result.ManoObra.Add(manoObra);
                result.GastosVentas.Add(gastosVentas);
                result.GastosExportacion.Add(gastosExportacion);
                result.InvestigacionDesarrollo.Add(investigacionDesarrollo);
                result.InversionCalidad.Add(inversionCalidad);
                result.GastosGenerales.Add(gastosGenerales);
                result.DesarrolloPersonal.Add(desarrolloPersonal);
                result.PagoObligaciones.Add(pagoObligaciones);
                result.GastosFinancieros.Add(gastosFinancieros);
                result.CompraMaquinaria.Add(compraMaquinaria);
                result.InversionCDTS.Add(inversionCDTS);
                result.RecompraAcciones.Add(recompraAcciones);
                result.AmortizacionDeudas.Add(amortizacionDeudas);
                result.PagoSobregiro.Add(pagoSobregiro);
                result.PagoIva.Add(pagoIva);
                result.PagoImpuestoRenta.Add(pagoImpuestoRenta);
                result.PagoDividendos.Add(pagoDividendos);
                result.CajaFinal.Add(cajaFinal);
            }

            // Each list holds eight entries, one per play from 1 to 8.
            return result;
        }


        /// <summary>
        /// Gets the financial projection.
        /// </summary>
        /// <param name="lastClosures">The last closures.</param>
        /// <param name="plays">The plays.</param>
        /// <param name="projections"></param>
        /// <param name="generalInfo"></param>
        /// <returns></returns>
        private ProyeccionFinancieraDto GetFinancialProjection(List<UltimoCierreDto> lastClosures, List<JugadaGerencialDto> plays,
            ProyeccionesGerencialDto projections, InformacionGeneralDto generalInfo)
        {
            //método encargado de calcular la proyección financiera
            var result = new ProyeccionFinancieraDto {};
            // The lookups match GetCashFlow, so a play with missing data yields an all-zero column
            // here too. Cash-flow figures come from projections.FlujoCaja at index i - 1.
            for (int i = 1; i <= 8; i++)
            {
                var projection = projections;
                var play = plays?.FirstOrDefault(x => x.NumeroJugada == i);
                var lastClosure = lastClosures.Count >= i ? (lastClosures?[i-1] == null ? null : lastClosures.FirstOrDefault(x => x.NumeroJugada == i)) : null;
                decimal
                    activoCorriente =0,
                    efectivoEquivalente = 0,
                    deudoresLocales = 0,
                    deudoresMexico = 0,
                    deudoresBrasil = 0,
                    deudoresUSA = 0,
                    inventarioProducto = 0,
                    activosInversion = 0,
                    activoNoCorriente = 0,
                    construcciones = 0,
                    depreciacionAcumulada =0,
                    maquinaria = 0,
                    muebles = 0,
                    totalActivos = 0,
                    pasivoCorriente = 0,
                    cuentasPorPagar = 0,
                    sobregiro = 0,
                    iva = 0,
                    impuestoRenta = 0,
                    pasivoNoCorriente = 0,
                    obligacionesLaborasles = 0,
                    provisionImpuestoRenta = 0,
                    obligacionesFinancieras = 0,
                    totalPasivos = 0,
                    capital = 0,
                    reservaLegalAcumulada = 0,
                    utilidadEjercicio = 0,
                    utilidadEjerciciosAnteriores = 0,
                    totalPatrimonio = 0,
                    totalPasivoPatrimonio = 0;
                // Every lastClosures[0] read below is safe, because a non-null lastClosure implies
                // at least i items in the list.
                if (projection != null && play != null && lastClosure != null)
                {
                    var estadosFinancierosProyectado = projection.EstadosResultados;
                    var flujoCajaProyectado = projection.FlujoCaja;
                    var ultimoCierreFinancieroProyectado = lastClosure.EstadosFinancieros;

                    // Cash is never reported below zero. A negative closing cash is carried
                    // instead as sobregiroNoVigente in the financial obligations.
                    efectivoEquivalente = flujoCajaProyectado.CajaFinal[i - 1] < 0 ? 0M : flujoCajaProyectado.CajaFinal[i - 1];
                    //deudoresLocales se calcula teniendo en cuenta estos cuatro campos (que aparecen en los cálculos):
                    //1. ventaLocal pertenece a los estados financieros proyectados
                    //2. ventaContadoLocal pertenece al flujo de caja proyectado
                    //3. deudoresLocales, deudoresMexico, deudoresBrasil, y deudoresUSA pertenecen al último cierre financiero
                    //4. CarteraRecaudador pertenece al flujo de caja proyectado
                    if (ultimoCierreFinancieroProyectado != null)
                    {
                        deudoresLocales = estadosFinancierosProyectado.VentaLocal[i - 1] - flujoCajaProyectado.VentasContadoLocal[i - 1] +
                                          (lastClosures[0].EstadosFinancieros.DeudoresLocales + ultimoCierreFinancieroProyectado.DeudoresBrasil +
                                           ultimoCierreFinancieroProyectado.DeudoresMexico - flujoCajaProyectado.CarteraRecaudador[i - 1]);
                    }
                    
                  
                    // Foreign receivables are the part of each market's projected sales not
                    // collected in cash. For example, sales of 500 with no cash sales give 500.
                    deudoresMexico = estadosFinancierosProyectado.VentasMexico[i - 1] - flujoCajaProyectado.VentasContadoMexico[i - 1];
                    deudoresBrasil = estadosFinancierosProyectado.VentasBrasil[i - 1] - flujoCajaProyectado.VentasContadoBrasil[i - 1];
                    deudoresUSA = estadosFinancierosProyectado.VentasEEUU[i - 1] - flujoCajaProyectado.VentasContadoEEUU[i - 1];
                    inventarioProducto = estadosFinancierosProyectado.InventarioFinal[i - 1];
                    // This holds only this play's CDT investment; earlier plays' investments are
                    // not added in.
                    activosInversion = play.Finanzas.InversionCDTs;
                    // Current assets add cash, the four receivables, closing inventory and the CDT
                    // investment.
                    activoCorriente = efectivoEquivalente + deudoresLocales + deudoresMexico + deudoresUSA + deudoresBrasil + inventarioProducto + activosInversion;
                    // Gross fixed assets come from this play's closure and stay zero when its
                    // financial statements are missing. Machinery is reduced by this play's
                    // machinery-sale cash.
                    if (ultimoCierreFinancieroProyectado != null)
                    {
                        construcciones = ultimoCierreFinancieroProyectado.Construcciones;
                        maquinaria = ultimoCierreFinancieroProyectado.Maquinaria - flujoCajaProyectado.VentaMaquinaria[i - 1];
                        muebles = ultimoCierreFinancieroProyectado.Muebles;
                    }

                    // Each depreciation figure is negated, so adding it to the gross asset value
                    // subtracts it. For example, closure depreciation 300 plus projected 50 gives
                    // -350.
                    decimal depreciacionConstrucciones = -lastClosures[0].EstadosFinancieros.DepreciacionConstrucciones -
                                                         estadosFinancierosProyectado.DepreciacionEdificaciones[i - 1];
                    decimal depreciacionMaquinaria = -lastClosures[0].EstadosFinancieros.DepreciacionMaquinaria -
                                                     estadosFinancierosProyectado.DepreciacionActivos[i - 1];
                    decimal depreciacionMuebles = -lastClosures[0].EstadosFinancieros.DepreciacionMuebles -
                                                     estadosFinancierosProyectado.DepreciacionMuebles[i - 1];
                    // This holds the sum of the depreciation figures, which also reduce
                    // non-current assets.
                    depreciacionAcumulada = depreciacionConstrucciones + depreciacionMaquinaria + depreciacionMuebles;
                    // Non-current assets are the gross values plus the three negative depreciation
                    // figures.
                    activoNoCorriente = construcciones + depreciacionConstrucciones + maquinaria + depreciacionMaquinaria + muebles + depreciacionMuebles;
                    totalActivos = activoCorriente + activoNoCorriente;
                    // Payables are the projected raw-material cost not paid in cash. For example,
                    // a cost of 100,000 with 71,400 paid gives 28,600.
                    cuentasPorPagar = estadosFinancierosProyectado.CostoMateriasPrimas[i - 1] - flujoCajaProyectado.CompraMateriasPrima[i - 1];
                    // The overdraft balance takes the projected overdraft interest for this play.
                    sobregiro = estadosFinancierosProyectado.InteresesSobregiro[i - 1];
                    // IVA is the 0.19/1.19 share of local sales minus raw-material cost. For
                    // example, 1,190,000 - 595,000 = 595,000 gives 95,000.
                    iva = (0.19M / 1.19M) * (estadosFinancierosProyectado.VentaLocal[i - 1] - estadosFinancierosProyectado.CostoMateriasPrimas[i - 1]);
                    // In play 4 income tax is the sum of the projected tax for the first four
                    // plays. Plays 2 and 5 carry zero, and the rest take the closure's income tax.
                    if (i == 4)
                    {
                        // The loop stops at the list's length and only entries 0 to 3 count, so a
                        // shorter list sums whatever entries exist.
                        for (int j = 0; j < estadosFinancierosProyectado.ImpuestoRenta.Count; j++)
                        {
                            if (j < 4) impuestoRenta += estadosFinancierosProyectado.ImpuestoRenta[j];
                        }
                    }else if (i == 2 || i == 5)
                    {
                        impuestoRenta = 0;
                    }
                    else if (ultimoCierreFinancieroProyectado != null)
                    {
                        impuestoRenta = ultimoCierreFinancieroProyectado.ImpuestoRenta;
                    }

                    // Current liabilities add payables, overdraft, IVA and income tax.
                    pasivoCorriente = cuentasPorPagar + sobregiro + iva + impuestoRenta;
                    // This is 8% of labour, sales expense and administration. For example, 100,000
                    // each gives 24,000.
                    obligacionesLaborasles = estadosFinancierosProyectado.ManoObra[i - 1] * (Decimal)0.08 +
                                             estadosFinancierosProyectado.GastosVentas[i - 1] * (Decimal)0.08 +
                                             estadosFinancierosProyectado.DireccionAdministracion[i - 1] * (Decimal)0.08;
                    if (ultimoCierreFinancieroProyectado != null)
                    {
                        // The provision adds this play's projected income tax to the closure's
                        // provision, and stays zero when the closure has no financial statements.
                        provisionImpuestoRenta = estadosFinancierosProyectado.ImpuestoRenta[i - 1] +
                                                 ultimoCierreFinancieroProyectado.ProvisionImpuestoRenta;
                    }

                    // A zero ValorJugada falls back to ValorInicial, as for the other estimates;
                    // the rate is divided by 4 here and by 100 below.
                    Decimal tasaInteresTrimestreVencidoSobregiro =
                        (play.Estimaciones.TasaInteresSobregiro.ValorJugada == 0
                            ? play.Estimaciones.TasaInteresSobregiro.ValorInicial
                            : play.Estimaciones.TasaInteresSobregiro.ValorJugada) / 4;
                    // Bank obligations add PrecioComercial from the general economic indicators to
                    // the first closure's bank debt, minus this play's amortization.
                    decimal obligacionesBancariasNoVigente = generalInfo.IndicadoresEconomicos.PrecioComercial
                                                             + lastClosures[0].EstadosFinancieros.ObligacionesBancarias
                                                             - flujoCajaProyectado.AmortizacionDeudas[i - 1];
                    // A negative closing cash becomes overdraft with interest; e.g. -1000 at a
                    // rate of 16 gives 1000 * (1 + 4 / 100) = 1040.
                    decimal sobregiroNoVigente = flujoCajaProyectado.CajaFinal[i - 1] < 0
                        ? -flujoCajaProyectado.CajaFinal[i - 1] * (1 + tasaInteresTrimestreVencidoSobregiro / 100)
                        : 0M;
                    // Financial obligations combine the bank debt with any overdraft created by
                    // negative closing cash.
                    obligacionesFinancieras = obligacionesBancariasNoVigente + sobregiroNoVigente;
                    // Non-current liabilities add labour obligations, the tax provision and
                    // financial obligations.
                    pasivoNoCorriente = obligacionesLaborasles + provisionImpuestoRenta + obligacionesFinancieras;
                    if (ultimoCierreFinancieroProyectado != null)
                    {
                        // Capital grows with shares issued and shrinks with shares bought back,
                        // both valued in the projected cash flow.
                        capital = ultimoCierreFinancieroProyectado.Capital + flujoCajaProyectado.ColocacionAcciones[i - 1] -
                                  flujoCajaProyectado.RecompraAcciones[i - 1];
                    }
                    // Net profit is split 10% to the legal reserve and 90% to the period's profit.
                    // For example, 1,000 adds 100 to the reserve and leaves 900.
                    reservaLegalAcumulada = lastClosures[0].EstadosFinancieros.ReservaLegalAcumulada + estadosFinancierosProyectado.UtilidadNeta[i - 1] * (Decimal)0.1;
                    utilidadEjercicio = estadosFinancierosProyectado.UtilidadNeta[i - 1] * (Decimal)0.9;
                    // Prior profits combine the first closure's period and prior profits, less
                    // this play's dividends.
                    utilidadEjerciciosAnteriores = lastClosures[0].EstadosFinancieros.UtilidadEjercicio + lastClosures[0].EstadosFinancieros.UtilidadEjerciciosAnteriores -
                                                   flujoCajaProyectado.PagoDividendos[i - 1];
                    // Equity adds capital, the legal reserve, the period's profit and prior
                    // profits.
                    totalPatrimonio = capital + reservaLegalAcumulada + utilidadEjercicio + utilidadEjerciciosAnteriores;
                    totalPasivos = pasivoCorriente + pasivoNoCorriente;
                    // Both sides of the balance sheet are stored separately, and nothing here
                    // forces totalActivos to equal this sum.
                    totalPasivoPatrimonio = totalPasivos + totalPatrimonio; 
                }
                
                // One entry per list is appended every pass, so index i - 1 always holds play i,
                // with zeros for plays without data.
                result.ActivoCorriente.Add(activoCorriente);
                result.EfectivoEquivalente.Add(efectivoEquivalente);
                result.DeudoresLocales.Add(deudoresLocales);
                result.DeudoresMexico.Add(deudoresMexico);
                result.DeudoresBrasil.Add(deudoresBrasil);
                result.DeudoresUSA.Add(deudoresUSA);
                result.InventarioProducto.Add(inventarioProducto);
                result.ActivosInversion.Add(activosInversion);
                result.ActivoNoCorriente.Add(activoNoCorriente);
                result.Construcciones.Add(construcciones);
                result.DepreciacionAcumulada.Add(depreciacionAcumulada);
                result.Maquinaria.Add(maquinaria);
                result.Muebles.Add(muebles);
                result.TotalActivos.Add(totalActivos);
                result.PasivoCorriente.Add(pasivoCorriente);
                result.CuentasPorPagar.Add(cuentasPorPagar);
                result.Sobregiro.Add(sobregiro);
                result.Iva.Add(iva);
                result.ImpuestoRenta.Add(impuestoRenta);
                result.PasivoNoCorriente.Add(pasivoNoCorriente);
                result.ObligacionesLaborales.Add(obligacionesLaborasles);
                result.ProvisionImpuestoRenta.Add(provisionImpuestoRenta);
                result.ObligacionesFinancieras.Add(obligacionesFinancieras);
                result.TotalPasivos.Add(totalPasivos);
                result.Capital.Add(capital);
                result.ReservaLegalAcumulada.Add(reservaLegalAcumulada);
                result.UtilidadEjercicio.Add(utilidadEjercicio);
                result.UtilidadEjerciciosAnteriores.Add(utilidadEjerciciosAnteriores);
                result.TotalPatrimonio.Add(totalPatrimonio);
                result.TotalPasivoPatrimonio.Add(totalPasivoPatrimonio);
            }

            // Each list holds eight entries, one per play from 1 to 8.
            return result;
        }
    }
}
