/*
 * Builds the data for one round of a management finance game: the play the user edits and the
 * projections derived from it. GetInfoPlay assembles a round's play from the stored plays. It uses
 * the stored entry for that round when one exists, and otherwise fills in defaults through
 * GetEstimates, GetFinances, GetMarketing and GetProductionLogistic. GetProjections picks the
 * current or previous round's play and projection and computes sales estimates. It writes them
 * back into the stored projections, then chains the result statement, cash flow and financial
 * projection in that order. A recurring rule is that a player's ValorJugada becomes the next
 * ValorInicial, unless it is zero (or null for text fields), in which case the old ValorInicial is
 * kept.
 */
using Cytevia.Ado.JuegoGerencialFinanciero;
using Cytevia.Dal.JuegoGerencialFinanciero;
using Cytevia.Dto.Commons;
using Cytevia.Dto.JuegoGerencialFinanciero;
using System;
using System.Collections.Generic;
using System.Linq;
using FluentDateTime;
using System.Web;

namespace Cytevia.Bl.JuegoGerencialFinanciero
{
    public partial class JuegoGerencialFinancieroBl : IJuegoGerencialFinancieroBl
    {
        /// <summary>
        /// Returns the play for actualPlayNumber, built from the matching stored play if there is
        /// one and from defaults otherwise; NumeroJugada is stamped at the end, so it is set on
        /// every path.
        /// </summary>
        private JugadaGerencialDto GetInfoPlay(EstimacionesDto previousEstimates, SituacionFinancieraDto financialSituation, InfoJuegoGerencialDto infoGame, List<JugadaGerencialDto> plays, int actualPlayNumber)
        {
            var play = new JugadaGerencialDto();

            // Each pass overwrites the fields set by earlier passes. When a play matches, only its
            // pass assigns data; when none matches, the default branch runs on every pass.
            if (plays != null)
                foreach (var p in plays)
                {
                    // Defaults from the previous estimates and balance sheet are used only when
                    // no play in the list matches the current round.
                    if (p.NumeroJugada == actualPlayNumber)
                    {
                        // Passing true makes the stored play's entered estimates become this
                        // play's starting values.
                        play.Estimaciones = GetEstimates(p.Estimaciones, true);
                        play.Finanzas = p.Finanzas;
                        // Passing the stored marketing keeps the player's entered ValorJugada
                        // values while the initial prices are recomputed for the round.
                        play.Marketing = GetMarketing(infoGame, actualPlayNumber, p.Marketing);
                        play.ProduccionLogistica = GetProductionLogistic(plays, actualPlayNumber);
                        play.TalentoHumano = p.TalentoHumano;
                    }
                    else if (!plays.Any(x => x.NumeroJugada == actualPlayNumber))
                    {
                        // Passing false yields empty estimate items, so previousEstimates never
                        // reaches a round that has no stored play.
                        play.Estimaciones = GetEstimates(previousEstimates, false);
                        play.Finanzas = GetFinances(financialSituation);
                        // Passes the marketing built on an earlier pass of this loop (or null on
                        // the first pass); no matching play exists here, so no player entries
                        // carry forward.
                        play.Marketing = GetMarketing(infoGame, actualPlayNumber, play.Marketing);
                        play.ProduccionLogistica = GetProductionLogistic(plays, actualPlayNumber);
                        play.TalentoHumano = new TalentoHumanoDto();
                    }

                    // Finalizada is reassigned on every pass, so the last element decides. For
                    // example, with 3 stored plays and round 3 it takes plays[2].Finalizada, while
                    // with 3 plays and round 4 it is false.
                    if (plays.Count != actualPlayNumber)
                        play.Finalizada = false;
                    else
                        play.Finalizada = p.Finalizada;
                }

            // A null or empty list skips the loop entirely, so the play is filled from defaults
            // here and Finalizada keeps its default.
            if (plays == null || plays.Count == 0)
            {
                play.Estimaciones = GetEstimates(previousEstimates, false);
                play.Finanzas = GetFinances(financialSituation);
                play.Marketing = GetMarketing(infoGame, actualPlayNumber, play.Marketing);
                play.ProduccionLogistica = GetProductionLogistic(plays, actualPlayNumber);
                play.TalentoHumano = new TalentoHumanoDto();
            }

            play.NumeroJugada = actualPlayNumber;

            return play;
        }

