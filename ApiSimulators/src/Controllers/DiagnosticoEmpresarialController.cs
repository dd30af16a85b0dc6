/*
 * Serves HTTP endpoints under api/diagnosticoempresarial that read and save a user's diagnosis
 * simulation data. Most actions first turn the bearer token into a user through the generic
 * controller, then either load that user's stored record for a simulator with ExistUser or build a
 * DatosUserDto key from the token user plus a simulator id taken from the query or the posted
 * body. Read actions deserialize the record's DatosVarsJson with Util.GetDataJsonDiagnostico and
 * return a slice of it or a matrix the business layer computes from it. Write actions hand the key
 * and the posted model to the business layer. Most try/catch blocks rethrow a plain Exception that
 * carries only the original message.
 */
using ApiSimulators.Utilities;
using Cytevia.Bl;
using Cytevia.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Web.Http;

namespace ApiSimulators.Controllers
{
    /// <summary>
    /// Apart from GetList, the actions read the token straight from
    /// Request.Headers.Authorization.Parameter, so they depend on that header being present on the
    /// request.
    /// </summary>
    [RoutePrefix("api/diagnosticoempresarial")]
    [JwtAuthentication]
    [MyCorsPolicy]
    public class DiagnosticoEmpresarialController : ApiController
    {
        /// <summary>
        /// Business-logic object for simulation steps, matrices, rankings, Excel export and saves;
        /// it is created directly in the field initializer, once per controller instance.
        /// </summary>
        private readonly IDiagnosticoEmpresarialBl _diagnosticoEmpBl = new DiagnosticoEmpresarialBl();
        /// <summary>
        /// Used only for ExistUser, which looks up the stored record by simulator, user id, group
        /// and the group flag.
        /// </summary>
        private readonly IGenericBl _genericBl = new GenericBl();
        /// <summary>
        /// Used only for GetUser, which turns the principal from JwtManager.GetPrincipal into a
        /// UserDto, or null when no user can be resolved.
        /// </summary>
        private readonly GenericController _genericController = new GenericController();

        #region Consulta

        /// <summary>
        /// Returns false when the token yields no user; otherwise it returns the result of
        /// RestartDataSimulation for this user and simulator.
        /// </summary>
        [HttpGet]
        [Route("restartsimulation")]
        public bool RestartSimulation(int idSimulator)
        {
            UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user == null) { return false; }
            // SimulacionPrueba is always true here, unlike GetStage, which sets it from the user's
            // role.
            DatosUserDto user1 = new DatosUserDto()
            {
                IdentAlumno = user.Id,
                SimuladorId = idSimulator,
                SimulacionPrueba = true,
                Grupal = user.IsGrupal.GetValueOrDefault(),
                Grupo = user.Grupo,
            };
            return _diagnosticoEmpBl.RestartDataSimulation(user1);
        }

