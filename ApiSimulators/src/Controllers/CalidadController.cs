/*
 * Serves the quality simulator's data to the signed-in user, behind JWT authentication and a CORS
 * policy. Each action reads the user from the bearer token's principal and builds a DatosUserDto
 * fixed to simulator 13 and step 1. It then loads the stored simulation JSON through the business
 * layer and parses it into a CalidadDto. A company lookup by group replaces that result when the
 * parsed data names no company, or when a test starts.
 */
using Cytevia.Bl;
using Cytevia.Dto;
using System;
using System.Web.Http;
using ApiSimulators.Utilities;
using System.Net;
using System.Security.Claims;
using System.Web;

namespace ApiSimulators.Controllers
{
    [RoutePrefix("api/calidad")]
    [ApiSimulators.Utilities.JwtAuthentication]
    [MyCorsPolicy]

    public class CalidadController : ApiController
    {
        private readonly GenericController _genericController = new GenericController();
        private readonly IIndustrial1Bl _industrialBl = new Industrial1Bl();
        private readonly ICalidadBl _calidadBl = new CalidadBl();
        /// <summary>
        /// Simulator id placed in every DatosUserDto this controller builds, so both actions query
        /// the same simulator.
        /// </summary>
        private readonly int SIMULADORID = 13;

        [HttpGet, Route("selectdatossimulacion")]
        public CalidadDto SelectDatosSimulacion()
        {
            try
            {
                // The Authorization header's parameter is turned into a principal and then into
                // the user record. Its id, group, subgroup and role scope the query.
                var u = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));              
                DatosUserDto oInput = new DatosUserDto
                {
                    SimuladorId = SIMULADORID,
                    IdentAlumno = u.Id,
                    Grupo = u.Grupo,
                    SubGrupo = u.SubGrupo,
                    RolId = u.RolId,
                    PasoId = 1,
                };

                var oCalidadDto = new CalidadDto();

                var oDatosSimulacionDto = _calidadBl.SelectDatosSimulacion(oInput, false);

                // Copied onto the input so the group lookup below receives the stored variables
                // along with the user data.
                oInput.DatosVarsJson = oDatosSimulacionDto.DatosVarsJson;
                oCalidadDto = Util.GetJsonSimuladorCalidad(oDatosSimulacionDto.DatosVarsJson);

                // Verificar empresa en empresa grupobase
                if (oCalidadDto.EmpresaId == 0)
                {
                    // When the parsed JSON has EmpresaId 0, the whole DTO is replaced by the
                    // group's company data, looked up with the caller's own role.
                    oCalidadDto = _calidadBl.SelectEmpresaGrupo(oInput, u.RolId);
                }

                return oCalidadDto;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        [HttpGet, Route("datasimulacionprueba")]
        public CalidadDto DataSimulacionPrueba(bool initTest, bool endTest)
        {
            try
            {
                var u = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                
                DatosUserDto oInput = new DatosUserDto
                {
                    SimuladorId = SIMULADORID,
                    IdentAlumno = u.Id,
                    Grupo = u.Grupo,
                    SubGrupo = u.SubGrupo,
                    RolId = u.RolId,
                    PasoId = 1,
                };

                var oCalidadDto = new CalidadDto();

                // endTest takes precedence over initTest. With endTest true, the tutor's data are
                // restored and an empty CalidadDto is returned without reading the simulation,
                // even if initTest is also true.
                if (endTest)
                {
                    oInput.SimuladorId = SIMULADORID;
                    _calidadBl.RestaurarDatosTutor(oInput);
                    return oCalidadDto;
                }

                var oDatosSimulacionDto = _calidadBl.SelectDatosSimulacion(oInput, false);

                oInput.DatosVarsJson = oDatosSimulacionDto.DatosVarsJson;
                oCalidadDto = Util.GetJsonSimuladorCalidad(oDatosSimulacionDto.DatosVarsJson);

                if (initTest)
                {
                    // On test start the lookup gets role 10 instead of the caller's RolId. Its
                    // result replaces the parsed DTO whatever EmpresaId held.
                    oCalidadDto = _calidadBl.SelectEmpresaGrupo(oInput, 10);
                }

                return oCalidadDto;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

    }
}
