/*
 * Serves HTTP endpoints under api/programacion for a programming simulator. They read a user's
 * saved simulation state, list a group's plays and students, and save the avatar, the full game
 * state, the shared level template and play dates. Every POST action decodes input.Data from
 * Base64 into UTF-8 JSON and parses it with Util before calling the business layer. The caller's
 * identity comes from the bearer token in the Authorization header, resolved through
 * GenericController. Per-user state lives as a JSON string in DatosVarsJson: it is read with
 * SelectDatosSimulacion and written back with ActualizarSimulacion.
 */
using Cytevia.Bl;
using Cytevia.Dto;
using Cytevia.Dto.Generic;
using System;
using System.Collections.Generic;
using System.Web.Http;
using ApiSimulators.Utilities;
using System.Text;
using System.Linq;

namespace ApiSimulators.Controllers
{
    [JwtAuthentication]
    [RoutePrefix("api/programacion")]
    [MyCorsPolicy]
    public class ProgramacionController : ApiController
    {
        /// <summary>
        /// These business-layer objects are created with the controller instance rather than
        /// injected, so each controller instance holds its own set.
        /// </summary>
        private readonly IProgramacionBl _programacionBl = new ProgramacionBl();
        private readonly IGenericBl _genericBl = new GenericBl();
        private readonly GenericController _genericController = new GenericController();
      
        [JwtAuthentication]
        [HttpGet]
        [Route("selectdatossimulacion")]
        public ProgramacionDto SelectDatosSimulacion(int simuladorId)
        {
            try
            {
                // This reads Request.Headers.Authorization.Parameter directly, so a request
                // without an Authorization header fails here and ends in the catch below.
                var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                var oUserDto = new DatosUserDto
                {
                    SimuladorId = simuladorId,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo,
                   RolId = user.RolId,
                    SubGrupo = user.SubGrupo
                };

                var oProgramacionDto = new ProgramacionDto();
                var datosSimulacion = _programacionBl.SelectDatosSimulacion(oUserDto, false);
                // The saved JSON is parsed first so its PreguntasAsignadas flag can decide which
                // data to return.
                oProgramacionDto = Util.GetJsonProgramacion(datosSimulacion.DatosVarsJson);
                if (!oProgramacionDto.PreguntasAsignadas)
                {
                    // When questions are not yet assigned, the result of SeleccionDatos replaces
                    // the whole DTO, so nothing from the saved JSON is returned in that case.
                    oProgramacionDto = _programacionBl.SeleccionDatos(oUserDto);
                }
                return oProgramacionDto;
            }
            catch (Exception e)
            {
                // The caller receives a plain Exception carrying only the original message; the
                // original exception type and stack trace are not passed on.
                throw new Exception(e.Message);
            }
        }

        [JwtAuthentication]
        [HttpGet]
        [Route("obtenerfecha")]
        public List<JugadaGrupoDto> ObtenerFecha(string idGrupo)
        {
            // Unlike the other actions, this has no try/catch, so business-layer exceptions
            // propagate unchanged.
            return _programacionBl.SelectJugadas(idGrupo);
        }

