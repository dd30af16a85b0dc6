/*
 * Drives the financial-analysis routes of simulator 6 over HTTP and then checks what the server
 * kept by reading `PasoId` and the `DatosVarsJson` column of `DataSimulacion` directly. The
 * private helpers build the GET query for group GAF, post answer lists serialized into
 * `DatosVarsJson`, and pick an expected answer out of a question list by its wording. Each flow
 * first chooses a role through `insertrolempresa`, which stores the company whose figures the
 * later question routes are checked against. Most tests use their own student identifier (af-a to
 * af-e, af-t), so rows one test writes are not read by another. The group tests use the est users
 * of G1 instead.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Cytevia.Tests
{
    /// <summary>api/analisisfinanciero on simulator 6 and the seed of 14_analisisfinanciero.sql
    /// (company 2 is drawn for students, company 1 is the test company).</summary>
    public class AnalisisFinancieroTests
    {
        /// <summary>
        /// Built once for the class from `Api.Student1` and used as the default by `Get` and
        /// `Answer`. Tutor calls pass their own token.
        /// </summary>
        private static readonly string Token = Api.Token(Api.Student1);

        /// <summary>
        /// `extra` is appended verbatim, so it must begin with "&amp;", for example
        /// "&amp;rol=Analista". The group is fixed to GAF, so the G1 tests call `Api.Get` with a
        /// full query instead.
        /// </summary>
        private static JToken Get(string route, string alumno, string extra = "", string token = null) =>
            Api.Get("api/analisisfinanciero/" + route + "?simuladorId=6&grupo=GAF&identAlumno=" + alumno + extra, token ?? Token);

        /// <summary>
        /// Unlike `Paso`, this also filters on the group, which defaults to GAF. The G1 tests pass
        /// their group. The whole stored JSON is parsed, so assertions can walk into Estudiante,
        /// Parametrizacion or GrupoEmpresa.
        /// </summary>
        private static JObject Stored(string alumno, string grupo = "GAF") =>
            JObject.Parse((string)Api.Scalar("SELECT DatosVarsJson FROM DataSimulacion WHERE SimuladorId = 6 AND IdentAlumno = @a AND IdGrupo = @g", ("@a", alumno), ("@g", grupo)));

        /// <summary>
        /// Filters on simulator and student only, with no group. The `(int)` cast unboxes, so the
        /// column must come back as a 32-bit integer.
        /// </summary>
        private static int Paso(string alumno) => (int)Api.Scalar("SELECT PasoId FROM DataSimulacion WHERE SimuladorId = 6 AND IdentAlumno = @a", ("@a", alumno));

        /// <summary>
        /// Each answer becomes {Respuesta, Realimentacion "r", Calificacion} inside the serialized
        /// `DatosVarsJson`. Status and body are returned rather than asserted, so `ErrorPaths` can
        /// expect a 500 from the same helper.
        /// </summary>
        private static (HttpStatusCode Status, string Body) Answer(string route, string alumno, int paso, params (string Respuesta, int Calificacion)[] answers) =>
            Api.Send(HttpMethod.Post, "api/analisisfinanciero/" + route, new
            {
                SimuladorId = 6, IdentAlumno = alumno, Grupo = "GAF", PasoId = paso,
                DatosVarsJson = JsonConvert.SerializeObject(answers.Select(a => new { a.Respuesta, Realimentacion = "r", a.Calificacion }))
            }, Token);

        /// <summary>The correct answer of the question that holds the given words.</summary>
        private static string Correct(JToken questions, string words) => (string)questions.Single(q => ((string)q["Pregunta"]).Contains(words))["RespuestaCorrecta"];

        /// <summary>
        /// Covers the start of a session: step "inicio", then the role choice that draws company 2
        /// and moves the stored step to 2.
        /// </summary>
        [Fact]
        public void StudentStartsChoosesARoleAndGetsACompany()
        {
            Assert.Equal("inicio", (string)Get("selectdatossimulacion", "af-a")["Paso"]);
            var lista = Get("insertrolempresa", "af-a", "&rol=Analista");
            // The reply holds the drawn company's statements for 2022 and 2023. Index 1 is
            // therefore 2023, and its figures come back as strings.
            Assert.Equal(new[] { 2022, 2023 }, lista["ListadoAnalisis"].Select(e => (int)e["Anio"]));
            Assert.Equal("2200", (string)lista["ListadoAnalisis"][1]["Totalactivo"]);
            Assert.Equal("3450", (string)lista["ListadoEstados"][1]["IngresosOperacionales"]);
            // A second role request with a different role does not replace the first. The stored
            // Rol checked next is still Analista.
            Get("insertrolempresa", "af-a", "&rol=Otro");
            var estudiante = Stored("af-a")["Estudiante"];
            Assert.Equal(new object[] { "Analista", 2, "Comercializadora Andina S.A.S.", 2 }, new object[] { (string)estudiante["Rol"], (int)estudiante["EmpresaId"], (string)estudiante["EmpresaNombre"], Paso("af-a") });
            // The vertical analysis repeats the two yearly rows of company 2.
            Assert.Equal(2, Get("selectanalisisvertical", "af-a")["ListadoAnalisis"].Count(e => (int)e["Empresa"] == 2));
        }

        [Fact]
        public void VerticalQuestionsCarryTheCompanysFiguresAndAnswersAreStored()
        {
            Get("insertrolempresa", "af-b", "&rol=Analista");
            var preguntas = Get("selectpreguntasanalisisvertical", "af-b");
            // Five questions, each with a correct answer drawn from this set of percentages.
            Assert.Equal(5, preguntas.Count());
            Assert.All(preguntas, q => Assert.Contains(new[] { "6.82", "20.45", "46.36", "50", "60", "12.17" }, a => a == (string)q["RespuestaCorrecta"]));
            // A second request returns identical questions, so they are not redrawn on every load.
            Assert.True(JToken.DeepEquals(preguntas, Get("selectpreguntasanalisisvertical", "af-b")));

            // Two submissions at step 3. The first sums grades 1+0=1 and stores the correct answer
            // first. The second sums 0+1+1=2 and stores "1" first. The stored first answer and
            // FinalAnalisisVertical 1 both match the first post, so a later submission does not
            // overwrite an earlier one.
            Answer("respuestasanalisisvertical", "af-b", 3, ((string)preguntas[0]["RespuestaCorrecta"], 1), ("0", 0));
            Answer("respuestasanalisisvertical", "af-b", 3, ("1", 0), ("0", 1), ("0", 1));
            var estudiante = Stored("af-b")["Estudiante"];
            Assert.Equal(preguntas[0]["RespuestaCorrecta"], estudiante["AnalisisVertical"][0]["Respuesta"]);
            Assert.Equal(1, (int)estudiante["FinalAnalisisVertical"]);
        }

        [Fact]
        public void HorizontalAnalysisAndIndicatorsAreAnsweredStepByStep()
        {
            Get("insertrolempresa", "af-c", "&rol=Analista");
            // One horizontal row and two vertical ones, and loading them moves the step to 4.
            Assert.Equal(new[] { "Horizontal", "Vertical", "Vertical" }, Get("selectanalisishorizontal", "af-c")["ListadoAnalisis"].Select(e => (string)e["TipoVariacion"]));
            Assert.Equal(4, Paso("af-c"));
            var horizontal = Get("selectpreguntasanalisishorizontal", "af-c");
            Assert.Equal(new[] { "200", "-20", "450" }, new[] { Correct(horizontal, "activo total"), Correct(horizontal, "obligaciones"), Correct(horizontal, "ingresos") });
            // Two correct answers graded 1 each give FinalAnalisisHorizontal 2, the sum of the
            // grades.
            Answer("respuestasanalisishorizontal", "af-c", 5, ((string)horizontal[0]["RespuestaCorrecta"], 1), ((string)horizontal[1]["RespuestaCorrecta"], 1));
            Assert.Equal(2, (int)Stored("af-c")["Estudiante"]["FinalAnalisisHorizontal"]);

            // The step here comes from the `paso` query value, and the stored PasoId follows it to
            // 6.
            Assert.Equal(6, Get("selectindicadoresfinancieros", "af-c", "&paso=6")["ListadoEstados"].Count());
            Assert.Equal(6, Paso("af-c"));
            var indicadores = Get("selectpreguntasindicadoresfinancieros", "af-c");
            Assert.Equal(new[] { "1.73", "46.36", "6.78" }, new[] { Correct(indicadores, "razón corriente"), Correct(indicadores, "endeudamiento"), Correct(indicadores, "margen") });
            // Grades 1, 0 and 1 give FinalValoresRelativos 2. The wrong "40" contributes nothing.
            Answer("respuestasindicadoresfinancieros", "af-c", 7, ((string)indicadores[0]["RespuestaCorrecta"], 1), ("40", 0), ((string)indicadores[2]["RespuestaCorrecta"], 1));
            Assert.Equal(2, (int)Stored("af-c")["Estudiante"]["FinalValoresRelativos"]);
        }

        /// <summary>
        /// `finalizarprueba` with the tutor's own guid returns true. After it, every row the tutor
        /// gets belongs to test company 1 instead of the company drawn for students.
        /// </summary>
        [Fact]
        public void TutorInTestModeGetsTheTestCompanyAndAnswersGaoGat()
        {
            var tutor = Api.Token(Api.Tutor);
            Assert.True((bool)Get("finalizarprueba", "af-t", "&guid=" + Api.Tutor, tutor));
            Assert.All(Get("insertrolempresa", "af-t", "&rol=Gerente", tutor)["ListadoAnalisis"], e => Assert.Equal(1, (int)e["Empresa"]));
            var gaoGat = Get("selectpreguntasgaogat", "af-t", "", tutor);
            // The two correct answers come back formatted differently, "2" and "2.50", so they are
            // compared as strings.
            Assert.Equal(new[] { "2", "2.50" }, new[] { Correct(gaoGat, "(GAO)"), Correct(gaoGat, "(GAT)") });
            // Feedback is prefilled with the incorrect-answer text before any answer is posted.
            Assert.StartsWith("Incorrecto. La respuesta correcta es: ", (string)gaoGat[0]["Realimentacion"]);
            // Posting at step 9 stores the grade sum 1+1=2 and leaves PasoId at 9.
            Answer("respuestasgaogat", "af-t", 9, ((string)gaoGat[0]["RespuestaCorrecta"], 1), ((string)gaoGat[1]["RespuestaCorrecta"], 1));
            Assert.Equal(2, (int)Stored("af-t")["Estudiante"]["FinalGaoGat"]);
            Assert.Equal(9, Paso("af-t"));
        }

        [Fact]
        public void UpdatedSimulationIsStoredAndFinishingClearsTheStudentsWork()
        {
            Get("insertrolempresa", "af-d", "&rol=Analista");
            // Loading the GAO/GAT questions fills Estudiante.GaoGat first, so the zero count
            // checked after finishing shows a cleared list rather than one that was never filled.
            Get("selectpreguntasgaogat", "af-d");
            var json = Stored("af-d");
            json["GrupoEmpresa"] = 2;
            // `actualizarsimulacion` stores the posted JSON and step as given: GrupoEmpresa 2 and
            // PasoId 10 are read back straight away.
            Api.Post("api/analisisfinanciero/actualizarsimulacion", new { SimuladorId = 6, IdentAlumno = "af-d", Grupo = "GAF", PasoId = 10, DatosVarsJson = json.ToString() }, Token);
            Assert.Equal(new[] { 2, 10 }, new[] { (int)Stored("af-d")["GrupoEmpresa"], Paso("af-d") });

            // Finishing with the student's own guid resets Prueba, Rol, EmpresaId and GaoGat and
            // sends the step back to 1.
            Assert.True((bool)Get("finalizarprueba", "af-d", "&guid=" + Api.Student1));
            var stored = Stored("af-d");
            Assert.Equal(new object[] { false, "", 0, 0, 1 }, new object[] { (bool)stored["Parametrizacion"]["Prueba"], (string)stored["Estudiante"]["Rol"], (int)stored["Estudiante"]["EmpresaId"], stored["Estudiante"]["GaoGat"].Count(), Paso("af-d") });
        }

        /// <summary>
        /// Subgroup S1 of G1 holds est1 and est2, and both must end up with the same statements and
        /// GrupoEmpresa 2.
        /// </summary>
        [Fact]
        public void SubgroupSharesOneCompanyWithItsSector()
        {
            var primero = Api.Get("api/analisisfinanciero/selectgrupoempresa?simuladorId=6&identAlumno=est1&grupo=G1&subGrupo=S1", Token);
            Assert.Equal(new[] { "est1", "est2" }, primero["Estudiantes"].Select(e => (string)e["Id"]));
            Assert.Equal(6, primero["EstadosFinancieros"]["ListadoAnalisis"].Count(e => (int)e["Empresa"] == 2));
            Assert.Equal("Sector", (string)primero["InformacionSector"]["ListadoEstados"].Single()["TipoAnalisis"]);
            var segundo = Api.Get("api/analisisfinanciero/selectgrupoempresa?simuladorId=6&identAlumno=est2&grupo=G1&subGrupo=S1", Token);
            // The second student of the subgroup receives exactly the first student's statements.
            Assert.True(JToken.DeepEquals(primero["EstadosFinancieros"], segundo["EstadosFinancieros"]));
            Assert.Equal(new[] { 2, 2 }, new[] { (int)Stored("est1", "G1")["GrupoEmpresa"], (int)Stored("est2", "G1")["GrupoEmpresa"] });

            var sector = Api.Get("api/analisisfinanciero/selectsectorempresagrupal?simuladorId=6&identAlumno=est2&grupo=G1", Token);
            // The sector route for the group returns a single sector row, read here as a string.
            Assert.Equal("48", (string)sector["InformacionSector"]["ListadoAnalisis"].Single()["TotalActivoCorriente"]);
        }

        [Fact]
        public void TutorListsTheGroupWithTheirSimulations()
        {
            // Loads est3's simulation first so the listing has a stored row with an id. est4 is
            // never loaded and is listed with a null `DatosVarsJson`.
            Api.Get("api/analisisfinanciero/selectdatossimulacion?simuladorId=6&identAlumno=est3&grupo=G1", Token);
            var estudiantes = Api.Get("api/analisisfinanciero/selectestudiantes?simuladorId=6&grupo=G1", Api.Token(Api.Tutor));
            Assert.True((int)estudiantes.Single(e => (string)e["Id"] == "est3")["IdSimulacion"] > 0);
            Assert.Equal(JTokenType.Null, estudiantes.Single(e => (string)e["Id"] == "est4")["DatosVarsJson"].Type);
        }

        [Fact]
        public void ErrorPaths()
        {
            // With no token the route answers 401 before anything is read.
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Send(HttpMethod.Get, "api/analisisfinanciero/selectdatossimulacion?simuladorId=6&grupo=GAF&identAlumno=af-e").Status);
            // A guid that matches no user makes `finalizarprueba` fail with 500.
            Assert.Equal(HttpStatusCode.InternalServerError, Api.Send(HttpMethod.Get, "api/analisisfinanciero/finalizarprueba?simuladorId=6&grupo=GAF&identAlumno=af-e&guid=nadie", null, Token).Status);
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Send(HttpMethod.Post, "api/analisisfinanciero/respuestasgaogat", new { SimuladorId = 6, IdentAlumno = "af-e", Grupo = "GAF" }).Status);
            // Creates af-e's row so the answer post below meets an existing simulation.
            Get("selectdatossimulacion", "af-e");
            Assert.Equal(HttpStatusCode.InternalServerError, Answer("respuestasgaogat", "af-e", 9, ("1", 1)).Status);
            // With these arguments the stored procedure returns no value.
            Assert.Null(Api.Scalar("CALL Sp_Respuestas_Select('2', 'Guid', 'Usuario', 2023, NULL)"));
        }
    }
}
