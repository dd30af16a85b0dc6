/*
 * Supplies the game's macroeconomic indicator series and merges players' estimates into them.
 * primaryEconomicCycle builds a fresh set of nine-slot indicator lists from the cycle name stored
 * in the game settings. validEconomicCycle calls it on every request and, on the latest finished
 * turn, overwrites that turn's slot with the turn's estimates. validSaveUitlmoCierre writes the
 * same five estimates into a company's last-close indicators. Because the base series is rebuilt
 * on each call, estimates merged by validEconomicCycle last only for the object it returns.
 */
using Cytevia.Bl.Utilities;
using Cytevia.Dal.JuegoGerencialFinanciero;
using Cytevia.Dto.JuegoGerencialFinanciero;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cytevia.Bl.JuegoGerencialFinanciero
{
    public partial class JuegoGerencialFinancieroBl : IJuegoGerencialFinancieroBl
    {
        /// <summary>
        /// Consultar ciclo economico inicial
        /// </summary>
        /// <param name="ciclo">Ciclo economico</param>
        /// <returns></returns>
        public CicloEconomicoDto primaryEconomicCycle(String ciclo)
        {
            // Returned as is when the name matches none of the three cycles below, so callers then
            // get only the DTO's own defaults.
            var result = new CicloEconomicoDto();

            // The comparison is exact and case- and accent-sensitive. The three names differ, so
            // at most one branch assigns result.
            if (ciclo == "EXPANSIÓN - CONTRACCIÓN")
            {
                // Every list has nine entries, one per turn, with index 0 for turn 1. In this
                // cycle only a few indicators have a turn-1 value and every later slot is zero. It
                // is also the only branch that sets VariacionInteresBancaria.
                result = new CicloEconomicoDto
                {
                    TRM = new List<decimal> { 0, 0, 0, 0, 0, 0, 0, 0, 0 },
                    TasaCarteraOrdinaria = new List<decimal> { 0, 0, 0, 0, 0, 0, 0, 0, 0 },
                    TasaBonos = new List<decimal> { 0, 0, 0, 0, 0, 0, 0, 0, 0 },
                    RendimientoCDTs = new List<decimal> { 7.0m, 0, 0, 0, 0, 0, 0, 0, 0 },
                    InteresesSobregiro = new List<decimal> { 41.4m, 0, 0, 0, 0, 0, 0, 0, 0 },
                    PIB = new List<decimal> { 0, 0, 0, 0, 0, 0, 0, 0, 0 },
                    IPP = new List<decimal> { 3.50m, 0, 0, 0, 0, 0, 0, 0, 0 },
                    PoliticaMonetariaBancoCentral = new List<decimal> { 0, 0, 0, 0, 0, 0, 0, 0, 0 },
                    TasaInteresBancoCentral = new List<decimal> { 5.00m, 0, 0, 0, 0, 0, 0, 0, 0 },
                    PoliticaMonetariaFED = new List<decimal> { 0, 0, 0, 0, 0, 0, 0, 0, 0 },
                    TasaInteresFED = new List<decimal> { 2.00m, 0, 0, 0, 0, 0, 0, 0, 0 },
                    VariacionPrecioPetroleo = new List<decimal> { 0.0m, 0, 0, 0, 0, 0, 0, 0, 0 },
                    PrecioPetroleo = new List<decimal> { 70.00m, 0, 0, 0, 0, 0, 0, 0, 0 },
                    IndiceConfianzaConsumidor = new List<decimal> { 5, 0, 0, 0, 0, 0, 0, 0, 0 },
                    VariacionInteresBancaria = new List<decimal> { 5, 0, 0, 0, 0, 0, 0, 0, 0 },
                    TasaInteresBancaria = new List<decimal> { 0, 0, 0, 0, 0, 0, 0, 0, 0 }
                };
            }

            // Turn-by-turn values for all nine turns. For example, PrecioPetroleo[1] = 70.00 × (1
            // + 5.0/100) = 73.50, which follows VariacionPrecioPetroleo[1].
            if (ciclo == "CONTRACCIÓN - EXPANSIÓN")
            {
                result = new CicloEconomicoDto
                {
                    TRM = new List<decimal> { 3000, 2980, 2920, 2830, 2850, 2860, 2890, 2930, 3000 },
                    TasaCarteraOrdinaria = new List<decimal> { 23, 22.0m, 21.5m, 20.5m, 20.0m, 19.5m, 19.7m, 20.5m, 21.6m },
                    TasaBonos = new List<decimal> { 17, 17, 16.4m, 15.7m, 15.0m, 14.5m, 14.6m, 15.5m, 17.4m },
                    RendimientoCDTs = new List<decimal> { 7.0m, 7.0m, 6.6m, 6.3m, 5.5m, 5.0m, 5.2m, 6.0m, 6.8m },
                    InteresesSobregiro = new List<decimal> { 41.4m, 39.6m, 38.7m, 36.9m, 36.0m, 35.1m, 35.5m, 36.9m, 38.9m },
                    PIB = new List<decimal> { 0, 0, 5, 20, 10, 15, 5, -10, -15 },
                    IPP = new List<decimal> { 3.50m, 3.50m, 3.60m, 3.70m, 3.80m, 3.90m, 3.60m, 3.50m, 3.40m },
                    PoliticaMonetariaBancoCentral = new List<decimal> { 0, -25, -25, -25, -50, 0, 25, 50, 0 },
                    TasaInteresBancoCentral = new List<decimal> { 5.00m, 4.75m, 4.50m, 4.25m, 3.75m, 3.75m, 4.00m, 4.50m, 4.50m },
                    PoliticaMonetariaFED = new List<decimal> { 0, -25, -50, -25, 0, 0, 25, 25, 0 },
                    TasaInteresFED = new List<decimal> { 2.00m, 1.75m, 1.25m, 1.00m, 1.00m, 1.00m, 1.25m, 1.50m, 1.50m },
                    VariacionPrecioPetroleo = new List<decimal> { 0.0m, 5.0m, 10.0m, -2.0m, 2.5m, -3.0m, -2.0m, -7.0m, 3.0m },
                    PrecioPetroleo = new List<decimal> { 70.00m, 73.50m, 80.85m, 79.23m, 81.21m, 78.78m, 77.20m, 71.80m, 73.95m },
                    IndiceConfianzaConsumidor = new List<decimal> { 5, 15, 30, 15, 18, 5, -2, -10, -8 },
                    TasaInteresBancaria = new List<decimal> { 0, 0, 0, 0, 0, 0, 0, 0, 0 }
                };
            }

            // Builds the same series as the previous branch. New lists are created, so no list is
            // shared between calls.
            if (ciclo == "RECESIÓN - INDICADOR")
            {
                result = new CicloEconomicoDto
                {
                    TRM = new List<decimal> { 3000, 2980, 2920, 2830, 2850, 2860, 2890, 2930, 3000 },
                    TasaCarteraOrdinaria = new List<decimal> { 23, 22.0m, 21.5m, 20.5m, 20.0m, 19.5m, 19.7m, 20.5m, 21.6m },
                    TasaBonos = new List<decimal> { 17, 17, 16.4m, 15.7m, 15.0m, 14.5m, 14.6m, 15.5m, 17.4m },
                    RendimientoCDTs = new List<decimal> { 7.0m, 7.0m, 6.6m, 6.3m, 5.5m, 5.0m, 5.2m, 6.0m, 6.8m },
                    InteresesSobregiro = new List<decimal> { 41.4m, 39.6m, 38.7m, 36.9m, 36.0m, 35.1m, 35.5m, 36.9m, 38.9m },
                    PIB = new List<decimal> { 0, 0, 5, 20, 10, 15, 5, -10, -15 },
                    IPP = new List<decimal> { 3.50m, 3.50m, 3.60m, 3.70m, 3.80m, 3.90m, 3.60m, 3.50m, 3.40m },
                    PoliticaMonetariaBancoCentral = new List<decimal> { 0, -25, -25, -25, -50, 0, 25, 50, 0 },
                    TasaInteresBancoCentral = new List<decimal> { 5.00m, 4.75m, 4.50m, 4.25m, 3.75m, 3.75m, 4.00m, 4.50m, 4.50m },
                    PoliticaMonetariaFED = new List<decimal> { 0, -25, -50, -25, 0, 0, 25, 25, 0 },
                    TasaInteresFED = new List<decimal> { 2.00m, 1.75m, 1.25m, 1.00m, 1.00m, 1.00m, 1.25m, 1.50m, 1.50m },
                    VariacionPrecioPetroleo = new List<decimal> { 0.0m, 5.0m, 10.0m, -2.0m, 2.5m, -3.0m, -2.0m, -7.0m, 3.0m },
                    PrecioPetroleo = new List<decimal> { 70.00m, 73.50m, 80.85m, 79.23m, 81.21m, 78.78m, 77.20m, 71.80m, 73.95m },
                    IndiceConfianzaConsumidor = new List<decimal> { 5, 15, 30, 15, 18, 5, -2, -10, -8 },
                    TasaInteresBancaria = new List<decimal> { 0, 0, 0, 0, 0, 0, 0, 0, 0 }
                };
            }
            // Callers may change the returned lists freely, because a new instance is made on
            // every call.
            return result;
        }

        /// <summary>
        /// Consulta los indicadores economicos siguiendo la logica de negocio 
        /// </summary>
        /// <param name="play">Turno actual</param>
        /// <param name="estructuGame">Estructura del juego</param>
        /// <returns>Nuevo ciclo economico a aplicar</returns>
        public CicloEconomicoDto validEconomicCycle(int play, EstructuraJuegoGerencialDto estructuGame)
        {
            // Stays empty when play is zero or negative, since neither branch below runs.
            var result = new CicloEconomicoDto();
            // Rebuilt from the configured cycle name each time, so estimates from earlier turns
            // are not carried over.
            var economicCycle = primaryEconomicCycle(estructuGame.Parametrizacion.InformacionJuego.CicloEconomico);
            // Null when no play has this number.
            var jugadas = estructuGame.Jugadas.FirstOrDefault(x => x.NumeroJugada.Equals(play));

            //Se asigna el ciclo inicial para el turno 1
            if (play == 1)
            {
                // Turn 1 gets the unchanged base cycle, with no estimates merged.
                result = economicCycle;
            }

            // Se recalculan los indicadores a partir del turno 2
            if (play > 1)
            {
                // Se agregan las jugadas del turno y se calculan los indicadores nuevos
                if (play == estructuGame.Jugadas.Count() && jugadas.Finalizada)
                {
                    // Turns are 1-based and list slots are 0-based. For example, play 3 with three
                    // plays, the third finalized, writes slot 2. With nine-entry lists, play must
                    // be at most 9 here. The && stops jugadas.Finalizada from being read unless
                    // play is the last play.
                    var numero = play - 1;
                    // Each player estimate replaces only the slot of the current turn. The base
                    // values of every other turn stay as they are.
                    economicCycle.PIB[numero] = jugadas.Estimaciones.PIB.ValorInicial;
                    economicCycle.TRM[numero] = jugadas.Estimaciones.TRM.ValorInicial;
                    economicCycle.RendimientoCDTs[numero] = jugadas.Estimaciones.RentabilidadCDTS.ValorInicial;
                    economicCycle.TasaInteresBancaria[numero] = jugadas.Estimaciones.TasaInteresBancario.ValorInicial;
                    economicCycle.InteresesSobregiro[numero] = jugadas.Estimaciones.TasaInteresSobregiro.ValorInicial;
                }
                // On turns that are not the last, or not finished, the base cycle is returned with
                // no changes.
                result = economicCycle;
            }

            // For play 1 or higher this is the object built by primaryEconomicCycle, changed only
            // in the one slot written above.
            return result;
        }

        /// <summary>
        /// Guardar ultimo cierre por empresa 
        /// </summary>
        /// <param name="cierre">Cierre a actualizar</param>
        /// <param name="jugada">Jugada con las estimaciones</param>
        /// <param name="numberJugada">Numero de jugada</param>
        /// <param name="proyeccion">Proyecciones de la jugada</param>
        /// <returns></returns>
        public UltimoCierreDto validSaveUitlmoCierre(UltimoCierreDto cierre, JugadaGerencialDto jugada, int numberJugada, ProyeccionesGerencialDto proyeccion)
        { 
            //Se guardan ultimas proyecciones en el cierre
            cierre.NumeroJugada = numberJugada;
            // result is the same object as cierre, so the caller's close is changed in place.
            var result = cierre;
            // Unlike validEconomicCycle, numberJugada is used directly as the index with no 1
            // subtracted. It must therefore be below the length of each list, which is 0 to 8 for
            // the nine-entry series.
            result.IndicadoresEconomicos.PIB[numberJugada] = jugada.Estimaciones.PIB.ValorInicial;
            result.IndicadoresEconomicos.TRM[numberJugada] = jugada.Estimaciones.TRM.ValorInicial;
            result.IndicadoresEconomicos.TasaInteresBancaria[numberJugada] = jugada.Estimaciones.TasaInteresBancario.ValorInicial;
            result.IndicadoresEconomicos.RendimientoCDTs[numberJugada] = jugada.Estimaciones.RentabilidadCDTS.ValorInicial;
            result.IndicadoresEconomicos.InteresesSobregiro[numberJugada] = jugada.Estimaciones.TasaInteresSobregiro.ValorInicial;

            // Returns the same reference that was passed in. Its NumeroJugada and five indicator
            // slots now hold the play's estimates.
            return result;
        }
    }
}
