/*
 * A matrix of one type, split into top and bottom sub-matrices, each with its own Dofa label,
 * factors and score, plus an overall score.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class MatrizDto
    {
        public int IdTipo { get; set; }
        public SubMatrizDto MatrizTop { get; set; }
        public SubMatrizDto MatrizBottom { get; set; }

        public decimal Puntuacion { get; set; }
    }

    public class SubMatrizDto
    {
        public string Dofa { get; set; }
        public List<FactorDiagnosticoDto> Factores { get; set; }
        public decimal Puntuacion { get; set; }
    }
}
