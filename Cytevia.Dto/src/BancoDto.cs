/*
 * Holds a bank's name, credit type label and credit amount.
 */
namespace Cytevia.Dto
{
    public class BancoDto  {
        public string Nombre { get; set; }
        public string TipoCredito { get; set; }
        public decimal Credito { get; set; }
    }
}
