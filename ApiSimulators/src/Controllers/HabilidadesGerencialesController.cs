/*
 * Serves JWT-protected HTTP endpoints under api/habilidadesgerenciales and passes their work to a
 * business-layer object. Most actions find the caller by giving the bearer token's principal from
 * JwtManager to GenericController.GetUser. They then copy the user's id, group and subgroup into
 * the posted model and return what the business layer produces. Two actions handle files: one
 * decodes a base64 report and writes it to a folder built from configuration, the group and the
 * user id, and another downloads images from the configured file server and returns them as base64
 * text. Every action catches any exception and throws a new one that carries only the message.
 */
using Cytevia.Bl;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Security.Claims;
using System.Web.Http;
using System.IO;
using Cytevia.Dto.HabilidadesGerenciales;
using Cytevia.Dto;
using ApiSimulators.Utilities;
using ResourcesFile;
using log4net.Repository.Hierarchy;

namespace ApiSimulators.Controllers
{
    [RoutePrefix("api/habilidadesgerenciales")]
    [MyCorsPolicy]
    public class HabilidadesGerencialesController : ApiController
    {
        readonly IHabilidadesGerencialesBl _habilidadesGerencialesBl = new HabilidadesGerencialesBl();
        /// <summary>
        /// The helper is created along with the controller and is used only to turn a token
        /// principal into a user object.
        /// </summary>
        private readonly GenericController _genericController = new GenericController();
        [JwtAuthentication]
        [HttpGet]
        [Route("selecttestuser")]
        public TestDto SelectTestUser(int idSimulator, int idTest)
        {
            try
            {
                // Authorization.Parameter is the token text after the scheme; if the header is
                // absent, Authorization is null and the resulting exception is rethrown by the
                // catch below.
                var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                return _habilidadesGerencialesBl.GetTest(idSimulator, idTest, user);
            }

            catch(System.Exception e)
            {
                // The new exception keeps only the message, so the original exception type and
                // stack trace do not reach the caller.
                throw new System.Exception(e.Message);
            }
        }

