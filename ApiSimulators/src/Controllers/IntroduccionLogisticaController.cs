/*
 * Serves one endpoint for simulator 35 that returns the caller's logistics resource and sets it up
 * on first access. The stored JSON is loaded for the user named by the token. If nothing usable is
 * found, the business layer assigns a product and cities, and the result is serialized and saved.
 * Later calls find that saved state and only run a consistency check.
 */
using Cytevia.Bl;
using Cytevia.Dto;
using Cytevia.Dto.IntroduccionLogistica;
using System;
using System.Web;
using System.Web.Http;
using ApiSimulators.Utilities;

namespace ApiSimulators.Controllers
{
    [Utilities.JwtAuthentication]
    [RoutePrefix("api/introduccionlogistica")]
    [Utilities.MyCorsPolicy]
    public class IntroduccionLogisticaController : ApiController
    {
        private readonly IFrameworkUnityBl _frameworkUnityBl = new FrameworkUnityBl();
        private readonly IGenericBl _genericBl = new GenericBl();
        private readonly IntroduccionLogisticaBI _introduccionLogisticaBI = new IntroduccionLogisticaBI();
        private readonly GenericController _genericController = new GenericController();
        private readonly int SimuladorId = 35;

        [HttpGet]
        [Route("selectdatasimulation")]
        public IntroduccionLogisticaDto SelectDataSimulation()
        {
            try
            {
                UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                DatosUserDto datosUser = new DatosUserDto { SimuladorId = SimuladorId, IdentAlumno = user.Id, Grupo = user.Grupo, RolId = user.RolId, SubGrupo = user.SubGrupo };
                IntroduccionLogisticaDto resource = new IntroduccionLogisticaDto();
                DatosSimulacionDto datosSimulacion = _frameworkUnityBl.SelectDataSimulation(datosUser);
                datosUser.DatosVarsJson = datosSimulacion.DatosVarsJson;
                resource = Util.GetObjectFromJson<IntroduccionLogisticaDto>(datosUser.DatosVarsJson);
                // A null result and a missing MainProduct both lead to setup;
                // AssignProductAndCities receives the possibly null resource and its return
                // replaces it.
                if (resource == null || resource.MainProduct == null)
                {
                    resource = _introduccionLogisticaBI.AssignProductAndCities(resource, datosUser, user.RolId);
                    datosUser.DatosVarsJson = Util.GetJsonFromObject(resource);
                    _genericBl.UpdateSimulacion(datosUser);
                }
                else
                {
                    // No value from the check is used here; the loaded resource is returned.
                    _introduccionLogisticaBI.CheckResourceDataStillTheSame(resource, datosUser);
                }
                return resource;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
