/*
 * Exposes the management-game simulator over HTTP, passing the same simulator id 4 to the business
 * layer on every game call and gating each action through the JWT attribute. The two POST
 * endpoints that act for a user first overwrite the identity fields of the incoming DTO with the
 * user resolved from the bearer token, then delegate to the business layer. Setup builds eight
 * weekly rounds in one batch, and the download action writes a zip archive straight into the HTTP
 * response. Every action catches exceptions and rethrows a new one carrying only the original
 * message.
 */
using Ionic.Zip;
using Cytevia.Bl;
using Cytevia.Dto;
using Cytevia.Dto.Generic;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Http;
using ApiSimulators.Utilities;

namespace ApiSimulators.Controllers
{
    [Utilities.JwtAuthentication]
    [RoutePrefix("api/juegogerencial")]
    [Utilities.MyCorsPolicy]
    public class JuegoGerencialController : ApiController
    {
        private readonly IJuegoGerencialBl _juegoGerencialBl = new JuegoGerencialBl();
        private readonly IGenericBl _genericBl = new GenericBl();
        private readonly GenericController _genericController = new GenericController();

        /// <summary>
        /// Replaces whatever identity, group, subgroup and role the client sent with the token
        /// owner's values, so the body cannot choose whose simulation is read or updated.
        /// </summary>
        private void AsignarUsuario(DatosUserDto datosUser)
        {
            UserDto usuario = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            datosUser.IdentAlumno = usuario.Id;
            datosUser.Grupo = usuario.Grupo;
            datosUser.SubGrupo = usuario.SubGrupo;
            datosUser.RolId = usuario.RolId;
        }

        [HttpGet]
        [Route("selectjugada")]
        public JugadaDto SelectJugada()
        {
            try
            {
                // The 4 passed here is the same value stored as SimuladorId when rounds are
                // inserted below.
                return _juegoGerencialBl.SelectJugada(4);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        [HttpGet]
        [Route("selectjugadavalidation")]
        public CondicionesInicialesDto SelectJugadaValidation()
        {
            try
            {
                return _juegoGerencialBl.SelectJugadaValidation(4);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        [HttpGet]
        [Route("selectjugadalast")]
        public CondicionesInicialesDto SelectJugadaLast()
        {
            try
            {
                return _juegoGerencialBl.SelectJugadaLast(4);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        [HttpGet]
        [Route("selectgrupoestudiantes")]
        public List<JugadorDto> SelectGrupoEstudiantes(string idSimulador, string idGrupo)
        {
            try
            {
                return _juegoGerencialBl.SelectGrupoEstudiantes(idSimulador, idGrupo);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        [HttpPost]
        [Route("insertcondicionesiniciales")]
        public void InsertCondicionesIniciales(CondicionesInicialesDto input)
        {
            try
            {
                // When a registration date is supplied, the rounds stored under that date for
                // simulator 4 are deleted first, so the insert replaces them instead of adding a
                // second set.
                if (input.FechaRegistro != null)
                {
                    _juegoGerencialBl.DeleteCondicionesIniciales(input.FechaRegistro, 4);
                }

                List<CondicionesInicialesDto> condicionesiniciales = new List<CondicionesInicialesDto>();
                DateTime fechanical = input.FechaInicial;
                // Each round ends six days and 23 hours after it starts, for example a start at
                // 00:00 on day 0 ends at 23:00 on day 6.
                DateTime fechaFinJugada = fechanical.AddDays(6);
                fechaFinJugada = fechaFinJugada.AddHours(23);
                int Orden = 1;
                // Eight rounds are built, with Orden running from 1 to 8.
                for (int i = 0; i < 8; i++)
                {
                    CondicionesInicialesDto condicion = new CondicionesInicialesDto
                    {
                        FechaInicial = fechanical,
                        FechaFinal = fechaFinJugada,
                        DineroInicial = input.DineroInicial,
                        Orden=Orden,
                        SimuladorId = 4
                    };
                    Orden++;
                    // Dates advance only after the first six iterations, so rounds 1 to 7 start at
                    // days 0, 7, 14 up to 42, and round 8 reuses round 7's start and end.
                    if (i < 6)
                    {  
                        fechanical = fechanical.AddDays(7);
                        fechaFinJugada = fechanical.AddDays(6);
                        fechaFinJugada = fechaFinJugada.AddHours(23);
                    }
                    condicionesiniciales.Add(condicion);
                }
                // All eight rounds go to the business layer in a single call after the loop.
                _juegoGerencialBl.InsertCondicionesIniciales(condicionesiniciales);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        [HttpPost]
        [Route("selectdatossimulacion")]
        public DatosSimulacionDto SelectDatosSimulacion(DatosUserDto entrada)
        {
            try
            {
                AsignarUsuario(entrada);
                return _juegoGerencialBl.SelectDatosSimulacion(entrada, false);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        [HttpPost]
        [Route("updsimulacion")]
        public void UpdSimulacion(DatosUserDto input)
        {
            try
            {
                // Identity is taken from the token before the update, so body values for these
                // fields are ignored.
                AsignarUsuario(input);
                _juegoGerencialBl.UpdSimulacion(input);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        [HttpGet]
        [Route("descargarzipestudiante")]
        public IHttpActionResult DescargarZipEstudiante(int idSimulador, string idUser, string idSeccion)
        {
            try
            {
                // A student downloads only their own report.
                UserDto usuario = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                // Only RolId 5 is restricted to its own idUser; any other role may request any
                // user's folder in the section.
                if (usuario.RolId == 5 && usuario.Id != idUser)
                {
                    return Unauthorized();
                }
                List<InformeFinalDto> lstInformeFinal = _genericBl.SelectInformeFinal(idSeccion, idSimulador);
                // If no report row matches idUser, Find yields null and reading Path throws, which
                // the catch below rethrows by message.
                string carpeta = lstInformeFinal.Find(e => e.IdUsuario == idUser).Path;

                // The response is cleared and its headers set before any bytes are written, so the
                // zip is the whole body, named after idUser.
                HttpContext.Current.Response.Clear();
                HttpContext.Current.Response.ContentType = "application/zip";
                HttpContext.Current.Response.AddHeader("content-disposition", "attachment; filename=" + idUser + ".zip");

                ZipFile zipFile = new ZipFile();
                using (zipFile)
                {
                    // The folder's contents are placed under an InformeFinal directory inside the
                    // archive.
                    zipFile.AddDirectory(carpeta, "InformeFinal");
                    // The archive is written directly to the response stream, and the using block
                    // disposes the zip object once it is saved.
                    zipFile.Save(HttpContext.Current.Response.OutputStream);
                }

                return Ok();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }



        }



    }
}
