/*
 * Serves the endpoints of a commercial and marketing game under api/juegocomercialmercadeo, where
 * the simulator id comes from each request. The caller is resolved from the bearer token through
 * JwtManager and GenericController. State edits follow one read-modify-write pattern: decode a
 * Base64 UTF-8 payload, load the stored JSON for the user, change part of it, serialize it back
 * with Util and save it through ActualizarSimulacion. Play dates for a group are read with
 * SelectJugadas and inserted or updated one at a time. Most actions catch any exception and throw
 * a new Exception carrying only its message.
 */
using Cytevia.Bl;
using Cytevia.Dto;
using System;
using System.Linq;
using System.Text;
using System.Web.Http;
using ApiSimulators.Utilities;
using System.Collections.Generic;
using Cytevia.Dto.Generic;

namespace ApiSimulators.Controllers
{
    [Utilities.JwtAuthentication]
    [RoutePrefix("api/juegocomercialmercadeo")]
    [Utilities.MyCorsPolicy]
    public class JuegoComercialMercadeoController : ApiController
    {
        private readonly IJuegoComercialMercadeoBl _juegocomercialmercadeoBl = new JuegoComercialMercadeoBl();
        private readonly IGenericBl _genericBl = new GenericBl();
        private readonly GenericController _genericController = new GenericController();

