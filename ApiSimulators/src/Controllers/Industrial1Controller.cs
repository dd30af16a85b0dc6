/*
 * Serves the HTTP endpoints of simulator 9 under api/industrial1. Through them a caller reads its
 * simulation state, manages group parameterization and schedules plays. Actions that need the
 * caller read the bearer token from the Authorization header and resolve it to a UserDto through
 * JwtManager and GenericController. They copy its id, group, subgroup and role into a DatosUserDto
 * for the business layer. Stored state is JSON text that Util turns into an Industrial1Dto, while
 * posted state arrives Base64-encoded and is decoded as UTF-8 before it is saved. Each action
 * catches any exception and throws a new Exception built from its message.
 */
using Cytevia.Bl;
using Cytevia.Dto;
using Cytevia.Dto.Generic;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web;
using System.Web.Http;
using ApiSimulators.Utilities;

namespace ApiSimulators.Controllers
{
    /// <summary>
    /// The route prefix, CORS policy and JWT authentication attributes on the class apply to every
    /// action below.
    /// </summary>
    [RoutePrefix("api/industrial1")]
    [Utilities.MyCorsPolicy]
    [Utilities.JwtAuthentication]
    public class Industrial1Controller : ApiController
    {
        private readonly GenericController _genericController = new GenericController();
        private readonly IIndustrial1Bl _industrial1Bl = new Industrial1Bl();
        private readonly IGenericBl _genericBl = new GenericBl();
        /// <summary>
        /// Simulator id used by the two actions that take no simulator id from the request; the
        /// other actions read it from their input or query.
        /// </summary>
        private readonly int SIMULADORID = 9;

