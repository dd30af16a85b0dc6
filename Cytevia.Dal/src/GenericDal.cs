/*
 * Data access for the simulators. It handles each user's saved simulation state, the steps, the
 * JSON structures at simulator and group level, logs and grades, almost all through stored
 * procedures on SimuladoresEntities. Every method opens and disposes its own context, so no
 * transaction or change tracking spans two calls. Reads turn procedure rows into DTOs inside the
 * using block and return them. Writes pass DTO fields to the procedures by position.
 * CreateJsonGrupo is the one method that chains calls: it gets the structure id from
 * SelectJsonByIdSimulator and then inserts.
 */
using ExcelDataReader;
using Cytevia.Dto;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Cytevia.Dal
{
    public class GenericDal
    {
        /// <summary>
        /// Returns the first simulation row for this simulator and user. Section and group mode can
        /// narrow the search.
        /// </summary>
        public DatosUserDto ExistUser(int idSimulator, string idUser, string idSeccion = null, bool grupal = false)
        {
            using (var context = new SimuladoresEntities())
            {
                var u = new DatosUserDto();
                var user = context.Sp_User_SelectSimulacion(idSimulator, idUser, idSeccion, grupal).Select(row => new DatosUserDto
                    {
                        DatosVarsJson = row.DatosVarsJson,
                        Grupo = row.IdGrupo,
                        SimuladorId = row.SimuladorId,
                        PasoId = row.PasoId,
                        IdentAlumno = row.IdentAlumno,
                        Anio = row.Anio,
                        IdSimulacion = row.IdSimulacion,
                        Periodo = row.Periodo,
                        SubGrupo = row.IdSubGrupo,
                        SimulacionPrueba = row.SimulacionPrueba,
                        Grupal = row.Grupal
                    })
                    .FirstOrDefault();

                // When no row matched, the empty DatosUserDto made above is returned instead of
                // null. Callers must check its fields, not test for null.
                if (user != null)
                {
                    u = user;
                }

                return u;
            }
        }

        /// <summary>
        /// Reads the count from Sp_Jugadas_CantidadJugadas. Both an empty result and a null value
        /// give 0.
        /// </summary>
        public int GetCantidadPasosSimulador(int idSimulador)
        {
            using (var context = new SimuladoresEntities())
            {
                int resultado = 0;
                var user = context.Sp_Jugadas_CantidadJugadas(idSimulador).FirstOrDefault();
                if (user != null)
                {
                    return resultado = user.Value;
                }
                return resultado;
            }
        }

        /// <summary>
        /// Collects the step ids recorded for a group in this simulator, in procedure order; no
        /// rows give an empty list. The procedure takes the group first and the simulator second,
        /// the reverse of this method's parameters.
        /// </summary>
        public List<int> SelectPasoIdsGrupo(int idSimulador, string idGrupo)
        {
            using (var context = new SimuladoresEntities())
            {
                List<int> values = new List<int>();
                var user = context.Sp_User_SelectPasoIds_Grupo(idGrupo, idSimulador).ToList();

                if (user != null)
                {
                    foreach (var item in user)
                    {
                        // Value throws InvalidOperationException if the procedure returns a null
                        // id.
                        values.Add(item.Value);
                    }
                    return values;
                }
                return values;
            }
        }

        /// <summary>
        /// Same mapping as ExistUser, but through the _date procedure with every parameter
        /// required. It returns null when no row matches, so callers must check for null.
        /// </summary>
        public DatosUserDto ExistUser_date(int idSimulator, string idUser, string idSeccion, bool grupal)
        {
            using (var context = new SimuladoresEntities())
            {
                var user = context.Sp_User_SelectSimulacion_date(idSimulator, idUser, idSeccion, grupal).Select(row => new DatosUserDto
                    {
                        DatosVarsJson = row.DatosVarsJson,
                        Grupo = row.IdGrupo,
                        SimuladorId = row.SimuladorId,
                        PasoId = row.PasoId,
                        IdentAlumno = row.IdentAlumno,
                        Anio = row.Anio,
                        IdSimulacion = row.IdSimulacion,
                        Periodo = row.Periodo,
                        SubGrupo = row.IdSubGrupo,
                        SimulacionPrueba = row.SimulacionPrueba,
                        Grupal = row.Grupal
                    })
                    .FirstOrDefault();

                return user;
            }
        }

        /// <summary>
        /// Returns the first structure row for a simulator, with Id mapped to IdEstruct and Json to
        /// JsonData. Returns null when the simulator has none.
        /// </summary>
        public EstructJsonDto SelectJsonByIdSimulator(int id)
        {
            using (var context = new SimuladoresEntities())
            {
                var lista = context.Sp_User_SelectJsonByIdSimulador(id).Select(row => new EstructJsonDto
                {
                    IdEstruct = row.Id,
                    JsonData = row.Json,
                    SimuladorId = row.SimuladorId
                })
                    .FirstOrDefault();

                return lista;
            }
        }

        /// <summary>
        /// Writes local DateTime.Now into the caller's DTO before the insert, so the caller holds
        /// the same creation time that was sent to the procedure.
        /// </summary>
        public void InsertSimulacion(DatosUserDto input)
        {
            using (var context = new SimuladoresEntities())
            {
                input.SisFechaCreacion = DateTime.Now;
                context.Sp_User_InsertSimulacion(input.DatosVarsJson, input.IdentAlumno, input.PasoId, input.Grupo, input.SimuladorId, input.SubGrupo, input.Grupal, input.SimulacionPrueba, input.SisFechaCreacion);
            }
        }

        /// <summary>
        /// Writes local time into SisFechaActualizacion on the given DTO. It then passes the
        /// student, JSON, simulator, group, step and that time to the update procedure.
        /// </summary>
        public void UpdateUser(DatosUserDto input)
        {
            using (var context = new SimuladoresEntities())
            {
                input.SisFechaActualizacion = DateTime.Now;
                context.Sp_User_UpdateSimulacion(input.IdentAlumno, input.DatosVarsJson, input.SimuladorId, input.Grupo, input.PasoId, input.SisFechaActualizacion);
            }
        }

        /// <summary>
        /// Only IdentAlumno, SimuladorId and Grupo reach the delete procedure; the DTO's other
        /// fields are ignored.
        /// </summary>
        public void DeleteSimulation(DatosUserDto model)
        {
            using (var context = new SimuladoresEntities())
            {
                context.Sp_User_DeleteSimulacion(model.IdentAlumno, model.SimuladorId, model.Grupo);
            }
        }

        /// <summary>
        /// Returns the step that matches paso and simulador, or null. PasoId comes from the row's
        /// Id, and a null Paso column becomes 0 through GetValueOrDefault.
        /// </summary>
        public PasoDto GetPaso(int paso, int simulador)
        {
            using (var context = new SimuladoresEntities())
            {
                var lista = context.Sp_User_SelectPaso(paso, simulador).Select(row => new PasoDto
                    {
                        SimuladorId = row.SimuladorId,
                        PasoId = row.Id,
                        Descripcion = row.Descripcion,
                        Paso = row.Paso.GetValueOrDefault(),
                        Texto = row.Texto,
                        Title = row.Title,
                        UrlPaso = row.UrlPaso,
                        UrlVideo = row.UrlVideo
                    })
                    .FirstOrDefault();

                return lista;
            }
        }

        /// <summary>
        /// Lists all steps of a simulator with the same DTO as GetPaso. This procedure's columns
        /// use lowercase names (paso, texto, title, urlVideo) and return PasoId directly.
        /// </summary>
        public List<PasoDto> GetPasosSimulador(int simulador)
        {
            using (var context = new SimuladoresEntities())
            {
                var lista = context.Sp_User_SelectPasosSimulador(simulador).Select(row => new PasoDto
                {
                    SimuladorId = row.SimuladorId,
                    PasoId = row.PasoId,
                    Descripcion = row.Descripcion,
                    Paso = row.paso.GetValueOrDefault(),
                    Texto = row.texto,
                    Title = row.title,
                    UrlPaso = row.UrlPaso,
                    UrlVideo = row.urlVideo
                }).ToList();

                return lista;
            }
        }

        public void UpdJsonSimulador(EstructJsonDto input)
        {
            using (var context = new SimuladoresEntities())
            {
                // Only the simulator id and the new JSON are sent; IdEstruct on the DTO is not
                // used.
                context.Sp_Admin_UpdJson(input.SimuladorId, input.JsonData);
            }
        }

        public bool CreateJsonGrupo(EstructuJsonGrupoDto input)
        {
            // Looks up the simulator's structure and overwrites input.IdEstructura with its id. If
            // the simulator has no structure, the lookup returns null and this line throws
            // NullReferenceException.
            input.IdEstructura = SelectJsonByIdSimulator(input.IdSimulador).IdEstruct;
            using (var context = new SimuladoresEntities())
            {
                var resultado = context.Sp_EstructuJsonGrupo_Create(input.IdEstructura, input.IdGrupo, input.JsonData, input.CreadoPor).FirstOrDefault();
                // The procedure answers with text. An empty or missing answer means false.
                // Otherwise bool.Parse accepts only "true" or "false", in any case and with
                // surrounding spaces, and throws FormatException on anything else.
                if (!string.IsNullOrEmpty(resultado))
                {
                    return bool.Parse(resultado);
                }
                return false;
            }
        }

        /// <summary>
        /// Updates the row given by input.Id. Unlike CreateJsonGrupo, it uses the IdEstructura
        /// already on the DTO, so the caller must set it. The text answer is turned into a bool the
        /// same way.
        /// </summary>
        public bool UpdateJsonGrupo(EstructuJsonGrupoDto input)
        {
            using (var context = new SimuladoresEntities())
            {
                var resultado = context.Sp_EstructuJsonGrupo_Update(input.Id, input.IdEstructura, input.IdGrupo, input.JsonData, input.ActualizadoPor).FirstOrDefault();
                if (!string.IsNullOrEmpty(resultado))
                {
                    return bool.Parse(resultado);
                }
                return false;
            }
        }

        /// <summary>
        /// Deletes by row id and reads the text answer the same way as create and update.
        /// </summary>
        public bool DeleteJsonGrupo(int id)
        {
            using (var context = new SimuladoresEntities())
            {
                var resultado = context.Sp_EstructuJsonGrupo_Delete(id).FirstOrDefault();
                if (!string.IsNullOrEmpty(resultado))
                {
                    return bool.Parse(resultado);
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the first group structure for this group and simulator, with usuarioTutor passed
        /// on as an optional argument, or null if none matches. The Modificado columns map to the
        /// Actualizado properties.
        /// </summary>
        public EstructuJsonGrupoDto SelectJsonGrupo(string idGrupo, int idSimulador, string usuarioTutor = null)
        {
            using (var context = new SimuladoresEntities())
            {
                var lista = context.Sp_EstructuJsonGrupo_Select(idGrupo, idSimulador, usuarioTutor)
                    .Select(row => new EstructuJsonGrupoDto
                    {
                        ActualizadoEn = row.ModificadoEn,
                        ActualizadoPor = row.ModificadoPor,
                        CreadoEn = row.CreadoEn,
                        CreadoPor = row.CreadoPor,
                        Id = row.Id,
                        IdEstructura = row.IdEstructura,
                        IdGrupo = row.IdGrupo,
                        JsonData = row.JsonData,
                        IdSimulador = row.IdSimulador
                    }).FirstOrDefault();

                return lista;
            }
        }

        /// <summary>
        /// Writes one log row from the fields of a LogSimuladores entity. Returns true once the
        /// call finishes without throwing.
        /// </summary>
        public bool InsertLogSimulator(LogSimuladores error)
        {
            using (var context = new SimuladoresEntities())
            {
                context.Sp_InsertLogSimuladores(error.LogSim_User, error.LogSim_UserGroup, error.LogSim_IdSimulador_Fk, error.LogSim_Json, error.LogSim_Error, error.LogSim_Ex_Message, error.LogSim_Ex_StackTrace, error.LogSim_Ex_Inner);
            }

            return true;
        }

        /// <summary>
        /// Runs the given text as one SQL command through Database.ExecuteSqlCommand. The count of
        /// affected rows is thrown away.
        /// </summary>
        public void AlterDataSimulation(string queryString)
        {
            using (var context = new SimuladoresEntities())
            {
                context.Database.ExecuteSqlCommand(queryString);
            }
        }

        /// <summary>
        /// Lists the grades of a group. The four grade methods share SP_Calificaciones and differ
        /// only in the leading code and in which arguments they pass as null.
        /// </summary>
        public List<CalificacionGenericDto> GetCalificacionesGrupo(string grupo)
        {
            using (var context = new SimuladoresEntities())
            {
                var lista = context.SP_Calificaciones(2000, null, grupo, null, null).Select(row => new CalificacionGenericDto
                {
                    ID = row.ID,
                    Id_Estudiante = row.Id_Estudiante,
                    Id_Grupo = row.Id_Grupo,
                    SubGrupo = row.SubGrupo,
                    Calificacion = row.Calificacion,
                    Fecha_Creacion = row.Fecha_Creacion
                }).ToList();

                return lista;
            }
        }

        /// <summary>
        /// Returns the first grade for this student in this group, or null. The subgroup and grade
        /// arguments are null for this read.
        /// </summary>
        public CalificacionGenericDto GetCalificacionesEstudiante(string grupo, string idEstudiante)
        {
            using (var context = new SimuladoresEntities())
            {
                var lista = context.SP_Calificaciones(1000, idEstudiante, grupo, null, null).Select(row => new CalificacionGenericDto
                {
                    ID = row.ID,
                    Id_Estudiante = row.Id_Estudiante,
                    Id_Grupo = row.Id_Grupo,
                    SubGrupo = row.SubGrupo,
                    Calificacion = row.Calificacion,
                    Fecha_Creacion = row.Fecha_Creacion
                }).FirstOrDefault();

                return lista;
            }
        }

        public void InsertCalificacion(CalificacionGenericDto dataStudent)
        {
            using (var context = new SimuladoresEntities())
            {
                // Sends the student, group, subgroup and grade text. The DTO's ID and creation
                // date are not passed.
                context.SP_Calificaciones(3000, dataStudent.Id_Estudiante, dataStudent.Id_Grupo, dataStudent.SubGrupo, dataStudent.Calificacion);
            }
        }

        public void UpdateCalificacion(CalificacionGenericDto dataStudent)
        {
            using (var context = new SimuladoresEntities())
            {
                // Sends the student, group and new grade; the subgroup goes as null.
                context.SP_Calificaciones(4000, dataStudent.Id_Estudiante, dataStudent.Id_Grupo, null, dataStudent.Calificacion);
            }
        }
    }
}