        [Utilities.JwtAuthentication]
        [HttpGet]
        [Route("selectdatossimulacion")]
        public JuegoComercialMercadeoDto SelectDatosSimulacion(int simuladorId)
        {
            try
            {
                UserDto usuario = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                DatosUserDto datosUser = new DatosUserDto { SimuladorId = simuladorId, IdentAlumno = usuario.Id, Grupo = usuario.Grupo, RolId = usuario.RolId, SubGrupo = usuario.SubGrupo };
                JuegoComercialMercadeoDto juegocomercialmercadeo = new JuegoComercialMercadeoDto();
                DatosSimulacionDto datosSimulacion = _juegocomercialmercadeoBl.SelectDatosSimulacion(datosUser, false);
                juegocomercialmercadeo = Util.GetJsonJuegoComercialMercadeo(datosSimulacion.DatosVarsJson);
                // With no products in the stored state, SeleccionDatos is asked for the user's
                // data and its result is returned instead; this action saves nothing.
                if(juegocomercialmercadeo.Productos.Count== 0)
                {
                    juegocomercialmercadeo=_juegocomercialmercadeoBl.SeleccionDatos(datosUser);
                }
                return juegocomercialmercadeo;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        [Utilities.JwtAuthentication]
        [HttpGet]
        [Route("obtenerfecha")]
        public List<JugadaGrupoDto> ObtenerFecha(string idGrupo)
        {
            // This action has no try/catch, so exceptions from SelectJugadas reach the framework
            // unwrapped.
            return _juegocomercialmercadeoBl.SelectJugadas(idGrupo);
        }

        [Utilities.JwtAuthentication]
        [HttpGet]
        [Route("selectestudiantes")]
        public List<JugadorDto> SelectEstudiantes(int simuladorId, string grupo)
        {
            try
            {
                return _juegocomercialmercadeoBl.SelectGrupoEstudiantes(simuladorId, grupo);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Toggles a finished play's Estado for the caller's own group and returns 0 when the group
        /// differs from the caller's or does not have exactly six plays, 1 when the selected play
        /// has not ended, and 2 when it was toggled and saved.
        /// </summary>
        [Utilities.JwtAuthentication]
        [HttpGet]
        [Route("habilitajugada")]
        public int HabilitaJugada(string grupo, int jugada)
        {
            try
            {
                int estado = 0;
                UserDto usuario = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                if (grupo != usuario.Grupo)
                {
                    return estado;
                }
                List<JugadaGrupoDto> jugadas = _juegocomercialmercadeoBl.SelectJugadas(grupo);
                if(jugadas.Count == 6)
                {
                    // jugada is a zero-based index into the six plays, so valid values are 0 to 5;
                    // any other value makes the indexer throw, and the catch rewraps it.
                    JugadaGrupoDto jugadasSelect = jugadas[jugada];
                    // FechaFin is compared with the server's local time; a play ending exactly now
                    // counts as not yet ended.
                    if (jugadasSelect.FechaFin<DateTime.Now)
                    {
                        // Estado is inverted rather than set, so a second call on an ended play
                        // restores it.
                        jugadasSelect.Estado = !jugadasSelect.Estado;
                        _juegocomercialmercadeoBl.UpdJugadas(jugadasSelect);
                        estado = 2;
                    }
                    else
                    {
                        estado = 1;
                    }
                }
                return estado;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Records submitted plays: the payload decodes to a list of JugadaComercialMercadeoDto,
        /// the current state is loaded for the user, GuardaRegistro combines them, and its result
        /// is serialized and saved as the new state.
        /// </summary>
        [Utilities.JwtAuthentication]
        [HttpPost]
        [Route("jugada")]
        public IHttpActionResult Jugada(ModelJuegoComercialDto input)
        {
            try
            {
                UserDto usuario = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                byte[] data = Convert.FromBase64String(input.Data);
                string decodedString = Encoding.UTF8.GetString(data);

                List<JugadaComercialMercadeoDto> jugadaSelect = Util.GetJsonJugadaJuegoComercialMercadeo(decodedString);
                // SubGrupo is left unset here, as in NombreEmpresa and NombreProductos.
                DatosUserDto datosUser = new DatosUserDto { SimuladorId = input.SimuladorId, IdentAlumno = usuario.Id, Grupo = usuario.Grupo, RolId = usuario.RolId };
                JugadasComercialMercadeoDto jugadasSelect = new JugadasComercialMercadeoDto();
                jugadasSelect.Jugada = jugadaSelect;
                JuegoComercialMercadeoDto resource = Util.GetJsonJuegoComercialMercadeo(_juegocomercialmercadeoBl.SelectDatosSimulacion(datosUser, false).DatosVarsJson);

                var jugadasupdate = _juegocomercialmercadeoBl.GuardaRegistro(jugadasSelect, jugadaSelect, resource);

                datosUser.DatosVarsJson = Util.SetJsonJuegoComercialMercadeo(jugadasupdate);
                _juegocomercialmercadeoBl.ActualizarSimulacion(datosUser);
                return Ok();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        [Utilities.JwtAuthentication]
        [HttpPost]
        [Route("nombreempresa")]
        public IHttpActionResult NombreEmpresa(ModelJuegoComercialDto input)
        {
            try
            {
                UserDto usuario = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                byte[] data = Convert.FromBase64String(input.Data);
                string decodedString = Encoding.UTF8.GetString(data);

                DatosUserDto datosUser = new DatosUserDto { SimuladorId = input.SimuladorId, IdentAlumno = usuario.Id, Grupo = usuario.Grupo, RolId = usuario.RolId };
                JuegoComercialMercadeoDto nombreempresa = Util.GetJsonJuegoComercialMercadeo(decodedString);
                JuegoComercialMercadeoDto resource = Util.GetJsonJuegoComercialMercadeo(_juegocomercialmercadeoBl.SelectDatosSimulacion(datosUser, false).DatosVarsJson);
                // The posted JSON is parsed as a whole game state, but only the company name is
                // copied onto the stored state before it is saved; the rest of the payload is
                // ignored.
                resource.DatosGeneralesComercialYMercadeo.Empresa = nombreempresa.DatosGeneralesComercialYMercadeo.Empresa;
                datosUser.DatosVarsJson = Util.SetJsonJuegoComercialMercadeo(resource);
                _juegocomercialmercadeoBl.ActualizarSimulacion(datosUser);
                return Ok();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        [Utilities.JwtAuthentication]
        [HttpPost]
        [Route("nombreproductos")]
        public IHttpActionResult NombreProductos(ModelJuegoComercialDto input)
        {
            try
            {
                UserDto usuario = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                byte[] data = Convert.FromBase64String(input.Data);
                string decodedString = Encoding.UTF8.GetString(data);

                DatosUserDto datosUser = new DatosUserDto { SimuladorId = input.SimuladorId, IdentAlumno = usuario.Id, Grupo = usuario.Grupo, RolId = usuario.RolId };
                JuegoComercialMercadeoDto nombreproductos = Util.GetJsonJuegoComercialMercadeo(decodedString);
                JuegoComercialMercadeoDto resource = Util.GetJsonJuegoComercialMercadeo(_juegocomercialmercadeoBl.SelectDatosSimulacion(datosUser, false).DatosVarsJson);
                // Same read-modify-write as NombreEmpresa, copying only NombreProductos from the
                // posted state.
                resource.DatosGeneralesComercialYMercadeo.NombreProductos = nombreproductos.DatosGeneralesComercialYMercadeo.NombreProductos;
                datosUser.DatosVarsJson = Util.SetJsonJuegoComercialMercadeo(resource);
                _juegocomercialmercadeoBl.ActualizarSimulacion(datosUser);
                return Ok();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Stores the caller's group play dates: while the group has fewer than six plays, each
        /// date becomes a new play with Estado false and DineroInicial 0; once six exist, each date
        /// overwrites the play at the position given by its Orden.
        /// </summary>
        [Utilities.JwtAuthentication]
        [HttpPost]
        [Route("insertafechas")]
        public IHttpActionResult InsertaFechas(ModelJuegoComercialDto input)
        {
            try
            {
                UserDto usuario = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                byte[] data = Convert.FromBase64String(input.Data);
                string decodedString = Encoding.UTF8.GetString(data);
                FechasJuegoComercialDto fechas = Util.GetFechasJuegoComercial(decodedString);

                // The group's plays are read once before the loop, so inserts made inside it do
                // not move later iterations to the update branch.
                List<JugadaGrupoDto> jugadasEstudiante = _juegocomercialmercadeoBl.SelectJugadas(usuario.Grupo);
                // Only the first entry's Id is used, as the base for new play ids.
                List<JugadaGenericDto> jugada = _juegocomercialmercadeoBl.OrdenesJugada(input.SimuladorId);
                for(int i=0; i < fechas.Fechas.Count; i++)
                {
                    JugadaGrupoDto jugadaDtoEstudiante = new JugadaGrupoDto { FechaInicio = fechas.Fechas[i].FechaInicial, FechaFin = fechas.Fechas[i].FechaFinal, Estado = false, DineroInicial = 0.0M,
                        CreadoPor = usuario.Id, IdGrupo = usuario.Grupo, IdJugada = fechas.Fechas[i].Orden};
                    if (jugadasEstudiante.Count < 6)
                    {
                        // With jugada[0].Id of 13, Orden 1 gives IdJugada 13 and Orden 3 gives 15.
                        jugadaDtoEstudiante.IdJugada = jugadaDtoEstudiante.IdJugada + jugada[0].Id - 1;
                        // The end is pushed 23 h 59 min 50 s past FechaFinal, so a date at
                        // midnight ends at 23:59:50 that day; the update branch adds 59 seconds
                        // instead.
                        DateTime auxFechaFin = jugadaDtoEstudiante.FechaFin.AddHours(23).AddMinutes(59).AddSeconds(50);
                        jugadaDtoEstudiante.FechaFin = auxFechaFin;
                        _juegocomercialmercadeoBl.InsertFechasJugadas(jugadaDtoEstudiante);
                    }
                    else
                    {
                        // Orden is one-based here: Orden 1 picks the first of the group's stored
                        // plays and its Id is copied for UpdJugadas; an Orden below 1 or beyond
                        // the list throws.
                        int id = jugadasEstudiante[jugadaDtoEstudiante.IdJugada - 1].Id;
                        jugadaDtoEstudiante.Id = id;
                        DateTime auxFechaFin = jugadaDtoEstudiante.FechaFin.AddHours(23).AddMinutes(59).AddSeconds(59);
                        jugadaDtoEstudiante.FechaFin = auxFechaFin;
                        _juegocomercialmercadeoBl.UpdJugadas(jugadaDtoEstudiante);
                    }
                    
                }
                return Ok();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
