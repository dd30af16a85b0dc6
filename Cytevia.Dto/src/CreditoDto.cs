/*
 * Wraps a single credit value stored as a string, not a number.
 */
namespace Cytevia.Dto
{
    public class CreditoDto  {
        public string Valor { get; set; }
    }
}