        /// <summary>
        /// Computes the round's suggested prices as ValorInicial and carries the player's previous
        /// ValorJugada entries from infoMarketing. A null infoMarketing gives zeros.
        /// </summary>
        private MarketingDto GetMarketing(InfoJuegoGerencialDto infoGame, int actualPlayNumber, MarketingDto infoMarketing)
        {
            var marketing = new MarketingDto();

            // The local initial price is infoGame.Precio in every round.
            var mexico = actualPlayNumber > 1 ? infoGame.Precio : infoGame.Precio;
            // Foreign prices are Precio divided by TasaCambio, marked up, and unlocked by round.
            // With Precio 100, TasaCambio 20 and round 4: brasil = 5 × 1.3 = 6.5, eeuu = 5 × 1.4 =
            // 7.0, and resto = 0 because 4 is not greater than 5. A TasaCambio of zero throws
            // DivideByZeroException once the round exceeds 1.
            var brasil = actualPlayNumber > 1 ? (infoGame.Precio / infoGame.TasaCambio) * 1.3m : 0.0m;
            var eeuu = actualPlayNumber > 3 ? (infoGame.Precio / infoGame.TasaCambio) * 1.4m : 0.0m;
            var resto = actualPlayNumber > 5 ? (infoGame.Precio / infoGame.TasaCambio) * 1.5m : 0.0m;

            marketing.PrecioVentaLocal = new ItemJugadaDto() { ValorInicial = mexico, ValorJugada = infoMarketing == null ? 0.0m : infoMarketing.PrecioVentaLocal.ValorJugada };
            marketing.TasaCambio = new ItemJugadaDto() { ValorInicial = infoGame.TasaCambio};
            // The round-2 figure (brasil) goes into PrecioVentaMexico, eeuu into PrecioVentaBrasil
            // and resto into PrecioVentaEstadosUnidos; Math.Round on decimal rounds midpoints to
            // even.
            marketing.PrecioVentaMexico = new ItemJugadaDto() { ValorInicial = Math.Round(brasil, 2), ValorJugada = infoMarketing == null ? 0.0m : infoMarketing.PrecioVentaMexico.ValorJugada };
            marketing.PrecioVentaBrasil = new ItemJugadaDto() { ValorInicial = Math.Round(eeuu, 2), ValorJugada = infoMarketing == null ? 0.0m : infoMarketing.PrecioVentaBrasil.ValorJugada };
            marketing.PrecioVentaEstadosUnidos = new ItemJugadaDto() { ValorInicial = Math.Round(Convert.ToDecimal(resto), 2), ValorJugada = infoMarketing == null ? 0.0m : infoMarketing.PrecioVentaEstadosUnidos.ValorJugada };
            // Advertising and commission start from the previous entry, so both ValorInicial and
            // ValorJugada equal it.
            marketing.InversionPublicidad = new ItemJugadaDto() { ValorInicial = infoMarketing == null ? 0.0m : infoMarketing.InversionPublicidad.ValorJugada, ValorJugada = infoMarketing == null ? 0.0m : infoMarketing.InversionPublicidad.ValorJugada };
            marketing.ComisionVendedores = new ItemJugadaDto() { ValorInicial = infoMarketing == null ? 0.0m : infoMarketing.ComisionVendedores.ValorJugada, ValorJugada = infoMarketing == null ? 0.0m : infoMarketing.ComisionVendedores.ValorJugada };

            return marketing;

        }