        [HttpGet]
        [Route("selectdatossimulacion")]
        public Industrial1Dto SelectDatosSimulacion()
        {
            try
            {
                UserDto usuario = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                // The lookup is made for step 1, whatever step the user is on.
                DatosUserDto datosUser = new DatosUserDto { SimuladorId = SIMULADORID, IdentAlumno = usuario.Id, Grupo = usuario.Grupo, SubGrupo = usuario.SubGrupo, RolId = usuario.RolId, PasoId = 1 };
                Industrial1Dto industrial1 = new Industrial1Dto();
                DatosSimulacionDto datosSimulacion = _industrial1Bl.SelectDatosSimulacion(datosUser, false);
                industrial1 = Util.GetJsonSimuladorIndustrial1(datosSimulacion.DatosVarsJson);
                // Only when the play list holds exactly one entry whose Jugo flag is false does
                // CompararConParametrosOriginales get the state with the group and simulator, and
                // its result replaces the deserialized object; a null list or any other count
                // leaves the state as stored.
                if (industrial1.Jugadas != null && industrial1.Jugadas.Count == 1 && !industrial1.Jugadas[0].Jugo)
                {
                    industrial1 = _industrial1Bl.CompararConParametrosOriginales(datosUser.Grupo, datosUser.SimuladorId, industrial1);
                }
                // A parameterized state with EmpresaId 0 gets the company assigned to the user's
                // group for the user's role; the value is set on the returned object only and is
                // not saved by this action.
                if (industrial1.Parametrizado && industrial1.EmpresaId == 0)
                {
                    industrial1.EmpresaId=_industrial1Bl.SelectEmpresaGrupo(datosUser, usuario.RolId).Empresa;
                }
                return industrial1;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        [HttpGet]
        [Route("getestructjson")]
        public Industrial1Dto GetEstructJson(string idGrupo, int idSimulador)
        {
            try
            {
                // Returns the group's stored structure for the given simulator, deserialized the
                // same way as a user's simulation state.
                return Util.GetJsonSimuladorIndustrial1(_industrial1Bl.GetEstructJson(idGrupo, idSimulador));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        [HttpGet]
        [Route("selectvalidacionparametrizacion")]
        public List<JugadaGrupoDto> SelectValidacionParametrizacion()
        {
            try
            {
                UserDto usuario = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                return _industrial1Bl.SelectJugadas(usuario.Grupo, SIMULADORID);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        [HttpGet]
        [Route("selectjugadasestudiantesgrupo")]
        public List<ReporteSimulacionEstudiante> SelectJugadasEstudiantesGrupo(string grupo, int simuladorid)
        {
            try
            {
                List<ReporteSimulacionEstudiante> lstdatosestudiantes = new List<ReporteSimulacionEstudiante>();
                lstdatosestudiantes = _industrial1Bl.SelectJugadasEstudiantesGrupo(grupo, simuladorid);
                return lstdatosestudiantes;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Builds a run of consecutive plays from one start date, then updates or inserts the whole
        /// list in one business-layer call.
        /// </summary>
        [HttpPost]
        [Route("insertfechasjugadas")]
        public IHttpActionResult InsertFechasJugadas(CondicionesInicialesDto input)
        {
            try
            {             
                List<CondicionesInicialesDto> condicionesiniciales = new List<CondicionesInicialesDto>();
                DateTime fechanicial = input.FechaInicial;
                // A zero or negative Dias or CantJugadas falls back to 6; Dias is a double, so a
                // fractional length shifts every later start by part of a day.
                double dias = input.Dias <= 0 ? 6 : input.Dias;
                int cantJugadas = input.CantJugadas <= 0 ? 6 : input.CantJugadas;
                // Each play ends Dias days plus 23 hours after it starts, and the next one starts
                // Dias + 1 days after the previous start; with Dias 6 and a first start at day 0
                // 00:00, play 1 runs to day 6 23:00 and play 2 runs from day 7 00:00 to day 13
                // 23:00.
                DateTime fechaFinJugada = fechanicial.AddDays(dias);
                fechaFinJugada = fechaFinJugada.AddHours(23);
                int orden = 1;
                for (int i = 0; i < cantJugadas; i++)
                {
                    CondicionesInicialesDto condicion = new CondicionesInicialesDto
                    {
                        FechaInicial = fechanicial,
                        FechaFinal = fechaFinJugada,
                        FechaRegistro = input.FechaRegistro,
                        DineroInicial = input.DineroInicial ?? 0,
                        Orden = orden,
                        SimuladorId = input.SimuladorId
                    };
                    orden++;
                    fechanicial = fechanicial.AddDays(dias + 1);                  
                    fechaFinJugada = fechanicial.AddDays(dias);
                    fechaFinJugada = fechaFinJugada.AddHours(23);
                    condicionesiniciales.Add(condicion);
                }
                // A non-null FechaRegistro sends the list to UpdJugadas; without it the list goes
                // to InsertFechasJugadas.
                if (input.FechaRegistro != null)
                {
                    _industrial1Bl.UpdJugadas(condicionesiniciales);
                }
                else
                {
                    _industrial1Bl.InsertFechasJugadas(condicionesiniciales);
                }
                return Ok();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        [HttpPost]
        [Route("updempresas")]
        public IHttpActionResult UpdEmpresas(DataDto input)
        {
            try
            {
                // JsonData must be Base64 text; malformed input makes Convert throw
                // FormatException, which the catch rewraps.
                string decodedString = Encoding.UTF8.GetString(Convert.FromBase64String(input.JsonData));
                UserDto usuario = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                DatosUserDto datosUser = new DatosUserDto { SimuladorId = input.SimuladorId, IdentAlumno = usuario.Id, Grupo = usuario.Grupo, SubGrupo = usuario.SubGrupo, RolId = usuario.RolId, PasoId = input.PasoId, DatosVarsJson = decodedString };
                // The decoded JSON is stored as the caller's simulation state for the simulator
                // and step given in the request.
                _genericBl.UpdateSimulacion(datosUser);
                return Ok();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + "\n" + ex.Data?.ToString());
            }
        }

        [HttpPost]
        [Route("restauraradatosiniciales")]
        public IHttpActionResult RestaurarADatosIniciales(DataDto input)
        {
            try
            {
                string decodedString = Encoding.UTF8.GetString(Convert.FromBase64String(input.JsonData));
                UserDto usuario = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                DatosUserDto datosUser = new DatosUserDto { SimuladorId = input.SimuladorId, IdentAlumno = usuario.Id, Grupo = usuario.Grupo, SubGrupo = usuario.SubGrupo, RolId = usuario.RolId, PasoId = input.PasoId, DatosVarsJson = decodedString };
                // Same decoding and user data as UpdEmpresas, but handed to
                // RestaurarADatosIniciales instead of the generic update.
                _industrial1Bl.RestaurarADatosIniciales(datosUser);
                return Ok();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        [HttpPost]
        [Route("updparametrizaciondefecto")]
        public IHttpActionResult UpdParametrizacionDefecto(EstructuJsonGrupoDto input)
        {
            try
            {
                // The group structure goes straight to the business layer; this action and
                // UpdJsonGrupo read no user from the token.
                _industrial1Bl.RestaurarParametrizacion(input);
                return Ok();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        [HttpPost]
        [Route("updjsongrupo")]
        public IHttpActionResult UpdJsonGrupo(EstructuJsonGrupoDto input)
        {
            try
            {
                _industrial1Bl.ModificarParametrizacionGrupo(input);
                return Ok();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
