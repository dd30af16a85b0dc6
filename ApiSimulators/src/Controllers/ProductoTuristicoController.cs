/*
 * Serves the tourism-product simulator over HTTP under api/productoturistico, and every action
 * passes its work straight to the product business layer. Three GET actions take a simulator id
 * from the query string and forward it unchanged. All other actions first resolve the caller from
 * the bearer token in the Authorization header. They then build a DatosUserDto from the fixed
 * simulator id 36 and that user's Id and Grupo, and call the matching business method with it.
 * When no user is resolved, those actions skip the business layer and return an empty or default
 * value, so a caller cannot tell an unknown user from a genuinely empty result.
 */
using ApiSimulators.Utilities;
using Cytevia.Bl;
using Cytevia.Bl.ProductoTuristico;
using Cytevia.Dto;
using Cytevia.Dto.ProductoTuristico;
using System;
using System.Collections.Generic;
using System.Web;
using System.Net;
using System.Web.Http;
using System.Web.Http.Results;

namespace ApiSimulators.Controllers
{
    /// <summary>
    /// The prefix is joined with each action's Route, so for example selectfichatecnica is reached
    /// at api/productoturistico/selectfichatecnica. The class-level CORS and JWT attributes apply
    /// to every action, including those without their own JwtAuthentication attribute.
    /// </summary>
    [RoutePrefix("api/productoturistico")]
    [MyCorsPolicy]
    [JwtAuthentication]
    public class ProductoTuristicoController : ApiController
    {
        /// <summary>
        /// These helpers are constructed directly in field initializers rather than supplied from
        /// outside, so changing an implementation means editing these lines. Web API creates a
        /// controller per request by default, so each request also gets its own instances.
        /// </summary>
        private readonly IGenericBl _genericBl = new GenericBl();
        private readonly IProductoTuristicoBI _productoTuristicoBI = new ProductoTuristicoBI();
        /// <summary>
        /// Used here only for GetUser, which turns the principal from the JWT into the user record
        /// whose Id and Grupo key every per-user call.
        /// </summary>
        readonly GenericController _genericController = new GenericController();

        /// <summary>
        /// idSimulador binds from the query string because it is a simple type. No user lookup
        /// happens here, so any authenticated caller can request any simulator id, and whatever
        /// selectParametrizacion returns is sent back as is.
        /// </summary>
        [HttpGet]
        [Route("selectproductoturistico")]
        public ProductoTuristicoDto selectjsonProductoTuristico(int idSimulador)
        {
            var dto = _productoTuristicoBI.selectParametrizacion(idSimulador);

            return dto; 
        }
        /// <summary>
        /// This is keyed by the caller-supplied simulator id, unlike selectSegmentacionMercado
        /// further down, which derives its key from the token's user and the fixed id 36.
        /// </summary>
        [HttpGet]
        [Route("selectsegmentacion")]
        public List<SegmentacionMercadoDto> selectSegmentacion(int idSimulador)
        {
            var segmentacion = _productoTuristicoBI.selectSegmentacion(idSimulador);

            return segmentacion;
        }
        /// <summary>
        /// This is the id-keyed counterpart of selectDistribucion. It returns the same DTO type but
        /// is not tied to the requesting user.
        /// </summary>
        [HttpGet]
        [Route("selectdistribucionproducto")]
        public List<DistribucionProductoDto> selectDistribucionProducto(int idSimulador)
        {
            var distribucion = _productoTuristicoBI.selectDistribucionProducto(idSimulador);

            return distribucion;
        }

        /// <summary>
        /// Informacion del atractivo
        /// </summary>
        [HttpGet]
        [Route("informacionatractivo")]
        public List<QuestionProductoInventarioDto> informacionatractivo()
        {
            // Each parameterless action repeats this chain. Authorization.Parameter is the token
            // text after the scheme, GetPrincipal turns it into a principal, and GetUser maps that
            // to a user. The header must be present, because Parameter is read from it directly. A
            // null user falls through to the empty list below.
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            var result = new List<QuestionProductoInventarioDto>();
            if (user != null)
            {
                // The literal 36 appears in every per-user action in this controller. Changing it
                // in one place alone would leave the actions reading and writing under different
                // simulator ids.
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.selectInventarioTuristico(params1);
            }
            return result;
        }
        [HttpGet]
        [Route("cuestionarioviajero")]
        public List<CuestionarioViajeroDto> cuestionarioViajero()
        {
            // This returns the same DTO list type as selectConteoCuestionarioViajero but uses a
            // different business method, so the two routes can yield different contents for the
            // same user.
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            var result = new List<CuestionarioViajeroDto>();
            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.selectCuestionarioViajero(params1);
            }
            return result;
        }