        /// <summary>
        /// Copies each marketing item, keeping ValorJugada and setting ValorInicial to ValorJugada
        /// when nonzero, otherwise to the old ValorInicial. Every item of infoMarketing must be
        /// non-null.
        /// </summary>
        private MarketingDto GetMarketingUser(MarketingDto infoMarketing)
        {
            return new MarketingDto()
            {
                PrecioVentaLocal = new ItemJugadaDto() { ValorInicial = infoMarketing.PrecioVentaLocal.ValorJugada == 0.0m ? infoMarketing.PrecioVentaLocal.ValorInicial : infoMarketing.PrecioVentaLocal.ValorJugada, ValorJugada = infoMarketing.PrecioVentaLocal.ValorJugada },
                TasaCambio = new ItemJugadaDto() { ValorInicial = infoMarketing.TasaCambio.ValorJugada == 0.0m ? infoMarketing.TasaCambio.ValorInicial : infoMarketing.TasaCambio.ValorJugada, ValorJugada = infoMarketing.TasaCambio.ValorJugada },
                PrecioVentaMexico = new ItemJugadaDto() { ValorInicial = infoMarketing.PrecioVentaMexico.ValorJugada == 0.0m ? infoMarketing.PrecioVentaMexico.ValorInicial : infoMarketing.PrecioVentaMexico.ValorJugada, ValorJugada = infoMarketing.PrecioVentaMexico.ValorJugada },
                PrecioVentaBrasil = new ItemJugadaDto() { ValorInicial = infoMarketing.PrecioVentaBrasil.ValorJugada == 0.0m ? infoMarketing.PrecioVentaBrasil.ValorInicial : infoMarketing.PrecioVentaBrasil.ValorJugada, ValorJugada = infoMarketing.PrecioVentaBrasil.ValorJugada },
                PrecioVentaEstadosUnidos = new ItemJugadaDto() { ValorInicial = infoMarketing.PrecioVentaEstadosUnidos.ValorJugada == 0.0m ? infoMarketing.PrecioVentaEstadosUnidos.ValorInicial : infoMarketing.PrecioVentaEstadosUnidos.ValorJugada, ValorJugada = infoMarketing.PrecioVentaEstadosUnidos.ValorJugada },
                InversionPublicidad = new ItemJugadaDto() { ValorInicial = infoMarketing.InversionPublicidad.ValorJugada == 0.0m ? infoMarketing.InversionPublicidad.ValorInicial : infoMarketing.InversionPublicidad.ValorJugada, ValorJugada = infoMarketing.InversionPublicidad.ValorJugada },
                ComisionVendedores = new ItemJugadaDto() { ValorInicial = infoMarketing.ComisionVendedores.ValorJugada == 0.0m ? infoMarketing.ComisionVendedores.ValorInicial : infoMarketing.ComisionVendedores.ValorJugada, ValorJugada = infoMarketing.ComisionVendedores.ValorJugada },
            };
        }

