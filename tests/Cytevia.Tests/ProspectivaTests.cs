/*
 * Integration tests that walk prospectiva simulator 1 through its stages. The stages are
 * collecting variables, ranking ten key ones, filling the impacts matrix, reading the MICMAC
 * report and the power and conflict zones, writing hypotheses and choosing a target scenario. Each
 * test clears and uses its own student id, so tests share no DataSimulacion row. All calls carry
 * the one Student1 token, because the routes read the student from the body. Vars parses the
 * variable array in DatosVarsJson, and Paso reads PasoId, which the stages are expected to raise.
 * Matriz and Hipotesis bring a student to the later stages with fixed numbers, and those numbers
 * decide what the later assertions expect.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Cytevia.Tests
{
    /// <summary>api/prospectiva on simulator 1; each test has its own student id (the routes take it from the request).</summary>
    public class ProspectivaTests
    {
        private const string R = "api/prospectiva/";
        /// <summary>
        /// One Student1 token serves every test, since the student id travels in each body.
        /// </summary>
        private static readonly string T = Api.Token(Api.Student1);

        /// <summary>
        /// Deletes any earlier simulation of the student on simulator 1, so every run starts with
        /// no data, and returns the id for use in the test.
        /// </summary>
        private static string Nuevo(string alumno)
        {
            Api.Scalar("DELETE FROM DataSimulacion WHERE SimuladorId = 1 AND IdentAlumno = @a", ("@a", alumno));
            return alumno;
        }

        /// <summary>
        /// DatosVarsJson holds a JSON array with one object per variable.
        /// </summary>
        private static JArray Vars(string alumno) => JArray.Parse((string)Api.Scalar("SELECT DatosVarsJson FROM DataSimulacion WHERE SimuladorId = 1 AND IdentAlumno = @a", ("@a", alumno)));

        private static int Paso(string alumno) => (int)Api.Scalar("SELECT PasoId FROM DataSimulacion WHERE SimuladorId = 1 AND IdentAlumno = @a", ("@a", alumno));

        /// <summary>
        /// Variable i gets Factor code i % 6 + 1 and Dofa code i % 4 + 1, so variable 1 gets Factor
        /// 2 and Dofa 2. No IdVar is sent, so the route assigns it.
        /// </summary>
        private static JToken Add(string alumno, int i, string magnitud) =>
            Api.Post(R + "addsimulation", new { Simulador = 1, Alumno = alumno, Grupo = "G1", NomVar = "Variable " + i, Factor = (i % 6 + 1).ToString(), Dofa = (i % 4 + 1).ToString(), Magnitud = magnitud, Descript = "d", Indicador = "i" }, T);

        /// <summary>
        /// Accepts both an absent token and an explicit JSON null.
        /// </summary>
        private static void Nulo(JToken t) => Assert.True(t == null || t.Type == JTokenType.Null);

        /// <summary>
        /// Merges the fields of extra into the student, simulator and group fields that every route
        /// needs.
        /// </summary>
        private static JObject Body(string alumno, object extra)
        {
            var body = JObject.FromObject(new { Simulador = 1, Alumno = alumno, Grupo = "G1" });
            body.Merge(JObject.FromObject(extra));
            return body;
        }

        /// <summary>Ten ranked variables and an impacts matrix: 1 and 2 of power, 3 and 4 of conflict (3 depends most on 1, 4 on 2).</summary>
        private static void Matriz(string alumno)
        {
            // Ten variables, with magnitude 3 for even ones and 2 for odd ones, ranked 1 to 10 in
            // IdVar order.
            for (int i = 1; i <= 10; i++) Add(alumno, i, i % 2 == 0 ? "3" : "2");
            Api.Post(R + "updatevarsranking", Enumerable.Range(1, 10).Select(i => Body(alumno, new { IdVar = i, Check = i.ToString() })).ToList(), T);
            // m[a, b] is the influence of a on b, indexed from 1. Row 1 gives 3 to every b from 2
            // to 10 except 2 to variable 4, a total of 8 × 3 + 2 = 26. Row 4 gives 2 to 3 and to
            // 5..10, a total of 14.
            var m = new int[11, 11];
            for (int b = 2; b <= 10; b++) m[1, b] = b == 4 ? 2 : 3;
            for (int b = 3; b <= 10; b++) { m[2, b] = b == 4 ? 3 : 2; m[3, b] = b == 3 ? 0 : 2; m[4, b] = b == 4 ? 0 : 2; }
            var ti = new int[11]; var td = new int[11];
            // ti sums each row (influence) and td each column (dependence). Variable 4 depends 2 +
            // 3 + 2 = 7, and variable 1 not at all.
            for (int a = 1; a <= 10; a++) for (int b = 1; b <= 10; b++) { ti[a] += m[a, b]; td[b] += m[a, b]; }
            var celdas = new List<JObject>();
            // Each non-zero cell is posted twice. It goes once as influence of a at position a-b
            // with IdVarDep b, and once as dependence of b at the mirrored position b-a, so m[1,
            // 4] = 2 gives 1-4 and 4-1.
            for (int a = 1; a <= 10; a++) for (int b = 1; b <= 10; b++) if (m[a, b] > 0)
            {
                celdas.Add(Body(alumno, new { IdVar = a, IdentDiagonal = 1, TotalInflu = ti[a].ToString(), ValorInfludencia = new { Posicion = a + "-" + b, Valor = m[a, b].ToString(), IdVarDep = b } }));
                celdas.Add(Body(alumno, new { IdVar = b, IdentDiagonal = 0, TotalDep = td[b].ToString(), ValorDependencia = new { Posicion = b + "-" + a, Valor = m[a, b].ToString() } }));
            }
            // The whole matrix goes in one call, and the route must answer 200.
            Assert.Equal(200, (int)Api.Post(R + "addmatrizimpactos", celdas, T));
        }

        /// <summary>Three hypotheses of low dependence for 1 and 2, and of high dependence in each of the three diagonals for 3 and 4.</summary>
        private static void Hipotesis(string alumno)
        {
            // Variable v gets three low-dependence hypotheses, the first valued 60 + 10v: 70 for
            // variable 1 and 80 for variable 2.
            foreach (var v in new[] { 1, 2 })
                Api.Post(R + "addhipdepbaja", Body(alumno, new { IdVar = v, TotHipDepBaja = 3, HipotDepBaja = new[] { new { Hipotesis = "Sube-" + v, Valor = (60 + v * 10).ToString() }, new { Hipotesis = "Igual #" + v, Valor = "50" }, new { Hipotesis = "Baja " + v, Valor = "20" } } }), T);
            Api.Get(R + "matrizhipotesisdepalta?alumno=" + alumno + "&simulador=1&grupo=G1", T);
            foreach (var v in new[] { 3, 4 })
                for (int d = 0; d < 3; d++)
                {
                    // Text and value encode variable and diagonal: v = 4, d = 2 gives 'Alta 4.2'
                    // valued 40 + 4 + 20 = 64.
                    var hip = JArray.FromObject(new[] { new { Hipotesis = "Alta " + v + "." + d, Valor = (40 + v + d * 10).ToString() }, new { Hipotesis = "Media " + v, Valor = "30" }, new { Hipotesis = "Baja " + v, Valor = "10" } });
                    var body = Body(alumno, new { IdVar = v, IdentDiagonal = d, TotHipDepAlta = 9 });
                    // Diagonal d is stored under HipotDepAlta_{d + 1}, so diagonal 2 fills
                    // HipotDepAlta_3. TotHipDepAlta 9 counts three diagonals of three hypotheses.
                    body["HipotDepAlta_" + (d + 1)] = hip;
                    Assert.Equal(1, (int)Api.Post(R + "addhipdepalta", body, T));
                }
        }

        [Fact]
        public void VariablesAreAddedListedUpdatedAndDeleted()
        {
            var a = Nuevo("pros1");
            // A student with no data gets null.
            Nulo(Api.Get(R + "getallsimulations?id=pros1&idSimulador=1&idSeccion=G1"));
            for (int i = 1; i <= 3; i++) Assert.Equal("La variable ha sido guardada exitosamente", (string)Add(a, i, "2"));
            // NomVar 'Variable 2' already exists, so the add is refused even with another
            // magnitude.
            Assert.Equal("Ya se encuentra registrada esta variable", (string)Add(a, 2, "1"));
            Assert.Equal(new[] { 1, 2, 3 }, Vars(a).Select(v => (int)v["IdVar"]));
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Send(HttpMethod.Post, R + "addsimulation", Body(a, new { NomVar = "Anónima" })).Status);
            // A body without variable fields makes the route fail with 500.
            Assert.Equal(HttpStatusCode.InternalServerError, Api.Send(HttpMethod.Post, R + "addsimulation", Body(a, new { }), T).Status);
            // Gives simulator 2 a base JSON, so that adding a variable there creates a separate
            // row for the same student. The base is deleted again after the check.
            Api.Scalar("INSERT INTO EstructuJson (JsonData, SimuladorId) VALUES ('[{\"IdVar\":1,\"UltimoPaso\":[]}]', 2)");
            Api.Post(R + "addsimulation", new { Simulador = 2, Alumno = a, Grupo = "G1", NomVar = "Otra" }, T);
            Assert.Equal(1, (long)Api.Scalar("SELECT COUNT(*) FROM DataSimulacion WHERE SimuladorId = 2 AND IdentAlumno = @a", ("@a", a)));
            Api.Scalar("DELETE FROM EstructuJson WHERE SimuladorId = 2");

            var lista = Api.Get(R + "getallsimulations?id=pros1&idSimulador=1&idSeccion=G1");
            // Codes come back as labels: variable 1's Factor 2, Dofa 2 and Magnitud 2 read
            // Económico, Oportunidad and Medio.
            Assert.Equal(new[] { "Económico", "Oportunidad", "Medio" }, new[] { "Factor", "Dofa", "Magnitud" }.Select(k => (string)lista[0][k]));
            Assert.Equal(1, Paso(a));

            var cambio = Body(a, new { IdVar = 3, NomVar = "Nueva", Factor = "1", Dofa = "1", Magnitud = "3" });
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Send(HttpMethod.Post, R + "updatesimulation", cambio).Status);
            Assert.Equal("La variable ha sido modificada exitosamente", (string)Api.Post(R + "updatesimulation", cambio, T));
            Assert.Equal("Nueva", (string)Vars(a)[2]["NomVar"]);
            // Renaming variable 1 to 'nueva' clashes with variable 3's 'Nueva', so the name
            // comparison ignores case.
            Assert.Equal("Ya se encuentra registrada esta variable", (string)Api.Post(R + "updatesimulation", Body(a, new { IdVar = 1, NomVar = "nueva" }), T));

            // Delete answers with raw JSON strings: Success the first time, and No Eliminado for a
            // variable already gone.
            Assert.Equal("\"Success\"", Api.Send(HttpMethod.Delete, R + "deletesimulation", Body(a, new { IdVar = 2 }), T).Body);
            Assert.Equal("\"No Eliminado\"", Api.Send(HttpMethod.Delete, R + "deletesimulation", Body(a, new { IdVar = 2 }), T).Body);
            Assert.Equal(new[] { 1, 3 }, Vars(a).Select(v => (int)v["IdVar"]));
            foreach (var id in new[] { 1, 3 }) Api.Send(HttpMethod.Delete, R + "deletesimulation", Body(a, new { IdVar = id }), T);
            // After all deletions the new variable gets IdVar 1 again, so the route assigns ids
            // and starts over on an empty list.
            Assert.Equal("La variable ha sido guardada exitosamente", (string)Add(a, 4, "2"));
            Assert.Equal(1, (int)Vars(a).Single()["IdVar"]);
        }

        [Fact]
        public void TheThirtiethVariableClosesTheList()
        {
            var a = Nuevo("pros2");
            // Seeds variable 29 directly, so the next add is the thirtieth.
            Api.Scalar("INSERT INTO DataSimulacion (IdentAlumno, DatosVarsJson, IdGrupo, Anio, Periodo, PasoId, SimuladorId, Grupal, SimulacionPrueba) VALUES (@a, '[{\"IdVar\":29,\"NomVar\":\"v29\"}]', 'G1', 0, 0, 1, 1, 0, 0)", ("@a", a));
            // The thirtieth variable is saved with a closing message. The thirty-first is refused
            // with a message of the same start, leaving ids 29 and 30.
            Assert.StartsWith("Ya has identificado las treinta", (string)Add(a, 30, "2"));
            Assert.StartsWith("Ya has identificado las treinta", (string)Add(a, 31, "2"));
            Assert.Equal(new[] { 29, 30 }, Vars(a).Select(v => (int)v["IdVar"]));
        }

        [Fact]
        public void RankingKeepsTheTenKeyVariables()
        {
            var a = Nuevo("pros3");
            const string ranking = R + "getvarsranking?id=pros3&idSimulador=1&grupo=G1";
            for (int i = 1; i <= 9; i++) Add(a, i, "3");
            // With fewer than ten variables the ranking holds a single entry with IdVar 0.
            Assert.Equal(0, (int)Api.Get(ranking, T).Single()["IdVar"]);
            Add(a, 10, "2");
            // With ten variables the list starts with magnitude 3 and ends with the single
            // variable of magnitude 2.
            Assert.Equal(new[] { "3", "2" }, new[] { 0, 9 }.Select(i => (string)Api.Get(ranking, T)[i]["Magnitud"]));
            Add(a, 11, "3");
            // An eleventh variable of magnitude 3 pushes out variable 10, the only one of
            // magnitude 2, and the step moves to 2.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 11 }, Api.Get(ranking, T).Select(v => (int)v["IdVar"]));
            Assert.Equal(2, Paso(a));

            const string resumen = R + "getResumenvars?id=pros3&idSimulador=1&grupo=G1&pasoId=3";
            // No summary exists until the ranking is posted.
            Nulo(Api.Get(resumen, T));
            // Check is the rank: variables 1..9 get 10 down to 2 (11 - i), and variable 11 gets 1.
            var marcas = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 11 }.Select(i => Body(a, new { IdVar = i, Check = (i == 11 ? 1 : 11 - i).ToString() })).ToList();
            Assert.StartsWith("Ya has rankeado 10 variables", (string)Api.Post(R + "updatevarsranking", marcas, T));
            // Posting the same ranking again changes nothing, and the route says so.
            Assert.Equal("No se han realizado cambios.", (string)Api.Post(R + "updatevarsranking", marcas, T));
            var lista = Api.Get(resumen, T);
            // The summary is ordered by rank, so variable 11 comes first and variable 1 tenth.
            // Magnitude 3 is shown as Alto.
            Assert.Equal(new[] { 11, 1 }, new[] { 0, 9 }.Select(i => (int)lista[i]["IdVar"]));
            Assert.Equal("Alto", (string)lista[0]["Magnitud"]);
            Assert.Equal(3, Paso(a));
        }

        [Fact]
        public void ImpactsMatrixGivesMicmacAndZones()
        {
            var a = Nuevo("pros4");
            // Zones need the matrix, so asking before it exists fails with 500.
            Assert.Equal(HttpStatusCode.InternalServerError, Api.Send(HttpMethod.Get, R + "zonapoderconflicto?alumno=pros4&simulador=1&grupo=G1", null, T).Status);
            Matriz(a);
            var v = Vars(a);
            // Influence totals match the helper's sums: 26 for variable 1 and 14 for variable 4.
            Assert.Equal(new[] { "26", "14" }, new[] { 0, 3 }.Select(i => (string)v[i]["TotalInflu"]));
            // Variable 4's dependence cells are the mirrored positions of m[1,4], m[2,4] and
            // m[3,4].
            Assert.Equal(new[] { "4-1", "4-2", "4-3" }, v[3]["Dependencia"].Select(c => (string)c["Posicion"]));
            Assert.Equal(4, Paso(a));

            var micmac = Api.Post(R + "reportmicmac", Body(a, new { }), T);
            // Variable 4's MICMAC row carries its dependence 7 and influence 14 beside its name,
            // and the step moves to 5.
            Assert.Equal(new[] { "7", "14", "7", "Variable 4" }, micmac[3].Select(x => (string)x));
            Assert.Equal(5, Paso(a));

            var zonas = Api.Get(R + "zonapoderconflicto?alumno=pros4&simulador=1&grupo=G1", T);
            // Variables 1 and 2 depend least (0 and 3) and fall into the power zone. Variables 3
            // and 4, with influence 14 and dependence 7, fall into the conflict zone.
            Assert.Equal(new[] { 1, 2 }, zonas["ZonaPoder"].Select(x => (int)x["IdVar"]));
            Assert.Equal(new[] { 3, 4 }, zonas["ZonaConflicto"].Select(x => (int)x["IdVar"]));
            Assert.Equal(6, Paso(a));
        }

        [Fact]
        public void HypothesesOfLowAndHighDependence()
        {
            var a = Nuevo("pros5");
            Matriz(a);
            const string baja = R + "matrizhipotesisdepbaja?alumno=pros5&simulador=1&grupo=G1";
            // Only the power variables 1 and 2 take low-dependence hypotheses.
            Assert.Equal(new[] { 1, 2 }, Api.Get(baja, T).Select(x => (int)x["IdVar"]));
            Hipotesis(a);
            // Hypotheses come back in the order they were posted.
            Assert.Equal("Sube-2", (string)Api.Get(baja, T)[1]["HipotDepBaja"][0]["Hipotesis"]);
            Assert.Equal(7, Paso(a));

            var alta = Api.Get(R + "matrizhipotesisdepalta?alumno=pros5&simulador=1&grupo=G1", T);
            // Variable 3 gets 3 from variable 1 against 2 from variable 2, and variable 4 gets 3
            // from 2 against 2 from 1, so IdVarDepende reads 1, 2.
            Assert.Equal(new[] { 1, 2 }, alta["HipotesisDepAlta"].Select(x => (int)x["IdVarDepende"]));
            Assert.Equal(new[] { 1, 2 }, alta["VariableDependiente"].Select(x => (int)x["IdVar"]));
            // The first entry's dependence positions come from m[1,3], m[2,3] and m[4,3].
            Assert.Equal(new[] { "3-1", "3-2", "3-4" }, alta["HipotesisDepAlta"][0]["Dependencia"].Select(x => (string)x["Posicion"]));
            var v = Vars(a);
            // VarPoder marks the two power variables only.
            Assert.Equal(new[] { true, true, false, false }, v.Take(4).Select(x => (bool)x["VarPoder"]));
            Assert.Equal("Alta 4.2", (string)v[3]["HipotDepAlta_3"][0]["Hipotesis"]);
            Assert.Equal(8, Paso(a));
            // A diagonal outside 0..2 yields null.
            Nulo(Api.Post(R + "addhipdepalta", Body(a, new { IdVar = 3, IdentDiagonal = 5 }), T));
        }

        [Fact]
        public void RoutesGiveTheTargetScenario()
        {
            var a = Nuevo("pros6");
            Matriz(a);
            Hipotesis(a);
            // No target scenario is saved yet, so reading it fails with 500.
            Assert.Equal(HttpStatusCode.InternalServerError, Api.Send(HttpMethod.Get, R + "getescenariometa?alumno=pros6&simulador=1&grupo=G1", null, T).Status);
            var rutas = Api.Get(R + "selectrutasestudiante?alumno=pros6&simulador=1&grupo=G1", T);
            // Ten routes are offered once the hypotheses exist, and the step moves to 9.
            Assert.Equal(10, rutas.Count());
            Assert.Equal(9, Paso(a));
            // Picks one route by its text. IdVariables is a slash-separated list that names four
            // distinct variables.
            var ruta = (JObject)rutas.First(r => ((string)r["Hipotesis"]).Contains("número"));
            Assert.Equal(4, ((string)ruta["IdVariables"]).Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries).Distinct().Count());

            ruta.Merge(JObject.FromObject(new { IdAlumno = a, Simulador = 1, Grupo = "G1" }));
            Assert.Equal(1, (int)Api.Post(R + "saveescenariometa", ruta, T));
            // The first id in IdVariables is the variable under which the scenario is stored. Vars
            // is indexed from 0 while ids start at 1, hence poder - 1.
            int poder = int.Parse(((string)ruta["IdVariables"]).Split('/')[0]);
            Assert.Equal((string)ruta["Hipotesis"], (string)Vars(a)[poder - 1]["EscenarioMeta"]["Hipotesis"]);

            var meta = Api.Get(R + "getescenariometa?alumno=pros6&simulador=1&grupo=G1", T);
            Assert.Equal((string)ruta["Probabilidad"], (string)meta["Probabilidad"]);
            Assert.Equal(poder, (int)meta["Hipotesis"][0]["VariableId"]);
            // The read scenario keeps the route's probability and four hypotheses, the first on
            // that variable, and the step reaches 10.
            Assert.Equal(4, meta["Hipotesis"].Count());
            Assert.Equal(10, Paso(a));
        }

        [Fact]
        public void StepIsGivenAndMarkedSeen()
        {
            var a = Nuevo("pros7");
            // This route needs no token. Step 5 is the MICMAC report and is not yet seen by a new
            // student.
            var paso = Api.Get(R + "getpaso?paso=5&idSimulador=1&id=pros7&grupo=G1");
            Assert.Equal("Reporte MICMAC", (string)paso["Descripcion"]);
            Assert.False((bool)paso["Visto"]);
            Add(a, 1, "2");
            // The first read of step 3 reports it unseen and records it, so the second read sees
            // it. The step id lands in the variable's UltimoPaso.
            Assert.False((bool)Api.Get(R + "getpaso?paso=3&idSimulador=1&id=pros7&grupo=G1")["Visto"]);
            Assert.True((bool)Api.Get(R + "getpaso?paso=3&idSimulador=1&id=pros7&grupo=G1")["Visto"]);
            Assert.Equal(new[] { 3 }, Vars(a)[0]["UltimoPaso"].Select(x => (int)x));
            // An unknown step number fails with 500.
            Assert.Equal(HttpStatusCode.InternalServerError, Api.Send(HttpMethod.Get, R + "getpaso?paso=99&idSimulador=1&id=pros7&grupo=G1").Status);
        }

        [Fact]
        public void AdjustingClearsRankingAndMatrices()
        {
            var a = Nuevo("pros8");
            Matriz(a);
            // Adjusting answers 1 and clears the ranking, dependence and influence totals of every
            // variable, so the summary is empty again.
            Assert.Equal(1, (int)Api.Post(R + "ajustarsimulation", new { SimuladorId = 1, IdentAlumno = a, Grupo = "G1" }, T));
            Assert.All(Vars(a), v => Assert.True(v["Ranking"].Type == JTokenType.Null && v["Dependencia"].Type == JTokenType.Null && v["TotalInflu"].Type == JTokenType.Null));
            Nulo(Api.Get(R + "getResumenvars?id=pros8&idSimulador=1&grupo=G1&pasoId=3", T));
            // A student without data makes the route fail with 500.
            Assert.Equal(HttpStatusCode.InternalServerError, Api.Send(HttpMethod.Post, R + "ajustarsimulation", new { SimuladorId = 1, IdentAlumno = "nadie", Grupo = "G1" }, T).Status);
        }
    }
}