        [HttpGet]
        [Route("selectcuestionariosviajero")]
        public List<cuestionariosViajeros> selectCuestionariosViajero()
        {
            // This returns the cuestionariosViajeros shape that SaveCuestionarioViajero accepts,
            // so a client can load a questionnaire, edit it and post it back.
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            var result = new List<cuestionariosViajeros>();
            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.selectCuestionariosViajero(params1);
            }
            return result;
        }

        [HttpGet]
        [Route("selectconteocuestionarioviajero")]
        public List<CuestionarioViajeroDto> selectConteoCuestionarioViajero()
        {
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            var result = new List<CuestionarioViajeroDto>();
            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.selectConteoCuestionarioViajero(params1);
            }
            return result;
        }

        [HttpGet]
        [Route("selectfichatecnica")]
        public FichaTecnicaDto selectFichaTecnica()
        {
            // Without a user, this returns a freshly constructed FichaTecnicaDto rather than null,
            // so clients always receive an object whose fields hold their defaults.
            // insertfichatecnica is the write side of this data.
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            var result = new FichaTecnicaDto();
            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.selectFichaTecnica(params1);
            }
            return result;
        }

        /// <summary>
        /// Both this action and selectDefinicionProducto return DefincionProductoDto but call
        /// different business methods. GuardarFormularioDefinicionProducto saves this DTO type.
        /// </summary>
        [JwtAuthentication]
        [HttpGet]
        [Route("definicionproducto")]
        public DefincionProductoDto definicionProducto()
        {
            var res = new DefincionProductoDto();
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.definicionProducto(params1);
            }
            return res;
        }

        [JwtAuthentication]
        [HttpGet]
        [Route("selectserviciosturisticos")]
        public ServiciosTuristicosDto selectServiciosTuristicos()
        {
            // This reads the services that GuardarServiciosProductoTuristico stores. The result
            // arrives as a single DTO rather than a list.
            var res = new ServiciosTuristicosDto();
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };
                return _productoTuristicoBI.selectServiciosTuristicos(params1);
            }
            return res;
        }

        [JwtAuthentication]
        [HttpGet]
        [Route("selectsegmentacionmercado")]
        public List<SegmentacionMercadoDto> selectSegmentacionMercado()
        {
            // This reads the per-user segmentation that GuardaSegmentacion writes. An unknown user
            // gets an empty list.
            var res = new List<SegmentacionMercadoDto>();
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.selectSegmentacionMercado(params1);
            }
            return res;
        }
        [JwtAuthentication]
        [HttpGet]
        [Route("selectdistribucion")]
        public List<DistribucionProductoDto> selectDistribucion()
        {
            // This reads the per-user distribution that GuardaDistribucionProducto writes.
            var res = new List<DistribucionProductoDto>();
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.selectDistribucion(params1);
            }
            return res;
        }

        [HttpGet]
        [Route("countinventario")]
        public int CountInventario()
        {
            // A return of 0 means either that no user was resolved or that the business layer
            // counted zero items. The response does not separate the two cases.
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.CountInventario(params1);
            }
            return 0;

        }

        [HttpGet]
        [Route("countcustionarioviajero")]
        public int CountCustionarioViajero()
        {
            // This follows the same pattern as CountInventario. The route keeps the spelling
            // "countcustionarioviajero", so clients must call it exactly as written.
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.CountCustionarioViajero(params1);
            }
            return 0;

        }

        [HttpGet]
        [Route("countcuestionariorespuestasviajero")]
        public Boolean CountCuestionarioRespuestasViajero()
        {
            // This returns a Boolean instead of a count, and false covers both a missing user and
            // a negative answer from the business layer.
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.CountCuestionarioRespuestasViajero(params1);
            }
            return false;

        }
        [JwtAuthentication]
        [HttpGet]
        [Route("seleccionnumeroencuestas")]
        public int SeleccionNumeroEncuestas()
        {
            // This reads back the number that NumeroEncuestas stores. It returns 0 when no user is
            // resolved.
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.SeleccionNumeroEncuestas(params1);
            }
            return 0;
        }
        [JwtAuthentication]
        [HttpGet]
        [Route("seleccionregion")]
        public string SeleccionRegion()
        {
            // An unresolved user yields an empty string, the same as a user with no stored region.
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.SeleccionRegion(params1);
            }
            return "";
        }

        [HttpGet]
        [Route("selectdefinicionproducto")]
        public DefincionProductoDto selectDefinicionProducto()
        {
            // This returns the same DTO type as definicionProducto but comes from
            // selectDefinicionProducto in the business layer. It also falls back to an empty
            // instance.
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            var result = new DefincionProductoDto();
            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.selectDefinicionProducto(params1);
            }
            return result;
        }
        [HttpGet]
        [Route("definicionproductoitinerario")]
        public List<string> definicionProductoItinerario()
        {
            // This is the only per-user read in this controller that returns null when no user is
            // resolved, so clients get a JSON null here instead of an empty array.
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };
                return _productoTuristicoBI.definicionProductoItinerario(params1);
            }
            return null;
        }

        /// <summary>
        /// The DataUserProductoTuristicoDto comes from the request body. Nothing from the body is
        /// used to identify the student, because identity always comes from the token.
        /// </summary>
        [JwtAuthentication]
        [HttpPost]
        [Route("insertfichatecnica")]
        public bool insertfichatecnica(DataUserProductoTuristicoDto data)
        {
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.InsertSimulationUser(params1, data);
            }
            return false;
        }
        /// <summary>
        /// Despite the route name, this delegates to UpdateSimulationUser, while editInventario
        /// below delegates to EditSimulationUser. Both take the same DTO type, so only the route
        /// decides which business method runs.
        /// </summary>
        [JwtAuthentication]
        [HttpPost]
        [Route("insertinventario")]
        public bool insertInventario(QuestionProductoInventarioDto data)
        {
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.UpdateSimulationUser(params1, data);
            }
            return false;
        }

        /// <summary>
        /// This is the edit counterpart of insertInventario, with the same DTO and the same fixed
        /// simulator id. The result is whatever EditSimulationUser reports, or false without a
        /// user.
        /// </summary>
        [JwtAuthentication]
        [HttpPost]
        [Route("editinventario")]
        public bool editInventario(QuestionProductoInventarioDto data)
        {
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.EditSimulationUser(params1, data);
            }
            return false;
        }

        /// <summary>
        /// The body is the cuestionariosViajeros type returned by selectCuestionariosViajero. It is
        /// passed on unvalidated together with the caller's identity.
        /// </summary>
        [JwtAuthentication]
        [HttpPost]
        [Route("savecuestionarioviajero")]
        public bool SaveCuestionarioViajero(cuestionariosViajeros data)
        {
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.SaveCuestionarioViajero(params1, data);
            }
            return false;
        }

        /// <summary>
        /// The list of attraction names binds from the request body. An empty or null list is
        /// handed to SaveDefinicionProductoAtractivo unchanged, so any handling of it happens
        /// there.
        /// </summary>
        [JwtAuthentication]
        [HttpPost]
        [Route("savedefinicionproductoatractivo")]
        public bool SaveDefinicionProductoAtractivo(List<string> atractivos)
        { 
        
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.SaveDefinicionProductoAtractivo(params1, atractivos);
            }
            return false;
        }

        /// <summary>
        /// Because numeroEncuestas is a simple type, Web API binds it from the query string even on
        /// this POST, for example .../numeroencuestas?numeroEncuestas=5. SeleccionNumeroEncuestas
        /// reads the value back.
        /// </summary>
        [JwtAuthentication]
        [HttpPost]
        [Route("numeroencuestas")]
        public bool NumeroEncuestas(int numeroEncuestas)
        {
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.NumeroEncuestas(params1, numeroEncuestas);
            }
            return false;
        }

        /// <summary>
        /// This accepts a list of CuestionarioViajeroDto from the body, the same type returned by
        /// cuestionarioViajero, so the two routes form a read and save pair.
        /// </summary>
        [JwtAuthentication]
        [HttpPost]
        [Route("guardarcomentariosviajero")]
        public bool GuardarComentariosViajero(List<CuestionarioViajeroDto> cuestionarios)
        {

            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.GuardarComentariosViajero(params1, cuestionarios);
            }
            return false;
        }


        /// <summary>
        /// The business layer receives the whole DefincionProductoDto along with the user key, and
        /// its boolean result is returned directly.
        /// </summary>
        [JwtAuthentication]
        [HttpPost]
        [Route("guardarformulariodefinicionproducto")]
        public bool GuardarFormularioDefinicionProducto(DefincionProductoDto defincionProducto)
        {

            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.GuardarFormularioDefinicionProducto(params1, defincionProducto);
            }
            return false;
        }

        /// <summary>
        /// servicio binds from the body as a complex type, while tipoServicio, a string, binds from
        /// the query string. Both are forwarded so the business layer can tell which kind of
        /// service is being saved.
        /// </summary>
        [JwtAuthentication]
        [HttpPost]
        [Route("guardarserviciosproductoturistico")]
        public bool GuardarServiciosProductoTuristico(ServiciosTuristicosDto servicio, string tipoServicio)
        {

            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.GuardarServiciosProductoTuristico(params1, servicio, tipoServicio);
            }
            return false;
        }

        /// <summary>
        /// This saves the segmentation list that selectSegmentacionMercado later reads for the same
        /// user and simulator id.
        /// </summary>
        [JwtAuthentication]
        [HttpPost]
        [Route("guardasegmentacion")]
        public bool GuardaSegmentacion(List<SegmentacionMercadoDto> segmentacion)
        {
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.GuardaSegmentacion(params1, segmentacion);
            }
            return false;
        }
        /// <summary>
        /// This saves the distribution list read by selectDistribucion. When no user is resolved it
        /// returns false without calling the business layer.
        /// </summary>
        [JwtAuthentication]
        [HttpPost]
        [Route("guardadistribucionproducto")]
        public bool GuardaDistribucionProducto(List<DistribucionProductoDto> distribucion)
        {
            var user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user != null)
            {
                var params1 = new DatosUserDto
                {
                    SimuladorId = 36,
                    IdentAlumno = user.Id,
                    Grupo = user.Grupo
                };

                return _productoTuristicoBI.GuardaDistribucionProducto(params1, distribucion);
            }
            return false;
        }

    }
}
