/*
 * Creates HMAC-SHA256 signed JWTs from a UserDto's fields and validates them back into a
 * ClaimsPrincipal. GenerateToken and GetPrincipal share the signing key built from the JwtKey
 * appSetting, so changing that setting voids every token issued before it.
 */
using System;
using System.Configuration;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Cytevia.Dto;
using Microsoft.IdentityModel.Tokens;

namespace ApiSimulators.Utilities
{
    /// <summary>
    /// Issues and reads the bearer tokens of the simulators. The claims go in the order
    /// GenericController.GetUser reads them; the key and the lifetime are appSettings.
    /// </summary>
    public static class JwtManager
    {
        /// <summary>
        /// The key is built anew on every read, so the setting is read again on each call.
        /// </summary>
        private static SymmetricSecurityKey Key => new SymmetricSecurityKey(Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["JwtKey"]));

        public static string GenerateToken(UserDto user)
        {
            // Null strings become empty claims and a null IsGrupal becomes "False", so every claim
            // is present for its reader.
            var claims = new ClaimsIdentity(new[]
            {
                new Claim("Id", user.Id ?? ""),
                new Claim("Nombre", user.Nombre ?? ""),
                new Claim("Apellido", user.Apellido ?? ""),
                new Claim("Correo", user.Correo ?? ""),
                new Claim("RolId", user.RolId.ToString()),
                new Claim("Rol", user.Rol ?? ""),
                new Claim("Guid", user.Guid ?? ""),
                new Claim("Grupo", user.Grupo ?? ""),
                new Claim("SubGrupo", user.SubGrupo ?? ""),
                new Claim("IsGrupal", (user.IsGrupal ?? false).ToString())
            });
            var descriptor = new SecurityTokenDescriptor
            {
                Subject = claims,
                Expires = DateTime.UtcNow.AddMinutes(int.Parse(ConfigurationManager.AppSettings["JwtExpireMinutes"])),
                SigningCredentials = new SigningCredentials(Key, SecurityAlgorithms.HmacSha256Signature)
            };
            var handler = new JwtSecurityTokenHandler();
            return handler.WriteToken(handler.CreateToken(descriptor));
        }

        /// <summary>The token's principal, or null when the token is not valid.</summary>
        public static ClaimsPrincipal GetPrincipal(string token)
        {
            try
            {
                // Only the signature and an expiry are demanded. Issuer and audience are not
                // checked, since GenerateToken sets neither.
                var parameters = new TokenValidationParameters
                {
                    ValidateIssuer = false,
                    ValidateAudience = false,
                    RequireExpirationTime = true,
                    IssuerSigningKey = Key
                };
                return new JwtSecurityTokenHandler().ValidateToken(token, parameters, out _);
            }
            catch (Exception)
            {
                // Any validation failure, including a null or malformed token, yields null, which
                // JwtAuthenticationAttribute turns into 401.
                return null;
            }
        }
    }
}
