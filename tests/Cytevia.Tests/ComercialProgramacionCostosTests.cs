/*
 * Covers three simulators: the commercial game (30), the programming game (31) and the costs
 * simulator (10). POST bodies are JSON encoded in base64 inside Data together with SimuladorId,
 * built by `Simulacion.Data`. `Simulacion.Estado` reads back a student's stored `DatosVarsJson`,
 * and `Fechas` builds the round-date payload the tutor posts. `EstudiantesDelGrupo` is the
 * group-listing check shared by all three classes. These routes take the student from the token
 * alone, so no identAlumno is sent.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Cytevia.Tests
{
    /// <summary>Helpers of the three simulators below: payloads travel base64-encoded in Data.</summary>
    public static class Simulacion
    {
        /// <summary>
        /// Guid whose token acts as est4. The load made with it writes est4's stored state, which
        /// the first commercial test then reads.
        /// </summary>
        public const string Student4 = "e0000000-0000-0000-0000-000000000004";

        /// <summary>
        /// The JSON is turned into UTF-8 bytes and then into base64. For example, "{}" travels as
        /// "e30=".
        /// </summary>
        public static object Data(int simulador, string json) => new { Data = Convert.ToBase64String(Encoding.UTF8.GetBytes(json)), SimuladorId = simulador };

        /// <summary>
        /// Filters on student and simulator only, so the stored row is found without knowing the
        /// student's group or subgroup.
        /// </summary>
        public static JObject Estado(string alumno, int simulador) => JObject.Parse((string)Api.Scalar("SELECT DatosVarsJson FROM DataSimulacion WHERE IdentAlumno = @a AND SimuladorId = @s", ("@a", alumno), ("@s", simulador)));

        /// <summary>
        /// Fechas(2, "2020-01-02") gives
        /// {"Fechas":[{"FechaInicial":"2020-01-01","FechaFinal":"2020-01-02","Orden":1},{"FechaInicial":"2020-01-01","FechaFinal":"2099-01-01","Orden":2}]}.
        /// Only round 1 takes the given end, so a past date closes just that round.
        /// </summary>
        public static string Fechas(int rondas, string fin) => "{\"Fechas\":[" + string.Join(",", Enumerable.Range(1, rondas).Select(o => "{\"FechaInicial\":\"2020-01-01\",\"FechaFinal\":\"" + (o == 1 ? fin : "2099-01-01") + "\",\"Orden\":" + o + "}")) + "]}";

        /// <summary>
        /// Lists group G1 with a student token. est4 must be in subgroup S2, and exactly four
        /// listed ids may start with "est".
        /// </summary>
        public static void EstudiantesDelGrupo(string ruta, int simulador)
        {
            var estudiantes = Api.Get(ruta + "?simuladorId=" + simulador + "&grupo=G1", Api.Token(Api.Student1));
            Assert.Equal("S2", (string)estudiantes.First(e => (string)e["Id"] == "est4")["SubGrupo"]);
            Assert.Equal(4, estudiantes.Count(e => ((string)e["Id"]).StartsWith("est")));
        }
    }

    /// <summary>api/juegocomercialmercadeo on the commercial game, simulator 30.</summary>
    public class JuegoComercialMercadeoTests
    {
        [Fact]
        public void StudentLoadsTheGameWithTheProductsOfASubgroupMate()
        {
            // est3 starts with no products. The UPDATE then writes a product into est3's stored
            // row by SQL rather than through a route.
            Assert.Empty(Api.Get("api/juegocomercialmercadeo/selectdatossimulacion?simuladorId=30", Api.Token(Api.Student3))["Productos"]);
            Api.Scalar("UPDATE DataSimulacion SET DatosVarsJson = JSON_SET(DatosVarsJson, '$.Productos', JSON_ARRAY(JSON_OBJECT('Marca', 'Aqua', 'Ciudad', 'Cali'))) WHERE IdentAlumno = 'est3' AND SimuladorId = 30");
            // Loading as est4 returns est3's product, and the check after it shows the product was
            // also written into est4's own state.
            var juego = Api.Get("api/juegocomercialmercadeo/selectdatossimulacion?simuladorId=30", Api.Token(Simulacion.Student4));
            Assert.Equal("Aqua", (string)juego["Productos"].Single()["Marca"]);
            Assert.Equal("Aqua", (string)Simulacion.Estado("est4", 30)["Productos"][0]["Marca"]);
        }

        [Fact]
        public void StudentNamesCompanyAndProductsAndPlaysRounds()
        {
            var token = Api.Token(Api.Student1);
            Api.Post("api/juegocomercialmercadeo/nombreempresa", Simulacion.Data(30, "{\"DatosGeneralesComercialYMercadeo\":{\"Empresa\":\"Hidrata\"}}"), token);
            Api.Post("api/juegocomercialmercadeo/nombreproductos", Simulacion.Data(30, "{\"DatosGeneralesComercialYMercadeo\":{\"NombreProductos\":[\"Ola\"]}}"), token);
            // Plays round 1, round 2 and then round 1 again. The stored list holds Mora and then
            // Uva, so replaying a round replaces that round's earlier play in place instead of
            // appending.
            foreach (var (ronda, sabor) in new[] { (1, "Limon"), (2, "Uva"), (1, "Mora") })
            {
                Api.Post("api/juegocomercialmercadeo/jugada", Simulacion.Data(30, "[{\"Sabor\":\"" + sabor + "\",\"NumeroJugada\":" + ronda + "}]"), token);
            }
            var estado = Simulacion.Estado("est1", 30);
            Assert.Equal("Hidrata", (string)estado["DatosGeneralesComercialYMercadeo"]["Empresa"]);
            Assert.Equal("Ola", (string)estado["DatosGeneralesComercialYMercadeo"]["NombreProductos"][0]);
            Assert.Equal(new[] { "Mora", "Uva" }, estado["Jugadas"].Select(j => (string)j["Jugada"][0]["Sabor"]));
        }

        [Fact]
        public void TutorSetsTheSixRoundDatesAndAClosedRoundIsToggled()
        {
            var tutor = Api.Token(Api.Tutor);
            // With every round ending in 2099, asking for round 0 answers 1.
            Api.Post("api/juegocomercialmercadeo/insertafechas", Simulacion.Data(30, Simulacion.Fechas(6, "2099-01-01")), tutor);
            Assert.Equal(1, (int)Api.Get("api/juegocomercialmercadeo/habilitajugada?grupo=G1&jugada=0", tutor));
            // Posting the dates again with round 1 ended on 2020-01-02 replaces the first set:
            // there are still six rounds, not twelve. Round 0 now answers 2 and its Estado is
            // true. The stored end time is pushed to 23:59:59 of that day.
            Api.Post("api/juegocomercialmercadeo/insertafechas", Simulacion.Data(30, Simulacion.Fechas(6, "2020-01-02")), tutor);

            var rondas = Api.Get("api/juegocomercialmercadeo/obtenerfecha?idGrupo=G1", tutor);
            Assert.Equal(6, rondas.Count());
            Assert.Equal(new DateTime(2020, 1, 2, 23, 59, 59), (DateTime)rondas[0]["FechaFin"]);
            Assert.Equal(2, (int)Api.Get("api/juegocomercialmercadeo/habilitajugada?grupo=G1&jugada=0", tutor));
            Assert.True((bool)Api.Get("api/juegocomercialmercadeo/obtenerfecha?idGrupo=G1", tutor)[0]["Estado"]);
            // A group with no dates answers 0.
            Assert.Equal(0, (int)Api.Get("api/juegocomercialmercadeo/habilitajugada?grupo=G7&jugada=0", tutor));
        }

        [Fact]
        public void GroupStudentsAreListed() => Simulacion.EstudiantesDelGrupo("api/juegocomercialmercadeo/selectestudiantes", 30);
    }

    /// <summary>api/programacion on the programming simulator, 31.</summary>
    public class ProgramacionTests
    {
        /// <summary>
        /// Works on both a route reply and the stored state, since both carry
        /// `PreguntasSeleccionadas` with an ID per question.
        /// </summary>
        private static int[] Preguntas(JToken programacion) => programacion["PreguntasSeleccionadas"].Select(p => (int)p["ID"]).ToArray();

        [Fact]
        public void SubgroupGetsTheQuestionsDrawnOnTheFirstLoad()
        {
            // The first load draws questions 1 and 2 and marks them assigned. They are stored, and
            // a load by Student2 gets the same pair instead of a new draw.
            var primero = Api.Get("api/programacion/selectdatossimulacion?simuladorId=31", Api.Token(Api.Student1));
            Assert.True((bool)primero["PreguntasAsignadas"]);
            Assert.Equal(new[] { 1, 2 }, Preguntas(primero));
            Assert.Equal(new[] { 1, 2 }, Preguntas(Simulacion.Estado("est1", 31)));
            Assert.Equal(new[] { 1, 2 }, Preguntas(Api.Get("api/programacion/selectdatossimulacion?simuladorId=31", Api.Token(Api.Student2))));
        }

        [Fact]
        public void AvatarIsSavedAndAGameReplacesTheState()
        {
            // The avatar route stores only Avatar. The game post afterwards replaces the whole
            // state, so Avatar reads 0 once a payload without it is saved.
            Api.Post("api/programacion/guardaravatar", Simulacion.Data(31, "{\"Avatar\":4}"), Api.Token(Api.Student3));
            Assert.Equal(4, (int)Simulacion.Estado("est3", 31)["Avatar"]);
            Api.Post("api/programacion/juego", Simulacion.Data(31, "{\"Puntuacion\":50,\"PreguntasAsignadas\":true}"), Api.Token(Api.Student3));
            Assert.Equal(new[] { 50, 0 }, new[] { (int)Simulacion.Estado("est3", 31)["Puntuacion"], (int)Simulacion.Estado("est3", 31)["Avatar"] });
        }

        [Fact]
        public void TestIsSavedIntoTheTemplate()
        {
            // The tutor writes the levels into the simulator's template in `EstructuJson`. The
            // same post with a student token gets 401.
            Api.Post("api/programacion/guardarprueba", Simulacion.Data(31, "{\"Niveles\":[{\"ID\":1,\"Descripcion\":\"Suma de dos\",\"Nivel\":1,\"Prueba\":1},{\"ID\":2,\"Descripcion\":\"Resta\",\"Nivel\":1,\"Prueba\":2}]}"), Api.Token(Api.Tutor));
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Send(HttpMethod.Post, "api/programacion/guardarprueba", Simulacion.Data(31, "{\"Niveles\":[]}"), Api.Token(Api.Student1)).Status);
            Assert.Equal("Suma de dos", (string)JObject.Parse((string)Api.Scalar("SELECT JsonData FROM EstructuJson WHERE SimuladorId = 31"))["Niveles"][0]["Descripcion"]);
        }

        [Fact]
        public void TutorSetsTheFourRoundDates()
        {
            var tutor = Api.Token(Api.Tutor);
            // As in the commercial game, a second post replaces the rounds rather than adding four
            // more, and the end date is stored at 23:59:59.
            Api.Post("api/programacion/insertafechas", Simulacion.Data(31, Simulacion.Fechas(4, "2099-01-01")), tutor);
            Api.Post("api/programacion/insertafechas", Simulacion.Data(31, Simulacion.Fechas(4, "2020-01-02")), tutor);
            var rondas = Api.Get("api/programacion/obtenerfecha?idGrupo=G1", tutor);
            Assert.Equal(4, rondas.Count());
            Assert.Equal(new DateTime(2020, 1, 2, 23, 59, 59), (DateTime)rondas[0]["FechaFin"]);
        }

        [Fact]
        public void GroupStudentsAreListed() => Simulacion.EstudiantesDelGrupo("api/programacion/selectestudiantes", 31);
    }

    /// <summary>api/simuladorcostos on the costs simulator, 10.</summary>
    public class SimuladorCostosTests
    {
        [Fact]
        public void StudentSimulationIsCreatedOnceAndKept()
        {
            var token = Api.Token(Api.Student2);
            // The first call creates est2's simulation with Empresa 0. After a second call,
            // GROUP_CONCAT over est2's rows gives just "S1", so no second row was created.
            Assert.Equal(0, (int)Api.Get("api/simuladorcostos/createdatasimulation?simulatorId=10", token)["Empresa"]);
            Api.Get("api/simuladorcostos/createdatasimulation?simulatorId=10", token);
            Assert.Equal("S1", Api.Scalar("SELECT GROUP_CONCAT(IdSubGrupo) FROM DataSimulacion WHERE IdentAlumno = 'est2' AND SimuladorId = 10"));
        }

        [Fact]
        public void VideoOfAStepAndAnUnknownStep()
        {
            var token = Api.Token(Api.Student2);
            // Step 2 maps to a video path, while step 9 has none and the route fails with 500.
            Assert.Equal("videos/costos/costeo.mp4", (string)Api.Get("api/simuladorcostos/obtenervideo?pasoVideo=2", token));
            Assert.Equal(HttpStatusCode.InternalServerError, Api.Send(HttpMethod.Get, "api/simuladorcostos/obtenervideo?pasoVideo=9", null, token).Status);
        }

        /// <summary>
        /// The costs simulator returns its dates ordered by Orden, with rounds 1 and 2.
        /// </summary>
        [Fact]
        public void DatesOfTheSimulator() => Assert.Equal(new[] { 1, 2 }, Api.Get("api/simuladorcostos/obtenerfecha?simuladorId=10", Api.Token(Api.Student2)).Select(j => (int)j["Orden"]));

        [Fact]
        public void GroupStudentsAreListed() => Simulacion.EstudiantesDelGrupo("api/simuladorcostos/selectestudiantes", 10);
    }
}
