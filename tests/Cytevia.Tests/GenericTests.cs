/*
 * Integration tests that drive the api/generic and api/reporte routes over HTTP through the Api
 * helper. Results are checked in the responses or read straight from the database with Api.Scalar.
 * The static constructor seeds simulator 99 with a JSON structure and two steps before any test
 * runs. Tests read and write rows tied to that simulator, so the seed is state shared by the
 * class. A test that changes a shared row, such as the description of simulator 99, puts it back.
 * Routes that need a caller get a bearer token from Api.Token for one of the known student or
 * tutor guids.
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
    /// <summary>The shared routes of api/generic and api/reporte, on simulator 99 of these tests.</summary>
    public class GenericTests
    {
        /// <summary>
        /// Runs once, before the first test of the class. Each insert is guarded by INSERT IGNORE,
        /// NOT EXISTS or a row count, so running the suite again on the same database adds no
        /// duplicates.
        /// </summary>
        static GenericTests()
        {
            Api.Scalar("INSERT IGNORE INTO Simulador (IdSimulador, NomSimulador, Descripcion, Categoria) VALUES (99, 'Pruebas', 'Pruebas', 1)");
            Api.Scalar("INSERT INTO EstructuJson (JsonData, SimuladorId) SELECT '{\"v\":1}', 99 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM EstructuJson WHERE SimuladorId = 99)");
            Api.Scalar("INSERT INTO Pasos (Descripcion, UrlPaso, SimuladorId, urlVideo, paso, texto, title) SELECT 'Inicio', '/inicio', 99, 'v1', 1, 't1', 'Uno' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM Pasos WHERE SimuladorId = 99)");
            // Adds step 2 only when exactly one step exists, so it relies on the insert above
            // having run first. On later runs the count is 2 and nothing is inserted.
            Api.Scalar("INSERT INTO Pasos (Descripcion, UrlPaso, SimuladorId, urlVideo, paso, texto, title) SELECT 'Final', '/final', 99, 'v2', 2, 't2', 'Dos' FROM DUAL WHERE (SELECT COUNT(*) FROM Pasos WHERE SimuladorId = 99) = 1");
        }

        [Fact]
        public void StepsOfASimulator()
        {
            // Step number 2 of simulator 99 is the seeded 'Final' step, so its UrlPaso must be the
            // second seed's path.
            Assert.Equal("/final", (string)Api.Get("api/generic/getpaso?paso=2&idSimulador=99")["UrlPaso"]);
            // The list must come back in step order 1, 2, and the count route must agree with the
            // two seeded rows.
            Assert.Equal(new[] { 1, 2 }, Api.Get("api/generic/getpasossimulador?idSimulador=99").Select(p => (int)p["Paso"]));
            Assert.Equal(2, (int)Api.Get("api/generic/getcantidadpasossimulador?idSimulador=99"));
        }

        [Fact]
        public void SimulatorJsonIsReadAndReplaced()
        {
            // The seed inserts the JSON row only when none exists, so after the first run the row
            // already holds the replaced value. The test still passes because it writes before it
            // reads.
            Api.Post("api/generic/updjsonsimulador", new { SimuladorId = 99, JsonData = "{\"v\":2}" });
            Assert.Equal("{\"v\":2}", (string)Api.Get("api/generic/jsonbyIdsimulator?id=99")["JsonData"]);
        }

        [Fact]
        public void TokenIsGivenForAKnownGuidAndRefusedForAnUnknownOne()
        {
            // The guid of Student1 resolves to user est1, while an unknown guid gets 401 instead
            // of a token.
            Assert.Equal("est1", (string)Api.Get("api/generic/informationuser?guid=" + Api.Student1)["Id"]);
            Assert.False(string.IsNullOrEmpty(Api.Token(Api.Student1)));
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Send(HttpMethod.Get, "api/generic/token?guid=unknown").Status);
            // validtokenuser ties the token to a user: the same token passes for est1 and fails
            // for est2.
            Assert.True((bool)Api.Get("api/generic/validtokenuser?token=sesion-est1&idUser=est1"));
            Assert.False((bool)Api.Get("api/generic/validtokenuser?token=sesion-est1&idUser=est2"));
        }

        [Fact]
        public void SimulationIsInsertedFoundAndDeleted()
        {
            // PasoId 3 is the value that the lookups below must return for est4 in section G1.
            var simulacion = new { IdentAlumno = "est4", Grupo = "G1", SubGrupo = "S2", SimuladorId = 99, PasoId = 3, DatosVarsJson = "{\"a\":1}" };
            Api.Post("api/generic/insertsimulacion", simulacion);
            Assert.Equal(3, (int)Api.Get("api/generic/selectidpasouser?idSimulator=99&idUser=est4&idSeccion=G1"));
            Assert.True((bool)Api.Get("api/generic/existsimulaciondate?idSimulator=99&idUser=est4&idSeccion=G1"));
            Assert.True((bool)Api.Get("api/generic/existsimulacion?idSimulator=99&idUser=est4&idSeccion=G1"));
            // The group route lists step ids over the students of G1, so it only has to contain 3,
            // not equal it.
            Assert.Contains(3, Api.Get("api/generic/selectidspasogroup?idSimulador=99&idGrupo=G1").Select(x => (int)x));

            // Without a bearer token the delete is refused with 401, so the row is still there for
            // the authorised call below.
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Send(HttpMethod.Post, "api/generic/deletesimulation", simulacion).Status);
            Api.Post("api/generic/deletesimulation", simulacion, Api.Token(Api.Student1));
            // Checked straight in the table. The 0L literal matters because COUNT(*) comes back as
            // a 64-bit integer and Assert.Equal compares the boxed values.
            Assert.Equal(0L, Api.Scalar("SELECT COUNT(*) FROM DataSimulacion WHERE IdentAlumno = 'est4' AND SimuladorId = 99"));
            Assert.False((bool)Api.Get("api/generic/existsimulaciondate?idSimulator=99&idUser=est4&idSeccion=G1"));
            Assert.False((bool)Api.Get("api/generic/existsimulacion?idSimulator=99&idUser=est4&idSeccion=G1"));
        }

        [Fact]
        public void FinalReportIsWrittenUnderPathUploadsAndListed()
        {
            // The report travels as Base64 and is expected on disk under
            // uploads/{simulator}/{section}/{user}/{file}, here uploads/99/G1/est1/informe.pdf.
            var informe = new { IdSimulador = 99, IdSeccion = "G1", IdUsuario = "est1", NombreArchivo = "informe.pdf", SimulacionTerminada = true, InformeFinal = Convert.ToBase64String(Encoding.UTF8.GetBytes("PDF")) };
            Api.Post("api/generic/insertinforme", informe);
            // The path is relative, so File.ReadAllText resolves it against the test process's
            // current directory.
            Assert.Equal("PDF", System.IO.File.ReadAllText("uploads/99/G1/est1/informe.pdf"));
            // Last() expects the listing for section G1 to end with the report just inserted.
            Assert.Equal("informe.pdf", (string)Api.Get("api/generic/selectinformefinal?idSection=G1&idSimulator=99").Last()["NombreArchivo"]);

            // A user id with parent-directory segments would point outside the user's folder, and
            // the route must answer 400.
            Assert.Equal(HttpStatusCode.BadRequest, Api.Send(HttpMethod.Post, "api/generic/insertinforme", new { IdSimulador = 99, IdSeccion = "G1", IdUsuario = "../../x", NombreArchivo = "a.pdf", InformeFinal = "UERG" }).Status);
            // The same body without InformeFinal is expected to fail with 500.
            Assert.Equal(HttpStatusCode.InternalServerError, Api.Send(HttpMethod.Post, "api/generic/insertinforme", new { IdSimulador = 99, IdSeccion = "G1", IdUsuario = "est1", NombreArchivo = "a.pdf" }).Status);
        }

        [Fact]
        public void TimeOfAStepIsStored()
        {
            // TiempoPaso is sent as hh:mm:ss text, and the route answers with a Response flag.
            Assert.True((bool)Api.Post("api/generic/tiempopaso", new { IdUsuario = "est2", IdSeccion = "G1", IdSimulador = 99, HasGrupal = 0, TiempoPaso = "00:03:20", NombrePaso = "Inicio" })["Response"]);
            // The column is read back as a TimeSpan, so 00:03:20 must equal exactly 3 minutes 20
            // seconds.
            Assert.Equal(new TimeSpan(0, 3, 20), Api.Scalar("SELECT TiempoPaso FROM TiempoTranscurrido WHERE IdUsuario = 'est2' AND IdSimulador = 99"));
        }

        [Fact]
        public void GroupPlaysAreCreatedUpdatedListedAndDeleted()
        {
            // Seeds one play for simulator 99 only if none exists, so getplayssimulator below
            // counts exactly 1.
            Api.Scalar("INSERT INTO Jugada (Ju_IdSimulador_FK, Ju_Orden) SELECT 99, 1 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM Jugada WHERE Ju_IdSimulador_FK = 99)");
            // Convert.ToInt32 is used because MIN over the key column may come back as a wider
            // integer type than int.
            var jugada = Convert.ToInt32(Api.Scalar("SELECT MIN(Ju_Id_PK) FROM Jugada WHERE Ju_IdSimulador_FK = 99"));
            Assert.Equal(1, (int)Api.Get("api/generic/getplayssimulator?idSimulator=99"));

            Api.Post("api/generic/insertjugadagrupo", new { IdJugada = jugada, IdGrupo = "G9", FechaInicio = "2026-01-01T00:00:00", FechaFin = "2026-01-31T00:00:00", Estado = true, DineroInicial = 1000m, CreadoPor = "tutor1" });
            // Single() relies on G9 having no other rows. The delete at the end of this test keeps
            // that true for the next run.
            var creada = Api.Get("api/generic/selectjugadagrupo?idGrupo=G9").Single();
            Api.Post("api/generic/updatejugadagrupo", new { Id = (int)creada["Id"], IdGrupo = "G9", FechaInicio = "2026-02-01T00:00:00", FechaFin = "2026-02-28T00:00:00", Estado = false, DineroInicial = 500m, CreadoPor = "tutor2", ModificadoPor = "admin1" });
            var cambiada = Api.Get("api/generic/selectjugadagrupo?idGrupo=G9").Single();
            // Only the updated fields change: IdJugada keeps the play from the insert, and
            // CreadoPor stays tutor1 although tutor2 was sent. ModificadoPor takes admin1.
            Assert.Equal(new object[] { jugada, false, 500m, "tutor1", "admin1" }, new object[] { (int)cambiada["IdJugada"], (bool)cambiada["Estado"], (decimal)cambiada["DineroInicial"], (string)cambiada["CreadoPor"], (string)cambiada["ModificadoPor"] });

            // Deleting needs a tutor token and answers true when a row was removed.
            Assert.True((bool)Api.Get("api/generic/deletejugadagrupo?idJugada=" + (int)creada["Id"], Api.Token(Api.Tutor)));
            Assert.Empty(Api.Get("api/generic/selectjugadagrupo?idGrupo=G9"));
        }

        [Fact]
        public void GroupJsonIsCreatedUpdatedReadAndDeleted()
        {
            // Group JSON is keyed by group, simulator and creating tutor.
            Api.Post("api/generic/createjsongrupo", new { IdGrupo = "G8", IdSimulador = 99, JsonData = "{\"g\":1}", CreadoPor = "tutor1" });
            var grupo = Api.Get("api/generic/selectjsongrupo?idGrupo=G8&idSimulador=99&usuarioTutor=tutor1");
            Assert.Equal("{\"g\":1}", (string)grupo["JsonData"]);
            // Another tutor asking for the same group and simulator gets JSON null instead of the
            // row.
            Assert.Equal(JTokenType.Null, Api.Get("api/generic/selectjsongrupo?idGrupo=G8&idSimulador=99&usuarioTutor=tutor2").Type);

            // The update identifies the row by the Id and IdEstructura read from the created
            // record.
            Api.Post("api/generic/updatejsongrupo", new { Id = (int)grupo["Id"], IdEstructura = (int)grupo["IdEstructura"], IdGrupo = "G8", JsonData = "{\"g\":2}", ActualizadoPor = "tutor1" });
            Assert.Equal("{\"g\":2}", (string)Api.Get("api/generic/selectjsongrupo?idGrupo=G8&idSimulador=99&usuarioTutor=tutor1")["JsonData"]);

            Assert.True((bool)Api.Get("api/generic/deletejsongrupo?id=" + (int)grupo["Id"], Api.Token(Api.Tutor)));
            // A second delete of the same id finds nothing and answers false.
            Assert.False((bool)Api.Get("api/generic/deletejsongrupo?id=" + (int)grupo["Id"], Api.Token(Api.Tutor)));
        }

        [Fact]
        public void ErrorOfASimulatorIsLogged()
        {
            // JsonData is Base64 and is stored decoded, which is why the query below matches the
            // plain JSON text. The exception object is serialised into the body.
            var error = new { SimulatorId = 99, Error = "fallo", JsonData = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"x\":1}")), Exception = new InvalidOperationException("mensaje") };
            Api.Post("api/generic/registerlogerror", error, Api.Token(Api.Student2));
            // LogSim_User is est2 although the body names no user, so the user comes from the
            // Student2 token.
            Assert.Equal("mensaje", Api.Scalar("SELECT LogSim_Ex_Message FROM LogSimuladores WHERE LogSim_User = 'est2' AND LogSim_Json = '{\"x\":1}'"));
        }

        [Fact]
        public void DataChangesRunOnlyWithTheSqlToken()
        {
            var sentencias = new[] { "UPDATE Simulador SET Descripcion = 'Cambiada' WHERE IdSimulador = 99" };
            // alterdatasimulation runs the given SQL statements only when the bearer token equals
            // the TokenSQL application setting. No token and a wrong token both get 401, and the
            // row is left unchanged.
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Send(HttpMethod.Post, "api/generic/alterdatasimulation", sentencias).Status);
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Send(HttpMethod.Post, "api/generic/alterdatasimulation", sentencias, "otro").Status);
            Assert.Equal("Pruebas", Api.Scalar("SELECT Descripcion FROM Simulador WHERE IdSimulador = 99"));

            Assert.Equal(HttpStatusCode.OK, Api.Send(HttpMethod.Post, "api/generic/alterdatasimulation", sentencias, System.Configuration.ConfigurationManager.AppSettings["TokenSQL"]).Status);
            Assert.Equal("Cambiada", Api.Scalar("SELECT Descripcion FROM Simulador WHERE IdSimulador = 99"));
            // Puts the description back, because the seed uses INSERT IGNORE and would not reset
            // it for other tests or the next run.
            Api.Scalar("UPDATE Simulador SET Descripcion = 'Pruebas' WHERE IdSimulador = 99");
        }

        [Fact]
        public void GradesAreInsertedUpdatedAndReadByStudentAndTutor()
        {
            var estudiante = Api.Token(Api.Student3);
            // The grade is sent Base64-encoded in the query string and escaped, since Base64 can
            // hold +, / and =. The student comes from the token, not from the request.
            Api.Post("api/generic/insertcalificaciones?calificaciones=" + Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes("8.5"))), null, estudiante);
            Api.Post("api/generic/updatecalificaciones?calificaciones=" + Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes("9.0"))), null, estudiante);
            // After the update the student reads 9.0, so the second call replaced the first grade
            // instead of adding another.
            Assert.Equal("9.0", (string)Api.Get("api/generic/getcalificacionestudiante", estudiante)["Calificacion"]);
            // A tutor sees the grades of the group, including est3 in subgroup S2, while the same
            // route with a student token returns an empty list.
            Assert.Contains(Api.Get("api/generic/getcalificacionesgrupo", Api.Token(Api.Tutor)), c => (string)c["Id_Estudiante"] == "est3" && (string)c["SubGrupo"] == "S2");
            Assert.Empty(Api.Get("api/generic/getcalificacionesgrupo", estudiante));
            // Without any token the student route answers 401.
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Send(HttpMethod.Get, "api/generic/getcalificacionestudiante").Status);
        }

        [Fact]
        public void CorsHeaderOnlyForAnAllowedOrigin()
        {
            // Api.LastResponse holds the raw response of the latest Send, so each header check
            // must follow its own request.
            Api.Send(HttpMethod.Get, "api/generic/getpasossimulador?idSimulador=99", origin: "http://localhost:4200");
            Assert.Equal("http://localhost:4200", Api.LastResponse.Headers.GetValues("Access-Control-Allow-Origin").Single());
            Api.Send(HttpMethod.Get, "api/generic/getpasossimulador?idSimulador=99", origin: "http://otro.example");
            // A request from an origin that is not allowed gets no Access-Control-Allow-Origin
            // header at all.
            Assert.False(Api.LastResponse.Headers.Contains("Access-Control-Allow-Origin"));

            // A preflight OPTIONS for GET from the allowed origin answers 200 and echoes the
            // origin, GET and the authorization header.
            Assert.Equal(HttpStatusCode.OK, Api.Send(HttpMethod.Options, "api/generic/getcalificacionesgrupo", origin: "http://localhost:4200", preflightMethod: "GET").Status);
            Assert.Equal(new[] { "http://localhost:4200", "GET", "authorization" }, new[] { "Origin", "Methods", "Headers" }.Select(h => Api.LastResponse.Headers.GetValues("Access-Control-Allow-" + h).Single()));
            // Neither a preflight from another origin nor one on an api/reporte route may carry
            // any Access-Control- header.
            foreach (var (url, origin) in new[] { ("api/generic/getcalificacionesgrupo", "http://otro.example"), ("api/reporte/getlistsimulador", "http://localhost:4200") })
            {
                Api.Send(HttpMethod.Options, url, origin: origin, preflightMethod: "GET");
                Assert.DoesNotContain(Api.LastResponse.Headers, h => h.Key.StartsWith("Access-Control-"));
            }
        }

        [Fact]
        public void ReportListsSimulatorsGroupsAndTheProgressOfTheGroup()
        {
            // Ids in these lists are strings, so simulator 99 is matched as "99".
            Assert.Contains(Api.Get("api/reporte/getlistsimulador"), s => (string)s["Id"] == "99");
            Assert.Contains(Api.Get("api/reporte/getlistgrupos"), g => (string)g["Id"] == "G1");
            // Puts est1 of subgroup S1 on step 1 of the two seeded steps.
            Api.Post("api/generic/insertsimulacion", new { IdentAlumno = "est1", Grupo = "G1", SubGrupo = "S1", SimuladorId = 99, PasoId = 1, DatosVarsJson = "{}" });
            var reporte = Api.Post("api/reporte/reportesimulador", new { IdGrupo = "G1", IdSubgrupo = "S1", IdSimulador = 99 });
            // 50% matches step 1 reached out of 2 steps. est2 is listed in the same subgroup
            // without a simulation inserted here, and shows 0%.
            Assert.Equal("50%", (string)reporte.First(u => (string)u["IdUsuario"] == "est1")["Progreso"]);
            Assert.Equal("0%", (string)reporte.First(u => (string)u["IdUsuario"] == "est2")["Progreso"]);
        }
    }
}
