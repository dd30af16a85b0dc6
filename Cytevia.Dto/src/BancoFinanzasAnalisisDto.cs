/*
 * Has BancoDto's three fields plus an Argumentacion text, but the two types are unrelated.
 */
namespace Cytevia.Dto
{
    public class BancoFinanzasAnalisisDto  {
        public string Nombre { get; set; }
        public string TipoCredito { get; set; }
        public decimal Credito { get; set; }
        public string Argumentacion { get; set; }
    }
}
