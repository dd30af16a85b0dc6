/*
 * A named decimal value with an Argumentacion text.
 */
namespace Cytevia.Dto
{
    public class ResultadosAnalisisDto  {
        public string Variable { get; set; }
        public decimal Valor { get; set; }
        public string Argumentacion { get; set; }
    }
}
