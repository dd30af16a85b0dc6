/*
 * Carries one intangible asset with a value, a count of amortization years, an annual amortization
 * amount and five separate period values. Nothing here links or computes these, so any relation
 * between them is set by callers.
 */
namespace Cytevia.Dto
{
    public class ActivoIntangibleDto  {
        public int Id { get; set; }
        public string Nombre { get; set; }
        public int AnioMortizacion { get; set; }
        public double Valor { get; set; }
        public double ValorAmortizacionAnual { get; set; }
        public double Periodo1 { get; set; }
        public double Periodo2 { get; set; }
        public double Periodo3 { get; set; }
        public double Periodo4 { get; set; }
        public double Periodo5 { get; set; }

    }
}