        [JwtAuthentication]
        [HttpGet]
        [Route("selectestudiantes")]
        public List<JugadorDto> SelectEstudiantes(int simuladorId, string grupo)
        {
            try
            {
                return _programacionBl.SelectGrupoEstudiantes(simuladorId, grupo);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [JwtAuthentication]
        [HttpPost]
        [Route("guardaravatar")]
        public IHttpActionResult GuardarAvatar(ModelProgramacionDto input)
        {
            try
            {
                var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                // Input that is not valid Base64 throws a FormatException here, which the catch
                // turns into a plain Exception.
                var data = Convert.FromBase64String(input.Data);
                var json = Encoding.UTF8.GetString(data);

                var ProgramacionDto = Util.GetJsonProgramacion(json);

                var oUserDto = new DatosUserDto
                {
                    SimuladorId = input.SimuladorId,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo,
                    RolId = user.RolId
                };
                // This is a read-modify-write: the stored state is loaded, only Avatar is taken
                // from the posted JSON, and every other saved field is written back as it was.
                var JsonDtoGuardado = Util.GetJsonProgramacion(_programacionBl.SelectDatosSimulacion(oUserDto, false).DatosVarsJson);
                JsonDtoGuardado.Avatar = ProgramacionDto.Avatar;                
                oUserDto.DatosVarsJson = Util.SetJsonProgramacion(JsonDtoGuardado);
                // ActualizarSimulacion locates the record through the fields set on oUserDto;
                // SubGrupo is not set here, unlike in SelectDatosSimulacion.
                _programacionBl.ActualizarSimulacion(oUserDto);
                return Ok();
            }
            catch (Exception e)
            {
               throw new Exception(e.Message);
            }
        }

        [JwtAuthentication]
        [HttpPost]
        [Route("juego")]
        public IHttpActionResult Juego(ModelProgramacionDto input)
        {
            try
            {
                var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                var data = Convert.FromBase64String(input.Data);
                var json = Encoding.UTF8.GetString(data);

                var ProgramacionDto = Util.GetJsonProgramacion(json);

                var oUserDto = new DatosUserDto
                {
                    SimuladorId = input.SimuladorId,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo,
                    RolId = user.RolId
                };
                var JsonDtoGuardado = Util.GetJsonProgramacion(_programacionBl.SelectDatosSimulacion(oUserDto, false).DatosVarsJson);
                // The posted DTO replaces the whole saved state, so the value loaded on the
                // previous line is not written back.
                JsonDtoGuardado = ProgramacionDto;
                oUserDto.DatosVarsJson = Util.SetJsonProgramacion(JsonDtoGuardado);
                _programacionBl.ActualizarSimulacion(oUserDto);                

                return Ok();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        [JwtAuthentication]
        [HttpPost]
        [Route("guardarprueba")]
        public IHttpActionResult GuardarPrueba(ModelProgramacionDto input)
        {
            try
            {
                var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                // The template is shared by every group, so a student (RolId 5) may not change it.
                if (user.RolId == 5)
                {
                    return Unauthorized();
                }

                var data = Convert.FromBase64String(input.Data);
                var json = Encoding.UTF8.GetString(data);

                var ProgramacionDto = Util.GetJsonProgramacion(json);

                // The template is per simulator rather than per user, so any change here affects
                // every user of that simulator.
                var ObjPostEstruct = _programacionBl.GetEstructuJsonProgramacion(input.SimuladorId);

                var JsonObjPostEstruct = Util.GetJsonProgramacion(ObjPostEstruct.JsonData);

                // Only Niveles is replaced; the template's other fields keep their stored values.
                JsonObjPostEstruct.Niveles = ProgramacionDto.Niveles;
                
                ObjPostEstruct.JsonData = Util.SetJsonProgramacion(JsonObjPostEstruct);

                _programacionBl.SetEstructuJsonProgramacion(ObjPostEstruct);

                return Ok();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }


        [JwtAuthentication]
        [HttpPost]
        [Route("insertafechas")]
        public IHttpActionResult InsertaFechas(ModelProgramacionDto input)
        {
            try
            {
                var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                var data = Convert.FromBase64String(input.Data);
                var json = Encoding.UTF8.GetString(data);

                var listFechas = Util.GetFechasProgramacion(json);

                // Both lists are fetched once before the loop, so rows inserted during the loop do
                // not change the branch taken below.
                var jugadasGrupo = _programacionBl.SelectJugadas(user.Grupo);
                // ordenesJugada[0] is read in the insert branch, so an empty result there throws
                // ArgumentOutOfRangeException.
                var ordenesJugada = _programacionBl.OrdenesJugada(input.SimuladorId);
                for (int i = 0; i < listFechas.Fechas.Count; i++)
                {
                    var oJugada = new JugadaGrupoDto
                    {
                        FechaInicio = listFechas.Fechas[i].FechaInicial,
                        FechaFin = listFechas.Fechas[i].FechaFinal,
                        Estado = false,
                        DineroInicial = default(decimal),
                        CreadoPor = user.Id,
                        IdGrupo = user.Grupo,
                        IdJugada = listFechas.Fechas[i].Orden
                    };
                    // With fewer than 4 stored plays, each date range is inserted as a new play;
                    // otherwise the existing play at position Orden is updated.
                    if (jugadasGrupo.Count < 4)
                    {
                        // Orden is 1-based and is shifted so that Orden 1 maps to the first play
                        // id. For example, with Orden 2 and ordenesJugada[0].Id of 11, IdJugada
                        // becomes 2 + 11 - 1 = 12.
                        oJugada.IdJugada += ordenesJugada[0].Id - 1;
                        // This moves the end to the last second of the same day, so an end at
                        // 00:00:00 becomes 23:59:59 and the whole final day is included.
                        oJugada.FechaFin = oJugada.FechaFin.AddHours(23).AddMinutes(59).AddSeconds(59);
                        _programacionBl.InsertFechasJugadas(oJugada);
                    }
                    else
                    {
                        // Orden is used as a 1-based index into the group's plays, so Orden 3
                        // selects jugadasGrupo[2]; an Orden larger than the list's count throws
                        // ArgumentOutOfRangeException.
                        var idJugada = jugadasGrupo[oJugada.IdJugada - 1].Id;
                        oJugada.Id = idJugada;
                        oJugada.FechaFin = oJugada.FechaFin.AddHours(23).AddMinutes(59).AddSeconds(59);
                        _programacionBl.UpdJugadas(oJugada);
                    }
                }

                return Ok();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
    }
    
}
