/*
 * Turns a UserDto into a token with JwtManager and back through GetPrincipal and
 * GenericController.GetUser, comparing all ten fields in order, then alters the payload and
 * expects GetPrincipal to return null.
 */
using System.Linq;
using ApiSimulators.Utilities;
using Cytevia.Dto;
using Xunit;

namespace Cytevia.Tests
{
    public class JwtTests
    {
        [Fact]
        public void TokenCarriesTheTenClaimsInOrderAndATamperedOneIsRefused()
        {
            var user = new UserDto { Id = "e1", Nombre = "Ana", Apellido = "Ruiz", Correo = "ana@example.com", RolId = 5, Rol = "Estudiante", Guid = "g-1", Grupo = "G1", SubGrupo = "S1", IsGrupal = true };
            var token = JwtManager.GenerateToken(user);

            var back = new ApiSimulators.Controllers.GenericController().GetUser(JwtManager.GetPrincipal(token));
            Assert.Equal(new object[] { "e1", "Ana", "Ruiz", "ana@example.com", 5, "Estudiante", "g-1", "G1", "S1", true },
                new object[] { back.Id, back.Nombre, back.Apellido, back.Correo, back.RolId, back.Rol, back.Guid, back.Grupo, back.SubGrupo, back.IsGrupal });

            var parts = token.Split('.');
            // Replacing the last two payload characters with AA changes the signed data while the
            // signature stays, so validation must fail.
            var tampered = parts[0] + "." + parts[1].Substring(0, parts[1].Length - 2) + "AA." + parts[2];
            Assert.Null(JwtManager.GetPrincipal(tampered));
        }
    }
}
