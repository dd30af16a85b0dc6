/*
 * Data shapes for rueda-based sessions, with no logic of their own. They cover closing-value
 * uploads per rueda, play windows with string dates and times, upload logs, ranking rows and the
 * per-rueda state. RuedaDto holds dates, capital figures, validation output and two lists of
 * RuedaEstudianteDto holdings rows.
 */
using System;
using System.Collections.Generic;

namespace Cytevia.Dto
{
    /// <summary>
    /// Declares no members, so it carries no data when serialized.
    /// </summary>
    public class MatematicasDto
    {

    }

    public class CargueRuedaDto
    {
        public int Id { get; set; }
        public string Nemotecnico { get; set; }
        public decimal ValorCierre { get; set; }
        public decimal ValorAnterior { get; set; }
        public int IdCargue { get; set; }
        /// <summary>
        /// IdRueda is nullable while NumeroRueda is not, so an upload row can hold a rueda number
        /// with no rueda id.
        /// </summary>
        public int? IdRueda { get; set; }
        public int NumeroRueda { get; set; }
        public DateTime? CreadoEn { get; set; }
        public string CreadoPor { get; set; }
    }
    public class MdCargueRueda
    {
        /// <summary>
        /// Insert is a bare flag sent with the batch of rows; which operation it selects is decided
        /// by the code that reads it.
        /// </summary>
        public bool Insert { get; set; }
        public List<CargueRuedaDto> ListCargueRueda { get; set; }
    }

    public class GenericJugadaDto
    {
        /// <summary>
        /// Id is nullable and the date and times are strings, so formatting and parsing are left to
        /// the caller.
        /// </summary>
        public int? Id { get; set; }
        public string Fecha { get; set; }
        public string HoraInicio { get; set; }
        public string HoraFin { get; set; }
    }

    public class LogCargueDto
    {
        public int IdRueda { get; set; }
        public string Rueda { get; set; }
        public string CreadoEn { get; set; }
        public string ModificadoEn { get; set; }
    }

    /// <summary>
    /// Inherits from UserDto, adding Rentabilidad, the rueda number, an image path and the position
    /// to the user's fields.
    /// </summary>
    public class RankingDto : UserDto
    {
        public decimal? Rentabilidad { get; set; }
        public int NumeroRueda { get; set; }
        public string ImgRanking { get; set; }
        public int Puesto { get; set; }
    }

    public class RuedaDto
    {
        public int Id { get; set; }
        public string IdGrupo { get; set; }

        public int NumeroRueda { get; set; }
        public DateTime? FechaApertura { get; set; }
        public int DiaRueda { get; set; }

        /// <summary>
        /// The Seleccionada dates are strings, while FechaApertura, FechaCierre and the hours are
        /// nullable DateTime and TimeSpan; nothing here keeps these pairs in step.
        /// </summary>
        public string FechaAperturaSeleccionada { get; set; }

        public string FechaCierreSeleccionada { get; set; }

        public TimeSpan? HoraApertura { get; set; }
        public DateTime? FechaCierre { get; set; }

        public TimeSpan? HoraCierre { get; set; }
        /// <summary>
        /// Three nullable capital values; null means the value was not supplied.
        /// </summary>
        public decimal? CapitalPortafolio { get; set; }
        public decimal? CapitalPortafolioRuedaAnterior { get; set; }
        public decimal? CapitalPortafolioFinal { get; set; }
        public bool? HasLarga { get; set; }
        public bool HasCerrada { get; set; }
        /// <summary>
        /// A single string, so any list of dates in it must be split and parsed by the caller.
        /// </summary>
        public string DiasFestivos { get; set; }
        public string CreadoPor { get; set; }
        public DateTime? CreadoEn { get; set; }
        public string Seccion { get; set; }
        public bool SimulacionPrueba { get; set; }
        /// <summary>
        /// Holdings rows for the previous and the current rueda, one RuedaEstudianteDto per row.
        /// </summary>
        public List<RuedaEstudianteDto> RuedaAnterior { get; set; }
        public List<RuedaEstudianteDto> RuedaEstudiante { get; set; }
        /// <summary>
        /// Carries a check outcome and its message back inside the same object.
        /// </summary>
        public bool ValidacionResultado { get; set; }
        public string ValidacionMensaje { get; set; }
        public int IdSimulador { get; set; }
        public decimal? RentabilidadRueda { get; set; }
        public decimal? PortafolioRueda { get; set; }
        public decimal? PortafolioRuedaAnterior { get; set; }

        //Para añadir la justificacion al tutor
        public string JustificacionRueda { get; set; }
        public bool VideoIntroduccion { get; set; }

        public bool RuedaJugada { get; set; }
    }


    public class RuedaEstudianteDto
    {
        public int Id { get; set; }
        public int Index { get; set; }
        public int Rueda { get; set; }
        public int NumRueda { get; set; }
        public string Especie { get; set; }
        /// <summary>
        /// Bought and sold counts are ints per Especie, and SaldoCountComprada is a separate int
        /// that nothing here derives from them.
        /// </summary>
        public int CountAccionesCompradas { get; set; }
        public int CountAccionesVendidas { get; set; }
        public decimal PrecioCierre { get; set; }
        public int SaldoCountComprada { get; set; }
        public decimal ValorTotal { get; set; }
        public decimal Saldo { get; set; }

    }
}