        /// <summary>
        /// Builds production and logistics values for the round from the stored play with the same
        /// number. Only ValorInicial is filled, so ValorJugada stays at its default.
        /// </summary>
        private ProduccionLogisticaDto GetProductionLogistic(List<JugadaGerencialDto> plays, int actualPlayNumber)
        {
            var productionLogistic = new ProduccionLogisticaDto();

            // These checks only take effect if the DTO's constructor leaves the items null.
            if (productionLogistic.InversionCalidadProducto == null) productionLogistic.InversionCalidadProducto = new ItemJugadaDto();
            if (productionLogistic.InversionInnovacionProducto == null) productionLogistic.InversionInnovacionProducto = new ItemJugadaDto();
            if (productionLogistic.CompraMaquinaria == null) productionLogistic.CompraMaquinaria = new ItemJugadaDto();
            if (productionLogistic.VentaMaquinaria == null) productionLogistic.VentaMaquinaria = new ItemJugadaDto();
            if (productionLogistic.MetodoEnvioMexico == null) productionLogistic.MetodoEnvioMexico = new ItemJugadaStringDto();
            if (productionLogistic.MetodoEnvioBrasil == null) productionLogistic.MetodoEnvioBrasil = new ItemJugadaStringDto();
            if (productionLogistic.MetodoEnvioEstadosUnidos == null) productionLogistic.MetodoEnvioEstadosUnidos = new ItemJugadaStringDto();

            if (plays != null)
                foreach (var p in plays)
                {
                    if (p.ProduccionLogistica != null)
                    {
                        // Missing items are created on the caller's stored plays themselves, so
                        // the input list is modified as a side effect.
                        if (p.ProduccionLogistica.InversionCalidadProducto == null) p.ProduccionLogistica.InversionCalidadProducto = new ItemJugadaDto();
                        if (p.ProduccionLogistica.InversionInnovacionProducto == null) p.ProduccionLogistica.InversionInnovacionProducto = new ItemJugadaDto();
                        if (p.ProduccionLogistica.CompraMaquinaria == null) p.ProduccionLogistica.CompraMaquinaria = new ItemJugadaDto();
                        if (p.ProduccionLogistica.VentaMaquinaria == null) p.ProduccionLogistica.VentaMaquinaria = new ItemJugadaDto();
                        if (p.ProduccionLogistica.MetodoEnvioMexico == null) p.ProduccionLogistica.MetodoEnvioMexico = new ItemJugadaStringDto();
                        if (p.ProduccionLogistica.MetodoEnvioBrasil == null) p.ProduccionLogistica.MetodoEnvioBrasil = new ItemJugadaStringDto();
                        if (p.ProduccionLogistica.MetodoEnvioEstadosUnidos == null) p.ProduccionLogistica.MetodoEnvioEstadosUnidos = new ItemJugadaStringDto();

                        // If several plays share the round number, the last one in the list wins.
                        if (p.NumeroJugada == actualPlayNumber)
                        {
                            // A zero ValorJugada counts as not entered, so the earlier
                            // ValorInicial carries forward; for example, ValorInicial 500 with
                            // ValorJugada 0 gives 500, and with ValorJugada 800 gives 800.
                            productionLogistic.InversionCalidadProducto.ValorInicial = p.ProduccionLogistica.InversionCalidadProducto.ValorJugada == 0.0m ? p.ProduccionLogistica.InversionCalidadProducto.ValorInicial : p.ProduccionLogistica.InversionCalidadProducto.ValorJugada;
                            productionLogistic.InversionInnovacionProducto.ValorInicial = p.ProduccionLogistica.InversionInnovacionProducto.ValorJugada == 0.0m ? p.ProduccionLogistica.InversionInnovacionProducto.ValorInicial : p.ProduccionLogistica.InversionInnovacionProducto.ValorJugada;
                            productionLogistic.CompraMaquinaria.ValorInicial = p.ProduccionLogistica.CompraMaquinaria.ValorJugada == 0.0m ? p.ProduccionLogistica.CompraMaquinaria.ValorInicial : p.ProduccionLogistica.CompraMaquinaria.ValorJugada;
                            productionLogistic.VentaMaquinaria.ValorInicial = p.ProduccionLogistica.VentaMaquinaria.ValorJugada == 0.0m ? p.ProduccionLogistica.VentaMaquinaria.ValorInicial : p.ProduccionLogistica.VentaMaquinaria.ValorJugada;
                            // Shipping methods test only for null, so an empty string counts as an
                            // entry and replaces the initial value.
                            productionLogistic.MetodoEnvioBrasil.ValorInicial = p.ProduccionLogistica.MetodoEnvioBrasil.ValorJugada == null ? p.ProduccionLogistica.MetodoEnvioBrasil.ValorInicial : p.ProduccionLogistica.MetodoEnvioBrasil.ValorJugada;
                            productionLogistic.MetodoEnvioMexico.ValorInicial = p.ProduccionLogistica.MetodoEnvioMexico.ValorJugada == null ? p.ProduccionLogistica.MetodoEnvioMexico.ValorInicial : p.ProduccionLogistica.MetodoEnvioMexico.ValorJugada;
                            productionLogistic.MetodoEnvioEstadosUnidos.ValorInicial = p.ProduccionLogistica.MetodoEnvioEstadosUnidos.ValorJugada == null ? p.ProduccionLogistica.MetodoEnvioEstadosUnidos.ValorInicial : p.ProduccionLogistica.MetodoEnvioEstadosUnidos.ValorJugada;
                        }
                    }
                }

            return productionLogistic;
        }

