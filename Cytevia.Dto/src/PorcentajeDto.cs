/*
 * Pairs an id with a decimal percentage; the scale, whole or fraction, is not fixed here.
 */
namespace Cytevia.Dto
{
    public class PorcentajeDto  {
        public int Id{ get; set; }
        public decimal Porcentaje { get; set; }
    }
}
