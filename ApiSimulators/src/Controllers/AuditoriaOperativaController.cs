/*
 * Serves one JWT-protected GET endpoint that returns the calling user's saved data for simulator
 * 32 at step 1. It resolves the user from the bearer token, builds a DatosUserDto, loads the
 * stored JSON through the business layer and deserializes it. When the internal control questions
 * are absent, the business layer fills the tables before the result is returned.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;


using Cytevia.Bl;
using Cytevia.Dto;
using ApiSimulators.Utilities;

namespace ApiSimulators.Controllers
{
    [RoutePrefix("api/auditoriaoperativa")]
    [MyCorsPolicy]
    [JwtAuthentication]
    public class AuditoriaOperativaController : ApiController
    {
        #region Private Variables

        /// <summary>
        /// Instantiated directly per controller instance rather than injected.
        /// </summary>
        private readonly GenericController _genericController = new GenericController();
        private readonly IAuditoriaOperativaBl _auditoriaOperativaBl = new AuditoriaOperativaBl();
        private readonly IGenericBl _genericBl = new GenericBl();

        //ID DEL SIMULADOR DISEÑADO
        private readonly int SIMULADORID = 32;

        #endregion

        [HttpGet]
        [Route("selectdatasimulation")]
        public AuditoriaOperativaDto SelectDataSimulation()
        {
            try
            {
                //Get the current user
                var usert = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                // Student, group, subgroup and role come from the token's user; PasoId is always 1
                // here.
                var dataUser = new DatosUserDto
                {
                    SimuladorId = SIMULADORID,
                    IdentAlumno = usert.Id,
                    Grupo = usert.Grupo,
                    SubGrupo = usert.SubGrupo,
                    RolId = usert.RolId,
                    PasoId = 1
                };

               
                var informacion = new AuditoriaOperativaDto();

                //Get the task data
                var tasks = _auditoriaOperativaBl.SelectDataSimulation(dataUser,false);

                //Convert the string json to object
                informacion = Util.GetObjectFromJson<AuditoriaOperativaDto>(tasks.DatosVarsJson);

                // Null questions mean the stored JSON lacks the internal control tables, so the
                // business layer builds them from the user data.
                if(informacion.ResourceData.ControlInternoPorAreasPreguntas == null)
                {
                    informacion = _auditoriaOperativaBl.GetControlInternoTablas(informacion,dataUser);

                }

                return informacion;

            }
            catch (Exception ex)
            {
                // Rethrows as a new Exception carrying only the original message.
                throw new Exception(ex.Message);
            }
        }

    }
}
