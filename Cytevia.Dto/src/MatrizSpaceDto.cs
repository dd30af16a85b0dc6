/*
 * Holds quadrants, each a type label with int-rated factors and a decimal average, and a separate
 * chart record with a quadrant name, decimal values FF, FI, EA and VC, and strategy strings.
 * Averages and chart values are stored, not derived here.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class MatrizSpaceDto
    {
        public List<CuadranteSpaceDto> Cuadrantes { get; set; }
    }

    public class CuadranteSpaceDto
    {
        public string Tipo { get; set; }
        public List<FactorSpaceDto> Factores { get; set; }
        public decimal Promedio { get; set; }
    }

    public class FactorSpaceDto
    {
        public int IdFactor { get; set; }
        public string FactorCritico { get; set; }
        public int Calificacion { get; set; }
    }

    public class GraficoSpaceDto
    {
        public string Cuadrante { get; set; }
        public decimal FF { get; set; }
        public decimal FI { get; set; }
        public decimal EA { get; set; }
        public decimal VC { get; set; }

        public List<string> Estrategias { get; set; }
    }
}
