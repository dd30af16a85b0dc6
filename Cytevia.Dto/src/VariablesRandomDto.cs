/*
 * Eleven int selections, one per case value such as bank, credit, expenses, tax and cost of sales.
 * All default to zero, and no range is checked here.
 */
namespace Cytevia.Dto
{
    public class VariablesRandomDto  {
        public int NumeroEmpresa { get; set; }
        public int Banco { get; set; }
        public int Credito { get; set; }
        public int Prestamo { get; set; }
        public int GastosAdministrativos { get; set; }
        public int GastosOperativos { get; set; }
        public int VentasContado { get; set; }
        public int ComprasContado { get; set; }
        public int MontoInversion { get; set; }
        public int Impuesto { get; set; }
        public int CostoVentas { get; set; }
    }
}
