/*
 * FactorDiagnosticoDto is the factor shape that the matrix DTOs hold. FactorDiagnosticoUserDto
 * repeats every one of its fields and adds Seleccionado. The two share no base type, so a field
 * added to one is missing from the other, and moving data between them means copying field by
 * field.
 */
namespace Cytevia.Dto
{
    public class FactorDiagnosticoDto
    {
        public int IdVar { get; set; }
        public string Factor { get; set; }
        public string FactorCritico { get; set; }
        public string Descripcion { get; set; }
        public string Dofa { get; set; }
        public string Magnitud { get; set; }
        public int IdTipo { get; set; }
        public int Ranking { get; set; }
        public int RankingCompuesto { get; set; }
        public decimal Peso { get; set; }
        public string ClasificacionTipo { get; set; }
        public int Clasificacion { get; set; }
        public decimal Puntuacion { get; set; }

        public string Distractor { get; set; }
    }

    public class FactorDiagnosticoUserDto
    {
        public int IdVar { get; set; }
        public string Factor { get; set; }
        public string FactorCritico { get; set; }
        public string Descripcion { get; set; }
        public string Dofa { get; set; }
        public string Magnitud { get; set; }
        public int IdTipo { get; set; }
        public int Ranking { get; set; }
        public int RankingCompuesto { get; set; }
        public decimal Peso { get; set; }
        public string ClasificacionTipo { get; set; }
        public int Clasificacion { get; set; }
        public decimal Puntuacion { get; set; }
        public string Distractor { get; set; }

        /// <summary>
        /// A string rather than a bool, so the code that writes it decides which values mean
        /// selected.
        /// </summary>
        public string Seleccionado { get; set; }
    }
}
