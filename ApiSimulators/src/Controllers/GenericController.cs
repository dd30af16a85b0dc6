/*
 * Serves the simulator HTTP API under api/generic. It covers simulator steps, user lookup and JWT
 * issuing, saved simulations, group plays and group JSON, final reports, elapsed time, error logs
 * and grades. Nearly every action hands its arguments to one business-layer object and returns the
 * result. A null body becomes NotFound or BadRequest, and a failure is re-thrown as a plain
 * Exception carrying only the message. Actions that need the caller rebuild it from the bearer
 * token through JwtManager.GetPrincipal and GetUser. InsertInforme also writes the decoded report
 * to disk, and AlterDataSimulation is guarded by a token from the settings rather than by
 * JwtAuthentication.
 */
using log4net;
using Microsoft.CSharp.RuntimeBinder;
using Cytevia.Bl;
using Cytevia.Dal;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Text;
using System.Web.Http;
using ApiSimulators.Utilities;
using System.Net.Http.Headers;
using Cytevia.Dto;
using System.IO;
using System.Runtime.InteropServices;
using Cytevia.Dto.Generic;

namespace ApiSimulators.Controllers
{
    [RoutePrefix("api/generic")]
    [MyCorsPolicy]
    public class GenericController : ApiController
    {
        /// <summary>
        /// Built with each controller instance, and Web API creates a controller per request, so
        /// this field carries nothing from one request to the next.
        /// </summary>
        readonly IGenericBl _genericBl = new GenericBl();

