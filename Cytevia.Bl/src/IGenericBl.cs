/*
 * Declares shared operations used across simulators: checking a user's simulation record, reading
 * steps and their count, reading and updating simulator and group JSON structures, final reports,
 * elapsed time, token checks, CORS origins, group plays, error logging and grades. Methods
 * returning bool report their outcome that way, while the void inserts and updates return nothing.
 */
using System.Collections.Generic;
using Cytevia.Dto;
using Cytevia.Dto.Generic;

namespace Cytevia.Bl
{
    public interface IGenericBl
    {
        /// <summary>
        /// ExistUser and ExistUser_date share one parameter list, including the grupal flag, and
        /// both return DatosUserDto.
        /// </summary>
        DatosUserDto ExistUser(int idSimulator, string idUser, string idSeccion, bool grupal);

        List<int> SelectIdsPasoGrupo(int idSimulador, string idGrupo);

        int GetCantidadPasosSimulador(int idSimulador);

        DatosUserDto ExistUser_date(
          int idSimulator,
          string idUser,
          string idSeccion,
          bool grupal);

        EstructJsonDto JsonByIdSimulator(int id);

        void InsertSimulacion(DatosUserDto input);

        void UpdateSimulacion(DatosUserDto input);

        PasoDto GetPaso(int paso, int simulador);

        List<PasoDto> GetPasosSimulador(int simulador);

        UserDto InformationUser(string guid);

        void DeleteSimulation(DatosUserDto user);

        void InsertInformeFinal(InformeFinalDto input);

        List<InformeFinalDto> SelectInformeFinal(string idSection, int idSimulator);

        bool InsertTiempoTranscurrido(TiempoDto model);

        bool ValidTokenUser(string token, string idUser);

        void UpdJsonSimulador(EstructJsonDto input);

        /// <summary>
        /// Takes an int environment and returns the origins as a single string.
        /// </summary>
        string GetOriginsCors(int environment);

        bool InsertJugadaGrupo(JugadaGrupoDto input);

        bool UpdateJugadaGrupo(JugadaGrupoDto input);

        List<JugadaGrupoDto> SelectJugadaGrupo(string idGrupo);

        bool DeleteJugadaGrupo(int id);

        bool CreateJsonGrupo(EstructuJsonGrupoDto input);

        bool UpdateJsonGrupo(EstructuJsonGrupoDto input);

        bool DeleteJsonGrupo(int id);

        bool RegisterLogError(UserDto user, ErrorSimulatorDto error);

        EstructuJsonGrupoDto SelectJsonGrupo(string idGrupo, int idSimulador, string usuarioTutor);

        /// <summary>
        /// Takes a list of statement strings and reports the outcome as a bool.
        /// </summary>
        bool AlterDataSimulation(List<string> sentences);

        List<CalificacionGenericDto> GetCalificacionesGrupo(string grupo);
            
        CalificacionGenericDto GetCalificacionesEstudiante(string grupo, string idUsuario);

        void InsertCalificacion(CalificacionGenericDto dataUser);

        void UpdateCalificacion(CalificacionGenericDto dataUser);

        int GetPLaysSimulator(int idSimulator);
    }
}
