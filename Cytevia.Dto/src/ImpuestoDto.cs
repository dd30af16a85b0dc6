/*
 * Wraps one decimal value; many single-number lists reuse it, not only taxes.
 */
namespace Cytevia.Dto
{
    public class ImpuestoDto  {
        public decimal Valor { get; set; }
    }
}
