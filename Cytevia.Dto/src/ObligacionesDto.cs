/*
 * One account line with value, rate, participation share and weighting; the WACC table reuses this
 * type.
 */
namespace Cytevia.Dto
{
    public class ObligacionesDto  {
        public string Cuenta { get; set; }
        public decimal Valor { get; set; }
        public decimal Tasa { get; set; }
        public decimal Participacion { get; set; }
        public decimal Ponderacion { get; set; }
    }
}
