using Cytevia.Ado;
using Cytevia.Dal;
using Cytevia.Dto;
using Cytevia.Dto.Generic;
using System;
using System.Collections.Generic;

namespace Cytevia.Bl
{
    /// <summary>
    /// Business facade for simulations, steps, group plays, group JSON, final reports, time,
    /// tokens, CORS origins, error logs, deploy changes and grades. Almost every method hands its
    /// arguments straight to the data layer and returns its result unchanged.
    /// </summary>
    public class GenericBl : IGenericBl
    {
        private readonly GenericDal _genericDal = new GenericDal();
        private readonly UsuarioAdo _usuarioAdo = new UsuarioAdo();
        private readonly OriginAdo _originAdo = new OriginAdo();
        private readonly JugadaDal _jugadaDal = new JugadaDal();

        /// <summary>
        /// Extrae los datos del usuario en el paso en que se encuentra y ademas el estado de avance de las variables del simulador
        /// </summary>
        /// <param name="idSimulator">Simulador consultado</param>
        /// <param name="idUser">Identificacion del usuario</param>
        /// <param name="idSeccion">Seccion del usuario</param>
        /// <param name="grupal">Indica si la simulacion es grupal</param>
        /// <returns>Datos varios que se entregan para administracion de simulacion y estado de usuario en el simulador</returns>
        public DatosUserDto ExistUser(int idSimulator, string idUser, string idSeccion, bool grupal)
        {
            // Same lookup that FrameworkUnityBl uses to decide between resuming and starting a
            // simulation.
            return _genericDal.ExistUser(idSimulator, idUser, idSeccion, grupal);
        }

        /// <summary>
        /// Retorna lista de pasos por grupos segun simulador
        /// </summary>
        /// <param name="idSimulador"></param>
        /// <param name="idGrupo"></param>
        /// <returns></returns>
        public List<int> SelectIdsPasoGrupo(int idSimulador, string idGrupo)
        {
            return _genericDal.SelectPasoIdsGrupo(idSimulador, idGrupo);
        }

        /// <summary>
        /// Retorna la cantidad de pasos de un simulador
        /// </summary>
        /// <param name="idSimulador"></param>
        /// <returns></returns>
        public int GetCantidadPasosSimulador(int idSimulador)
        {
            return _genericDal.GetCantidadPasosSimulador(idSimulador);
        }


        /// <summary>
        /// Extrae los datos del usuario en el paso en que se encuentra y ademas el estado de avance de las variables del simulador
        /// </summary>
        /// <param name="idSimulator">Simulador consultado</param>
        /// <param name="idUser">Identificacion del usuario</param>
        /// <param name="idSeccion">Seccion del usuario</param>
        /// <param name="grupal">Indica si la simulacion es grupal</param>
        /// <returns>Datos varios que se entregan para administracion de simulacion y estado de usuario en el simulador</returns>
        public DatosUserDto ExistUser_date(int idSimulator, string idUser, string idSeccion, bool grupal)
        {
            // Goes to a separate data-layer query from ExistUser, with the same arguments.
            return _genericDal.ExistUser_date(idSimulator, idUser, idSeccion, grupal);
        }

        /// <summary>
        /// Se selecciona data Json de un simulador, con el id se filtra
        /// </summary>
        /// <param name="id">Simulador del Json</param>
        /// <returns></returns>
        public EstructJsonDto JsonByIdSimulator(int id)
        {
            return _genericDal.SelectJsonByIdSimulator(id);
        }

        /// <summary>
        /// Insert de simulacion para los prestadores que hayan llegado al primer paso
        /// </summary>
        /// <param name="input">Entrada de datos de la entidad para Insert</param>
        public void InsertSimulacion(DatosUserDto input)
        {
            _genericDal.InsertSimulacion(input);
        }

        /// <summary>
        /// update de simulacion para los prestadores que hayan llegado al primer paso
        /// </summary>
        /// <param name="input">Entrada de datos de la entidad para Update</param>
        public void UpdateSimulacion(DatosUserDto input)
        {
            // Goes to the data layer's user update with the whole DTO. Which fields are written is
            // decided there.
            _genericDal.UpdateUser(input);
        }

        /// <summary>
        /// Para avanzar el paso del simulador
        /// </summary>
        /// <param name="paso">paso a trabajar</param>
        /// <param name="simulador">simulador que contiene el paso</param>
        /// <returns></returns>
        public PasoDto GetPaso(int paso, int simulador)
        {
            return _genericDal.GetPaso(paso, simulador);
        }

