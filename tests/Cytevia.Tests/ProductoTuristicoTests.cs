/*
 * These xUnit tests drive the api/productoturistico endpoints through the shared Api helper,
 * acting as one student on simulator 36. Every test shares one database row keyed by SimuladorId
 * 36 and IdentAlumno 'est3'. Tests that need a known state first call Start, which rewrites that
 * row, or DeleteRow, which removes it. The assertions then check that what each POST stores comes
 * back from the matching GET, and that requests fail when the prerequisite data is missing.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Cytevia.Tests
{
    /// <summary>api/productoturistico: simulator 36 (16_productoturistico.sql), student est3 of group G1.</summary>
    public class ProductoTuristicoTests
    {
        /// <summary>
        /// Route prefix that Get, Post and Status put in front of every relative route.
        /// </summary>
        private const string P = "api/productoturistico/";
        /// <summary>
        /// Fetched once for the class and sent by every helper; only the Unauthorized check sends a
        /// request without it.
        /// </summary>
        private static readonly string Token = Api.Token(Api.Student3);

        /// <summary>
        /// Get and Post return parsed JSON, while Status returns only the HTTP status, for calls
        /// that are expected to fail.
        /// </summary>
        private static JToken Get(string route) => Api.Get(P + route, Token);

        private static JToken Post(string route, object body) => Api.Post(P + route, body, Token);

        private static HttpStatusCode Status(HttpMethod method, string route, object body = null) => Api.Send(method, P + route, body, Token).Status;

        /// <summary>
        /// Api.Scalar runs raw SQL against the database; it is also used for the COUNT query in the
        /// technical-sheet test.
        /// </summary>
        private static void DeleteRow() => Api.Scalar("DELETE FROM DataSimulacion WHERE SimuladorId = 36 AND IdentAlumno = 'est3'");

        /// <summary>insertfichatecnica stores the whole student JSON anew, so each test starts from its own sheet.</summary>
        private static void Start() => Assert.True((bool)Post("insertfichatecnica", new { region = "Caribe", fichaTecnica = new { nombre = "Cartagena", superficie = 572 } }));

        /// <summary>
        /// Builds a one-question form array, so the answer sits at [0].options[0].value, the path
        /// that the inventory and product-definition assertions read back.
        /// </summary>
        private static object Pregunta(string value) => new[] { new { id = 1, type = "text", name = "nombre", visible = true, label = "Nombre", options = new[] { new { id = 1, label = "Nombre", value } } } };

        /// <summary>
        /// Two answers per traveller: the radio question has Ocio selected and Negocios not, and
        /// the number question carries the night count as a string.
        /// </summary>
        private static object Cuestionario(int id, string noches) => new
        {
            id,
            cuestionariosViajero = new object[]
            {
                new { id = "1", type = "radio", label = "Motivo", options = new[] { new { id = 1, label = "Ocio", select = true }, new { id = 2, label = "Negocios", select = false } } },
                new { id = "2", type = "number", label = "Noches", options = new[] { new { id = 1, label = "Noches", select = true, value = noches } } },
            }
        };

        [Fact]
        public void BaseDataComesFromTheSimulatorJson()
        {
            Assert.Equal("36", (string)Get("selectproductoturistico?idSimulador=36")["idSimulador"]);
            Assert.Equal("Edad", (string)Get("selectsegmentacion?idSimulador=36")[0]["label"]);
            Assert.Equal("Canal de venta", (string)Get("selectdistribucionproducto?idSimulador=36")[0]["label"]);
            // Simulator 77 has no base data, so the request is expected to end in a server error
            // rather than an empty result.
            Assert.Equal(HttpStatusCode.InternalServerError, Status(HttpMethod.Get, "selectsegmentacion?idSimulador=77"));
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Send(HttpMethod.Get, P + "selectsegmentacion?idSimulador=36").Status);
        }

        [Fact]
        public void TechnicalSheetIsInsertedThenReplacedWhole()
        {
            // Deleting first makes the insert create the row, so the later count of 1 shows that
            // the second insert replaced the row.
            DeleteRow();
            Start();
            Assert.Equal(572, (int)Get("selectfichatecnica")["superficie"]);
            Assert.Equal("Caribe", (string)Get("seleccionregion"));

            Assert.True((bool)Post("insertfichatecnica", new { region = "Andina" }));
            Assert.Equal(1L, Api.Scalar("SELECT COUNT(*) FROM DataSimulacion WHERE SimuladorId = 36 AND IdentAlumno = 'est3'"));
            Assert.Equal("Andina", (string)Get("seleccionregion"));
            // The second body has no fichaTecnica, so replacing the JSON whole leaves the sheet
            // null.
            Assert.Equal(JTokenType.Null, Get("selectfichatecnica").Type);
        }

        [Fact]
        public void InventoryIsAppendedEditedAndCounted()
        {
            Start();
            // Start has just rewritten the JSON, so no earlier inventory remains.
            Assert.Equal(0, (int)Get("countinventario"));
            Post("insertinventario", new { id = "1", idFormulario = "0", label = "Castillo", preguntas = Pregunta("San Felipe") });
            Post("insertinventario", new { id = "2", idFormulario = "1", label = "Playa", preguntas = Pregunta("Blanca") });
            Assert.True((bool)Post("editinventario", new { idFormulario = "1", preguntas = Pregunta("Barú") }));
            // No inventory item has idFormulario "5", so the edit is expected to report false.
            Assert.False((bool)Post("editinventario", new { idFormulario = "5", preguntas = Pregunta("x") }));

            Assert.Equal(2, (int)Get("countinventario"));
            var inventario = Get("informacionatractivo");
            // Items come back in insertion order, with item "1" holding the edited answer.
            Assert.Equal(new[] { "Castillo/San Felipe", "Playa/Barú" }, inventario.Select(f => f["label"] + "/" + f["preguntas"][0]["options"][0]["value"]));
        }

        [Fact]
        public void TravellerQuestionnairesAreCountedAndCommented()
        {
            Start();
            // This read returns the simulator's template label, not the "Motivo" label saved
            // below.
            Assert.Equal("Motivo del viaje", (string)Get("cuestionarioviajero")[0]["label"]);
            Post("savecuestionarioviajero", Cuestionario(1, "3"));
            Post("savecuestionarioviajero", Cuestionario(2, "5"));
            Assert.Equal(2, (int)Get("countcustionarioviajero"));
            Assert.Equal(2, (int)Get("selectcuestionariosviajero")[1]["id"]);

            Assert.True((bool)Get("countcuestionariorespuestasviajero"));
            var conteo = Get("selectconteocuestionarioviajero");
            // Worked count over the two saved questionnaires: Ocio is selected in both, giving 2;
            // Negocios in neither, giving 0; the night values 3 and 5 add up to 8.
            Assert.Equal(new[] { 2, 0, 8 }, conteo.SelectMany(q => q["options"]).Select(o => (int)o["conteoSelect"]));

            // The survey count travels in the query string, so the body is just an empty string.
            Post("numeroencuestas?numeroEncuestas=12", "");
            Assert.Equal(12, (int)Get("seleccionnumeroencuestas"));
            Post("guardarcomentariosviajero", new[] { new { id = "1", label = "Motivo", comentarios = "Les gusta el mar" } });
            // Single() requires exactly one element, so the test expects the posted one-question
            // comment array to replace the two-question count.
            Assert.Equal("Les gusta el mar", (string)Get("selectconteocuestionarioviajero").Single()["comentarios"]);
        }

        [Fact]
        public void ProductDefinitionNeedsItsAttractionsFirst()
        {
            Start();
            // With no attractions saved yet, the itinerary read fails and the definition save is
            // refused.
            Assert.Equal(HttpStatusCode.InternalServerError, Status(HttpMethod.Get, "definicionproductoitinerario"));
            Assert.False((bool)Post("guardarformulariodefinicionproducto", new { defincionProducto = Pregunta("Ruta") }));

            Assert.True((bool)Post("savedefinicionproductoatractivo", new[] { "1", "2" }));
            Assert.True((bool)Post("guardarformulariodefinicionproducto", new { defincionProducto = Pregunta("Ruta amurallada") }));
            Assert.Equal(new[] { "1", "2" }, Get("definicionproductoitinerario").Select(a => (string)a));
            var definicion = Get("definicionproducto");
            // Joining the stored attraction ids gives "1,2", followed by the saved answer.
            Assert.Equal("1,2/Ruta amurallada", string.Join(",", definicion["idAtractivo"]) + "/" + definicion["defincionProducto"][0]["options"][0]["value"]);
            // This read returns the template form's label, not the saved answer.
            Assert.Equal("Nombre del producto", (string)Get("selectdefinicionproducto")["defincionProducto"][0]["label"]);
        }

        [Fact]
        public void ServicesAreStoredWholeThenSectionBySection()
        {
            Start();
            // tipoServicio chooses which section each call writes.
            Post("guardarserviciosproductoturistico?tipoServicio=terrestre", new { TrasladoTerrestre = new[] { new { Nombre_Proveedor = "Sol" } }, Polizas = new[] { new { Aseguradora = "Segura" } } });
            Post("guardarserviciosproductoturistico?tipoServicio=alojamiento", new { ProveedoresAlojamiento = new[] { new { nombreProveedor = "Hotel Mar" } }, Polizas = new object[0] });
            var servicios = Get("selectserviciosturisticos");
            // The alojamiento call sent an empty Polizas array, yet the test expects the policy
            // from the terrestre call to remain.
            Assert.Equal(new[] { "Sol", "Hotel Mar", "Segura" }, new[] { (string)servicios["TrasladoTerrestre"][0]["Nombre_Proveedor"], (string)servicios["ProveedoresAlojamiento"][0]["nombreProveedor"], (string)servicios["Polizas"][0]["Aseguradora"] });
        }

        [Fact]
        public void SegmentationAndDistributionAreStored()
        {
            Start();
            Assert.True((bool)Post("guardasegmentacion", new[] { new { id = "1", label = "Edad", options = new[] { new { id = 1, label = "18 a 30", select = true } } } }));
            Assert.True((bool)Post("guardadistribucionproducto", new[] { new { id = "1", label = "Canal", options = new[] { new { id = 2, label = "En línea", select = true } } } }));
            // The stored select flag is read back as a bool.
            Assert.True((bool)Get("selectsegmentacionmercado")[0]["options"][0]["select"]);
            Assert.Equal("En línea", (string)Get("selectdistribucion")[0]["options"][0]["label"]);
        }

        [Fact]
        public void WithoutASheetReadsFailAndWritesAreRefused()
        {
            // With the row gone, reads are expected to return 500, and writes either return false
            // or 500 depending on the endpoint.
            DeleteRow();
            Assert.Equal(HttpStatusCode.InternalServerError, Status(HttpMethod.Get, "countinventario"));
            Assert.False((bool)Post("insertinventario", new { id = "1" }));
            Assert.Equal(HttpStatusCode.InternalServerError, Status(HttpMethod.Post, "guardasegmentacion", new object[0]));
        }
    }
}
