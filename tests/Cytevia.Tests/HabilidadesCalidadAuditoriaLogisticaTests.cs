/*
 * Two test classes. HabilidadesGerencialesTests covers simulator 21: saving the simulation and
 * finished tests, grading every process type through calificartest, the tutor's report, and image
 * files sent over real HTTP to the separately started host. CalidadAuditoriaLogisticaTests covers
 * simulators 13, 32 and 35, mostly data that students of one subgroup share. Tests clear rows with
 * direct SQL first, then check the API output and the stored JSON through JSON_VALUE.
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
    /// <summary>api/habilidadesgerenciales on simulator 21 (the 16 tests of 19_habilidades_calidad_auditoria_logistica.sql).</summary>
    public class HabilidadesGerencialesTests
    {
        /// <summary>
        /// The body is built as text and parsed, so answers can use the unquoted keys Json.NET
        /// accepts, as in "[{IdPregunta:1,Valor:1}]"; Post throws if grading fails.
        /// </summary>
        private static JToken Grade(string token, int test, string answers) =>
            Api.Post("api/habilidadesgerenciales/calificartest", JObject.Parse("{\"IdSimulator\":21,\"IdTest\":" + test + ",\"ListRespuesta\":" + answers + "}"), token);

        [Fact]
        public void StudentSavesTheTestsAndReadsThemBack()
        {
            // Removing est1's row makes validuser report no simulation at first.
            Api.Scalar("DELETE FROM DataSimulacion WHERE SimuladorId = 21 AND IdentAlumno = 'est1'");
            var token = Api.Token(Api.Student1);
            Assert.False((bool)Api.Get("api/habilidadesgerenciales/validuser?idSimulador=21", token)["Simulacion"]);
            // The options of test 1 are expected in descending id order: 3, 2, 1.
            Assert.Equal(new[] { 3, 2, 1 }, Api.Get("api/habilidadesgerenciales/selecttestuser?idSimulator=21&idTest=1", token)["ListOpcion"].Select(o => (int)o["Id"]));

            Api.Post("api/habilidadesgerenciales/savesimulacion", new { IdSimulador = 21, Sexo = true, IdPaso = 1, ListMotivacionProfesional = new[] { "a", "b", "c", "d" } }, token);
            Api.Post("api/habilidadesgerenciales/savesimulacion", new { IdSimulador = 21, IdPaso = 2, ListMotivacionProfesional = new[] { "e", "f", "g", "h" } }, token);
            // Compared as boxed ints, so a PasoId returned as another numeric type would fail.
            Assert.Equal(2, Api.Scalar("SELECT PasoId FROM DataSimulacion WHERE SimuladorId = 21 AND IdentAlumno = 'est1'"));
            Assert.Equal("{\"isTestPrevio\":true,\"Simulacion\":true}", Api.Get("api/habilidadesgerenciales/validuser?idSimulador=21", token).ToString(Formatting.None));
            // The second list e, f, g, h replaced the first; keys 1, 2, 3 hold h, e, f, and the
            // compact string comparison also fixes key order.
            Assert.Equal("{\"1\":\"h\",\"2\":\"e\",\"3\":\"f\"}", Api.Get("api/habilidadesgerenciales/selecttestuser?idSimulator=21&idTest=6", token)["ListMotivacionProfesional"].ToString(Formatting.None));

            // Test 2 is saved twice, first with a.png and then with c.png.
            foreach (var (test, image) in new[] { (2, "a.png"), (1, "b.png"), (2, "c.png") })
            {
                Api.Post("api/habilidadesgerenciales/savetestfinalizado", new { IdSimulador = 21, IdPaso = 3, TestFinalizado = new { IdTest = test, ImageRetro = image, TiempoTest = "00:04:00" } }, token);
            }
            // The repeat save of test 2 replaced a.png, so the range holds b.png then c.png.
            Assert.Equal(new[] { "b.png", "c.png" }, Api.Get("api/habilidadesgerenciales/selecttestrealizado?idSimulador=21&indexInit=1&indexLast=8", token).Select(t => (string)t["ImageRetro"]));
            // Raising indexInit to 2 leaves only one of the two entries.
            Assert.Single(Api.Get("api/habilidadesgerenciales/selecttestrealizado?idSimulador=21&indexInit=2&indexLast=8", token));
            Assert.Equal(HttpStatusCode.NotFound, Api.Send(HttpMethod.Post, "api/habilidadesgerenciales/savesimulacion", "null", token).Status);
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Send(HttpMethod.Get, "api/habilidadesgerenciales/validuser?idSimulador=21").Status);
        }

        [Fact]
        public void TestsAreGradedByTheirProcessType()
        {
            var token = Api.Token(Api.Student1);
            Assert.Equal("Su estilo es participativo.", (string)Grade(token, 1, "[{IdPregunta:1,Valor:1},{IdPregunta:3,Valor:2}]")["Retroalimentacion"]);
            Assert.Equal(new[] { "Tiene señales de estrés.", "Busque pausas activas." }, Grade(token, 2, "[{IdPregunta:1,Valor:1},{IdPregunta:2,Valor:1},{IdPregunta:3,Valor:0}]")["Retroalimentacion"].Values<string>());
            Assert.Equal("verde", (string)Grade(token, 3, "[{IdPregunta:1,Valor:3},{IdPregunta:2,Valor:3}]")["ColorCirculos"]);
            // Answers of 9 fall outside every scoring band and give the JSON literal null.
            Assert.Equal(JTokenType.Null, Grade(token, 3, "[{IdPregunta:1,Valor:9},{IdPregunta:2,Valor:9}]").Type);
            Assert.Equal(new[] { "Escucha poco.", "Se expresa bien." }, Grade(token, 4, "[{IdPregunta:1,Valor:1},{IdPregunta:2,Valor:1},{IdPregunta:4,Valor:1}]")["Retroalimentacion"].Values<string>());
            Assert.Equal(2, (int)Grade(token, 5, "[{IdPregunta:1,Valor:2},{IdPregunta:2,Valor:1},{IdPregunta:9,Valor:1}]")["Total"]);
            Assert.Equal("Le motiva el poder.", (string)Grade(token, 6, "[{IdPregunta:1,Valor:1},{IdPregunta:2,Valor:2},{IdPregunta:3,Valor:2}]")["Retroalimentacion"]);
            Assert.Equal(new[] { 2, 0 }, Grade(token, 7, "[{IdPregunta:1,Valor:1},{IdPregunta:2,Valor:2},{IdPregunta:3,Valor:2}]")["Users"].Values<int>());
            // There are 16 tests, so IdTest 17, sent without answers, ends in a 500.
            Assert.Equal(HttpStatusCode.InternalServerError, Api.Send(HttpMethod.Post, "api/habilidadesgerenciales/calificartest", new { IdSimulator = 21, IdTest = 17 }, token).Status);
        }

        [Fact]
        public void TutorReportHasSixteenTestsPerUser()
        {
            Api.Scalar("DELETE FROM DataSimulacion WHERE SimuladorId = 21 AND IdentAlumno = 'est2'");
            var token = Api.Token(Api.Student2);
            // Saved with only IdSimulador, without step or answers, yet the row still gets all 16
            // tests in the report.
            Api.Post("api/habilidadesgerenciales/savesimulacion", new { IdSimulador = 21 }, token);
            Api.Post("api/habilidadesgerenciales/savetestfinalizado", new { IdSimulador = 21, TestFinalizado = new { IdTest = 5, ImageRetro = "e.png" } }, token);
            var report = Api.Get("api/habilidadesgerenciales/selectreport?idSimulador=21", Api.Token(Api.Tutor));
            var est2 = report.Single(u => (string)u["Usuario"]["Id"] == "est2")["ListTest"];
            // Ids are sorted before comparing, so the report's order does not matter, only that 1
            // to 16 each appear once.
            Assert.Equal(Enumerable.Range(1, 16), est2.Select(t => (int)t["IdTest"]).OrderBy(i => i));
            Assert.Equal("e.png", (string)est2.Single(t => (int)t["IdTest"] == 5)["ImageRetro"]);
            // Every user in the report, not just est2, must list 16 tests.
            Assert.All(report, u => Assert.Equal(16, u["ListTest"].Count()));
        }

        [Fact]
        public void TestImageIsSavedUnderUploadsAndReadBackAsBase64()
        {
            // Goes over real HTTP to the program on PORT or 8080, so the token is fetched with
            // this client instead of Api.Token.
            var host = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + (Environment.GetEnvironmentVariable("PORT") ?? "8080") + "/") };
            host.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", JToken.Parse(host.GetStringAsync("api/generic/token?guid=" + Api.Student3).Result).Value<string>());
            // Returns the raw response so tests can check error statuses that Api.Post would turn
            // into exceptions.
            HttpResponseMessage Post(string route, string json) => host.PostAsync("api/habilidadesgerenciales/" + route, new StringContent(json, Encoding.UTF8, "application/json")).Result;

            // The content is base64 of a short text, not real PNG data; only the round trip is
            // checked.
            var image = Convert.ToBase64String(Encoding.UTF8.GetBytes("PNG-est3"));
            var saved = Post("saveimagetest", "{\"InformeFinal\":\"" + image + "\",\"NombreArchivo\":\"test1.png\"}");
            var url = (string)JToken.Parse(saved.Content.ReadAsStringAsync().Result)["path"];
            // The saved path ends in group G1, user est3 and the given file name.
            Assert.EndsWith("/files/imagenes/HabilidadesGerenciales/G1/est3/test1.png", url);
            // selectimagetest answers with a JSON array holding one PNG data URI per path sent.
            Assert.Equal("[\"data:image/png;base64," + image + "\"]", Post("selectimagetest", JsonConvert.SerializeObject(new[] { url })).Content.ReadAsStringAsync().Result);

            // A file name leaving the folder with ../ is refused with 400.
            Assert.Equal(HttpStatusCode.BadRequest, Post("saveimagetest", "{\"InformeFinal\":\"" + image + "\",\"NombreArchivo\":\"../x.png\"}").StatusCode);
            // A missing InformeFinal, like a null body below, is answered with 404.
            Assert.Equal(HttpStatusCode.NotFound, Post("saveimagetest", "{\"NombreArchivo\":\"a.png\"}").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Post("selectimagetest", "null").StatusCode);
        }
    }

    /// <summary>api/calidad (13), api/auditoriaoperativa (32) and api/introduccionlogistica (35).</summary>
    public class CalidadAuditoriaLogisticaTests
    {
        /// <summary>
        /// FIND_IN_SET takes the names joined into one parameter, so ("est3", "est4") becomes
        /// "est3,est4" and one statement clears both.
        /// </summary>
        private static void Clear(int simulador, params string[] users) =>
            Api.Scalar("DELETE FROM DataSimulacion WHERE SimuladorId = @s AND FIND_IN_SET(IdentAlumno, @u)", ("@s", simulador), ("@u", string.Join(",", users)));

        [Fact]
        public void StudentsOfASubgroupShareAQualityCompany()
        {
            // Both members of the subgroup are cleared so the first read chooses the company
            // afresh.
            Clear(13, "est3", "est4");
            var first = Api.Get("api/calidad/selectdatossimulacion", Api.Token(Api.Student3));
            var empresa = (int)first["EmpresaId"];
            // Either company can be chosen; the expected name follows whichever id came back.
            Assert.Equal(empresa == 1 ? "Bosques Servant" : "Ralpharaudt", (string)first["Nombre"]);
            Assert.Equal(JTokenType.Null, first["EmpresasSoloApi"].Type);
            Assert.Single(first["Parametros"]["Mejoras"]);
            // JSON_VALUE returns text, hence the comparison with the id as a string.
            Assert.Equal(empresa.ToString(), Api.Scalar("SELECT JSON_VALUE(DatosVarsJson, '$.EmpresaId') FROM DataSimulacion WHERE SimuladorId = 13 AND IdentAlumno = 'est3'"));
            // est4, in the same subgroup, gets the same company as est3.
            Assert.Equal(empresa, (int)Api.Get("api/calidad/selectdatossimulacion", Api.Token("e0000000-0000-0000-0000-000000000004"))["EmpresaId"]);
            // Reading est3's data again must not add a second improvement.
            Assert.Single(Api.Get("api/calidad/selectdatossimulacion", Api.Token(Api.Student3))["Parametros"]["Mejoras"]);
        }

        [Fact]
        public void TutorTestRunReloadsTheBaseAndIsRestored()
        {
            Clear(13, "tutor1");
            var token = Api.Token(Api.Tutor);
            var prueba = Api.Get("api/calidad/datasimulacionprueba?initTest=true&endTest=false", token);
            Assert.True((bool)prueba["SimulacionPrueba"]);
            // A second start of the test run keeps the company picked by the first.
            Assert.Equal((int)prueba["EmpresaId"], (int)Api.Get("api/calidad/datasimulacionprueba?initTest=true&endTest=false", token)["EmpresaId"]);
            // Ending the test run resets EmpresaId to 0, both in the answer and in the stored row.
            Assert.Equal(0, (int)Api.Get("api/calidad/datasimulacionprueba?initTest=false&endTest=true", token)["EmpresaId"]);
            Assert.Equal("0", Api.Scalar("SELECT JSON_VALUE(DatosVarsJson, '$.EmpresaId') FROM DataSimulacion WHERE SimuladorId = 13 AND IdentAlumno = 'tutor1'"));
            // With neither flag set, the answer lists two companies in EmpresasSoloApi.
            Assert.Equal(2, Api.Get("api/calidad/datasimulacionprueba?initTest=false&endTest=false", token)["EmpresasSoloApi"].Count());
        }

        [Fact]
        public void AuditTeamIsPaddedAndTheTablesComeFromATeammate()
        {
            Clear(32, "est3", "est4");
            var token = Api.Token(Api.Student3);
            var datos = Api.Get("api/auditoriaoperativa/selectdatasimulation", token)["ResourceData"];
            // The team is compared in order, five names long.
            Assert.Equal(new[] { "Eva", "Emilio", "Marcela", "Eduardo", "Laura" }, datos["Team"].Values<string>());
            Assert.Equal(JTokenType.Null, datos["ControlInternoPorAreasPreguntas"].Type);

            var tablas = "[[[{\"question\":\"¿Segregación de funciones?\",\"answer\":\"Sí\"}]]]";
            // Writes est4's row straight through the generic insert, without a token, with the
            // tables as text inside DatosVarsJson.
            Api.Post("api/generic/insertsimulacion", new { IdentAlumno = "est4", Grupo = "G1", SubGrupo = "S2", SimuladorId = 32, PasoId = 1, DatosVarsJson = "{\"ResourceData\":{\"ControlInternoPorAreasPreguntas\":" + tablas + "}}" });
            // est3's next read returns the tables from est4's row, compared in compact form.
            Assert.Equal(tablas, Api.Get("api/auditoriaoperativa/selectdatasimulation", token)["ResourceData"]["ControlInternoPorAreasPreguntas"].ToString(Formatting.None));
            // The copied tables are also written to est3's own row.
            Assert.Equal("Sí", Api.Scalar("SELECT JSON_VALUE(DatosVarsJson, '$.ResourceData.ControlInternoPorAreasPreguntas[0][0][0].answer') FROM DataSimulacion WHERE SimuladorId = 32 AND IdentAlumno = 'est3'"));
        }

        [Fact]
        public void StudentsOfASubgroupShareAProductAndEightCompatibleCities()
        {
            Clear(35, "est1", "est2");
            var datos = Api.Get("api/introduccionlogistica/selectdatasimulation", Api.Token(Api.Student1));
            var product = datos["MainProduct"];
            var cities = datos["Cities"].Select(c => (string)c["CityName"]).ToList();
            // Eight cities, each named once.
            Assert.Equal(8, cities.Distinct().Count());
            // Pereira and Manizales must not both be chosen.
            Assert.False(cities.Contains("Pereira") && cities.Contains("Manizales"));
            // InRange is inclusive, so the upper bound MaxPrice - 1 demands a unit cost below
            // MaxPrice.
            Assert.All(datos["Cities"], c => Assert.InRange((int)c["CostoUnitarioProducto"], (int)product["MinPrice"], (int)product["MaxPrice"] - 1));
            Assert.All(datos["Cities"], c => Assert.InRange((int)c["CostoApertura"], 460, 11540));
            Assert.Equal((string)product["ProductName"], Api.Scalar("SELECT JSON_VALUE(DatosVarsJson, '$.MainProduct.ProductName') FROM DataSimulacion WHERE SimuladorId = 35 AND IdentAlumno = 'est1'"));

            var companero = Api.Get("api/introduccionlogistica/selectdatasimulation", Api.Token(Api.Student2));
            // The teammate gets the same cities, and a repeat read by est1 returns them unchanged.
            Assert.Equal(datos["Cities"].ToString(), companero["Cities"].ToString());
            Assert.Equal(datos["Cities"].ToString(), Api.Get("api/introduccionlogistica/selectdatasimulation", Api.Token(Api.Student1))["Cities"].ToString());
        }
    }
}
