using System.Net;
using System.Net.Http;
using Xunit;

namespace Cytevia.Tests
{
    public class GenericTests
    {
        [Fact]
        public void TokenIsGivenForAKnownGuidAndRefusedForAnUnknownOne()
        {
            var user = Api.Get("api/generic/informationuser?guid=" + Api.Student1);
            Assert.Equal("est1", (string)user["Id"]);
            Assert.False(string.IsNullOrEmpty(Api.Token(Api.Student1)));
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Send(HttpMethod.Get, "api/generic/token?guid=unknown").Status);
        }

        [Fact]
        public void SimulationIsInsertedFoundAndDeleted()
        {
            var simulacion = new { IdentAlumno = "est4", Grupo = "G1", SubGrupo = "S2", SimuladorId = 10, PasoId = 3, DatosVarsJson = "{\"a\":1}" };
            Api.Post("api/generic/insertsimulacion", simulacion);
            Assert.Equal(3, (int)Api.Get("api/generic/selectidpasouser?idSimulator=10&idUser=est4&idSeccion=G1"));
            Assert.True((bool)Api.Get("api/generic/existsimulaciondate?idSimulator=10&idUser=est4&idSeccion=G1"));

            Api.Post("api/generic/deletesimulation", simulacion);
            Assert.Equal(0L, Api.Scalar("SELECT COUNT(*) FROM DataSimulacion WHERE IdentAlumno = 'est4' AND SimuladorId = 10"));
        }
    }
}