        /// <summary>
        /// Returns null when no user is resolved; otherwise it returns the step that GetStep builds
        /// for the simulator, step number and user key.
        /// </summary>
        [HttpGet]
        [Route("getstage")]
        public EscenarioDiagnosticoDto GetStage(int idSimulator, int stepNumber)
        {
            UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user == null) { return null; }
            bool pruebaSession = false;
            // Any role other than 5 is flagged as a test session. For example, RolId 3 gives
            // pruebaSession true, and RolId 5 leaves it false.
            if (user.RolId != 5) { pruebaSession = true; }
            DatosUserDto user1 = new DatosUserDto()
            {
                IdentAlumno = user.Id,
                SimuladorId = idSimulator,
                SimulacionPrueba = pruebaSession,
                Grupal = user.IsGrupal.GetValueOrDefault(),
                Grupo = user.Grupo,
            };
            return _diagnosticoEmpBl.GetStep(idSimulator, stepNumber, user1);
        }

        /// <summary>
        /// Returns every step for the simulator through GetSteps; SimulacionPrueba is left unset in
        /// the key, unlike the two actions above.
        /// </summary>
        [HttpGet]
        [Route("getstages")]
        public List<EscenarioDiagnosticoDto> GetStages(int idSimulator)
        {
            UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user == null) { return null; }
            DatosUserDto user1 = new DatosUserDto()
            {
                IdentAlumno = user.Id,
                SimuladorId = idSimulator,
                Grupal = user.IsGrupal.GetValueOrDefault(),
                Grupo = user.Grupo,
            };
            return _diagnosticoEmpBl.GetSteps(idSimulator, user1);
        }

        /// <summary>
        /// Reports the step the user's stored record is on, so a client can resume there.
        /// </summary>
        [HttpGet]
        [Route("selectidstep")]
        public int SelectIdStep(int idSimulator)
        {
            try
            {
                UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                if (user == null)
                {
                    // 0 stands for both "no user" and "no stored record", so callers can't tell
                    // the two apart.
                    return 0;
                }
                DatosUserDto datosUser = _genericBl.ExistUser(idSimulator, user.Id, user.Grupo, (user.IsGrupal).GetValueOrDefault());
                if (datosUser != null)
                {
                    return datosUser.PasoId;
                }
                return 0;
            }
            catch (Exception ex)
            {
                // Only the message survives; the original exception type and stack trace are
                // dropped.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Reads no token or user: the result depends only on id and idType.
        /// </summary>
        [HttpGet]
        [Route("getlist")]
        public IList<ListaDto> GetList(int id, int idType)
        {
            try
            {
                return _diagnosticoEmpBl.GetList(id, idType);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        [HttpGet]
        [Route("selectusers")]
        public List<ReporteDiagnosticoDto> SelectUsers(int idSimulador)
        {
            try
            {
                // There is no null check on user, so a user that can't be resolved ends in the
                // catch block and is rethrown as an exception rather than returning null.
                UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
                return _diagnosticoEmpBl.SelectUsers(user.Grupo, idSimulador);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion Consulta

        #region Balanced
        /// <summary>
        /// Returns the balanced scorecard part of the stored simulation JSON, or null when the
        /// record has no JSON yet.
        /// </summary>
        [HttpGet]
        [Route("getbalanced")]
        public BalancedScoreCardDto GetBalanced(int idSimulator)
        {
            try
            {
                UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                // The record is used without a null check, so a missing record makes the next line
                // throw, and that exception is rethrown through the catch block.
                DatosUserDto datosUser = _genericBl.ExistUser(idSimulator, user.Id, user.Grupo, (user.IsGrupal).GetValueOrDefault());

                if (datosUser.DatosVarsJson != null)
                {
                    BalancedScoreCardDto balanced = Util.GetDataJsonDiagnostico(datosUser.DatosVarsJson).BalancedScoreCard;
                    return balanced;
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the base indicators and the scorecard's additional indicators as one list.
        /// </summary>
        [HttpGet]
        [Route("getindicators")]
        public List<IndicadorListaDto> GetIndicators(int idSimulator)
        {
            try
            {
                UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                DatosUserDto datosUser = _genericBl.ExistUser(idSimulator, user.Id, user.Grupo, (user.IsGrupal).GetValueOrDefault());
                if (datosUser.DatosVarsJson != null)
                {
                    List<IndicadorListaDto> indicators = new List<IndicadorListaDto>();
                    EntidadDiagnosticoDto entityDiagnostic = Util.GetDataJsonDiagnostico(datosUser.DatosVarsJson);
                    List<IndicadorListaDto> indicators1 = entityDiagnostic.Indicadores;
                    List<IndicadorListaDto> indicators2 = entityDiagnostic.BalancedScoreCard.IndicadoresAdicionales;
                    // Base indicators come first, then the additional ones. For example, 3 base
                    // and 2 additional give a 5-item list in that order, while a null additional
                    // list gives just the 3.
                    indicators.AddRange(indicators1);
                    if (indicators2 != null)
                    {
                        indicators.AddRange(indicators2);
                    }
                    return indicators;
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion Balanced

        #region Evaluation & Monitoring Status

        /// <summary>
        /// Returns the diagnosis factors whose IdTipo equals idType, with their display fields
        /// mapped.
        /// </summary>
        [HttpGet]
        [Route("getfactors")]
        public IList<FactorDiagnosticoDto> GetFactors(int idSimulator, int idType)
        {
            try
            {
                UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                DatosUserDto datosUser = _genericBl.ExistUser(idSimulator, user.Id, user.Grupo, (user.IsGrupal).GetValueOrDefault());
                if (datosUser.DatosVarsJson != null)
                {
                    // Filtering keeps only the entries of the requested type. An idType with no
                    // matches gives an empty list, not null.
                    List<FactorDiagnosticoDto> assessment = Util.GetDataJsonDiagnostico(datosUser.DatosVarsJson).DataDiagnostico.Where(x => x.IdTipo == idType).ToList();
                    foreach (FactorDiagnosticoDto item in assessment)
                    {
                        // Factor, Dofa and Magnitud on each returned item are overwritten with the
                        // values the Util.Select* helpers return for them.
                        item.Factor = Util.SelectFactor(item.Factor);
                        item.Dofa = Util.SelectDofa(item.Dofa);
                        item.Magnitud = Util.SelectMagnitud(item.Magnitud);
                    }
                    return assessment;
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion Evaluation & Monitoring Status


        /// <summary>
        /// The business layer builds the ranking from the whole deserialized entity and the
        /// requested type.
        /// </summary>
        [HttpGet]
        [Route("getrankings")]
        public IList<FactorDiagnosticoDto> GetRankings(int idSimulator, int idType)
        {
            try
            {
                UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                DatosUserDto datosUser = _genericBl.ExistUser(idSimulator, user.Id, user.Grupo, (user.IsGrupal).GetValueOrDefault());
                if (datosUser.DatosVarsJson == null)
                {
                    return null;
                }
                EntidadDiagnosticoDto entityDiagnostic = Util.GetDataJsonDiagnostico(datosUser.DatosVarsJson);
                return _diagnosticoEmpBl.GetRankings(entityDiagnostic, idType);
            }
            catch
            {
                return null;
            }
        }

        #region GetMatrix

        /// <summary>
        /// Builds the matrix for idType from the stored entity and the record's current step.
        /// </summary>
        [HttpGet]
        [Route("getmatrix")]
        public MatrizDto GetMatrix(int idSimulator, int idType)
        {
            try
            {
                UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                DatosUserDto datosUser = _genericBl.ExistUser(idSimulator, user.Id, user.Grupo, (user.IsGrupal).GetValueOrDefault());
                if (datosUser.DatosVarsJson == null)
                {
                    return null;
                }
                EntidadDiagnosticoDto entityDiagnostic = Util.GetDataJsonDiagnostico(datosUser.DatosVarsJson);
                // The record's PasoId is passed as the step, so the matrix reflects how far the
                // user has progressed. GetMPC, GetDOFA, GetMatrixSpace and GetMatrixCpe pass the
                // step the same way.
                int paso = datosUser.PasoId;
                return _diagnosticoEmpBl.GetMatrix(entityDiagnostic, idType, paso);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same load-and-parse flow as GetMatrix, but without a type argument; GetMatrixMPC
        /// receives the entity and the step.
        /// </summary>
        [HttpGet]
        [Route("getmpc")]
        public MatrizMPCDto GetMPC(int idSimulator)
        {
            try
            {
                UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                DatosUserDto datosUser = _genericBl.ExistUser(idSimulator, user.Id, user.Grupo, (user.IsGrupal).GetValueOrDefault());
                if (datosUser.DatosVarsJson == null)
                {
                    return null;
                }
                EntidadDiagnosticoDto entityDiagnostic = Util.GetDataJsonDiagnostico(datosUser.DatosVarsJson);
                int paso = datosUser.PasoId;
                return _diagnosticoEmpBl.GetMatrixMPC(entityDiagnostic, paso);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds the DOFA matrix from the stored entity and the record's step; it returns null
        /// when there is no JSON yet.
        /// </summary>
        [HttpGet]
        [Route("getdofa")]
        public MatrizDOFADto GetDOFA(int idSimulator)
        {
            try
            {
                UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                DatosUserDto datosUser = _genericBl.ExistUser(idSimulator, user.Id, user.Grupo, (user.IsGrupal).GetValueOrDefault());
                if (datosUser.DatosVarsJson == null)
                {
                    return null;
                }
                EntidadDiagnosticoDto entityDiagnostic = Util.GetDataJsonDiagnostico(datosUser.DatosVarsJson);
                int paso = datosUser.PasoId;
                return _diagnosticoEmpBl.GetMatrixDOFA(entityDiagnostic, paso);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //GetMatrixSpace
        [HttpGet]
        [Route("getmatrixspace")]
        public MatrizSpaceDto GetMatrixSpace(int idSimulator)
        {
            // Loads the record, returns null without JSON, and otherwise passes the entity and the
            // step to GetMatrixSpace.
            try
            {
                UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                DatosUserDto datosUser = _genericBl.ExistUser(idSimulator, user.Id, user.Grupo, (user.IsGrupal).GetValueOrDefault());
                if (datosUser.DatosVarsJson == null)
                {
                    return null;
                }
                EntidadDiagnosticoDto entityDiagnostic = Util.GetDataJsonDiagnostico(datosUser.DatosVarsJson);
                int paso = datosUser.PasoId;
                return _diagnosticoEmpBl.GetMatrixSpace(entityDiagnostic, paso);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //GetGraphicSpace
        [HttpGet]
        [Route("getgraphicspace")]
        public GraficoSpaceDto GetGraphicSpace(int idSimulator)
        {
            // Unlike the matrix actions, the graphic is built from the entity alone, with no step.
            try
            {
                UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                DatosUserDto datosUser = _genericBl.ExistUser(idSimulator, user.Id, user.Grupo, (user.IsGrupal).GetValueOrDefault());
                if (datosUser.DatosVarsJson == null)
                {
                    return null;
                }
                EntidadDiagnosticoDto entityDiagnostic = Util.GetDataJsonDiagnostico(datosUser.DatosVarsJson);
                return _diagnosticoEmpBl.GetGraphicSpace(entityDiagnostic);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same flow as the other matrix actions: load, return null without JSON, parse, then pass
        /// the entity and PasoId to GetMatrixCpe.
        /// </summary>
        [HttpGet]
        [Route("getmatrixcpe")]
        public MatrizCpeDto GetMatrixCpe(int idSimulator)
        {
            try
            {
                UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                DatosUserDto datosUser = _genericBl.ExistUser(idSimulator, user.Id, user.Grupo, (user.IsGrupal).GetValueOrDefault());
                if (datosUser.DatosVarsJson == null)
                {
                    return null;
                }
                EntidadDiagnosticoDto entityDiagnostic = Util.GetDataJsonDiagnostico(datosUser.DatosVarsJson);
                int paso = datosUser.PasoId;
                return _diagnosticoEmpBl.GetMatrixCpe(entityDiagnostic, paso);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Has no try/catch, so any exception from the business layer propagates unchanged.
        /// </summary>
        [HttpGet]
        [Route("generateexcel")]
        public string GenerateExcel(int simulatorId, string fileName, int evaluatedPeriod)
        {
            UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user == null)
            {
                return null;
            }
            // The key holds only identity, simulator and group data; fileName and evaluatedPeriod
            // are passed to GenerateExcel as they are.
            DatosUserDto userEstudiante = new DatosUserDto()
            {
                IdentAlumno = user.Id,
                SimuladorId = simulatorId,
                Grupal = user.IsGrupal.GetValueOrDefault(),
                Grupo = user.Grupo
            };
            byte[] fileGenerate = _diagnosticoEmpBl.GenerateExcel(fileName, userEstudiante, evaluatedPeriod);
            // The file bytes go back Base64-encoded so they can travel as a JSON string; the
            // client has to decode them to get the file.
            return Convert.ToBase64String(fileGenerate);
        }

        #endregion GetMatrix


        /// <summary>
        /// Tells the client whether the user has a stored record with simulation data for this
        /// simulator.
        /// </summary>
        [HttpGet]
        [Route("validinformationuser")]
        public bool ValidInformationUser(int idSimulator)
        {
            try
            {
                UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));

                DatosUserDto datosUser = _genericBl.ExistUser(idSimulator, user.Id, user.Grupo, (user.IsGrupal).GetValueOrDefault());
                // Stricter than the other read actions, which test only for null: an empty
                // DatosVarsJson also counts as no data here.
                if (datosUser.IdentAlumno == null || string.IsNullOrEmpty(datosUser.DatosVarsJson))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #region POST

        /// <summary>
        /// Returns false when no user is resolved; otherwise it returns whatever
        /// AddUpdateSimulation returns, which is why the return type is object.
        /// </summary>
        [HttpPost]
        [Route("savesimulation")]
        public object SaveSimulation(EscenarioDiagnosticoDto stageDiagnostic)
        {
            UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user == null)
            {
                return false;
            }
            // The simulator and step come from the posted body, while identity and group come from
            // the token.
            DatosUserDto userEstudiante = new DatosUserDto()
            {
                IdentAlumno = user.Id,
                SimuladorId = stageDiagnostic.SimuladorId,
                Grupal = user.IsGrupal.GetValueOrDefault(),
                Grupo = user.Grupo,
                PasoId = stageDiagnostic.Paso
            };
            // The current stored record is loaded and parsed first, so AddUpdateSimulation
            // receives the existing entity together with the posted DataJson and Model.
            DatosUserDto datosUser = _diagnosticoEmpBl.SelectDatosSimulation(userEstudiante);
            EntidadDiagnosticoDto entityDiagnostic = Util.GetDataJsonDiagnostico(datosUser.DatosVarsJson);
            return _diagnosticoEmpBl.AddUpdateSimulation(entityDiagnostic, userEstudiante, stageDiagnostic.DataJson, stageDiagnostic.Model);
        }

        /// <summary>
        /// Builds the user key from the token and the SimuladorId in the posted scorecard, then
        /// hands both to AddUpdateBalanced.
        /// </summary>
        [HttpPost]
        [Route("savebalanced")]
        public bool SaveBalanced(BalancedScoreCardDto balancedModel)
        {
            UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user == null)
            {
                return false;
            }
            DatosUserDto userEstudiante = new DatosUserDto()
            {
                IdentAlumno = user.Id,
                SimuladorId = balancedModel.SimuladorId,
                Grupal = user.IsGrupal.GetValueOrDefault(),
                Grupo = user.Grupo
            };
            return _diagnosticoEmpBl.AddUpdateBalanced(userEstudiante, balancedModel);
        }

        /// <summary>
        /// The simulator id comes from the posted indicator's IdSimulador; the result is what
        /// AddIndicator returns, or false when there is no user.
        /// </summary>
        [HttpPost]
        [Route("saveindicator")]
        public bool saveIndicator(IndicadorListaDto indicator)
        {
            UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user == null)
            {
                return false;
            }
            DatosUserDto userEstudiante = new DatosUserDto()
            {
                IdentAlumno = user.Id,
                SimuladorId = indicator.IdSimulador,
                Grupal = user.IsGrupal.GetValueOrDefault(),
                Grupo = user.Grupo
            };
            return _diagnosticoEmpBl.AddIndicator(userEstudiante, indicator);
        }

        /// <summary>
        /// The key is built from the token user and the SimuladorId in the posted tracking model
        /// before it is passed to AddTrace.
        /// </summary>
        [HttpPost]
        [Route("addtrace")]
        public bool AddTrace(BSCSeguimientoDto balancedModel)
        {
            UserDto user = _genericController.GetUser(JwtManager.GetPrincipal(Request.Headers.Authorization.Parameter));
            if (user == null)
            {
                return false;
            }
            DatosUserDto userEstudiante = new DatosUserDto()
            {
                IdentAlumno = user.Id,
                SimuladorId = balancedModel.SimuladorId,
                Grupal = user.IsGrupal.GetValueOrDefault(),
                Grupo = user.Grupo
            };
            return _diagnosticoEmpBl.AddTrace(userEstudiante, balancedModel);
        }

        #endregion POST
    }
}
