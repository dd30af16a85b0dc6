/*
 * Serves the cost-simulator API under api/simuladorcostos, and every action requires JWT
 * authentication. Starting a simulation reads the caller's identity from the bearer token and
 * fetches the variable JSON for that user and simulator through the framework layer. It then hands
 * both to the cost business layer to build the simulation data. The other actions return a step's
 * video URL, the jugadas list and the students of a group.
 */
using System;
using System.Collections.Generic;
using System.Web.Http;
using Cytevia.Bl;
using Cytevia.Dto;
using ApiSimulators.Controllers;
using ApiSimulators.Utilities;

namespace ApiSimulators.Controllers
{
    [RoutePrefix("api/simuladorcostos")]
    [MyCorsPolicy]
    public class SimuladorCostosController : ApiController
    {
        /// Objects
        private readonly ISimuladorCostosBl _simuladorCostosBl = new SimuladorCostosBl();

        private readonly IGenericBl _genericBl = new GenericBl();
        /// <summary>
        /// Maps the JWT principal to a user record holding id, group, subgroup and role.
        /// </summary>
        private readonly GenericController _genericController = new GenericController();

        private readonly IFrameworkUnityBl _frameworkUnityBl = new FrameworkUnityBl();
        /// End Objects
        [JwtAuthentication]
        [HttpGet]
        [Route("createdatasimulation")]
        public SimuladorCostosDto CreateDataSimulation(int simulatorId)
        {
            try
            {
                // Takes the token from the Authorization header's parameter; without that header
                // this access throws, and the catch turns the error into a plain Exception.
                var authorization = Request.Headers.Authorization.Parameter;
                var user = _genericController.GetUser(JwtManager.GetPrincipal(authorization));

                var userDatosDto = new DatosUserDto
                {
                    SimuladorId = simulatorId,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo,
                    RolId = user.RolId,
                    SubGrupo = user.SubGrupo
                     
                };

                // The variable JSON from the framework layer must be copied onto the DTO before
                // CreateDataSimulation runs, because that call receives the same DTO.
                var dataSimulationTemp = _frameworkUnityBl.SelectDataSimulation(userDatosDto);
                userDatosDto.DatosVarsJson = dataSimulationTemp.DatosVarsJson;

                var dataSimulation = new SimuladorCostosDto();
                dataSimulation = _simuladorCostosBl.CreateDataSimulation(userDatosDto);

                userDatosDto.DatosVarsJson = Cytevia.Dto.Util.SetJsonSimuladorCostos(dataSimulation);

                return dataSimulation;
            }
            catch (Exception ex)
            { throw new Exception(ex.Message); }
        }
        [JwtAuthentication]
        [HttpGet]
        [Route("obtenervideo")]
        public string ObtenerVideo(int pasoVideo)
        {
            var paso = _genericBl.GetPaso(pasoVideo, 10);
            var video = paso.UrlVideo;
            return video;
        }
        [JwtAuthentication]
        [HttpGet]
        [Route("obtenerfecha")]
        public List<CondicionesInicialesDto> ObtenerFecha(int simuladorId)
        {
            var fechas = _simuladorCostosBl.SelectJugadas(10);
            return fechas;
        }
        [JwtAuthentication]
        [HttpGet]
        [Route("selectestudiantes")]
        public List<JugadorDto> SelectEstudiantes(int simuladorId, string grupo)
        {
            try
            {
                // Passes the simulator id and group through unchanged.
                return _simuladorCostosBl.SelectGrupoEstudiantes(simuladorId, grupo);
            }
            catch (Exception ex)
            { throw new Exception(ex.Message); }
        }
    }
}
