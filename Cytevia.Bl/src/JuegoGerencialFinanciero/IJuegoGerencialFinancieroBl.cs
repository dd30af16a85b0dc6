/*
 * Declares operations for a managerial-financial game: inserting a base stage and game
 * parameterisation, and reading simulation info, last step, calendar, start dates and steps. It
 * also saves plays with an isFinal flag, selects the case and builds student and tutor rankings
 * for a current play number.
 */
using Cytevia.Dto;
using Cytevia.Dto.JuegoGerencialFinanciero;
using System.Collections.Generic;

namespace Cytevia.Bl.JuegoGerencialFinanciero
{
    public interface IJuegoGerencialFinancieroBl
    {
        bool InsertStage(EscenarioBaseDto stage);

        bool InsertInfoGame(ParametrizacionJuegoGerencialDto game, DatosUserDto dataUser);

        SimulacionJuegoGerencialDto GetInfoSimulation(
          DatosUserDto dataUser,
          int idSimulator,
          string usuario);

        string GetLastStep(DatosUserDto dataUser);

        List<ListStringDto> GetCalendar(DatosUserDto dataUser);

        string GetInitDate(int stepNumber, DatosUserDto dataUser);

        object GetStep(int idSimulator, int stepNumber);

        /// <summary>
        /// savePlay returns nothing, while InsertSimulation takes the same inputs in the same order
        /// and returns a ListaDto.
        /// </summary>
        void savePlay(DatosUserDto dataUser, Jugada play, bool isFinal);

        ListaDto InsertSimulation(
          DatosUserDto dataUser,
          Jugada play,
          bool isFinal);

        ParametrizacionJuegoGerencialDto SelectCase(DatosUserDto dataUser);

        List<RankingEstudiantesDto> ListRanking(
          int idSimulador,
          string idGrupo,
          DatosUserDto dataUsers,
          int actualPlayNumber);

        List<ListRankingJugadas> ListRankingTutor(int idSimulador, string idGrupo, DatosUserDto dataUsers, int actualPlayNumber);
    }
}
