/*
 * Drives api/comunicacionestrategica for simulator 22 through Api, each test first rebuilding one
 * student's DataSimulacion row with Start. Start deletes the row, takes the student's token and
 * saves a technical sheet, so every later call in a test works on a fresh simulation. Results are
 * checked both through the API and, via Stored and Api.Scalar, in the stored JSON and step
 * columns. The last test uses an admin with no row to check that reads are null, saves write
 * nothing and bad input maps to 404, 500 or 401.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Cytevia.Tests
{
    /// <summary>api/comunicacionestrategica on simulator 22 (seeded by 18_comunicacionestrategica.sql).</summary>
    public class ComunicacionEstrategicaTests
    {
        private const string Url = "api/comunicacionestrategica/";

        /// <summary>Drops the student's simulation and saves a new technical sheet; returns the token.</summary>
        private static string Start(string guid, string usuario, object ficha)
        {
            // Deleting first makes each test start at step 1 whatever earlier tests left; guid and
            // usuario must name the same demo user, as Student1 with est1.
            Api.Scalar("DELETE FROM DataSimulacion WHERE SimuladorId = 22 AND IdentAlumno = @u", ("@u", usuario));
            var token = Api.Token(guid);
            // If the save fails, Post throws from Ok before the cast to bool.
            Assert.True((bool)Api.Post(Url + "savefichatecnica", new { IdSimulador = 22, IdPaso = 1, FichaTecnica = ficha }, token));
            return token;
        }

        /// <summary>
        /// A missing row gives null from Scalar, which JToken.Parse rejects.
        /// </summary>
        private static JToken Stored(string usuario) =>
            JToken.Parse((string)Api.Scalar("SELECT DatosVarsJson FROM DataSimulacion WHERE SimuladorId = 22 AND IdentAlumno = @u", ("@u", usuario)));

        [Fact]
        public void TechnicalSheetIsSavedAndFedBack()
        {
            var token = Start(Api.Student1, "est1", new { NombreEmpresa = "Acme", ComunicacionExterna = true, CulturaOrganizacional = true, Marketing = false });
            Assert.Equal("Privada", (string)Api.Get(Url + "getlistforminicial?idSimulator=22", token)["tipoEmpresa"][0]["Nombre"]);
            Assert.Equal("Acme", (string)Api.Get(Url + "getfichatecnica?idSimulator=22", token)["NombreEmpresa"]);
            // Assert.Equal compares the sequences in order, so the ids must also come back as 1,
            // 4, 5, 8, 10 in that order.
            Assert.Equal(new[] { 1, 4, 5, 8, 10 }, Api.Get(Url + "getretrofichatecnica?idSimulator=22", token).Select(r => (int)r["Id"]));
        }

        [Fact]
        public void DirectiveAndManagementFormsAreSavedScoredAndFinished()
        {
            var token = Start(Api.Student2, "est2", new { NombreEmpresa = "Beta" });
            Assert.Equal(11, (int)Api.Get(Url + "getformdirectivo?idSimulator=22", token)[0]["Id"]);
            Assert.Equal(4, (int)Api.Get(Url + "getformmanagement?idSimulator=22", token)[0]["Id"]);
            // Option 1 is false and option 2 true; the later getform read is expected to return
            // only option 2.
            var respuesta = new[] { new { Id = 11, IdForm = 2, Options = new[] { new { Id = 1, Value = false }, new { Id = 2, Value = true } } } };
            Api.Post(Url + "saveform?IdSeccion=2&idSimulator=22&step=2", respuesta, token);
            // Saving the form alone leaves the stage invalid; only saveformfinish turns it true,
            // so the order of these calls matters.
            Assert.False((bool)Api.Get(Url + "getvaliddirectivo?idSimulator=22&step=2", token));
            Api.Post(Url + "saveformfinish?IdSeccion=2&idSimulator=22&step=2", null, token);
            Assert.True((bool)Api.Get(Url + "getvaliddirectivo?idSimulator=22&step=2", token));
            Assert.Equal(2, (int)Api.Get(Url + "getform?idSimulator=22&step=2", token)[0]["Options"].Single()["Id"]);
            Assert.Equal(4, (int)Api.Get(Url + "getform?idSimulator=22&step=5", token)[0]["Id"]);

            Api.Post(Url + "saveform?IdSeccion=3&idSimulator=22&step=3", new[] { new { Id = 4, IdForm = 2, Options = new[] { new { Id = 2, Value = true } } } }, token);
            var guardado = Stored("est2");
            // Each level in DirecQualification is an array holding one mark: 1, 0 and 1 for
            // operative, tactical and strategic.
            Assert.Equal(new[] { 1, 0, 1 }, new[] { "ComunicacionOperativaCEI", "ComunicacionTacticaCEI", "ComunicacionEstrategicaCEI" }.Select(l => (int)guardado["DirecQualification"][l].Single()));
            Assert.Equal(1, (int)guardado["ManagQualification"]["ComunicacionOperativaCEI"].Single());
            // PasoId follows the step=3 of the last save; the unboxing cast needs the column to
            // come back as Int32.
            Assert.Equal(3, (int)Api.Scalar("SELECT PasoId FROM DataSimulacion WHERE SimuladorId = 22 AND IdentAlumno = 'est2'"));
            Assert.Equal(4, (int)Api.Get(Url + "getformfeedback?idSimulator=22", token)["Management"][0]["Id"]);
        }

        [Fact]
        public void OperativeUsersAreAnsweredAndTheStageFinished()
        {
            var token = Start(Api.Student3, "est3", new { NombreEmpresa = "Gama" });
            var operativo = Api.Get(Url + "getformoperative?idSimulator=22", token);
            // The operative form is posted back exactly as it was read.
            Api.Post(Url + "saveuser?IdSeccion=4&idSimulator=22&step=4", operativo, token);
            var preguntas = new[] { new { Id = 41, IdForm = 5, Label = "¿Qué informa?" }, new { Id = 5554, IdForm = 5, Label = "marca" } };
            Api.Post(Url + "saveformuser?IdSeccion=4&idSimulator=22&step=2", preguntas, token);
            // Of the two questions saved for step 2, user 2 is expected to keep only question 41.
            Assert.Equal(41, (int)Api.Get(Url + "getformoperative?idSimulator=22", token)[0]["User"].First(u => (int)u["Id"] == 2)["Question"].Single()["Id"]);
            Api.Post(Url + "saveformuser?IdSeccion=4&idSimulator=22&step=9", preguntas, token);
            // Single requires exactly one user with Id 9 after saving with step=9.
            Assert.Equal(41, (int)Api.Get(Url + "getformoperative?idSimulator=22", token)[0]["User"].Single(u => (int)u["Id"] == 9)["Question"].Single()["Id"]);

            // No management form was saved: finishing the operative stage still counts.
            Api.Post(Url + "saveformfinish?IdSeccion=4&idSimulator=22&step=4", null, token);
            Assert.True((bool)Api.Get(Url + "getvaliddirectivo?idSimulator=22&step=4", token));
            Assert.Equal(3, Api.Get(Url + "getform?idSimulator=22&step=4", token)[0]["User"].Count());
        }

        [Fact]
        public void MatrixIsSavedAndRead()
        {
            var token = Start("e0000000-0000-0000-0000-000000000004", "est4", new { NombreEmpresa = "Delta" });
            Api.Post(Url + "savematriz?IdSeccion=5&idSimulator=22&step=2", new { Matriz_One = new[] { new { position1 = "a", position8 = "h" } } }, token);
            Assert.Equal("h", (string)Api.Get(Url + "getselectmatriz?idSimulator=22&step=2", token)["Matriz_One"][0]["position8"]);
            // Step 1 has no matrix, so the body is the JSON literal null; an empty body would give
            // a C# null here and throw.
            Assert.Equal(JTokenType.Null, Api.Get(Url + "getselectmatriz?idSimulator=22&step=1", token).Type);
        }

        [Fact]
        public void TutorListsTheStudentsOfTheGroup()
        {
            // Recreating est4's row makes the list hold it whatever order the tests run in.
            Start("e0000000-0000-0000-0000-000000000004", "est4", new { NombreEmpresa = "Delta" });
            var lista = Api.Get(Url + "listTutoResult?idSimulator=22", Api.Token(Api.Tutor));
            Assert.Equal("Delta", (string)lista.First(r => (string)r["Id_User"] == "est4")["FichaTecnica"]["NombreEmpresa"]);
            // The tutor's own row must not appear among the students.
            Assert.DoesNotContain(lista, r => (string)r["Id_User"] == "tutor1");
        }

        [Fact]
        public void WithoutASimulationReadsAreEmptyAndSavesChangeNothing()
        {
            var admin = Api.Token("a0000000-0000-0000-0000-000000000001");
            foreach (var ruta in new[] { "getfichatecnica?idSimulator=22", "getretrofichatecnica?idSimulator=22", "getform?idSimulator=22&step=2" })
            {
                Assert.Equal(JTokenType.Null, Api.Get(Url + ruta, admin).Type);
            }
            Assert.False((bool)Api.Get(Url + "getvaliddirectivo?idSimulator=22&step=2", admin));
            Api.Post(Url + "saveform?IdSeccion=2&idSimulator=22&step=2", new[] { new { Id = 11, IdForm = 2 } }, admin);
            // COUNT(*) is a long, so the expected value is 0L; a boxed int 0 would not be equal.
            Assert.Equal(0L, Api.Scalar("SELECT COUNT(*) FROM DataSimulacion WHERE SimuladorId = 22 AND IdentAlumno = 'admin1'"));

            // A literal null body is answered with 404, not 400.
            Assert.Equal(HttpStatusCode.NotFound, Api.Send(HttpMethod.Post, Url + "saveform?IdSeccion=2&idSimulator=22&step=2", "null", admin).Status);
            Assert.Equal(HttpStatusCode.NotFound, Api.Send(HttpMethod.Post, Url + "savefichatecnica", "null", admin).Status);
            // Simulator 98 is not seeded, and the call ends in a 500.
            Assert.Equal(HttpStatusCode.InternalServerError, Api.Send(HttpMethod.Get, Url + "getlistforminicial?idSimulator=98", null, admin).Status);
            // No token at all gives 401.
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Send(HttpMethod.Get, Url + "getformdirectivo?idSimulator=22").Status);
        }
    }
}