        [JwtAuthentication]
        [HttpGet]
        [Route("validuser")]
        public object ValidUser(int idSimulador)
        {
            try
            {
                var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                // The business call returns the simulation and sets isTestPrevio through an out
                // parameter, and both are wrapped in one anonymous object for the response.
                var response = _habilidadesGerencialesBl.ValidUser(idSimulador, user.Id, user.Grupo, out var isTestPrevio);
                return new { isTestPrevio = isTestPrevio, Simulacion = response };

            }
            catch(System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        [JwtAuthentication]
        [HttpPost]
        [Route("selectimagetest")]
        public IHttpActionResult SelectImageTest(List<string> input)
        {
            try
            {
                // A missing or unreadable body binds to null and is answered with 404 rather than
                // an attempt to fetch images.
                if(input != null)
                {
                    return Ok(Base64Imagen(input));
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
        [Route("selecttestrealizado")]
        public IHttpActionResult SelectTestRealizado(int idSimulador, int indexInit, int indexLast)
        {
            try
            {
                var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                

                // When the token does not resolve to a user, the action returns 404 instead of
                // querying.
                if(user != null)
                {
                    // indexInit and indexLast are passed through unchanged, so the business layer
                    // decides what range they select.
                    var response = _habilidadesGerencialesBl.SelectPathTestFinalizado(user.Id, user.Grupo, idSimulador, indexInit, indexLast);

                    return Ok(response);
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
        [Route("selectreport")]
        public List<ReportDto> SelectReport(int idSimulador)
        {
            try
            {
                var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                // Only the caller's group is used, so callers in the same group get the same
                // report list for a simulator.
                var response = _habilidadesGerencialesBl.SelectReportTutor(user.Grupo, idSimulador);

                return response;
            }
            catch(System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }


        [JwtAuthentication]
        [HttpPost]
        [Route("savesimulacion")]
        public IHttpActionResult SaveSimulacion(JHabilidadesGerenciales model)
        {
            try
            {
                if(model != null)
                {
                    var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                    // If no user is resolved, the model still goes to the business layer with
                    // whatever ids the client posted.
                    if(user != null)
                    {
                        model.IdSeccion = user.Grupo;
                        model.IdSubGrupo = user.SubGrupo;
                        model.IdUser = user.Id;
                        // SimulacionPrueba is true only when the caller's RolId equals 4.
                        model.SimulacionPrueba = user.RolId == 4;
                    
                    }
                    var response = _habilidadesGerencialesBl.SaveSimulacion(model);
                    return Ok(response);
                }

                return NotFound();
            }
            catch(System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        [JwtAuthentication]
        [HttpPost]
        [Route("savetestfinalizado")]
        public IHttpActionResult SaveTestFinalizado(JHabilidadesGerenciales input)
        {
            try
            {
                if(input != null)
                {
                    var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                    if(user != null)
                    {
                        // Unlike SaveSimulacion, this action does not set SimulacionPrueba.
                        input.IdUser = user.Id;
                        input.IdSeccion = user.Grupo;
                        input.IdSubGrupo = user.SubGrupo;
                    }

                    var response = _habilidadesGerencialesBl.SaveTestFinalizado(input);

                    return Ok(response);
                }
                return NotFound();
            }
            catch(System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        [JwtAuthentication]
        [HttpPost]
        [Route("calificartest")]
        public IHttpActionResult CalificarTest(CalificacionEvalDto input)
        {
            try
            {
                if(input != null)
                {
                    var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                    if(user != null)
                    {
                        // The whole user object is attached, so ProcesoEvaluacion receives
                        // identity and group together with the grading data.
                        input.User = user;
                    }

                    return Ok(_habilidadesGerencialesBl.ProcesoEvaluacion(input));

                }

                return NotFound();
            }
            catch(System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        [JwtAuthentication]
        [HttpPost]
        [Route("saveimagetest")]
        public IHttpActionResult SaveImageTest(InformeFinalDto input)
        {
            try
            {
                var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                
                // A null or empty InformeFinal returns 404, and a null input body throws here and
                // is rethrown by the catch.
                if (!string.IsNullOrEmpty(input.InformeFinal))
                {
                    // Text that is not valid base64 makes FromBase64String throw, so no file is
                    // written.
                    var imageBytes = Convert.FromBase64String(input.InformeFinal);
                    // For group 7 and user 42 the relative part ends in "/7/42/". It is reused
                    // unchanged in the URL returned at the end.
                    var path = ConfigurationManager.AppSettings["PathImagesTemporales"] + AppResources.TituloHabilidadesGerenciales + "/" + user.Grupo + "/" + user.Id + "/";
                    input.Path = ConfigurationManager.AppSettings["PathUploads"] + path;
                    var hola = input.Path + "/" + input.NombreArchivo;
                    // A NombreArchivo such as "../x.png" resolves outside the user's folder and is
                    // refused with 400 before any directory or file is touched.
                    if (!IsWithinFolder(input.Path, hola))
                    {
                        return BadRequest();
                    }

                    // CreateDirectory also creates any missing parent folders of the path.
                    if (!Directory.Exists(input.Path))
                    {
                        Directory.CreateDirectory(input.Path);
                    }
                    // delete the file if exists
                    if (System.IO.File.Exists(hola))
                        System.IO.File.Delete(hola);

                    // write the new file to the folder
                    System.IO.File.WriteAllBytes(hola, imageBytes);

                    // The returned URL joins UrlFileServer with the same relative path used on
                    // disk, so it points at the file just written only if the file server exposes
                    // the PathUploads root.
                    return Ok(new { Status = true, path = ConfigurationManager.AppSettings["UrlFileServer"] + path + input.NombreArchivo});
                }
                return NotFound();
            }catch(System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

       
       
        /// <summary>
        /// Trimming the folder's trailing separators and then adding exactly one means "C:\a\b"
        /// does not match "C:\a\bc\f.png". The comparison ignores case, and an empty folder stands
        /// for the current directory.
        /// </summary>
        private static bool IsWithinFolder(string folder, string path)
        {
            var root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsFileServerUrl(string url)
        {
            // If UrlFileServer is missing or not absolute, server stays null and every URL is
            // rejected.
            Uri.TryCreate(ConfigurationManager.AppSettings["UrlFileServer"], UriKind.Absolute, out var server);
            // Only http or https URLs whose host and port match the file server pass; the path is
            // not checked. With a server on port 8080, an https URL on the default port 443 fails.
            return server != null && Uri.TryCreate(url, UriKind.Absolute, out var target)
                && (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)
                && string.Equals(target.Host, server.Host, StringComparison.OrdinalIgnoreCase)
                && target.Port == server.Port;
        }

        private static List<string> Base64Imagen(List<string> model)
        {
            List<string> outPut = new List<string>();

            // Each backslash in an entry is replaced by two forward slashes before the entry is
            // checked and downloaded.
            foreach (var i in model.Select(x => x.Replace("\\", "//")))
            {
                // The first entry that fails the check throws and ends the whole call, so no
                // partial list is returned.
                if (!IsFileServerUrl(i))
                {
                    throw new ArgumentException("Invalid image address");
                }

                // A fresh WebClient is used and disposed for each URL, and downloads run one after
                // another, so output order matches input order.
                using (WebClient webClient = new WebClient())
                {
                    //first convert url to bytes
                    var data = webClient.DownloadData(i);

                    // then convert that bytes back to string
                    outPut.Add(AppResources.EstructuraImagen + Convert.ToBase64String(data));
                }
            }

            // Each entry is the AppResources.EstructuraImagen prefix followed by the downloaded
            // bytes in base64.
            return outPut;
        }
    }
}
