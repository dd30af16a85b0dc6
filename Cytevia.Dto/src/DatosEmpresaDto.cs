/*
 * One schedule row: a period label with payment, interest, amortization and remaining balance
 * amounts.
 */
namespace Cytevia.Dto
{
    public class DatosEmpresaDto  {
        public string Periodo { get; set; }
        public decimal Cuota { get; set; }
        public decimal Interes { get; set; }
        public decimal Amortizacion { get; set; }
        public decimal Saldo { get; set; }
    }
}
