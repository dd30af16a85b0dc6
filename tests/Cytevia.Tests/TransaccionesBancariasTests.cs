/*
 * Integration tests drive the transaccionesbancarias endpoints for simulator 34 through the shared
 * Api helper. Api.Token supplies bearer tokens, Api.Get, Post and Send issue the requests, and
 * Api.Scalar reads the stored parametrisation JSON straight from the database. The tutor's save
 * writes that JSON with its random reserve table, and the results test reads the same table back
 * to recompute the reserve. The tests share one database, so they depend on the seeded simulator
 * and on the rows each save leaves behind.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Cytevia.Tests
{
    /// <summary>api/transaccionesbancarias on simulator 34, with students est3 and est4.</summary>
    public class TransaccionesBancariasTests
    {
        /// <summary>
        /// Route prefix; each call appends an action name and its query string.
        /// </summary>
        private const string Url = "api/transaccionesbancarias/";

        /// <summary>
        /// Builds a savedata body in which only the savings share, the consumer rate and the
        /// corporate share vary. The user name is prefixed with s and g so each student's texts
        /// differ.
        /// </summary>
        private static object Jugada(string usuario, int numero, decimal ahorros, decimal tasaConsumo, decimal corporativo) => new
        {
            idSimulator = 34, numeroJugada = numero, finalizado = true, Sustentacion = "s" + usuario, GestionGerente = "g" + usuario,
            captacion = new
            {
                captacionCuentaAhorros = new { participacion = ahorros, tasa = 3m },
                captacionCuentaCorriente = new { participacion = 0m, tasa = 0m },
                captacion6Meses = new { participacion = 20m, tasa = 6m },
                captacion12Meses = new { participacion = 10m, tasa = 7m }
            },
            colocacion = new
            {
                consumo = new { participacion = 20m, tasa = tasaConsumo },
                ordinario = new { participacion = 15m, tasa = 16m },
                microcredito = new { participacion = 10m, tasa = 31m },
                corporativo = new { participacion = corporativo, tasa = 13m, icv = 99m },
                tesoreria = new { participacion = 10m, tasa = 10m },
                tarjetascredito = new { participacion = 10m, tasa = 0m },
                vivienda = new { participacion = 10m, tasa = 14m }
            }
        };

        /// <summary>
        /// Takes the last filaData row with that name, so a repeated name resolves to the latest
        /// row, then its first data point. It throws if no row matches.
        /// </summary>
        private static decimal Fila(JToken resultado, string nombre) => (decimal)resultado["filaData"].Last(f => (string)f["name"] == nombre)["data"][0]["data"];

        [Fact]
        public void TutorReadsTheParametrisationAndSavingItClosesTheOpenRound()
        {
            var tutor = Api.Token(Api.Tutor);
            var datos = Api.Get(Url + "selectjson?idSimulator=34", tutor);
            // The parametrisation offers eight consumer options and savings rates from 2.5 to 5 in
            // steps of 0.5, and round 1 starts open.
            Assert.Equal(8, datos["parametrizacion"]["consumo"].Count());
            Assert.Equal(new[] { 2.5m, 3m, 3.5m, 4m, 4.5m, 5m }, datos["parametrizacion"]["captacionCuentaAhorros"].Select(c => (decimal)c["valCaptacionCuentaAhorros"]));
            Assert.True((bool)datos["jugadas"].First(j => (int)j["Jugada"] == 1)["Estado"]);

            // Posts back what was read, unchanged. Saving marks round 1 Modificado and fills
            // dataRandom, whose mes7 savings reserve must fall between 5 and 10.
            Api.Post(Url + "savedatajson", datos, tutor);
            var guardado = JObject.Parse((string)Api.Scalar("SELECT JsonData FROM EstructuJson WHERE SimuladorId = 34"));
            Assert.True((bool)guardado["jugadas"].First(j => (int)j["Jugada"] == 1)["Modificado"]);
            Assert.InRange((decimal)guardado["parametrizacion"]["dataRandom"]["encajeCuentaAhorros"][0]["mes7"], 5m, 10m);
            // Rereading through the API confirms the stored flag is what selectjson serves.
            Assert.True((bool)Api.Get(Url + "selectjson?idSimulator=34", tutor)["jugadas"].First(j => (int)j["Jugada"] == 1)["Modificado"]);
        }

        [Fact]
        public void StudentSavesAPlayAndReadsItBackReplacedWhenSavedAgain()
        {
            var estudiante = Api.Token(Api.Student3);
            // A token for an unknown user may yield a null token or no body at all; ?. and ?? map
            // both to Null.
            Assert.Equal(JTokenType.Null, Api.Get(Url + "selectplayuser?idSimulator=34", Api.Token("a0000000-0000-0000-0000-000000000001"))?.Type ?? JTokenType.Null);
            // Round 1 is saved twice. The second save replaces the first, so the read returns
            // rounds 1 and 2 once each, with a savings share of 40.
            Api.Post(Url + "savedata", Jugada("est3", 1, 30m, 22m, 15m), estudiante);
            Api.Post(Url + "savedata", Jugada("est3", 1, 40m, 22m, 15m), estudiante);
            Api.Post(Url + "savedata", Jugada("est3", 2, 30m, 22m, 15m), estudiante);
            var jugadas = Api.Get(Url + "selectplayuser?idSimulator=34", estudiante)["Jugada"];
            Assert.Equal(new[] { 1, 2 }, jugadas.Select(j => (int)j["numeroJugada"]));
            Assert.Equal(40m, (decimal)jugadas[0]["captacion"]["captacionCuentaAhorros"]["participacion"]);
        }

        [Fact]
        public void ResultsFollowTheParametrisationForTheStudentAndTheTutor()
        {
            Api.Post(Url + "savedata", Jugada("est4", 1, 30m, 22m, 15m), Api.Token("e0000000-0000-0000-0000-000000000004"));
            var resultado = Api.Get(Url + "playresulttutor?idSimulator=34&datauser=est4", Api.Token(Api.Tutor));
            // Another student asking for est4's results gets a null token instead of data.
            Assert.Equal(JTokenType.Null, Api.Get(Url + "playresulttutor?idSimulator=34&datauser=est4", Api.Token(Api.Student1)).Type);
            // Savings: valX 30 of rate 3 % on 30 % of the money universe of 100000.
            Assert.Equal(9000m, Fila(resultado, "Cuenta de Ahorros"));
            // Total money is the base that the loan rows below are computed on.
            Assert.Equal(38600m, Fila(resultado, "Dinero Total"));
            // Corporate loans: valX 60 of rate 13 on a 15 % share, and the table's ICV of 1.25 %.
            Assert.Equal(0.6m * 0.15m * 38600m, Fila(resultado, "Corporativo"));
            // Worked: 0.6 × 0.15 × 38600 = 3474, and 3474 × 0.0125 = 43.425.
            Assert.Equal(0.6m * 0.15m * 38600m * 0.0125m, Fila(resultado, "Corporativo ICV"));
            // Cartera must equal the sum of the seven loan rows, each read the same way Fila reads
            // it.
            var carteras = new[] { "Consumo", "Ordinario", "Microcredito", "Corporativo", "Tesoreria", "Tarjeta de crédito", "Vivienda" }.Sum(n => (decimal)resultado["filaData"].Last(f => (string)f["name"] == n)["data"][0]["data"]);
            Assert.Equal(carteras, Fila(resultado, "Cartera"));

            var encaje = JObject.Parse((string)Api.Scalar("SELECT JsonData FROM EstructuJson WHERE SimuladorId = 34"))["parametrizacion"]["dataRandom"];
            // A missing month-1 percentage counts as 0, and it is divided by 100 to become a
            // fraction.
            Func<string, decimal> mes1 = n => ((decimal?)encaje[n][0]["mes1"] ?? 0) / 100;
            // Each deposit amount is multiplied by its month-1 reserve fraction. Rounding to six
            // places absorbs precision differences in the division.
            Assert.Equal(Math.Round(9000m * mes1("encajeCuentaAhorros") + 5600m * mes1("encajeCuentaCorriente") + 12000m * mes1("encaje6Meses") + 7000m * mes1("encaje12Meses"), 6),
                Math.Round(Fila(resultado, "Encaje"), 6));
        }

        [Fact]
        public void RankingOrdersTheGroupsStudentsByTheirBestRound()
        {
            Api.Post(Url + "savedata", Jugada("est1", 1, 60m, 27m, 20m), Api.Token(Api.Student1));
            Api.Post(Url + "savedata", Jugada("est2", 1, 10m, 20m, 5m), Api.Token(Api.Student2));
            var ranking = Api.Get(Url + "ranking?idSimulator=34&numeroJugada=1", Api.Token(Api.Student1));
            // Group students without a play have a null ranking and are left out.
            var jugadores = ranking.Where(r => r["ranking"].Type != JTokenType.Null).ToList();
            Assert.Contains(jugadores, r => (string)r["usuario"] == "est1");
            Assert.Contains(jugadores, r => (string)r["usuario"] == "est2");
            // Positions must run 1, 2, … n with no gaps.
            Assert.Equal(Enumerable.Range(1, jugadores.Count), jugadores.Select(r => (int)r["position"]));
            // Each score must be at least the next one, so the order is non-increasing.
            Assert.True(jugadores.Zip(jugadores.Skip(1), (a, b) => (decimal)a["ranking"] >= (decimal)b["ranking"]).All(x => x));
            // Without a token the ranking is refused with 401.
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Send(HttpMethod.Get, Url + "ranking?idSimulator=34&numeroJugada=1").Status);
        }
    }
}
