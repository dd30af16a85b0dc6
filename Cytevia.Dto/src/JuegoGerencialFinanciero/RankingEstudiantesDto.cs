/*
 * Holds one student's ranking row: the student's identity as strings, then EVA, UPA and final cash
 * figures, each beside a decimal rank, followed by an average, a quarter rank and a grade; nothing
 * here computes them.
 */
namespace Cytevia.Dto.JuegoGerencialFinanciero
{
    public class RankingEstudiantesDto
    {
        public string IdAlumno { get; set; }
        public string NombreAlmuno { get; set; }

        public decimal Eva { get; set; }
        public decimal RankingEva { get; set; }
        public decimal Upa { get; set; }
        public decimal RankingUpa { get; set; }
        public decimal SaldoFinalCaja { get; set; }
        public decimal RankingSobregiro { get; set; }
        public decimal Promedio { get; set; }
        public decimal RankingTrimestre { get; set; }
        public decimal Calificacion { get; set; }
    }
}