        [AllowAnonymous]
        [HttpGet]
        [Route("getpaso")]
        public PasoDto GetPaso(int paso, int idSimulador)
        {
            try
            {
                return _genericBl.GetPaso(paso, idSimulador);
            }
            catch (Exception e)
            {
                // The new Exception keeps only the message, so the caller sees that text but not
                // the original exception type or stack; most actions below close the same way.
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpGet]
        [Route("getpasossimulador")]
        public List<PasoDto> GetpasosSimulador(int idSimulador)
        {
            try
            {
                return _genericBl.GetPasosSimulador(idSimulador);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpGet]
        [Route("jsonbyIdsimulator")]
        public EstructJsonDto JsonByIdSimulator(int id)
        {
            try
            {
                return _genericBl.JsonByIdSimulator(id);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        
        [AllowAnonymous]
        [HttpGet]
        [Route("token")]
        public string Token(string guid)
        {
            var user = _genericBl.InformationUser(guid);

            // The null-conditional covers both a missing user and a user with an empty Id, and
            // both cases end in 401 instead of a token.
            if(!string.IsNullOrEmpty(user?.Id))
            {
                // The token is generated from the whole UserDto, and GetUser later reads its
                // claims back by position.
                return JwtManager.GenerateToken(user);
            }
            throw new HttpResponseException(HttpStatusCode.Unauthorized);
        }

        [AllowAnonymous]
        [HttpGet]
        [Route("informationuser")]
        public UserDto InformationUser(string guid)
        {
            try
            {
                return _genericBl.InformationUser(guid);
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpGet]
        [Route("existsimulacion")]
        public bool ExistSimulacion(int idSimulator, string idUser, string idSeccion)
        {
            try
            {
                var exist = _genericBl.ExistUser(idSimulator, idUser, idSeccion, false);
                // The answer depends only on whether saved variable JSON exists, so a record whose
                // DatosVarsJson is null counts as no simulation.
                if (exist.DatosVarsJson != null)
                { 
                    return true;
                }
                return false;
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpGet]
        [Route("existsimulaciondate")]
        public bool ExistSimulacionDate(int idSimulator, string idUser, string idSeccion)
        {
            try
            {
                var exist = _genericBl.ExistUser_date(idSimulator, idUser, idSeccion, false);
                // Unlike ExistSimulacion, any non-null record counts here, whatever its contents.
                if (exist != null)
                { 
                    return true;
                }
                return false;
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpGet]
        [Route("selectidpasouser")]
        public int SelectIdPasoUser(int idSimulator, string idUser, string idSeccion)
        {
            try
            {
                var exist = _genericBl.ExistUser(idSimulator, idUser, idSeccion, false);
                // 0 stands for no saved record for this simulator, user and section.
                if (exist != null)
                {
                    return exist.PasoId;
                }
                return 0;
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpGet]
        [Route("selectidspasogroup")]
        public List<int> SelectIdsPasoGroup(int idSimulador, string idGrupo)
        {
            try
            {
                // The list from the business layer is returned as is, and null stays null.
                var ids = _genericBl.SelectIdsPasoGrupo(idSimulador, idGrupo);

                if (ids != null)
                {
                    return ids;
                }
                return null;
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpGet]
        [Route("getcantidadpasossimulador")]
        public int GetCantidadPasosSimulador(int idSimulador)
        {
            try
            {
                // Both branches return the business-layer count unchanged.
                var pasos = _genericBl.GetCantidadPasosSimulador(idSimulador);
                if (pasos != 0)
                {
                    return pasos;
                }
                return 0;

            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpGet]
        [Route("selectinformefinal")]
        public List<InformeFinalDto> SelectInformeFinal(string idSection, int idSimulator)
        {
            try
            {
                return _genericBl.SelectInformeFinal(idSection, idSimulator);
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpGet]
        [Route("validtokenuser")]
        public bool ValidTokenUser(string token, string idUser)
        {
            try
            {
                return _genericBl.ValidTokenUser(token, idUser);
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpGet]
        [Route("selectjugadagrupo")]
        public List<JugadaGrupoDto> SelectJugadaGrupo(string idGrupo)
        {
            try
            {
                return _genericBl.SelectJugadaGrupo(idGrupo);
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes require a JWT, while the matching reads above accept anonymous callers.
        /// </summary>
        [JwtAuthentication]
        [HttpGet]
        [Route("deletejugadagrupo")]
        public bool DeleteJugadaGrupo(int idJugada)
        {
            try
            {
                return _genericBl.DeleteJugadaGrupo(idJugada);
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpGet]
        [Route("selectjsongrupo")]
        public EstructuJsonGrupoDto SelectJsonGrupo(string idGrupo, int idSimulador, string usuarioTutor)
        {
            try
            {
                return _genericBl.SelectJsonGrupo(idGrupo, idSimulador, usuarioTutor);
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [JwtAuthentication]
        [HttpGet]
        [Route("deletejsongrupo")]
        public bool DeleteJsonGrupo(int id)
        {
            try
            {
                return _genericBl.DeleteJsonGrupo(id);
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [JwtAuthentication]
        [HttpPost]
        [Route("deletesimulation")]
        public IHttpActionResult DeleteSimulation(DatosUserDto model)
        {
            try
            {
                // A body that fails to bind arrives as null and is answered with 404 rather than
                // an error.
                if(model != null)
                {
                    _genericBl.DeleteSimulation(model);

                    return Ok(1);
                }
                return NotFound();

            }catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpPost]
        [Route("insertsimulacion")]
        public IHttpActionResult InsertSimulacion(DatosUserDto input)
        {
            try
            {
                if(input != null)
                {
                    _genericBl.InsertSimulacion(input);

                    return Ok();
                }
                return NotFound();

            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpPost]
        [Route("insertinforme")]
        public IHttpActionResult InsertInforme(InformeFinalDto input)
        {
            try
            {
                if(input != null)
                {
                    if (!string.IsNullOrEmpty(input.InformeFinal))
                    {
                        // Invalid base64 throws FormatException here, before anything touches the
                        // disk.
                        var imageBytes = Convert.FromBase64String(input.InformeFinal);
                        // PathUploads is joined by plain concatenation, so it must end with a
                        // separator. For example, "D:/uploads/" with simulator 7, section "A",
                        // user "u1" and file "r.pdf" gives folder "D:/uploads/7/", Path
                        // "D:/uploads/7/A/u1" and file "D:/uploads/7/A/u1/r.pdf".
                        var simulatorFolder = ConfigurationManager.AppSettings["PathUploads"] + input.IdSimulador + "/";
                        input.Path = simulatorFolder + input.IdSeccion + "/" + input.IdUsuario;
                        var hola = input.Path + "/" + input.NombreArchivo;
                        // The first check keeps the section and user parts under the simulator
                        // folder, and the second keeps the file name inside the user folder. A
                        // NombreArchivo of "../x.pdf" resolves to "D:/uploads/7/A/x.pdf", which
                        // lies outside "D:/uploads/7/A/u1/", so the request gets BadRequest.
                        if (!IsWithinFolder(simulatorFolder, input.Path) || !IsWithinFolder(input.Path, hola))
                        {
                            return BadRequest();
                        }

                        if (!Directory.Exists(input.Path))
                        {
                            // CreateDirectory also creates any missing intermediate folders, such
                            // as the section level.
                            Directory.CreateDirectory(input.Path);
                        }
                        // delete the file if exists
                        if (System.IO.File.Exists(hola))
                            System.IO.File.Delete(hola);

                        // write the new file to the folder
                        System.IO.File.WriteAllBytes(hola, imageBytes);

                        // The record is saved only after the file is written, and it carries the
                        // Path assigned above.
                        _genericBl.InsertInformeFinal(input);

                        return Ok(new {_Id = System.Net.HttpStatusCode.OK, Informe =ResourcesFile.AppResources.MessageGuardadoInforme });
                    }
                    else
                        throw new System.Exception(ResourcesFile.AppResources.MessageImagenObligatoria);
                }
                return NotFound();

            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpPost]
        [Route("tiempopaso")]
        public IHttpActionResult TiempoPaso(TiempoDto input)
        {
            try
            {
                if(input != null)
                {
                    // The business result is returned inside an object that also holds the OK
                    // status code.
                    var response = _genericBl.InsertTiempoTranscurrido(input);

                    return Ok(new { _Id = System.Net.HttpStatusCode.OK, Response = response});
                }
                return NotFound();
            }
            catch(Exception e )
            {
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpPost]
        [Route("updjsonsimulador")]
        public IHttpActionResult UpdJsonSimulador(EstructJsonDto input)
        {
            try
            {
                if(input != null)
                {
                    _genericBl.UpdJsonSimulador(input);
                    return Ok();
                }
                return NotFound();
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpPost]
        [Route("insertjugadagrupo")]
        public IHttpActionResult InsertJugadaGrupo(JugadaGrupoDto input)
        {
            try
            {
                if(input != null)
                {
                    var response = _genericBl.InsertJugadaGrupo(input);
                    return Ok(response);
                }
                return NotFound();
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpPost]
        [Route("updatejugadagrupo")]
        public IHttpActionResult UpdateJugadaGrupo(JugadaGrupoDto input)
        {
            try
            {
                if(input != null)
                {
                    var response = _genericBl.UpdateJugadaGrupo(input);
                    return Ok(response);
                }
                return NotFound();
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpPost]
        [Route("createjsongrupo")]
        public IHttpActionResult CreateJsonGrupo(EstructuJsonGrupoDto input)
        {
            try
            {
                if(input != null)
                {
                    var response = _genericBl.CreateJsonGrupo(input);
                    return Ok(response);
                }
                return NotFound();
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpPost]
        [Route("updatejsongrupo")]
        public IHttpActionResult UpdateJsonGrupo(EstructuJsonGrupoDto input)
        {
            try
            {
                if(input != null)
                {
                    var response = _genericBl.UpdateJsonGrupo(input);
                    return Ok(response);
                }
                return NotFound();
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpPost]
        [Route("registerlogerror")]
        public IHttpActionResult RegisterLogError(ErrorSimulatorDto error)
        {
            try
            {
                if(error != null)
                {
                    // The caller comes from the bearer token in the Authorization header. GetUser
                    // yields null when GetPrincipal returns no principal, and that null user is
                    // passed on to the business layer.
                    var user = GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                    // JsonData arrives base64-encoded and is replaced by its UTF-8 text before
                    // logging.
                    error.JsonData = Encoding.UTF8.GetString(Convert.FromBase64String(error.JsonData));
                    var response = _genericBl.RegisterLogError(user, error);
                    return Ok(response);
                }
                return BadRequest();
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        
        /// <summary>
        /// Tells whether path, once fully resolved, lies under folder, so ".." segments cannot
        /// climb out of it.
        /// </summary>
        private static bool IsWithinFolder(string folder, string path)
        {
            var root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // The prefix test ignores case. A path equal to the folder itself, without a trailing
            // separator, does not match.
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Maps the claims by fixed position, indexes 0 to 9, into a UserDto, so the claim order in
        /// the token must match this list. Fewer than ten claims makes ElementAt throw. RolId and
        /// IsGrupal are parsed, so non-numeric or non-boolean text throws.
        /// </summary>
        public UserDto GetUser(ClaimsPrincipal user)
        {
            if(user != null)
            {
                return new UserDto
                {
                    Id = user.Claims.ElementAt(0).Value,
                    Nombre = user.Claims.ElementAt(1).Value,
                    Apellido = user.Claims.ElementAt(2).Value,
                    Correo = user.Claims.ElementAt(3).Value,
                    RolId = int.Parse(user.Claims.ElementAt(4).Value),
                    Rol = user.Claims.ElementAt(5).Value,
                    Guid = user.Claims.ElementAt(6).Value,
                    Grupo = user.Claims.ElementAt(7).Value,
                    SubGrupo = user.Claims.ElementAt(8).Value,
                    IsGrupal = bool.Parse(user.Claims.ElementAt(9).Value)
                };
            }
            return null;
        }

        /// <summary>
        /// This action has no JwtAuthentication attribute; access depends only on the TokenSQL
        /// comparison below.
        /// </summary>
        [HttpPost]
        [Route("alterdatasimulation")]
        public IHttpActionResult AlterDataSimulation(List<string> sentences)
        {
            try
            {
                // A request without any Authorization header is rejected before the comparison
                // runs.
                if(Request.Headers.Authorization == null)
                {
                    return Unauthorized();
                }
                // The token is a setting and is compared in constant time.
                var token = Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["TokenSQL"]);
                var sent = Encoding.UTF8.GetBytes(Request.Headers.Authorization.Parameter ?? "");
                // The length XOR is non-zero whenever the lengths differ. For example, token "abc"
                // against "ab" gives 3^2 = 1, so the request is rejected even if every byte
                // matches.
                var difference = token.Length ^ sent.Length;
                // Every byte pair is ORed into difference, and the modulo wraps the token index so
                // a longer value never reads past the token. For "abc" against "abd" the lengths
                // match, but 'c'^'d' = 7 leaves difference at 7.
                for (int i = 0; i < sent.Length; i++) difference |= sent[i] ^ token[i % token.Length];
                if(difference != 0)
                {
                    return Unauthorized();
                }
                // The list is checked only after authorization, so a caller without the token gets
                // 401 whatever the body holds.
                if(sentences == null || sentences.Count == 0)
                {
                    return BadRequest("List Empty");
                }
                // A false result from the business layer is reported as 404.
                if (_genericBl.AlterDataSimulation(sentences))
                {
                    return Ok();
                }
                return NotFound();
            }
            catch(System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        [JwtAuthentication]
        [HttpGet]
        [Route("getcalificacionesgrupo")]
        public List<CalificacionGenericDto> GetCalificacionesGrupo()
        {
            try
            {
                var user = GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                var rol = user.Rol;

                List<CalificacionGenericDto> model = new List<CalificacionGenericDto>();
                // The role text must equal "Tutor" exactly, case included; any other role gets an
                // empty list, not an error.
                if(rol == "Tutor")
                {
                    model = _genericBl.GetCalificacionesGrupo(user.Grupo);
                }

                return model;
            }
            catch(System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
        [JwtAuthentication]
        [HttpGet]
        [Route("getcalificacionestudiante")]
        public CalificacionGenericDto GetCalificacionEstudiante()
        {
            try
            {
                var user = GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                // Group and student id come from the token, so a caller can only read the grade
                // stored under its own identity.
                return _genericBl.GetCalificacionesEstudiante(user.Grupo, user.Id);
            }
            catch(System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
        [JwtAuthentication]
        [HttpPost]
        [Route("insertcalificaciones")]
        public IHttpActionResult InsertCalificaciones(string calificaciones)
        {
            try
            {
                var user = GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                var imageBytes = Convert.FromBase64String(calificaciones);
                string calificacion = Encoding.UTF8.GetString(imageBytes);

                // Student, group and subgroup come from the token, so the client supplies only the
                // grade text.
                CalificacionGenericDto model = new CalificacionGenericDto
                {
                    Id_Estudiante = user.Id,
                    Id_Grupo = user.Grupo,
                    SubGrupo = user.SubGrupo,
                    Calificacion = calificacion
                };

                _genericBl.InsertCalificacion(model);

                return Ok(1);
            }
            catch(System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
        [JwtAuthentication]
        [HttpPost]
        [Route("updatecalificaciones")]
        public IHttpActionResult UpdateCalificaciones(string calificaciones)
        {
            try
            {
                var user = GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                // Decoding and model building match InsertCalificaciones; only the business-layer
                // call differs.
                var imageBytes = Convert.FromBase64String(calificaciones);
                string calificacion = Encoding.UTF8.GetString(imageBytes);

                CalificacionGenericDto model = new CalificacionGenericDto
                {
                    Id_Estudiante = user.Id,
                    Id_Grupo = user.Grupo,
                    SubGrupo = user.SubGrupo,
                    Calificacion = calificacion
                };

                _genericBl.UpdateCalificacion(model);

                return Ok(1);
            }
            catch(System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        [AllowAnonymous]
        [HttpGet]
        [Route("getplayssimulator")]
        public int GetPlaysSimulator(int idSimulator)
        {
            try
            {
                // The count from the business layer is returned unchanged.
                return _genericBl.GetPLaysSimulator(idSimulator);
            }
            catch(System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
    }
}
