/*
 * Exposes the strategic communication simulator over JWT-protected HTTP routes, passing each call
 * to IComunicacionEstrategicaBl. Apart from the initial-list read, every action first resolves the
 * signed-in user from the bearer token through GenericController.GetUser. Most read routes carry
 * that user in a JSimulationUserDto filled by GetDatosUser. The matrix, tutor-result and list save
 * routes build a DatosUserDto with Grupal false instead. Each action rethrows any exception as a
 * new Exception holding only the original message.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Web.Http;
using Cytevia.Bl;
using Cytevia.Dto;
using Cytevia.Dto.ComunicacionEstrategica;
using ApiSimulators.Utilities;

namespace ApiSimulators.Controllers
{
    [JwtAuthentication]
    [RoutePrefix("api/comunicacionestrategica")]
    [MyCorsPolicy]
    public class ComunicacionEstrategicaController : ApiController
    {
        /// <summary>
        /// One business-layer instance per controller instance; every read and save below goes
        /// through it.
        /// </summary>
        private readonly IComunicacionEstrategicaBl _comunicacionEstrategicaBl = new ComunicacionEstrategicaBl();
        /// <summary>
        /// Used only to turn the token's principal into the user record.
        /// </summary>
        private readonly GenericController _genericController = new GenericController();
        
        /// <summary>
        /// Needs no user data: the lists depend only on the simulator id from the query string.
        /// </summary>
        [HttpGet, Route("getlistforminicial")]
        public object GetListFormInicial(int idSimulator)
        {
            try
            {
                return _comunicacionEstrategicaBl.GetListasFichaTecnica(idSimulator);

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        [HttpGet, Route("getfichatecnica")]
        public FichaTecnicaDto GetFichaTecnica(int idSimulator)
        {
            try
            {
                // Only IdSimulador is set here. GetDatosUser then adds the user id, section,
                // subgroup and group flag before the business call.
                var jInput = new JSimulationUserDto { IdSimulador = idSimulator };
                // The token is the parameter of the Authorization header. If GetUser yields null,
                // jInput keeps only the simulator id.
                GetDatosUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter), ref jInput);
                
                return _comunicacionEstrategicaBl.GetFichaTecnica(jInput);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same user-scoped input as GetFichaTecnica, returning the sheet's feedback as a list of
        /// generic models.
        /// </summary>
        [HttpGet, Route("getretrofichatecnica")]
        public List<ModelGenericoDto> GetRetroFichaTecnica(int idSimulator)
        {
            try
            {
                var jInput = new JSimulationUserDto { IdSimulador = idSimulator };
                GetDatosUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter), ref jInput);
                
                return _comunicacionEstrategicaBl.GetRetroFichaTecnica(jInput);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// The directive, management and operative form reads build the same input and differ only
        /// in the business method they call.
        /// </summary>
        [HttpGet, Route("getformdirectivo")]
        public List<FormDto> GetFormDirectivo(int idSimulator)
        {
            try
            {
                var jInput = new JSimulationUserDto { IdSimulador = idSimulator };
                GetDatosUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter), ref jInput);

                return _comunicacionEstrategicaBl.GetFormDirectivo(jInput);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        [HttpGet, Route("getformmanagement")]
        public List<FormDto> GetFormManagement(int idSimulator)
        {
            try
            {
                var jInput = new JSimulationUserDto { IdSimulador = idSimulator };
                GetDatosUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter), ref jInput);

                return _comunicacionEstrategicaBl.GetFormManagement(jInput);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        [HttpGet, Route("getformoperative")]
        public List<FormDto> GetFormOperative(int idSimulator)
        {
            try
            {
                var jInput = new JSimulationUserDto { IdSimulador = idSimulator };
                GetDatosUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter), ref jInput);

                return _comunicacionEstrategicaBl.GetFormOperative(jInput);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Returns the feedback view as one JComunicacionEstrategicaDto rather than a list of
        /// forms.
        /// </summary>
        [HttpGet, Route("getformfeedback")]
        public JComunicacionEstrategicaDto GetFormFeedback(int idSimulator)
        {
            try
            {
                var jInput = new JSimulationUserDto { IdSimulador = idSimulator };
                GetDatosUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter), ref jInput);

                return _comunicacionEstrategicaBl.GetFormFeedback(jInput);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Sends the check two views of the same user, plus the step from the query string. One is
        /// the JSimulationUserDto filled by GetDatosUser; the other is a DatosUserDto built here.
        /// </summary>
        [HttpGet, Route("getvaliddirectivo")]
        public bool GetvalidDirectivo(int idSimulator, int step)
        {
            try
            {

                // Id, Grupo and RolId are copied into DatosUserDto. SubGrupo is not, and Grupal is
                // set to false.
                var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                var input = new DatosUserDto
                {
                    SimuladorId = idSimulator,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo,
                    Grupal = false,
                    RolId = user.RolId
                };

                var jInput = new JSimulationUserDto { IdSimulador = idSimulator };
                GetDatosUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter), ref jInput);

                return _comunicacionEstrategicaBl.GetvalidDirectivo(jInput, step, input);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Generic form read; the step number decides which form the business layer returns.
        /// </summary>
        [HttpGet, Route("getform")]
        public List<FormDto> GetForm(int idSimulator, int step)
        {
            try
            {

                var jInput = new JSimulationUserDto { IdSimulador = idSimulator };
                GetDatosUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter), ref jInput);

                return _comunicacionEstrategicaBl.GetForm(jInput, step);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// The matrix query takes a DatosUserDto, so RolId is passed but the HasGrupal flag
        /// computed in GetDatosUser is not.
        /// </summary>
        [HttpGet, Route("getselectmatriz")]
        public MatrizFormDto GetSelectMatriz(int idSimulator, int step)
        {
            try
            {

                var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                var input = new DatosUserDto
                {
                    SimuladorId = idSimulator,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo,
                    Grupal = false,
                    RolId = user.RolId
                };

                return _comunicacionEstrategicaBl.SelectMatriz(input, step);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Tutor results are read for the caller's group and role within the given simulator.
        /// </summary>
        [HttpGet, Route("listTutoResult")]
        public List<tutorResultadosDto> listTutoResult(int idSimulator)
        {
            try
            {
                var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                var input = new DatosUserDto
                {
                    SimuladorId = idSimulator,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo,
                    Grupal = false,
                    RolId = user.RolId
                };

                return _comunicacionEstrategicaBl.listTutoResult(input);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// GetDatosUser writes the caller's id, section, subgroup and group flag over the posted
        /// body after binding. When a user is found, those values come from the token rather than
        /// the client.
        /// </summary>
        [HttpPost, Route("savefichatecnica")]
        public IHttpActionResult SaveFichaTecnica(JSimulationUserDto input)
        {

            try
            {
                // A missing body gives 404 rather than a business call.
                if (input != null)
                {

                    GetDatosUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter), ref input);

                    return Ok(_comunicacionEstrategicaBl.SaveFichaTecnica(input));
                }
                // Reached only when the body is null.
                return NotFound();
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }

        }

        public IHttpActionResult SaveFormDirectivo(TransactionDto input)
        {

            try
            {
                if (input != null)
                {

                    // A fresh user DTO is filled from the token and attached to the transaction as
                    // JsonUser.
                    var jSimulationDto = new JSimulationUserDto();

                    GetDatosUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter), ref jSimulationDto);

                    input.JsonUser = jSimulationDto;

                    // The business result is returned in the 200 body, as in SaveFichaTecnica.
                    return Ok(_comunicacionEstrategicaBl.SaveFormDirective(input));
                }
                return NotFound();
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// The form list comes from the body; section, simulator and step come from the query
        /// string. The token is read before the null check on the list.
        /// </summary>
        [HttpPost, Route("saveform")]
        public IHttpActionResult SaveForm(List<FormDto> input, string IdSeccion, int idSimulator, int step)
        {

            try
            {

                var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                if (input != null)
                {
                    var paramInputDesempeno = new DatosUserDto
                    {
                        SimuladorId = idSimulator,
                        IdentAlumno = user.Id,
                        Grupo = user.Grupo,
                        Grupal = false,
                        RolId = user.RolId
                    };

                    // The business result is not returned; the client receives an empty 200.
                    var resultDesempeno = _comunicacionEstrategicaBl.SaveFormManagement(input, IdSeccion, paramInputDesempeno, step);

                    return Ok();

                }
                return NotFound();
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Same flow as SaveForm, but stored through SaveFormUser.
        /// </summary>
        [HttpPost, Route("saveformuser")]
        public IHttpActionResult SaveFormUser(List<FormDto> input, string IdSeccion, int idSimulator, int step)
        {

            try
            {

                var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                if (input != null)
                {
                    var paramInputDesempeno = new DatosUserDto
                    {
                        SimuladorId = idSimulator,
                        IdentAlumno = user.Id,
                        Grupo = user.Grupo,
                        Grupal = false,
                        RolId = user.RolId
                    };

                    var resultDesempeno = _comunicacionEstrategicaBl.SaveFormUser(input, IdSeccion, paramInputDesempeno, step);

                    return Ok();

                }
                return NotFound();
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Same flow again, stored through SaveUserOperative.
        /// </summary>
        [HttpPost, Route("saveuser")]
        public IHttpActionResult SaveUser(List<FormDto> input, string IdSeccion, int idSimulator, int step)
        {

            try
            {

                var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                if (input != null)
                {
                    var paramInputDesempeno = new DatosUserDto
                    {
                        SimuladorId = idSimulator,
                        IdentAlumno = user.Id,
                        Grupo = user.Grupo,
                        Grupal = false,
                        RolId = user.RolId
                    };

                    var resultDesempeno = _comunicacionEstrategicaBl.SaveUserOperative(input, IdSeccion, paramInputDesempeno, step);

                    return Ok();

                }
                return NotFound();
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// The guard here is on the resolved user, not on the posted list. Only the section, the
        /// user data and the step are passed to SaveFormFinish.
        /// </summary>
        [HttpPost, Route("saveformfinish")]
        public IHttpActionResult SaveFormFinish(List<FormDto> input, string IdSeccion, int idSimulator, int step)
        {

            try
            {

                var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                // A null user gives 404; otherwise the finish call runs and an empty 200 follows.
                if (user != null)
                {
                    var paramInputDesempeno = new DatosUserDto
                    {
                        SimuladorId = idSimulator,
                        IdentAlumno = user.Id,
                        Grupo = user.Grupo,
                        Grupal = false,
                        RolId = user.RolId
                    };

                    var resultDesempeno = _comunicacionEstrategicaBl.SaveFormFinish(
                        IdSeccion, paramInputDesempeno, step);

                    return Ok();

                }
                return NotFound();
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }

        }


        /// <summary>
        /// Saves the posted matrix with section and step for the caller. As in SaveFormFinish, only
        /// a null user gives 404.
        /// </summary>
        [HttpPost, Route("savematriz")]
        public IHttpActionResult SaveMatriz(MatrizFormDto input, string IdSeccion, int idSimulator, int step)
        {

            try
            {

                var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                if (user != null)
                {
                    var paramInputDesempeno = new DatosUserDto
                    {
                        SimuladorId = idSimulator,
                        IdentAlumno = user.Id,
                        Grupo = user.Grupo,
                        Grupal = false,
                        RolId = user.RolId
                    };

                    var resultDesempeno = _comunicacionEstrategicaBl.SaveUserMatriz(input, IdSeccion, paramInputDesempeno, step);

                    return Ok();

                }
                return NotFound();
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Fills the given JSimulationUserDto in place from the user record. HasGrupal is true only
        /// when RolId is 4: a user with RolId 3 gets false, one with RolId 4 gets true. IdSeccion
        /// takes the user's Grupo, IdUsuario the Id and IdSubgrupo the SubGrupo.
        /// </summary>
        private void GetDatosUser(ClaimsPrincipal user,ref JSimulationUserDto input) {

            var usuario = _genericController.GetUser(user);
            // With no user found, the input keeps the values it came with: the simulator id on
            // reads, the client's own fields on SaveFichaTecnica.
            if (usuario != null)
            {
                input.HasGrupal = usuario.RolId == 4;
                input.IdUsuario = usuario.Id;
                input.IdSeccion = usuario.Grupo;
                input.IdSubgrupo = usuario.SubGrupo;
            }
        }

    }
}
