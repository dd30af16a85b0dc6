/*
 * Holds five optional per-period double values; null marks a period with no value.
 */
namespace Cytevia.Dto.EvaluacionFinanciera
{
    public class B
    {
        public double? periodo1 { get; set; }
        public double? periodo2 { get; set; }
        public double? periodo3 { get; set; }
        public double? periodo4 { get; set; }
        public double? Periodo5 { get; set; }
    }
}
