/*
 * Holds three decimal values, Rf, Ba and Em, each defaulting to zero.
 */
namespace Cytevia.Dto
{
    public class CAPMDto  {
        public decimal Rf { get; set; }
        public decimal Ba { get; set; }
        public decimal Em { get; set; }
    }
}
