/*
 * Holds the state of one industrial simulation run. It records its parameters and whether they
 * were set or left at defaults, the chosen company id and its results, and the list of plays with
 * the current play id. It also holds a flag to skip the tutorial.
 */
using System;
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class Industrial1Dto {
        public ParametrosIndustrial1Dto Parametros { get; set; }
        public bool Parametrizado { get; set; }
        public bool DefectoParam { get; set; }
        public int EmpresaId { get; set; }
        public ExcelIndustrialDto EmpresaData { get; set; }
        public List<JugadasDto> Jugadas { get; set; }
        public int JugadaActualId { get; set; }
        public bool OmitirTutorial { get; set; }



    }

    /// <summary>
    /// Records one play: whether it was played, its order, an optional registration date and
    /// whether its spreadsheet was downloaded.
    /// </summary>
    public class JugadasDto {
        public bool Jugo { get; set; }
        public int Orden { get; set; }
        public DateTime? FechaRegistro { get; set; }
        public bool DescargoExcelJugada { get; set; }
    }
}