        /// <summary>
        /// Retorna los pasos del simulador
        /// </summary>
        /// <param name="simulador">simulador que contiene los pasos</param>
        /// <returns></returns>
        public List<PasoDto> GetPasosSimulador(int simulador)
        {
            return _genericDal.GetPasosSimulador(simulador);
        }

        /// <summary>
        /// Se busca el usuario a partir del guid
        /// </summary>
        /// <param name="guid">Id de usuario</param>
        /// <returns></returns>
        public UserDto InformationUser(string guid)
        {
            return _usuarioAdo.InformationUser(guid);
        }

        /// <summary>
        /// Se hace el reset de simulador en vars e historias
        /// </summary>
        public void DeleteSimulation(DatosUserDto user)
        {
            // Takes the whole user DTO. The data layer decides which rows identify the simulation
            // to reset.
            _genericDal.DeleteSimulation(user);
        }

        /// <summary>
        /// Se hace insert del informe final
        /// </summary>
        /// <param name="input">datos que se insertan</param>
        public void InsertInformeFinal(InformeFinalDto input)
        {
            _usuarioAdo.InserInformeFinal(input);
        }

        /// <summary>
        /// Select para informe final
        /// </summary>
        /// <param name="idSection"></param>
        /// <param name="idSimulator"></param>
        public List<InformeFinalDto> SelectInformeFinal(string idSection, int idSimulator)
        {
            return _usuarioAdo.SelectInformeFinal(idSection, idSimulator);
        }

        /// <summary>
        /// Insert del tiempo que lleva el estudiante en el simulador
        /// </summary>
        /// <param name="model">Datos del tiempo</param>
        public bool InsertTiempoTranscurrido(TiempoDto model)
        {
            // The data layer's success flag is passed through, so callers must check it
            // themselves.
            return _usuarioAdo.InsertTiempoTranscurrido(model);
        }

        /// <summary>
        /// Validates the session token of the user for the reports
        /// </summary>
        /// <param name="token">token of session</param>
        /// <param name="idUser">identification of user</param>
        public bool ValidTokenUser(string token, string idUser)
        {
            // Only the data-layer answer decides validity. Nothing is checked or trimmed here
            // before the call.
            return _usuarioAdo.ValidTokenUser(token, idUser);
        }

        /// <summary>
        /// Accion para updatear el json de un simulador
        /// </summary>
        /// <param name="input"></param>
        public void UpdJsonSimulador(EstructJsonDto input)
        {
            _genericDal.UpdJsonSimulador(input);
        }

        /// <summary>
        /// Accion para obtener el Origen desde donde se esta invocando al servicio
        /// </summary>
        /// <param name="environment"></param>
        /// <returns></returns>
        public string GetOriginsCors(int environment)
        {
            // Returns the stored origin value for the given environment as a single string. Any
            // splitting into several origins happens in the caller.
            return _originAdo.GetOriginCors(environment);
        }

        #region Jugadas

        /// <summary>
        /// Accion para insertar jugadas por grupos
        /// </summary>
        /// <param name="input"></param>
        public bool InsertJugadaGrupo(JugadaGrupoDto input)
        {
            return _jugadaDal.InsertJugadaGrupo(input);
        }

        /// <summary>
        /// Accion para updatear jugadas por grupos
        /// </summary>
        /// <param name="input"></param>
        public bool UpdateJugadaGrupo(JugadaGrupoDto input)
        {
            return _jugadaDal.UpdateJugadaGrupo(input);
        }

        /// <summary>
        /// Accion para seleccionar jugadas de un grupo
        /// </summary>
        /// <param name="idGrupo"></param>
        /// <returns></returns>
        public List<JugadaGrupoDto> SelectJugadaGrupo(string idGrupo)
        {
            // Unlike FrameworkUnityBl.SelectDates, this returns every play of the group without
            // filtering by simulator.
            return _jugadaDal.SelectJugadaGrupo(idGrupo);
        }

        /// <summary>
        /// Accion para eliminar una jugada
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteJugadaGrupo(int id)
        {
            // Removes a single play by its own id, not by group or simulator.
            return _jugadaDal.DeleteJugadaGrupo(id);
        }

        #endregion Jugadas

        #region JsonGrupo

        /// <summary>
        /// Accion para crear un json grupo
        /// </summary>
        /// <param name="input"></param>
        public bool CreateJsonGrupo(EstructuJsonGrupoDto input)
        {
            return _genericDal.CreateJsonGrupo(input);
        }

        /// <summary>
        /// Accion para actualizar un json grupo
        /// </summary>
        /// <param name="input"></param>
        public bool UpdateJsonGrupo(EstructuJsonGrupoDto input)
        {
            return _genericDal.UpdateJsonGrupo(input);
        }

