/*
 * Integration tests for two simulators: api/industrial1 on simulator 9 and api/juegogerencial on
 * simulator 4, both built on rows from a seed script. Most calls go through the Api helper with a
 * student or tutor token. Results are checked in the JSON responses or read back from
 * DataSimulacion, Jugadas and the group JSON tables with Api.Scalar. Several checks need a route
 * to create a student's simulation row first, so a select call comes before any update for that
 * student. The last test skips the helper and talks to the running host over its own HttpClient to
 * download a zip.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Cytevia.Tests
{
    /// <summary>api/industrial1 on simulator 9 (seed 20_industrial_juegogerencial.sql).</summary>
    public class Industrial1Tests
    {
        /// <summary>
        /// Reads the raw state JSON a student has stored for simulator 9, passing the student id as
        /// a query parameter.
        /// </summary>
        private static string Estado(string alumno) => (string)Api.Scalar("SELECT DatosVarsJson FROM DataSimulacion WHERE IdentAlumno = @a AND SimuladorId = 9", ("@a", alumno));

        [Fact]
        public void StudentsOfASubgroupShareTheDrawnCompany()
        {
            // The first call for a student draws the company, and the test only knows it lies in
            // 1..2.
            var primera = (int)Api.Get("api/industrial1/selectdatossimulacion", Api.Token(Api.Student1))["EmpresaId"];
            Assert.InRange(primera, 1, 2);
            // A second student of the same subgroup must get the same company, and it must also be
            // written into that student's stored state.
            Assert.Equal(primera, (int)Api.Get("api/industrial1/selectdatossimulacion", Api.Token(Api.Student2))["EmpresaId"]);
            Assert.Equal(primera, (int)JObject.Parse(Estado("est2"))["EmpresaId"]);
            // A tutor token yields EmpresaId 0, and no token gives 401.
            Assert.Equal(0, (int)Api.Get("api/industrial1/selectdatossimulacion", Api.Token(Api.Tutor))["EmpresaId"]);
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Send(HttpMethod.Get, "api/industrial1/selectdatossimulacion").Status);
        }

        [Fact]
        public void TutorSetsThePlayDatesAndChangesThem()
        {
            var tutor = Api.Token(Api.Tutor);
            // Without Dias or CantJugadas the route creates 6 plays, each ending 6 days and 23
            // hours after it starts, as the count below checks.
            Api.Post("api/industrial1/insertfechasjugadas", new { FechaInicial = "2030-02-01T00:00:00", DineroInicial = 5000, SimuladorId = 9 }, tutor);
            Assert.Equal(6L, Api.Scalar("SELECT COUNT(*) FROM Jugadas WHERE SimuladorId = 9 AND FechaFinal = FechaInicial + INTERVAL 6 DAY + INTERVAL 23 HOUR"));
            // The registration time of the set just created is passed back in the next call.
            var registro = (DateTime)Api.Scalar("SELECT MAX(FechaRegistro) FROM Jugadas WHERE SimuladorId = 9");

            Api.Post("api/industrial1/insertfechasjugadas", new { FechaInicial = "2030-03-01T00:00:00", Dias = 2, CantJugadas = 3, DineroInicial = 7000, SimuladorId = 9, FechaRegistro = registro }, tutor);
            // With Dias 2 and CantJugadas 3, play 3 starts six days after the new FechaInicial,
            // three days per play. Exactly three plays carry the new DineroInicial of 7000.
            Assert.Equal(new DateTime(2030, 3, 7), Api.Scalar("SELECT FechaInicial FROM Jugadas WHERE SimuladorId = 9 AND Orden = 3"));
            Assert.Equal(3L, Api.Scalar("SELECT COUNT(*) FROM Jugadas WHERE SimuladorId = 9 AND DineroInicial = 7000"));
        }

        [Fact]
        public void TutorChecksTheGroupRoundsOfTheSimulator()
        {
            // Takes the lowest Jugada id of simulator 9. Convert.ToInt32 is used because MIN may
            // come back as a wider integer type.
            var ronda = Convert.ToInt32(Api.Scalar("SELECT MIN(Ju_Id_PK) FROM Jugada WHERE Ju_IdSimulador_FK = 9"));
            // Registers that round for group G1, so the tutor's validation list has at least one
            // entry.
            Api.Post("api/generic/insertjugadagrupo", new { IdJugada = ronda, IdGrupo = "G1", FechaInicio = "2030-01-01T00:00:00", FechaFin = "2030-01-07T23:00:00", Estado = true, CreadoPor = "tutor1" });
            var rondas = Api.Get("api/industrial1/selectvalidacionparametrizacion", Api.Token(Api.Tutor));
            Assert.NotEmpty(rondas);
            // Every round listed for the tutor must point to that same play.
            Assert.All(rondas, r => Assert.Equal(ronda, (int)r["IdJugada"]));
        }

        [Fact]
        public void GroupParametrisationIsSetReadAndRestored()
        {
            var tutor = Api.Token(Api.Tutor);
            // Keeps the simulator's default JSON to compare with after the restore at the end.
            var defecto = (string)Api.Get("api/generic/jsonbyIdsimulator?id=9")["JsonData"];
            // Before any custom parametrisation, group GI reports JugadaActualId 1.
            Assert.Equal(1, (int)Api.Get("api/industrial1/getestructjson?idGrupo=GI&idSimulador=9", tutor)["JugadaActualId"]);

            var propio = "{\"Parametros\":{\"Textil\":{\"Id\":1,\"TasaArribosDiarios\":4.5}},\"Parametrizado\":true,\"Jugadas\":[]}";
            // Stores a group-specific JSON whose Textil parameters carry a daily arrival rate of
            // 4.5, which getestructjson must then return.
            Api.Post("api/industrial1/updjsongrupo", new { IdGrupo = "GI", IdSimulador = 9, JsonData = propio, CreadoPor = "tutor1" }, tutor);
            Assert.Equal(4.5, (double)Api.Get("api/industrial1/getestructjson?idGrupo=GI&idSimulador=9", tutor)["Parametros"]["Textil"]["TasaArribosDiarios"]);

            // Restoring the default overwrites the group row with the simulator default, checked
            // straight in EstructuJsonGrupo.
            Api.Post("api/industrial1/updparametrizaciondefecto", new { IdGrupo = "GI", IdSimulador = 9, CreadoPor = "tutor1" }, tutor);
            Assert.Equal(defecto, Api.Scalar("SELECT EstGrup_JsonData FROM EstructuJsonGrupo WHERE EstGrup_IdGrupo = 'GI'"));
        }

        [Fact]
        public void CompanyIsSavedAndTheInitialDataRestored()
        {
            var alumno = Api.Token(Api.Student3);
            // This first select gives est3 a simulation row on simulator 9 before it is updated.
            Api.Get("api/industrial1/selectdatossimulacion", alumno);
            var cambiado = "{\"Parametros\":{\"Textil\":{\"Id\":5}},\"Parametrizado\":true,\"EmpresaId\":2,\"Jugadas\":[{\"Jugo\":false,\"Orden\":1}]}";
            // The state is sent as Base64 and must be stored decoded, exactly as written.
            Api.Post("api/industrial1/updempresas", new { SimuladorId = 9, PasoId = 2, JsonData = Convert.ToBase64String(Encoding.UTF8.GetBytes(cambiado)) }, alumno);
            Assert.Equal(cambiado, Estado("est3"));
            var cargado = Api.Get("api/industrial1/selectdatossimulacion", alumno);
            Assert.Equal(2, (int)cargado["EmpresaId"]);
            // Reading it back keeps EmpresaId 2 but returns Textil as JSON null, although the
            // stored state holds an Id there.
            Assert.Equal(JTokenType.Null, cargado["Parametros"]["Textil"].Type);

            // After the restore, the stored state must equal the simulator's default JSON.
            Api.Post("api/industrial1/restauraradatosiniciales", new { SimuladorId = 9, PasoId = 1, JsonData = "e30=" }, alumno);
            Assert.Equal((string)Api.Get("api/generic/jsonbyIdsimulator?id=9")["JsonData"], Estado("est3"));
            // JsonData '%' is not valid Base64, and the route is expected to fail with 500.
            Assert.Equal(HttpStatusCode.InternalServerError, Api.Send(HttpMethod.Post, "api/industrial1/restauraradatosiniciales", new { SimuladorId = 9, JsonData = "%" }, alumno).Status);
        }

        [Fact]
        public void PlaysOfTheGroupStudentsAreListed()
        {
            var tutor = Api.Token(Api.Tutor);
            // A select with the token of this guid gives its student a simulation row on simulator
            // 9, so that student appears with plays in the group listing.
            Api.Get("api/industrial1/selectdatossimulacion", Api.Token("e0000000-0000-0000-0000-000000000004"));
            var estudiantes = Api.Get("api/industrial1/selectjugadasestudiantesgrupo?grupo=G1&simuladorid=9", tutor);
            var est4 = estudiantes.Single(e => (string)e["Id"] == "est4");
            // Checks the name, subgroup S2 and the Orden 1 of the first play for est4.
            Assert.Equal(new object[] { "Soto Emilio", "S2", 1 }, new object[] { (string)est4["Nombre"], (string)est4["SubGrupo"], (int)est4["ListaJugadas"][0]["Orden"] });
            // An unknown group gives JSON null rather than an empty list.
            Assert.Equal(JTokenType.Null, Api.Get("api/industrial1/selectjugadasestudiantesgrupo?grupo=GX&simuladorid=9", tutor).Type);
        }
    }

    /// <summary>api/juegogerencial on simulator 4 (seed 20_industrial_juegogerencial.sql).</summary>
    public class JuegoGerencialTests
    {
        [Fact]
        public void TutorSetsTheInitialConditionsAndTheCurrentRoundIsShown()
        {
            var tutor = Api.Token(Api.Tutor);
            // Starting ten days ago makes the current play a later one than the first. Success
            // answers 204 with no body.
            var inicio = DateTime.Today.AddDays(-10);
            Assert.Equal(HttpStatusCode.NoContent, Api.Send(HttpMethod.Post, "api/juegogerencial/insertcondicionesiniciales", new { FechaInicial = inicio, DineroInicial = 100000 }, tutor).Status);
            var validacion = Api.Get("api/juegogerencial/selectjugadavalidation", tutor);
            Assert.Equal(inicio, (DateTime)validacion["FechaInicial"]);
            // The first play starts on the given day and the last one 42 days later, which fits
            // seven plays of seven days (6 × 7 = 42).
            Assert.Equal(inicio.AddDays(42), (DateTime)Api.Get("api/juegogerencial/selectjugadalast", tutor)["FechaInicial"]);
            var actual = Api.Get("api/juegogerencial/selectjugada", tutor);
            // Day 10 falls in the second seven-day play (days 7 to 13), so Orden is 2.
            // DineroInicial is read as a 64-bit integer.
            Assert.Equal(new object[] { 2, 100000L }, new object[] { (int)actual["Orden"], (long)actual["DineroInicial"] });

            // Passing the current FechaRegistro with a start seven days earlier moves today to day
            // 17, which lies in play 3 (days 14 to 20). Simulator 4 then has 8 play rows.
            Api.Send(HttpMethod.Post, "api/juegogerencial/insertcondicionesiniciales", new { FechaInicial = inicio.AddDays(-7), DineroInicial = 300000, FechaRegistro = validacion["FechaRegistro"] }, tutor);
            Assert.Equal(8L, Api.Scalar("SELECT COUNT(*) FROM Jugadas WHERE SimuladorId = 4"));
            Assert.Equal(3, (int)Api.Get("api/juegogerencial/selectjugada", tutor)["Orden"]);
        }

        [Fact]
        public void StudentSimulationIsCreatedAndUpdated()
        {
            var alumno = Api.Token(Api.Student1);
            // The first select creates the student's row with empty state {} and PrimerInicio
            // true.
            var creada = Api.Post("api/juegogerencial/selectdatossimulacion", new { SimuladorId = 4, PasoId = 1 }, alumno);
            Assert.Equal(new object[] { "{}", true }, new object[] { (string)creada["DatosVarsJson"], (bool)creada["PrimerInicio"] });

            // The update answers 204, and the next select returns the stored state with
            // PrimerInicio false.
            Assert.Equal(HttpStatusCode.NoContent, Api.Send(HttpMethod.Post, "api/juegogerencial/updsimulacion", new { SimuladorId = 4, PasoId = 2, DatosVarsJson = "{\"Ronda\":2}" }, alumno).Status);
            var leida = Api.Post("api/juegogerencial/selectdatossimulacion", new { SimuladorId = 4, PasoId = 1 }, alumno);
            Assert.Equal(new object[] { "{\"Ronda\":2}", false }, new object[] { (string)leida["DatosVarsJson"], (bool)leida["PrimerInicio"] });
            // PasoId comes back as a 32-bit int, so the literal 2 needs no L suffix, unlike the
            // COUNT checks.
            Assert.Equal(2, Api.Scalar("SELECT PasoId FROM DataSimulacion WHERE IdentAlumno = 'est1' AND SimuladorId = 4"));
        }

        [Fact]
        public void StudentsOfTheGroupAreListedWithTheirSimulation()
        {
            var tutor = Api.Token(Api.Tutor);
            // Gives est2 a simulation row on simulator 4, sending only SimuladorId.
            Api.Post("api/juegogerencial/selectdatossimulacion", new { SimuladorId = 4 }, Api.Token(Api.Student2));
            var estudiantes = Api.Get("api/juegogerencial/selectgrupoestudiantes?idSimulador=4&idGrupo=G1", tutor);
            Assert.Equal("{}", (string)estudiantes.Single(e => (string)e["Id"] == "est2")["DatosVarsJson"]);
            // A non-numeric idSimulador makes the route fail with 500.
            Assert.Equal(HttpStatusCode.InternalServerError, Api.Send(HttpMethod.Get, "api/juegogerencial/selectgrupoestudiantes?idSimulador=x&idGrupo=G1", null, tutor).Status);
        }

        [Fact]
        public void FinalReportOfAStudentIsDownloadedAsAZipThroughTheHost()
        {
            // Goes straight to the running host on PORT, or on 8080 when it is unset, instead of
            // through the Api helper.
            var host = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + (Environment.GetEnvironmentVariable("PORT") ?? "8080") + "/") };
            var informe = new { IdSimulador = 4, IdSeccion = "G1", IdUsuario = "est4", NombreArchivo = "informe.txt", SimulacionTerminada = true, InformeFinal = Convert.ToBase64String(Encoding.UTF8.GetBytes("Informe final")) };
            Assert.True(host.PostAsync("api/generic/insertinforme", new StringContent(JsonConvert.SerializeObject(informe), Encoding.UTF8, "application/json")).Result.IsSuccessStatusCode);
            // The token route returns a JSON string, so its quotes are trimmed before it becomes
            // the bearer value.
            host.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", host.GetStringAsync("api/generic/token?guid=" + Api.Tutor).Result.Trim('"'));

            // With a tutor token the download is a zip whose entry InformeFinal/informe.txt holds
            // the stored report text.
            var respuesta = host.GetAsync("api/juegogerencial/descargarzipestudiante?idSimulador=4&idUser=est4&idSeccion=G1").Result;
            Assert.Equal("application/zip", respuesta.Content.Headers.ContentType.MediaType);
            using (var zip = Ionic.Zip.ZipFile.Read(respuesta.Content.ReadAsStreamAsync().Result))
            using (var lector = new System.IO.StreamReader(zip["InformeFinal/informe.txt"].OpenReader()))
            {
                Assert.Equal("Informe final", lector.ReadToEnd());
            }
            // A user with no report gives 500.
            Assert.Equal(HttpStatusCode.InternalServerError, host.GetAsync("api/juegogerencial/descargarzipestudiante?idSimulador=4&idUser=nadie&idSeccion=G1").Result.StatusCode);
            host.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", host.GetStringAsync("api/generic/token?guid=" + Api.Student1).Result.Trim('"'));
            // With a student's token the same download is refused with 401.
            Assert.Equal(HttpStatusCode.Unauthorized, host.GetAsync("api/juegogerencial/descargarzipestudiante?idSimulador=4&idUser=est4&idSeccion=G1").Result.StatusCode);
        }
    }
}
