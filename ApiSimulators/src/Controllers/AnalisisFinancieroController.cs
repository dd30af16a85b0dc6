/*
 * Exposes a JWT-protected Web API for one student's run through a financial analysis simulator,
 * whose progress lives in a JSON string (DatosVarsJson) read and written through the business
 * layer. Most actions follow one cycle: build a DatosUserDto from query values, load the stored
 * simulation with SelectDatosSimulacion, parse it with Util.GetDataSimulador, change the parsed
 * entities, serialize them with Util.SetJson and save them with ActualizarSimulacion. The PasoId
 * put into the DatosUserDto records which step the call belongs to. Question endpoints build a
 * question list once and persist it, and the matching POST endpoints score answers against that
 * stored list, so a section's question GET must come before its answer POST.
 */
using ApiSimulators.Utilities;
using Cytevia.Bl;
using Cytevia.Bl.AnalisisFinanciero;
using System;
using System.Collections.Generic;
using System.Web.Http;
using Cytevia.Dto;

namespace ApiSimulators.Controllers
{
    /// <summary>
    /// Routes every action under api/analisisfinanciero; each action also carries
    /// JwtAuthentication, so requests pass that filter before the action body runs.
    /// </summary>
    [RoutePrefix("api/analisisfinanciero")]
    [MyCorsPolicy]
    public class AnalisisFinancieroController : ApiController
    {
        /// <summary>
        /// This business-layer object is the only collaborator the controller uses to read and
        /// write simulation data. A new one is made with each controller instance, and Web API
        /// normally creates a controller per request, so no state is kept here between requests.
        /// </summary>
        private readonly IAnalisisFinancieroBl _analisisFinancieroBl = new AnalisisFinancieroBl();
        #region GET
        /// <summary>
        /// Returns the student's parsed simulation and records step 1 in the request data. Every
        /// SelectDatosSimulacion call in this controller passes false as its second argument.
        /// </summary>
        [JwtAuthentication]
        [HttpGet]
        [Route("selectdatossimulacion")]
        public EntidadesDto SelectDatosSimulacion(int simuladorId, string identAlumno, string grupo)
        {
            try
            {
                DatosUserDto data = new DatosUserDto { SimuladorId = simuladorId, IdentAlumno = identAlumno, Grupo = grupo, PasoId = 1 };
                DatosSimulacionDto simulacion = _analisisFinancieroBl.SelectDatosSimulacion(data , false);
                // GetDataSimulador turns the stored JSON string into EntidadesDto; this action
                // returns it unchanged and saves nothing.
                EntidadesDto simulacionJson = Util.GetDataSimulador(simulacion.DatosVarsJson);
                return simulacionJson;
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception that carries only the message, so callers see
                // neither the original exception type nor an inner exception; every action except
                // ActualizarSimulacion ends this way.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Restarts the student's run: reloads the simulation, sets Prueba from the role of the
        /// user found by guid, clears the chosen role, the company, all four question lists and
        /// their final scores, then saves the result at step 1.
        /// </summary>
        [JwtAuthentication]
        [HttpGet]
        [Route("finalizarprueba")]
        public bool FinalizarPrueba(int simuladorId, string identAlumno, string grupo, string guid)
        {
            try
            {
                DatosUserDto data = new DatosUserDto { SimuladorId = simuladorId, IdentAlumno = identAlumno, Grupo = grupo, PasoId = 1 };
                UserDto user = _analisisFinancieroBl.InformationUser(guid);
                EntidadesDto simulacionJson = Util.GetDataSimulador(_analisisFinancieroBl.SelectDatosSimulacion(data, false).DatosVarsJson);
                simulacionJson.Parametrizacion.Prueba = false;
                // Prueba is true only when InformationUser reports RolId 4; for any other role it
                // stays false from the line above.
                if (user.RolId == 4)
                {
                    simulacionJson.Parametrizacion.Prueba = true;
                }
                simulacionJson.Estudiante.Rol = "";
                simulacionJson.Estudiante.EmpresaNombre = "";
                simulacionJson.Estudiante.EmpresaId = 0;
                // Emptying these lists matters because each question GET builds new questions only
                // when its list has Count 0, and each answer POST indexes into them; after this
                // reset the next question GET builds and stores a fresh set.
                simulacionJson.Estudiante.AnalisisHorizontal.Clear();
                simulacionJson.Estudiante.AnalisisVertical.Clear();
                simulacionJson.Estudiante.ValoresRelativos.Clear();
                simulacionJson.Estudiante.GaoGat.Clear();
                simulacionJson.Estudiante.FinalAnalisisVertical = 0;
                simulacionJson.Estudiante.FinalAnalisisHorizontal = 0;
                simulacionJson.Estudiante.FinalValoresRelativos = 0;
                simulacionJson.Estudiante.FinalGaoGat = 0;
                // Only this reset copy is written; if any step above throws, nothing is saved.
                data.DatosVarsJson = Util.SetJson(simulacionJson);
                _analisisFinancieroBl.ActualizarSimulacion(data);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Step 2: stores the student's role on the first call and returns company information plus
        /// results statements of the "Vertical" kind for the student's company.
        /// </summary>
        [JwtAuthentication]
        [HttpGet]
        [Route("insertrolempresa")]
        public ListaEstadosFinancierosDto InsertRolEmpresa(int simuladorId, string identAlumno, string grupo, string rol)
        {
            try
            {
                DatosUserDto data = new DatosUserDto { SimuladorId = simuladorId, IdentAlumno = identAlumno, Grupo = grupo, PasoId = 2 };
                DatosSimulacionDto simulacion = _analisisFinancieroBl.SelectDatosSimulacion(data, false);
                EntidadesDto simulacionJson = Util.GetDataSimulador(simulacion.DatosVarsJson);

                // The role is written only while it is still empty, so the first rol sent is kept;
                // later calls with a different rol leave it and skip this save.
                if (simulacionJson.Estudiante.Rol == "")
                {
                    simulacionJson.Estudiante.Rol = rol;
                    data.DatosVarsJson = Util.SetJson(simulacionJson);
                    _analisisFinancieroBl.ActualizarSimulacion(data);
                }
                int empresaId = simulacionJson.Estudiante.EmpresaId;
                ListaEstadosFinancierosDto lista;
                // EmpresaId 0 means no company is stored yet, so SelectEmpresaEstudiante picks
                // one, taking Prueba into account. The id found is used only for the two queries
                // below; this method does not write it into the simulation JSON, so endpoints that
                // read Estudiante.EmpresaId see whatever the stored JSON holds.
                if (empresaId == 0)
                {
                    EmpresaEstudianteDto empresa = _analisisFinancieroBl.SelectEmpresaEstudiante(data, simulacionJson.Parametrizacion.Prueba);
                    empresaId = empresa.EmpresaId;
                }

                // SelectInformacionEmpresa fills the company part, and ListadoEstados is then
                // replaced with the results statements for the same id and kind; every endpoint
                // here that returns company data uses this two-call pattern.
                lista = _analisisFinancieroBl.SelectInformacionEmpresa(empresaId, "Vertical");

                lista.ListadoEstados = _analisisFinancieroBl.SelectEstadosResultados(empresaId, "Vertical");
                return lista;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the same "Vertical" data as InsertRolEmpresa, but takes the company only from
        /// the stored Estudiante.EmpresaId and writes nothing. PasoId is left unset in the request
        /// data.
        /// </summary>
        [JwtAuthentication]
        [HttpGet]
        [Route("selectanalisisvertical")]
        public ListaEstadosFinancierosDto SelectAnalisisVertical(int simuladorId, string identAlumno, string grupo)
        {
            try
            {
                DatosUserDto data = new DatosUserDto { SimuladorId = simuladorId, IdentAlumno = identAlumno, Grupo = grupo };
                DatosSimulacionDto simulacion = _analisisFinancieroBl.SelectDatosSimulacion(data, false);
                EntidadesDto simulacionJson = Util.GetDataSimulador(simulacion.DatosVarsJson);
                ListaEstadosFinancierosDto lista;
                lista = _analisisFinancieroBl.SelectInformacionEmpresa(simulacionJson.Estudiante.EmpresaId, "Vertical");

                lista.ListadoEstados = _analisisFinancieroBl.SelectEstadosResultados(simulacionJson.Estudiante.EmpresaId, "Vertical");
                return lista;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Step 3: builds the vertical-analysis questions on the first call and stores them in
        /// Estudiante.AnalisisVertical; later calls return the stored list as it is, so its
        /// questions, correct answers and feedback stay fixed until FinalizarPrueba clears them.
        /// </summary>
        [JwtAuthentication]
        [HttpGet]
        [Route("selectpreguntasanalisisvertical")]
        public List<PreguntasDto> SelectPreguntasAnalisisVertical(int simuladorId, string identAlumno, string grupo)
        {
            try
            {
                DatosUserDto data = new DatosUserDto { SimuladorId = simuladorId, IdentAlumno = identAlumno, Grupo = grupo, PasoId = 3 };
                DatosSimulacionDto simulacion = _analisisFinancieroBl.SelectDatosSimulacion(data, false);
                EntidadesDto simulacionJson = Util.GetDataSimulador(simulacion.DatosVarsJson);
                List<PreguntasDto> model = new List<PreguntasDto>();
                // Only an empty stored list triggers a build; a non-empty one, even if partly
                // answered, is returned with the answers already given.
                if (simulacionJson.Estudiante.AnalisisVertical.Count == 0)
                {
                    // Loads the questionnaire entries for the "Análisis Vertical" section; each
                    // entry is then matched to answers for the student's company.
                    List<CuestionarioDto> datos = _analisisFinancieroBl.SelectPregruntas(5, "Análisis Vertical");
                    for (int i = 0; i < datos.Count; i++)
                    {
                        // Each entry's Id is overwritten with the company id as text before
                        // SelectRespuestas runs; entries for which it returns null are skipped, so
                        // the stored list can be shorter than datos.
                        datos[i].Id = simulacionJson.Estudiante.EmpresaId.ToString();
                        PreguntasDto pregunta = _analisisFinancieroBl.SelectRespuestas(datos[i]);
                        if (pregunta != null)
                        {
                            pregunta.Pregunta = datos[i].Pregunta;
                            // In Prueba mode the feedback always starts with "Incorrecto. La
                            // respuesta correcta es: " plus the correct answer; otherwise it is
                            // the questionnaire's feedback, then ". Respuesta: ", then the correct
                            // answer. Example: feedback "Revise el activo" and answer "45%" give
                            // "Revise el activo. Respuesta: 45%".
                            if (simulacionJson.Parametrizacion.Prueba)
                            {
                                pregunta.Realimentacion = "Incorrecto. La respuesta correcta es: " + pregunta.RespuestaCorrecta;
                            }
                            else
                            {
                                pregunta.Realimentacion = datos[i].Realimentacion + ". Respuesta: " + pregunta.RespuestaCorrecta;
                            }
                            model.Add(pregunta);
                        }
                    }
                    // The list is saved even when empty; Count then stays 0, so the next call
                    // builds it again.
                    simulacionJson.Estudiante.AnalisisVertical = model;
                    data.DatosVarsJson = Util.SetJson(simulacionJson);
                    _analisisFinancieroBl.ActualizarSimulacion(data);
                }
                else
                {
                    model = simulacionJson.Estudiante.AnalisisVertical;
                }

                return model;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Step 4: records the step through ActualizarPaso and returns company data of both the
        /// "Horizontal" and "Vertical" kinds through the list-based business calls.
        /// </summary>
        [JwtAuthentication]
        [HttpGet]
        [Route("selectanalisishorizontal")]
        public ListaEstadosFinancierosDto SelectAnalisisHorizontal(int simuladorId, string identAlumno, string grupo)
        {
            try
            {
                // ActualizarPaso does not receive this action's simuladorId and always uses
                // simulator 6.
                EntidadesDto simulacionJson = ActualizarPaso(4, identAlumno, grupo);

                List<string> lista = new List<string>
                {
                    "Horizontal",
                    "Vertical"
                };
                ListaEstadosFinancierosDto lista2;
                lista2 = _analisisFinancieroBl.SelectInformacionEmpresaList(simulacionJson.Estudiante.EmpresaId, lista);

                lista2.ListadoEstados = _analisisFinancieroBl.SelectEstadosResultadosList(simulacionJson.Estudiante.EmpresaId, lista);
                return lista2;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Step 5: the same build-once flow as the vertical questions, for the "Análisis
        /// Horizontal" section, kept in Estudiante.AnalisisHorizontal.
        /// </summary>
        [JwtAuthentication]
        [HttpGet]
        [Route("selectpreguntasanalisishorizontal")]
        public List<PreguntasDto> SelectPreguntasAnalisisHorizontal(int simuladorId, string identAlumno, string grupo)
        {
            try
            {
                DatosUserDto data = new DatosUserDto { SimuladorId = simuladorId, IdentAlumno = identAlumno, Grupo = grupo, PasoId = 5 };
                DatosSimulacionDto simulacion = _analisisFinancieroBl.SelectDatosSimulacion(data, false);
                EntidadesDto simulacionJson = Util.GetDataSimulador(simulacion.DatosVarsJson);
                List<PreguntasDto> model = new List<PreguntasDto>();
                if (simulacionJson.Estudiante.AnalisisHorizontal.Count == 0)
                {
                    List<CuestionarioDto> datos = _analisisFinancieroBl.SelectPregruntas(5, "Análisis Horizontal");
                    for (int i = 0; i < datos.Count; i++)
                    {
                        datos[i].Id = simulacionJson.Estudiante.EmpresaId.ToString();
                        PreguntasDto pregunta = _analisisFinancieroBl.SelectRespuestas(datos[i]);
                        if (pregunta != null)
                        {
                            pregunta.Pregunta = datos[i].Pregunta;
                            if (simulacionJson.Parametrizacion.Prueba)
                            {
                                pregunta.Realimentacion = "Incorrecto. La respuesta correcta es: " + pregunta.RespuestaCorrecta;
                            }
                            else
                            {
                                pregunta.Realimentacion = datos[i].Realimentacion + ". Respuesta: " + pregunta.RespuestaCorrecta;
                            }
                            model.Add(pregunta);
                        }
                    }
                    simulacionJson.Estudiante.AnalisisHorizontal = model;
                    data.DatosVarsJson = Util.SetJson(simulacionJson);
                    _analisisFinancieroBl.ActualizarSimulacion(data);
                }
                else
                {
                    model = simulacionJson.Estudiante.AnalisisHorizontal;
                }

                return model;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the players of a group for a simulator straight from the business layer, without
        /// touching any simulation JSON.
        /// </summary>
        [JwtAuthentication]
        [HttpGet]
        [Route("selectestudiantes")]
        public List<JugadorDto> SelectEstudiantes(int simuladorId, string grupo)
        {
            try
            {
                return _analisisFinancieroBl.SelectGrupoEstudiantes(simuladorId, grupo);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Records the step number sent by the caller and returns company data of four kinds for
        /// the student's stored company.
        /// </summary>
        [JwtAuthentication]
        [HttpGet]
        [Route("selectindicadoresfinancieros")]
        public ListaEstadosFinancierosDto SelectIndicadoresFinancieros(int simuladorId, string identAlumno, string grupo, int paso)
        {
            try
            {
                // Unlike the question endpoints, the step comes from the caller here, so this one
                // action can mark different steps.
                EntidadesDto simulacionJson = ActualizarPaso(paso, identAlumno, grupo);


                List<string> lista = new List<string>
                {
                    "Horizontal",
                    "Vertical",
                    "Porcentual",
                    "Absoluta"
                };
                ListaEstadosFinancierosDto lista2;
                lista2 = _analisisFinancieroBl.SelectInformacionEmpresaList(simulacionJson.Estudiante.EmpresaId, lista);

                lista2.ListadoEstados = _analisisFinancieroBl.SelectEstadosResultadosList(simulacionJson.Estudiante.EmpresaId, lista);
                return lista2;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Step 7: build-once questions for the "Indicadores Financieros" section, kept in
        /// Estudiante.ValoresRelativos, the list that RespuestasIndicadoresFinancieros scores.
        /// </summary>
        [JwtAuthentication]
        [HttpGet]
        [Route("selectpreguntasindicadoresfinancieros")]
        public List<PreguntasDto> SelectPreguntasIndicadoresFinancieros(int simuladorId, string identAlumno, string grupo)
        {
            try
            {
                DatosUserDto data = new DatosUserDto { SimuladorId = simuladorId, IdentAlumno = identAlumno, Grupo = grupo, PasoId = 7 };
                DatosSimulacionDto simulacion = _analisisFinancieroBl.SelectDatosSimulacion(data, false);
                EntidadesDto simulacionJson = Util.GetDataSimulador(simulacion.DatosVarsJson);
                List<PreguntasDto> model = new List<PreguntasDto>();
                if (simulacionJson.Estudiante.ValoresRelativos.Count == 0)
                {
                    List<CuestionarioDto> datos = _analisisFinancieroBl.SelectPregruntas(3, "Indicadores Financieros");
                    for (int i = 0; i < datos.Count; i++)
                    {
                        datos[i].Id = simulacionJson.Estudiante.EmpresaId.ToString();
                        PreguntasDto pregunta = _analisisFinancieroBl.SelectRespuestas(datos[i]);
                        if (pregunta != null)
                        {
                            pregunta.Pregunta = datos[i].Pregunta;
                            if (simulacionJson.Parametrizacion.Prueba)
                            {
                                pregunta.Realimentacion = "Incorrecto. La respuesta correcta es: " + pregunta.RespuestaCorrecta;
                            }
                            else
                            {
                                pregunta.Realimentacion = datos[i].Realimentacion + ". Respuesta: " + pregunta.RespuestaCorrecta;
                            }
                            model.Add(pregunta);
                        }
                    }
                    simulacionJson.Estudiante.ValoresRelativos = model;
                    data.DatosVarsJson = Util.SetJson(simulacionJson);
                    _analisisFinancieroBl.ActualizarSimulacion(data);
                }
                else
                {
                    model = simulacionJson.Estudiante.ValoresRelativos;
                }

                return model;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Step 9: build-once questions for the "GAO-GAT" section, kept in Estudiante.GaoGat.
        /// </summary>
        [JwtAuthentication]
        [HttpGet]
        [Route("selectpreguntasgaogat")]
        public List<PreguntasDto> SelectPreguntasGaoGat(int simuladorId, string identAlumno, string grupo)
        {
            try
            {
                DatosUserDto data = new DatosUserDto { SimuladorId = simuladorId, IdentAlumno = identAlumno, Grupo = grupo, PasoId = 9 };
                DatosSimulacionDto simulacion = _analisisFinancieroBl.SelectDatosSimulacion(data, false);
                EntidadesDto simulacionJson = Util.GetDataSimulador(simulacion.DatosVarsJson);
                List<PreguntasDto> model = new List<PreguntasDto>();
                if (simulacionJson.Estudiante.GaoGat.Count == 0)
                {
                    List<CuestionarioDto> datos = _analisisFinancieroBl.SelectPregruntas(2, "GAO-GAT");
                    for (int i = 0; i < datos.Count; i++)
                    {
                        datos[i].Id = simulacionJson.Estudiante.EmpresaId.ToString();
                        PreguntasDto pregunta = _analisisFinancieroBl.SelectRespuestas(datos[i]);
                        if (pregunta != null)
                        {
                            pregunta.Pregunta = datos[i].Pregunta;
                            if (simulacionJson.Parametrizacion.Prueba)
                            {
                                pregunta.Realimentacion = "Incorrecto. La respuesta correcta es: " + pregunta.RespuestaCorrecta;
                            }
                            else
                            {
                                pregunta.Realimentacion = datos[i].Realimentacion + ". Respuesta: " + pregunta.RespuestaCorrecta;
                            }
                            model.Add(pregunta);
                        }
                    }
                    simulacionJson.Estudiante.GaoGat = model;
                    data.DatosVarsJson = Util.SetJson(simulacionJson);
                    _analisisFinancieroBl.ActualizarSimulacion(data);
                }
                else
                {
                    model = simulacionJson.Estudiante.GaoGat;
                }

                return model;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Step 10: finds the company shared by the student's subgroup, stores it as GrupoEmpresa,
        /// and returns the subgroup's students with that company's four kinds of data and its
        /// "Sector" data.
        /// </summary>
        [JwtAuthentication]
        [HttpGet]
        [Route("selectgrupoempresa")]
        public EtapaGrupalDto SelectGrupoEmpresa(int simuladorId, string identAlumno, string grupo, string subGrupo)
        {
            try
            {
                EtapaGrupalDto model = new EtapaGrupalDto();
                DatosUserDto data = new DatosUserDto { SimuladorId = simuladorId, IdentAlumno = identAlumno, Grupo = grupo, SubGrupo = subGrupo, PasoId = 10 };
                DatosSimulacionDto simulacion = _analisisFinancieroBl.SelectDatosSimulacion(data, false);
                EntidadesDto simulacionJson = Util.GetDataSimulador(simulacion.DatosVarsJson);

                // SelectEmpresaGrupo returns both the company and the students. The company id is
                // saved into the JSON before the queries below run, which is what lets
                // SelectSectorEmpresaGrupal read it later.
                SeleccionEmpresaEstudiantes empresa = _analisisFinancieroBl.SelectEmpresaGrupo(data);
                simulacionJson.GrupoEmpresa = empresa.Empresa;
                // GrupoEmpresa is overwritten on every call, even when a value is already stored.
                data.DatosVarsJson = Util.SetJson(simulacionJson);
                _analisisFinancieroBl.ActualizarSimulacion(data);
                model.Estudiantes = empresa.Estudiantes;

                List<string> lista = new List<string>
                {
                    "Horizontal",
                    "Vertical",
                    "Porcentual",
                    "Absoluta"
                };
                ListaEstadosFinancierosDto listaEstadosFinanciero = _analisisFinancieroBl.SelectInformacionEmpresaList(simulacionJson.GrupoEmpresa, lista);
                listaEstadosFinanciero.ListadoEstados = _analisisFinancieroBl.SelectEstadosResultadosList(simulacionJson.GrupoEmpresa, lista);
                ListaEstadosFinancierosDto listaInfoSector = _analisisFinancieroBl.SelectInformacionEmpresa(simulacionJson.GrupoEmpresa, "Sector");
                listaInfoSector.ListadoEstados = _analisisFinancieroBl.SelectEstadosResultados(simulacionJson.GrupoEmpresa, "Sector");
                model.InformacionSector = listaInfoSector;
                model.EstadosFinancieros = listaEstadosFinanciero;
                return model;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Read-only form of SelectGrupoEmpresa: it uses the GrupoEmpresa already in the JSON, so
        /// it relies on SelectGrupoEmpresa having stored one first, and it leaves Estudiantes
        /// unset.
        /// </summary>
        [JwtAuthentication]
        [HttpGet]
        [Route("selectsectorempresagrupal")]
        public EtapaGrupalDto SelectSectorEmpresaGrupal(int simuladorId, string identAlumno, string grupo)
        {
            try
            {
                EtapaGrupalDto model = new EtapaGrupalDto();
                DatosUserDto data = new DatosUserDto { SimuladorId = simuladorId, IdentAlumno = identAlumno, Grupo = grupo };
                DatosSimulacionDto simulacion = _analisisFinancieroBl.SelectDatosSimulacion(data, false);
                EntidadesDto simulacionJson = Util.GetDataSimulador(simulacion.DatosVarsJson);

                List<string> lista = new List<string>
                {
                    "Horizontal",
                    "Vertical",
                    "Porcentual",
                    "Absoluta"
                };
                ListaEstadosFinancierosDto listaEstadosFinanciero = _analisisFinancieroBl.SelectInformacionEmpresaList(simulacionJson.GrupoEmpresa, lista);
                listaEstadosFinanciero.ListadoEstados = _analisisFinancieroBl.SelectEstadosResultadosList(simulacionJson.GrupoEmpresa, lista);
                ListaEstadosFinancierosDto listaInfoSector = _analisisFinancieroBl.SelectInformacionEmpresa(simulacionJson.GrupoEmpresa, "Sector");
                listaInfoSector.ListadoEstados = _analisisFinancieroBl.SelectEstadosResultados(simulacionJson.GrupoEmpresa, "Sector");
                model.InformacionSector = listaInfoSector;
                model.EstadosFinancieros = listaEstadosFinanciero;
                return model;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion
        #region POST
        /// <summary>
        /// Scores submitted horizontal-analysis answers. On the way in, the body's DatosVarsJson
        /// holds the submitted question list, not the simulation; it is parsed with GetPreguntas,
        /// and after scoring the same property is overwritten with the serialized simulation and
        /// saved.
        /// </summary>
        [JwtAuthentication]
        [HttpPost]
        [Route("respuestasanalisishorizontal")]
        public bool RespuestasAnalisisHorizontal(DatosUserDto data)
        {
            try
            {
                DatosSimulacionDto simulacion = _analisisFinancieroBl.SelectDatosSimulacion(data, false);
                EntidadesDto simulacionJson = Util.GetDataSimulador(simulacion.DatosVarsJson);
                List<PreguntasDto> datos = Cytevia.Dto.Util.GetPreguntas(data.DatosVarsJson);
                int total = 0;
                // Submitted and stored questions are matched by position, so the client must send
                // them in the stored order; a submitted list longer than the stored one makes the
                // indexing throw, which reaches the caller as a plain Exception.
                for (int i = 0; i < datos.Count; i++)
                {
                    // Only unanswered questions take an answer, so the first submission for a
                    // question is final and sending it again cannot change its grade.
                    if (string.IsNullOrEmpty(simulacionJson.Estudiante.AnalisisHorizontal[i].Respuesta))
                    {
                        simulacionJson.Estudiante.AnalisisHorizontal[i].Respuesta = datos[i].Respuesta;
                        simulacionJson.Estudiante.AnalisisHorizontal[i].Realimentacion = datos[i].Realimentacion;
                        // The grade is 1 when the submitted text equals RespuestaCorrecta exactly
                        // (case-sensitive string equality) and 0 otherwise.
                        simulacionJson.Estudiante.AnalisisHorizontal[i].Calificacion = datos[i].Respuesta == simulacionJson.Estudiante.AnalisisHorizontal[i].RespuestaCorrecta ? 1 : 0;
                    }

                    // The total adds the grades of the first datos.Count stored questions, earlier
                    // answers included. Example: three questions where q0 was already graded 1 and
                    // q1, q2 are empty; submitting q1 right and q2 wrong gives grades 1, 1, 0, so
                    // FinalAnalisisHorizontal becomes 2.
                    total += simulacionJson.Estudiante.AnalisisHorizontal[i].Calificacion;
                }
                simulacionJson.Estudiante.FinalAnalisisHorizontal = total;
                data.DatosVarsJson = Util.SetJson(simulacionJson);
                _analisisFinancieroBl.ActualizarSimulacion(data);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same scoring as RespuestasAnalisisHorizontal, applied to Estudiante.AnalisisVertical
        /// with the total in FinalAnalisisVertical.
        /// </summary>
        [JwtAuthentication]
        [HttpPost]
        [Route("respuestasanalisisvertical")]
        public bool RespuestasAnalisisVertical(DatosUserDto data)
        {
            try
            {
                DatosSimulacionDto simulacion = _analisisFinancieroBl.SelectDatosSimulacion(data, false);
                EntidadesDto simulacionJson = Util.GetDataSimulador(simulacion.DatosVarsJson);
                List<PreguntasDto> datos = Cytevia.Dto.Util.GetPreguntas(data.DatosVarsJson);
                int total = 0;
                for (int i = 0; i < datos.Count; i++)
                {
                    if (string.IsNullOrEmpty(simulacionJson.Estudiante.AnalisisVertical[i].Respuesta))
                    {
                        simulacionJson.Estudiante.AnalisisVertical[i].Respuesta = datos[i].Respuesta;
                        simulacionJson.Estudiante.AnalisisVertical[i].Realimentacion = datos[i].Realimentacion;
                        simulacionJson.Estudiante.AnalisisVertical[i].Calificacion = datos[i].Respuesta == simulacionJson.Estudiante.AnalisisVertical[i].RespuestaCorrecta ? 1 : 0;
                    }
                    total += simulacionJson.Estudiante.AnalisisVertical[i].Calificacion;
                }
                simulacionJson.Estudiante.FinalAnalisisVertical = total;
                data.DatosVarsJson = Util.SetJson(simulacionJson);
                _analisisFinancieroBl.ActualizarSimulacion(data);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same scoring applied to Estudiante.ValoresRelativos, with the total stored in
        /// FinalValoresRelativos.
        /// </summary>
        [JwtAuthentication]
        [HttpPost]
        [Route("respuestasindicadoresfinancieros")]
        public bool RespuestasIndicadoresFinancieros(DatosUserDto data)
        {
            try
            {
                DatosSimulacionDto simulacion = _analisisFinancieroBl.SelectDatosSimulacion(data, false);
                EntidadesDto simulacionJson = Util.GetDataSimulador(simulacion.DatosVarsJson);
                List<PreguntasDto> datos = Cytevia.Dto.Util.GetPreguntas(data.DatosVarsJson);
                int total = 0;
                for (int i = 0; i < datos.Count; i++)
                {
                    if (string.IsNullOrEmpty(simulacionJson.Estudiante.ValoresRelativos[i].Respuesta))
                    {
                        simulacionJson.Estudiante.ValoresRelativos[i].Respuesta = datos[i].Respuesta;
                        simulacionJson.Estudiante.ValoresRelativos[i].Realimentacion = datos[i].Realimentacion;
                        simulacionJson.Estudiante.ValoresRelativos[i].Calificacion = datos[i].Respuesta == simulacionJson.Estudiante.ValoresRelativos[i].RespuestaCorrecta ? 1 : 0;
                    }
                    total += simulacionJson.Estudiante.ValoresRelativos[i].Calificacion;
                }
                simulacionJson.Estudiante.FinalValoresRelativos = total;
                data.DatosVarsJson = Util.SetJson(simulacionJson);
                _analisisFinancieroBl.ActualizarSimulacion(data);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same scoring applied to Estudiante.GaoGat, with the total stored in FinalGaoGat.
        /// </summary>
        [JwtAuthentication]
        [HttpPost]
        [Route("respuestasgaogat")]
        public bool RespuestasGaoGat(DatosUserDto data)
        {
            try
            {
                DatosSimulacionDto simulacion = _analisisFinancieroBl.SelectDatosSimulacion(data, false);
                EntidadesDto simulacionJson = Util.GetDataSimulador(simulacion.DatosVarsJson);
                List<PreguntasDto> datos = Cytevia.Dto.Util.GetPreguntas(data.DatosVarsJson);
                int total = 0;
                for (int i = 0; i < datos.Count; i++)
                {
                    if (string.IsNullOrEmpty(simulacionJson.Estudiante.GaoGat[i].Respuesta))
                    {
                        simulacionJson.Estudiante.GaoGat[i].Respuesta = datos[i].Respuesta;
                        simulacionJson.Estudiante.GaoGat[i].Realimentacion = datos[i].Realimentacion;
                        simulacionJson.Estudiante.GaoGat[i].Calificacion = datos[i].Respuesta == simulacionJson.Estudiante.GaoGat[i].RespuestaCorrecta ? 1 : 0;
                    }
                    total += simulacionJson.Estudiante.GaoGat[i].Calificacion;
                }
                simulacionJson.Estudiante.FinalGaoGat = total;
                // SetJson is named here through Cytevia.Dto.Util, where the other scoring actions
                // call it through the unqualified Util.
                data.DatosVarsJson = Cytevia.Dto.Util.SetJson(simulacionJson);
                _analisisFinancieroBl.ActualizarSimulacion(data);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Saves the body as sent, after stamping SisFechaActualizacion with the server's local
        /// time. There is no try/catch here, so business-layer exceptions reach the caller with
        /// their original type.
        /// </summary>
        [JwtAuthentication]
        [HttpPost]
        [Route("actualizarsimulacion")]
        public bool ActualizarSimulacion(DatosUserDto data)
        {
            data.SisFechaActualizacion = DateTime.Now;
            _analisisFinancieroBl.ActualizarSimulacion(data);
            return true;
        }
        #endregion

        /// <summary>
        /// Records pasoId for the student by saving the stored JSON back with the new PasoId, then
        /// returns the parsed entities to the caller. SimuladorId is fixed to 6 whatever the
        /// calling action received.
        /// </summary>
        private EntidadesDto ActualizarPaso(int pasoId, string identAlumno, string grupo)
        {
            DatosUserDto data = new DatosUserDto { SimuladorId = 6, IdentAlumno = identAlumno, Grupo = grupo, PasoId = pasoId };
            DatosSimulacionDto simulacion = _analisisFinancieroBl.SelectDatosSimulacion(data, false);
            EntidadesDto simulacionJson = Util.GetDataSimulador(simulacion.DatosVarsJson);
            // The raw stored string is written back rather than a new serialization of
            // simulacionJson, so the JSON saved is exactly what was read.
            data.DatosVarsJson = simulacion.DatosVarsJson;
            _analisisFinancieroBl.ActualizarSimulacion(data);
            return simulacionJson;
        }
    }
}