        /// <summary>
        /// Moves the previous balance sheet's total liabilities, total equity and prior-period
        /// profit into the play's "previous" fields. A null statement yields an empty FinanzasDto.
        /// </summary>
        private FinanzasDto GetFinances(SituacionFinancieraDto financialStatements)
        {
            var finances = new FinanzasDto();

            if (financialStatements != null)
            {
                finances.TotalPasivoAnterior = financialStatements.TotalPasivos;
                finances.TotalPatrimonioAnterior = financialStatements.TotalPatrimonio;
                finances.UtilidadEjerciciosAnteriores = financialStatements.UtilidadEjerciciosAnteriores;
            }

            return finances;
        }

        /// <summary>
        /// Creates fresh estimate items and, only when active is true and previousEstimates is
        /// non-null, seeds each ValorInicial from the previous entry.
        /// </summary>
        private EstimacionesDto GetEstimates(EstimacionesDto previousEstimates, bool active)
        {
            var estimates = new EstimacionesDto()
            {
                PIB = new ItemJugadaDto(),
                ProduccionPorMaquina = new ItemJugadaDto(),
                RentabilidadCDTS = new ItemJugadaDto(),
                TasaInteresBancario = new ItemJugadaDto(),
                TasaInteresSobregiro = new ItemJugadaDto(),
                TRM = new ItemJugadaDto()
            };

            if (previousEstimates != null && active != false)
            {
                // TRM takes ValorJugada with no zero fallback, so an unentered TRM starts at zero,
                // unlike the other estimates.
                estimates.TRM.ValorInicial = previousEstimates.TRM.ValorJugada;
                estimates.PIB.ValorInicial = previousEstimates.PIB.ValorJugada == 0.0m ? previousEstimates.PIB.ValorInicial : previousEstimates.PIB.ValorJugada;
                estimates.ProduccionPorMaquina.ValorInicial = previousEstimates.ProduccionPorMaquina.ValorJugada == 0.0m ? previousEstimates.ProduccionPorMaquina.ValorInicial : previousEstimates.ProduccionPorMaquina.ValorJugada;
                estimates.TasaInteresBancario.ValorInicial = previousEstimates.TasaInteresBancario.ValorJugada == 0.0m ? previousEstimates.TasaInteresBancario.ValorInicial : previousEstimates.TasaInteresBancario.ValorJugada;
                estimates.RentabilidadCDTS.ValorInicial = previousEstimates.RentabilidadCDTS.ValorJugada == 0.0m ? previousEstimates.RentabilidadCDTS.ValorInicial : previousEstimates.RentabilidadCDTS.ValorJugada;
                estimates.TasaInteresSobregiro.ValorInicial = previousEstimates.TasaInteresSobregiro.ValorJugada == 0.0m ? previousEstimates.TasaInteresSobregiro.ValorInicial : previousEstimates.TasaInteresSobregiro.ValorJugada;
            }
            else
            {
                // The items are recreated empty, which matches the state set in the initializer.
                estimates.TRM = new ItemJugadaDto();
                estimates.PIB = new ItemJugadaDto();
                estimates.ProduccionPorMaquina = new ItemJugadaDto();
                estimates.TasaInteresBancario = new ItemJugadaDto();
                estimates.RentabilidadCDTS = new ItemJugadaDto();
                estimates.TasaInteresSobregiro = new ItemJugadaDto();
            }

            return estimates;
        }

