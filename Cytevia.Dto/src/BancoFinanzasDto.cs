/*
 * Holds a bank's name with its ordinary and preferential rates.
 */
namespace Cytevia.Dto
{
    public class BancoFinanzasDto  {
        public string Nombre { get; set; }
        public decimal TasaOrdinaria { get; set; }
        public decimal TasaPreferencial { get; set; }
    }
}
