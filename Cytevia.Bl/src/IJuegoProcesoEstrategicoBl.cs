/*
 * Declares operations for a strategic-process game. It saves a case from uploaded PDF and Excel
 * files, starts and updates a game from parameterisation and dates, and reads steps, calendar,
 * availability, data, feedback and grades for a user. It also inserts and deletes plays and
 * produces tutor reports, and several reads take an isFeedback flag or a step number alongside the
 * user's DatosUserDto.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Cytevia.Dto;

namespace Cytevia.Bl
{
    public interface IJuegoProcesoEstrategicoBl
    {
        /// <summary>
        /// Takes HttpPostedFile from System.Web, so implementations are tied to classic ASP.NET
        /// request uploads.
        /// </summary>
        ListStringDto SaveCase(
          HttpPostedFile pdfFile,
          HttpPostedFile excelFile,
          string caseName,
          int interval,
          int idSimulator,
          int activo,
          DatosUserDto dtoUser);

        List<ReporteProcesoDto> SelectReport(int idSimulator, string idGrupo);

        string GetLastStep(DatosUserDto dataUser);

        List<string> GetPdf(DatosUserDto dataUser);

        List<Dto.Generic.JugadaGrupoDto> BeginGame(
          ParametrizacionProcesoDto parametrization,
          List<ListFechas> fechas,
          DatosUserDto dtoUser);

        ListaDto GetAvailability(
          int stepNumber,
          DatosUserDto dataUser,
          bool isFeedback);

        List<ListaFechasDto> GetCalendar(DatosUserDto dataUser);

        string GetInitDate(int stepNumber, DatosUserDto dataUser);

        /// <summary>
        /// GetStep, GetData and GetFeedback return object, so callers cast the result.
        /// </summary>
        object GetStep(int idSimulator, int stepNumber, DatosUserDto dataUser);

        object GetData(
          DatosUserDto dtoUser,
          int stepNumberbool,
          bool isFeedback);

        object GetFeedback(DatosUserDto dataUser, int idStep, int numberStepMove);

        Decimal GetCalification(int moveNumber, DatosUserDto dataUser);

        ListaPlusDto GetQuantitySections(DatosUserDto dataUser, int idStep);

        ListaDto InsertSimulation(
          JugadaProcesoDto dataSimulation,
          DatosUserDto dataUser);

        bool updateGame(ParametrizacionProcesoDto parametrization, DatosUserDto dataUser);

        RetroalimentacionTutorUserDto GetResultPlay(
          string usuario,
          int jugada,
          string idGrupo);

        ParametrizacionProcesoDto GetParametrization(DatosUserDto dtoUser);

        bool DeletePlay(DatosUserDto dataUser, int idJugada);
    }
}