        /// <summary>
        /// Produces the projection for actualPlayNumber, or an empty projection with NumeroJugada
        /// left at its default when no usable play is found.
        /// </summary>
        private ProyeccionesGerencialDto GetProjections(InfoJuegoGerencialDto infoGame, InformacionGeneralDto generalInfo, EstructuraJuegoGerencialDto estructu, int actualPlayNumber, CicloEconomicoDto economicCycle)
        {
            var plays = estructu.Jugadas;
            var lastClosures = estructu.UltimosCierres;
            // Because projections is never null after this line, the later null checks on it
            // always take the FirstOrDefault branch.
            var projections = estructu.Proyecciones != null ? estructu.Proyecciones : new List<ProyeccionesGerencialDto>();
            var projection = new ProyeccionesGerencialDto();

            // Null when Jugadas is null or holds no play for this round.
            var actualPlay = estructu.Jugadas?.Where(x => x.NumeroJugada == actualPlayNumber).FirstOrDefault();
            // Prefers the current round's play and falls back to the previous round's; it is null
            // only when plays is non-null and holds neither.
            var playTotal = plays == null ? new JugadaGerencialDto() : plays.FirstOrDefault(x => x.NumeroJugada == actualPlayNumber) == null ? plays.FirstOrDefault(x => x.NumeroJugada == actualPlayNumber - 1) : plays.FirstOrDefault(x => x.NumeroJugada == actualPlayNumber);


            // ESTIMACIONES
            if (playTotal != null)
            {
                // Starts with the previous round's projection, which is null in round 1 or when
                // that projection is missing.
                var projectionTotal = projections == null ? new ProyeccionesGerencialDto() : projections.FirstOrDefault(x => x.NumeroJugada == actualPlayNumber - 1);

                // A projection count equal to the round number means this round's projection
                // already exists. For example, 2 projections in round 2 uses projection 2 and play
                // 2, while 1 projection in round 2 uses projection 1 and play 1.
                if (projections.Count == actualPlayNumber)
                {
                    projectionTotal = projections == null ? new ProyeccionesGerencialDto() : projections.FirstOrDefault(x => x.NumeroJugada == actualPlayNumber);
                    playTotal = plays.FirstOrDefault(x => x.NumeroJugada == actualPlayNumber);
                }
                else if (actualPlayNumber > 1)
                {
                    projectionTotal = projections == null ? new ProyeccionesGerencialDto() : projections.FirstOrDefault(x => x.NumeroJugada == actualPlayNumber - 1);
                    playTotal = plays == null ? new JugadaGerencialDto() : plays.FirstOrDefault(x => x.NumeroJugada == actualPlayNumber - 1);
                }

                // projectionTotal can be null here, in which case null sales estimates are passed
                // on.
                projection.EstimacionVentas = GetSalesEstimates(playTotal, generalInfo, projectionTotal?.EstimacionVentas, infoGame, 0.0m);


                // The new sales estimates are written into the stored projection for this round if
                // it exists, otherwise into the previous round's. Both branches for the existing
                // case do the same thing.
                if (projections != null && projections.Count > 0)
                {

                    if (projections.Count == actualPlayNumber && estructu.Jugadas[actualPlayNumber - 1].Finalizada == true)
                        projections.FirstOrDefault(x => x.NumeroJugada == actualPlayNumber).EstimacionVentas = projection.EstimacionVentas;
                    else if (projections.Count == actualPlayNumber)
                        projections.FirstOrDefault(x => x.NumeroJugada == actualPlayNumber).EstimacionVentas = projection.EstimacionVentas;
                    else
                        projections.FirstOrDefault(x => x.NumeroJugada == actualPlayNumber - 1).EstimacionVentas = projection.EstimacionVentas;
                }

                // Runs after the write-back, so the projections list it receives already holds the
                // updated sales estimates.
                projection.EstadosResultados = GetResultStates(projections, plays, infoGame, economicCycle, lastClosures, generalInfo);
                // Cash flow and then the financial projection receive the projection being built,
                // so each sees the parts set before it.
                projection.FlujoCaja = GetCashFlow(lastClosures, plays, projection);
                projection.ProyeccionFinanciera = GetFinancialProjection(lastClosures, plays, projection, generalInfo);
                projection.NumeroJugada = actualPlayNumber;
            }

            return projection;
        }
    }
}
