/*
 * Declares operations for a capital-market simulation: random questions, creating and deleting
 * rounds, loading and validating round uploads, fetching rounds for a group or student, and saving
 * a student's round and intro video. It also covers rankings, notification email, played rounds,
 * date processing, and tutor and final reports.
 */
using System.Collections.Generic;
using Cytevia.Dto.MercadoCapital;
using Cytevia.Dto;

namespace Cytevia.Bl
{
    public interface IMercadoCapitalBl
    {
        List<PreguntaDto> SelectPreguntasAleatorias(int idSimulator);

        int CreateRueda(RuedaSetting input);

        void InsertUpdateCargueRueda(MdCargueRueda cargueRueda);

        List<CargueRuedaDto> SelectCargueRueda(int idRueda, int idCargue);

        /// <summary>
        /// Takes idRueda first, while ValidCargueExcel below takes numeroRueda first and idRueda
        /// second; both are int, so swapped arguments still compile.
        /// </summary>
        bool ValidarCargueRueda(int idRueda, int IdCargue);

        Settings SelectRuedaByGrupo(string idGrupo, bool hasLarga);

        int SelectIdCargue(string idGrupo);

        RuedaDto SelectRuedaEstudiante(int idSimulator, string idUser, string idSeccion);

        StartRuedaDto VerifyWheel(int idSimulator, string idUser, string idSeccion);

        bool VerifyTraining(string idSeccion);

        RuedaDto ValidacionUploadCargue(string idGrupo, bool ruedaInicial);

        bool SaveUpdateVideoIntro(RuedaDto input);

        bool SaveRuedaEstudiante(RuedaDto input);

        List<RankingDto> SelectRankingByGrupo(string idGrupo, int idSimulador);

        bool EnvioCorreoNotificacion(string EmailTo);

        List<RuedaDto> SelecRuedasJugadas(
          string idUser,
          int idSimulator,
          string idSeccion,
          bool hasLarga);

        bool ValidacionRuedasJugadas(string idUser, int idSimulator, string idSeccion);

        List<GenericJugadaDto> SelectJuagadaRueda(int idRueda);

        /// <summary>
        /// Returns object, so callers cast the result.
        /// </summary>
        object ProcesoFecha(ProcesoFechaDto input);

        bool ValidCargueExcel(int numeroRueda, int idRueda);

        bool DeleteRueda(int idRueda);

        List<LogCargueDto> ReportCargueRueda(int idRueda);

        /// <summary>
        /// Returns a list of string-to-string dictionaries, so the report's fields are looked up by
        /// key at runtime instead of through typed properties.
        /// </summary>
        List<Dictionary<string, string>> SelectReportTutor(
          string idGrupo,
          int idSimulador,
          bool hasLarga,
          int IdRueda);

        List<RuedaDto> GetFinalReport(
          string IdStudent,
          int idSimulator,
          string idSeccion,
          bool HasLarga);
    }
}
