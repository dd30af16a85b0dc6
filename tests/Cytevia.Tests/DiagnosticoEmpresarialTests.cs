/*
 * Drives the business-diagnosis routes of simulator 20 for one user per test. `Start` first
 * deletes the user's row. `Save` posts a step number with a model whose single property
 * (FactorDiagnosticoDto, ListFactorDiagnosticoDto, MatrizDto and so on) chooses what is stored.
 * Results are read back through the get routes or with JSON_EXTRACT on the stored row. Factors
 * travel as code strings that the routes return as text, for example factor "2", DOFA "4" and
 * magnitude "3" are read back as "Económico Amenaza Alto". The later tests build on one another's
 * data within a test: saved factors feed the matrices, which feed the MPC, DOFA, SPACE and CPE
 * views.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using OfficeOpenXml;
using Xunit;

namespace Cytevia.Tests
{
    /// <summary>api/diagnosticoempresarial on simulator 20 (seed 15_diagnosticoempresarial.sql); each test has its own user.</summary>
    public class DiagnosticoEmpresarialTests
    {
        private const string Url = "api/diagnosticoempresarial/";

        /// <summary>
        /// Deleting the user's simulation first makes each test start from no stored data, whatever
        /// ran before. Only then is the token for the guid requested.
        /// </summary>
        private static string Start(string user, string guid)
        {
            Api.Scalar("DELETE FROM DataSimulacion WHERE SimuladorId = 20 AND IdentAlumno = @u", ("@u", user));
            return Api.Token(guid);
        }

        /// <summary>
        /// Returns MySQL's own JSON text. Assertions therefore use its spelling, such as "[1, 2]"
        /// with a space after the comma.
        /// </summary>
        private static object Stored(string user, string path) => Api.Scalar("SELECT JSON_EXTRACT(DatosVarsJson, @p) FROM DataSimulacion WHERE SimuladorId = 20 AND IdentAlumno = @u", ("@p", path), ("@u", user));

        /// <summary>
        /// Depending on the step and model, the reply is either a bool or an object with Valor and
        /// Texto.
        /// </summary>
        private static JToken Save(string token, int paso, object model) => Api.Post(Url + "savesimulation", new { SimuladorId = 20, Paso = paso, Model = model }, token);

        /// <summary>
        /// `IdVar` 0 asks for a new factor, and any other value names an existing one.
        /// `RankingCompuesto` is always set equal to `Ranking`.
        /// </summary>
        private static object Factor(int tipo, string factor, string critico, string dofa, string magnitud, int ranking = 0, int idVar = 0) =>
            new { IdVar = idVar, IdTipo = tipo, Factor = factor, FactorCritico = critico, Dofa = dofa, Magnitud = magnitud, Ranking = ranking, RankingCompuesto = ranking };

        /// <summary>
        /// One Financiera perspective with three objectives, each sharing the same ROE indicator
        /// with a year-1 target of 13.5 and a deadline. The follow-up and extra-indicator lists are
        /// empty. The Excel test checks cells against these values.
        /// </summary>
        private static object Scorecard()
        {
            var indicador = new { Indicador = "ROE", Formula = "Utilidad/Patrimonio", UnidadMedida = "%", Concepto = "Meta", Anio1 = 13.5m, FechaLimite = "2025-12-31" };
            var objetivos = new[] { "uno", "dos", "tres" }.Select(o => new { Objetivo = "Objetivo " + o, Responsable = "Gerencia", Indicadores = new[] { indicador } });
            return new { SimuladorId = 20, Estrategia = "Crecer en línea", Mision = "Servir", Vision = "Liderar", FechaInicial = "2025-03-01", Perspectivas = new[] { new { Nombre = "Financiera", Objetivos = objetivos } }, Seguimientos = new object[0], IndicadoresAdicionales = new object[0] };
        }

        /// <summary>
        /// A single follow-up for period 1, with ROE meta 13.5, result 12.8 and a yellow traffic
        /// light. The date varies so repeated posts can be told apart.
        /// </summary>
        private static object Trace(string fecha) => new { SimuladorId = 20, FechaSeguimiento = fecha, PeriodoEvaluado = 1, Perspectivas = new[] { new { Nombre = "Financiera", Objetivos = new[] { new { Objetivo = "Objetivo uno", Indicadores = new[] { new { Indicador = "ROE", Meta = "13.5", Resultado = "12.8", Semaforo = "Amarillo" } } } } } } };

        [Fact]
        public void StudentMovesThroughTheStagesAndRestarts()
        {
            var t = Start("est1", Api.Student1);
            // This check is false for a new user and true after a `getstage` call.
            Assert.False((bool)Api.Get(Url + "validinformationuser?idSimulator=20", t));
            var stage = Api.Get(Url + "getstage?idSimulator=20&stepNumber=6", t);
            Assert.Equal(new[] { "/diagnostico/paso-6", "Interno" }, new[] { (string)stage["UrlPaso"], (string)stage["Tipo"]["Nombre"] });
            Assert.True((bool)Api.Get(Url + "validinformationuser?idSimulator=20", t));

            // The saved factor receives IdVar 1, returned as Valor.
            Assert.Equal(1, (int)Save(t, 1, new { FactorDiagnosticoDto = Factor(1, "2", "Inflación alta", "4", "3") })["Valor"]);
            // Saving step 13 with an empty model is refused, and the stored step stays at 1.
            Assert.False((bool)Save(t, 13, new { }));
            Assert.Equal(1, (int)Api.Get(Url + "selectidstep?idSimulator=20", t));
            var stages = Api.Get(Url + "getstages?idSimulator=20", t);
            Assert.Equal(14, stages.Count());
            // There are 14 stages. After step 1 is saved, the first two are marked complete and
            // the third is not.
            Assert.Equal(new[] { true, true, false }, stages.Take(3).Select(s => (bool)s["Completado"]));

            // A restart resets the step to 0 and leaves `DataDiagnostico` with a single entry
            // whose IdVar is 0.
            Assert.True((bool)Api.Get(Url + "restartsimulation?idSimulator=20", t));
            Assert.Equal(0, (int)Api.Get(Url + "selectidstep?idSimulator=20", t));
            Assert.Equal("[0]", Stored("est1", "$.DataDiagnostico[*].IdVar"));
            // Step 15 lies past the 14 stages and fails with 500. A request without a token gets
            // 401.
            Assert.Equal(HttpStatusCode.InternalServerError, Api.Send(HttpMethod.Get, Url + "getstage?idSimulator=20&stepNumber=15", null, t).Status);
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Send(HttpMethod.Get, Url + "selectidstep?idSimulator=20").Status);
        }

        [Fact]
        public void ListsAndFactorsOfAType()
        {
            var t = Start("est2", Api.Student2);
            Assert.Equal(new[] { "Debilidad", "Fortaleza" }, Api.Get(Url + "getlist?id=2&idType=4", t).Select(l => (string)l["Texto"]));
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Api.Get(Url + "getlist?id=1&idType=1", t).Select(l => (int)l["Valor"]));

            // Factors come back in saved order, with codes turned into names: "4","2","1" gives
            // Tecnológico Oportunidad Bajo. The ranking view lists Ranking 2 before Ranking 1.
            Assert.True((bool)Save(t, 2, new { ListFactorDiagnosticoDto = new[] { Factor(1, "4", "Nuevas plataformas", "2", "1", 1), Factor(1, "2", "Inflación alta", "4", "3", 2) } }));
            var factors = Api.Get(Url + "getfactors?idSimulator=20&idType=1", t);
            Assert.Equal(new[] { "Tecnológico Oportunidad Bajo", "Económico Amenaza Alto" }, factors.Select(f => f["Factor"] + " " + f["Dofa"] + " " + f["Magnitud"]));
            Assert.Equal(new[] { "Inflación alta", "Nuevas plataformas" }, Api.Get(Url + "getrankings?idSimulator=20&idType=1", t).Select(f => (string)f["FactorCritico"]));

            // A factor whose FactorCritico is already registered is refused with this text.
            Assert.Equal("Ya se encuentra registrado este factor crítico", (string)Save(t, 1, new { FactorDiagnosticoDto = Factor(1, "2", "Inflación alta", "4", "3") })["Texto"]);
            // Naming a factor id that does not exist (9) answers Valor 0. The stored ids stay [1,
            // 2], as assigned by the list save.
            Assert.Equal(0, (int)Save(t, 1, new { FactorDiagnosticoDto = Factor(1, "2", "Otro", "4", "3", 0, 9) })["Valor"]);
            Assert.Equal("[1, 2]", Stored("est2", "$.DataDiagnostico[*].IdVar"));
            Assert.True((bool)Save(t, 4, new { ListFactorDiagnosticoDto = new[] { Factor(2, "9", "Clientes concentrados", "4", "2", 1) } }));
            // With only an Amenaza factor saved for type 2, the top side shows Amenaza and the
            // bottom side has no factors.
            var matriz = Api.Get(Url + "getmatrix?idSimulator=20&idType=2", t);
            Assert.Equal(new object[] { "Amenaza", 0 }, new object[] { (string)matriz["MatrizTop"]["Dofa"], matriz["MatrizBottom"]["Factores"].Count() });
        }

        [Fact]
        public void MatricesAreBuiltFromTheSavedFactors()
        {
            var t = Start("est3", Api.Student3);
            Assert.True((bool)Save(t, 5, new { ListFactorDiagnosticoDto = new[] { Factor(1, "2", "Inflación alta", "4", "3", 1), Factor(1, "4", "Nuevas plataformas", "2", "2", 3), Factor(2, "9", "Clientes concentrados", "4", "2", 2), Factor(2, "10", "Proveedores locales", "2", "1", 4) } }));
            Assert.True((bool)Save(t, 7, new { ListFactorDiagnosticoDto = new[] { Factor(4, "13", "Liquidez sólida", "3", "3", 1), Factor(4, "16", "Rotación de personal", "1", "2", 2) } }));

            // Type 4 splits into Fortaleza on top and Debilidad below. Type 3, for which nothing
            // was saved directly, still shows Oportunidad over Amenaza.
            var efi = Api.Get(Url + "getmatrix?idSimulator=20&idType=4", t);
            Assert.Equal(new[] { "Fortaleza Liquidez sólida", "Debilidad Rotación de personal" }, new[] { efi["MatrizTop"], efi["MatrizBottom"] }.Select(m => m["Dofa"] + " " + m["Factores"][0]["FactorCritico"]));
            var efe = Api.Get(Url + "getmatrix?idSimulator=20&idType=3", t);
            Assert.Equal(new[] { "Oportunidad", "Amenaza" }, new[] { (string)efe["MatrizTop"]["Dofa"], (string)efe["MatrizBottom"]["Dofa"] });
            // Every factor of both matrices gets weight 0.25 before they are saved as steps 8 and
            // 9. The reread shows the weight was stored.
            foreach (var factor in efi.SelectTokens("$..Factores[*]").Concat(efe.SelectTokens("$..Factores[*]"))) { factor["Peso"] = 0.25m; }
            Assert.True((bool)Save(t, 8, new { MatrizDto = efi }));
            Assert.True((bool)Save(t, 9, new { MatrizDto = efe }));
            Assert.Equal(0.25m, (decimal)Api.Get(Url + "getmatrix?idSimulator=20&idType=3", t)["MatrizTop"]["Factores"][0]["Peso"]);

            // The MPC lists 10 factors. Renaming the second company and saving step 10 persists
            // the name.
            var mpc = Api.Get(Url + "getmpc?idSimulator=20", t);
            Assert.Equal(10, mpc["Factores"].Count());
            mpc["Empresas"][1]["Nombre"] = "Competidor A";
            Assert.True((bool)Save(t, 10, new { MatrizMpcDto = mpc }));
            Assert.Equal("Competidor A", (string)Api.Get(Url + "getmpc?idSimulator=20", t)["Empresas"][1]["Nombre"]);

            // The DOFA view orders factors by IdDofa as 4, 2, 3, 1. The SPACE chart is null until
            // step 12 is saved.
            var dofa = Api.Get(Url + "getdofa?idSimulator=20", t);
            Assert.Equal(new[] { 4, 2, 3, 1 }, dofa["Factores"].Select(f => (int)f["IdDofa"]));
            Assert.Equal(JTokenType.Null, Api.Get(Url + "getgraphicspace?idSimulator=20", t).Type);
            dofa["Estrategias"][0]["Estrategias"][0] = "Vender en línea";
            Assert.True((bool)Save(t, 11, new { MatrizDofaDto = dofa }));
            var space = Api.Get(Url + "getmatrixspace?idSimulator=20", t);
            Assert.Equal(new[] { "FF", "VC", "EA", "FI" }, space["Cuadrantes"].Select(c => (string)c["Tipo"]));
            // Averages 4, -2, -1 and 3 for FF, VC, EA and FI give AGRESIVO, with the strategy set
            // in the DOFA at step 11 attached. Resaving with 1, -3, -1 and 1 gives COMPETITIVO.
            foreach (var (cuadrante, promedio) in new[] { (0, 4m), (1, -2m), (2, -1m), (3, 3m) }) { space["Cuadrantes"][cuadrante]["Promedio"] = promedio; }
            Assert.True((bool)Save(t, 12, new { MatrizSpaceDto = space }));
            var graphic = Api.Get(Url + "getgraphicspace?idSimulator=20", t);
            Assert.Equal(new[] { "AGRESIVO", "Vender en línea" }, new[] { (string)graphic["Cuadrante"], (string)graphic["Estrategias"][0] });
            foreach (var (cuadrante, promedio) in new[] { (0, 1m), (1, -3m), (2, -1m), (3, 1m) }) { space["Cuadrantes"][cuadrante]["Promedio"] = promedio; }
            Assert.True((bool)Save(t, 12, new { MatrizSpaceDto = space }));
            Assert.Equal("COMPETITIVO", (string)Api.Get(Url + "getgraphicspace?idSimulator=20", t)["Cuadrante"]);

            var cpe = Api.Get(Url + "getmatrixcpe?idSimulator=20", t);
            Assert.Equal(new[] { "Oportunidades", "Amenazas", "Fortalezas", "Debilidades" }, cpe["Contenedores"].Select(c => (string)c["Nombre"]));
            // After every matrix factor was weighted 0.25, the CPE reports a total weight of 1.5
            // across its four containers.
            Assert.Equal(1.5m, (decimal)cpe["TotalPeso"]);
            // Saving step 14 moves the step to 14 and stores the total, which JSON_EXTRACT returns
            // as "1.5".
            Assert.True((bool)Save(t, 14, new { MatrizCpeDto = cpe }));
            Assert.Equal(14, (int)Api.Get(Url + "selectidstep?idSimulator=20", t));
            Assert.Equal("1.5", Stored("est3", "$.MatrizCPE.TotalPeso"));
            // An unknown matrix type fails with 500.
            Assert.Equal(HttpStatusCode.InternalServerError, Api.Send(HttpMethod.Get, Url + "getmatrix?idSimulator=20&idType=9", null, t).Status);
        }

        [Fact]
        public void ScorecardWithIndicatorsAndFollowUpKeepsTheStep()
        {
            var t = Start("est4", "e0000000-0000-0000-0000-000000000004");
            // No scorecard exists yet, so the route returns null. Saving a factor at step 3 sets
            // the step that the scorecard routes must not change.
            Assert.Equal(JTokenType.Null, Api.Get(Url + "getbalanced?idSimulator=20", t).Type);
            Save(t, 3, new { FactorDiagnosticoDto = Factor(2, "9", "Clientes concentrados", "4", "2") });

            Assert.True((bool)Api.Post(Url + "savebalanced", Scorecard(), t));
            Assert.Equal("Servir", (string)Api.Get(Url + "getbalanced?idSimulator=20", t)["Mision"]);
            Assert.True((bool)Api.Post(Url + "saveindicator", new { IdSimulador = 20, IdTipo = 3, Valor = "3", Texto = "Rotación de inventario" }, t));
            // Adding an indicator of type 3 gives three indicators, valued "1", "2" and "3".
            Assert.Equal(new[] { "1", "2", "3" }, Api.Get(Url + "getindicators?idSimulator=20", t).Select(i => (string)i["Valor"]));
            // Two follow-ups for the same period leave only the later date stored, so a new trace
            // replaces the previous one. The step stays at 3 throughout.
            Assert.True((bool)Api.Post(Url + "addtrace", Trace("2025-06-30"), t));
            Assert.True((bool)Api.Post(Url + "addtrace", Trace("2025-07-31"), t));
            Assert.Equal("[\"2025-07-31\"]", Stored("est4", "$.BalancedScoreCard.Seguimientos[*].FechaSeguimiento"));
            Assert.Equal(3, (int)Api.Get(Url + "selectidstep?idSimulator=20", t));

            // Saving a scorecard without lists succeeds. After it, an indicator without type or
            // text and another trace are refused, and the indicator list is back to two entries.
            Assert.True((bool)Api.Post(Url + "savebalanced", new { SimuladorId = 20, Mision = "Sin listas" }, t));
            Assert.False((bool)Api.Post(Url + "saveindicator", new { IdSimulador = 20, Valor = "4" }, t));
            Assert.False((bool)Api.Post(Url + "addtrace", Trace("2025-08-31"), t));
            Assert.Equal(2, Api.Get(Url + "getindicators?idSimulator=20", t).Count());
        }

        [Fact]
        public void ScorecardIsExportedToExcel()
        {
            var t = Start("tutor1", Api.Tutor);
            Api.Post(Url + "savebalanced", Scorecard(), t);
            Api.Post(Url + "addtrace", Trace("2025-06-30"), t);
            // The route returns the workbook as base64, which is loaded into EPPlus. The sheet is
            // read by position, and fileName chooses which report is produced.
            Func<string, ExcelWorksheet> sheet = name => new ExcelPackage(new MemoryStream(Convert.FromBase64String((string)Api.Get(Url + "generateexcel?simulatorId=20&evaluatedPeriod=1&fileName=" + name, t)))).Workbook.Worksheets[1];

            var map = sheet("mapa-estrategico");
            // Strategy, mission, perspective name and the third objective, taken from `Scorecard`.
            Assert.Equal(new[] { "Crecer en línea", "Servir", "Financiera", "Objetivo tres" }, new[] { map.Cells["B2"].Text, map.Cells["B4"].Text, map.Cells["A6"].Text, map.Cells["D6"].Text });
            var objectives = sheet("bsc-objetivos");
            // The start date is rendered as day-month name-year, and the indicator row starts at
            // row 4 with target and deadline.
            Assert.Equal(new[] { "01-March-2025", "ROE", "13.5", "31-December-2025" }, new[] { objectives.Cells["B1"].Text, objectives.Cells["D4"].Text, objectives.Cells["K4"].Text, objectives.Cells["P4"].Text });
            var trace = sheet("bsc-seguimiento");
            // Period 1 is labelled "Año 1", and the trace's result and traffic light sit on row 5.
            Assert.Equal(new[] { "30-June-2025", "Año 1", "12.8", "Amarillo" }, new[] { trace.Cells["B1"].Text, trace.Cells["B2"].Text, trace.Cells["G5"].Text, trace.Cells["M5"].Text });
        }

        [Fact]
        public void TutorSeesTheStepsOfEachUserOfTheGroup()
        {
            // The tutor's report lists the four users of the group, each with 14 step entries.
            var report = Api.Get(Url + "selectusers?idSimulador=20", Api.Token(Api.Tutor));
            Assert.Equal(new[] { "Elena", "Emilio", "Esteban", "Eva" }, report.Select(u => (string)u["Nombre"]).OrderBy(x => x));
            foreach (var user in report)
            {
                // The highest PasoId of the user's simulation 20 rows, or 0 when the user has
                // none. The number of green-check entries must equal it.
                var paso = Convert.ToInt32(Api.Scalar("SELECT COALESCE(MAX(d.PasoId), 0) FROM DataSimulacion d JOIN Usuario u ON u.IdUsuario = d.IdentAlumno WHERE u.Nombre = @n AND d.SimuladorId = 20", ("@n", (string)user["Nombre"])));
                Assert.Equal(14, user["DataEscenario"].Count());
                Assert.Equal(paso, user["DataEscenario"].Count(i => (string)i["Texto"] == "fa fa-check green"));
            }
        }
    }
}