        /// <summary>
        /// Accion para eliminar un Json grupo
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteJsonGrupo(int id)
        {
            // Deletes by the record id, whereas SelectJsonGrupo looks records up by group,
            // simulator and tutor.
            return _genericDal.DeleteJsonGrupo(id);
        }

        /// <summary>
        /// Accion para seleccionar un json grupo
        /// </summary>
        /// <param name="idGrupo"></param>
        /// <param name="idSimulador"></param>
        /// <param name="usuarioTutor"></param>
        /// <returns></returns>
        public EstructuJsonGrupoDto SelectJsonGrupo(string idGrupo, int idSimulador, string usuarioTutor)
        {
            // The tutor user is part of the key, so the same group and simulator can hold one JSON
            // per tutor.
            return _genericDal.SelectJsonGrupo(idGrupo, idSimulador, usuarioTutor);
        }

        #endregion JsonGrupo

        #region Registrar Log error Simuladores

        /// <summary>
        /// Registra un error ocurrido en un simulador
        /// </summary>
        /// <param name="user"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public bool RegisterLogError(UserDto user, ErrorSimulatorDto error)
        {
            // error.Exception must be non-null, because Message and StackTrace are read from it
            // directly. The user fills only the id and group columns.
            LogSimuladores log = new LogSimuladores
            {
                LogSim_User = user.Id,
                LogSim_UserGroup = user.Grupo,
                LogSim_IdSimulador_Fk = error.SimulatorId,
                LogSim_Json = error.JsonData,
                LogSim_Error = error.Error,
                LogSim_Ex_Message = error.Exception.Message,
                LogSim_Ex_StackTrace = error.Exception.StackTrace,
                LogSim_Ex_Inner = error.Exception.InnerException == null ? null : error.Exception.InnerException.ToString()
            };
            return _genericDal.InsertLogSimulator(log);
        }

        #endregion Registrar Log error Simuladores

        #region Modificar BD deploy simuladores

        /// <summary>
        /// Modifica la data del simulador
        /// </summary>
        /// <param name="sentences"></param>
        /// <returns></returns>
        public bool AlterDataSimulation(List<string> sentences)
        {
            // Sentences run one at a time, in list order, each through its own call. An exception
            // stops the rest, and earlier sentences stay applied unless the data layer undoes
            // them.
            sentences.ForEach(query =>
            {
                _genericDal.AlterDataSimulation(query);
            });

            // The result does not reflect what each sentence did. True means only that no
            // exception escaped the loop.
            return true;
        }

        #endregion Modificar BD deploy simuladores

        #region Calificacion

        /// <summary>
        /// Accion para bajar Calificacion de todos los estudiantes de un grupo
        /// </summary>
        /// <param name="grupo"></param>
        /// <returns></returns>
        public List<CalificacionGenericDto> GetCalificacionesGrupo(string grupo)
        {
            return _genericDal.GetCalificacionesGrupo(grupo);
        }

        /// <summary>
        /// Accion para traer la calificacion de un solo usuario
        /// </summary>
        /// <param name="grupo"></param>
        /// <param name="idUsuario"></param>
        /// <returns></returns>
        public CalificacionGenericDto GetCalificacionesEstudiante(string grupo, string idUsuario)
        {
            return _genericDal.GetCalificacionesEstudiante(grupo, idUsuario);
        }

        /// <summary>
        /// Accion para insertar una calificacion
        /// </summary>
        /// <param name="dataUser"></param>
        public void InsertCalificacion(CalificacionGenericDto dataUser)
        {
            // Insert and update are separate calls. The caller has to know whether a grade already
            // exists, for example by calling GetCalificacionesEstudiante first.
            _genericDal.InsertCalificacion(dataUser);
        }

        /// <summary>
        /// Accion para updatear una Calificacion
        /// </summary>
        /// <param name="dataUser"></param>
        public void UpdateCalificacion(CalificacionGenericDto dataUser)
        {
            _genericDal.UpdateCalificacion(dataUser);
        }

        #endregion Calificacion

        /// <summary>
        /// Returns the Orden of the play that the data layer picks for this simulator.
        /// </summary>
        public int GetPLaysSimulator(int idSimulator)
        {
            JugadaGenericDto play = _jugadaDal.SelectPlaySimulator(idSimulator);

            // A simulator with no play on record yields 0, so callers cannot tell "no play" apart
            // from a play whose Orden is 0.
            if (play == null) return 0;
            else return play.Orden;
        }
    }
}
