/*
 * Exposes the banking-transaction simulator endpoints under api/transaccionesbancarias, each
 * marked for JWT authentication and handing its work to the transactions business layer. Most
 * actions take the bearer token from the Authorization header and resolve the caller through
 * GenericController.GetUser. They then build a DatosUserDto from the simulator id, a student
 * identifier and the caller's group, with Grupal false, which scopes what the business layer reads
 * or saves. When no user is resolved, these actions return null or save nothing.
 */
using ApiSimulators.Controllers;
using ApiSimulators.Utilities;
using Cytevia.Bl;
using Cytevia.Bl.TransaccionesBancarias;
using Cytevia.Dto;
using Cytevia.Dto.TransaccionesBancarias;
using System.Collections.Generic;
using System.Web.Http;

namespace ApiSimulators.Controllers
{
    /// <summary>
    /// Each action's Route is appended to this prefix, so SelectJson answers at
    /// api/transaccionesbancarias/selectjson.
    /// </summary>
    [RoutePrefix("api/transaccionesbancarias")]
    [MyCorsPolicy]
    public class TransaccionesBancariasController : ApiController
    {
        /// Objects
        private readonly ITransaccionesBancariasBl _transaccionesBl = new TransaccionesBancariasBl();

        /// <summary>
        /// The business-layer objects and the helper controller are created along with this
        /// controller and kept for its lifetime.
        /// </summary>
        private readonly IGenericBl _genericBl = new GenericBl();

        /// <summary>
        /// Serves only to turn the principal decoded from the JWT into a user record with Id, Grupo
        /// and RolId.
        /// </summary>
        private readonly GenericController _genericController = new GenericController();
        /// End Objects


        [JwtAuthentication]
        [HttpGet]
        [Route("selectjson")]
        public DataJson SelectJson(int idSimulator)
        {
            // The result depends only on the simulator id, not on who is calling.
            DataJson Respone = _transaccionesBl.selectJson(idSimulator);
            return Respone;
        }

        [JwtAuthentication]
        [HttpGet]
        [Route("selectjson")]
        public void pruebaData()
        {
            _transaccionesBl.pruebaData();
        }

        [JwtAuthentication]
        [HttpPost]
        [Route("savedatajson")]
        public void saveDataJson(DataJson SaveDates)
        {
            // The posted body is passed to the business layer unchanged.
            _transaccionesBl.saveDataJson(SaveDates);
        }
        [JwtAuthentication]
        [HttpPost]
        [Route("savedata")]
        public bool saveData(SaveData data)
        {
            // Parameter is the credential after the scheme, so a header of "Bearer abc" yields
            // "abc".
            var authorization = Request.Headers.Authorization.Parameter;
            var user = _genericController.GetUser(JwtManager.GetPrincipal(authorization));
            if(user != null)
            {

                // The student id and group come from the token, not from the request body, so a
                // caller saves only under their own identity.
                var userDatosDto = new DatosUserDto
                {
                    SimuladorId = data.idSimulator,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo,
                    Grupal = false
                };
                _transaccionesBl.saveData(data, userDatosDto);

            }

            
            // Returns true whether or not a user was resolved and the play was saved.
            return true;
        }

        [JwtAuthentication]
        [HttpGet]
        [Route("playresult")]
        public listData playResult(int idSimulator)
        {
            var authorization = Request.Headers.Authorization.Parameter;
            var user = _genericController.GetUser(JwtManager.GetPrincipal(authorization));
            if (user != null)
            {

                // Results are scoped to the caller's own Id for this simulator.
                var userDatosDto = new DatosUserDto
                {
                    SimuladorId = idSimulator,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo,
                    Grupal = false
                    
                };
                return _transaccionesBl.playResult(userDatosDto);
            }
            
            return null;

        }
        [JwtAuthentication]
        [HttpGet]
        [Route("playresulttutor")]
        public listData playResultTutor(int idSimulator, string datauser)
        {
            var authorization = Request.Headers.Authorization.Parameter;
            var user = _genericController.GetUser(JwtManager.GetPrincipal(authorization));
            // A student (RolId 5) reads only their own results, through playresult.
            if (user != null && user.RolId != 5)
            {

                // IdentAlumno comes from the datauser query value, so a non-student caller can
                // read any student's results within their own group.
                var userDatosDto = new DatosUserDto
                {
                    SimuladorId = idSimulator,
                    IdentAlumno = datauser,
                    Grupo = user.Grupo,
                    Grupal = false
                };
                return _transaccionesBl.playResult(userDatosDto);
            }

            // Returned both for a student caller and when no user is resolved.
            return null;

        }

        [JwtAuthentication]
        [HttpGet]
        [Route("ranking")]
        public List<RankingGame> ranking(int idSimulator, int numeroJugada)
        {
            var authorization = Request.Headers.Authorization.Parameter;
            var user = _genericController.GetUser(JwtManager.GetPrincipal(authorization));
            if (user != null)
            {

                var userDatosDto = new DatosUserDto
                {
                    SimuladorId = idSimulator,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo,
                    Grupal = false
                };
                // The ranking is requested with only the caller's group and the play number.
                return _transaccionesBl.ranking(user.Grupo, numeroJugada);
            }

            return null;
        }
        
        [JwtAuthentication]
        [HttpGet]
        [Route("selectplayuser")]
        public SaveDataPlay selectPlayUser(int idSimulator)
        {
            var authorization = Request.Headers.Authorization.Parameter;
            var user = _genericController.GetUser(JwtManager.GetPrincipal(authorization));
            if (user != null)
            {

                var userDatosDto = new DatosUserDto
                {
                    SimuladorId = idSimulator,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo,
                    Grupal = false
                };
                // Returns the caller's stored play for this simulator.
                return _transaccionesBl.selectPlayUser(userDatosDto);
            }

            return null;
        }



    }



}
