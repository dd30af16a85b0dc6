/*
 * One product with id, yearly units, sale price and an annual increase row by period.
 */
namespace Cytevia.Dto
{
    public class ProductoDto  {
        public int Id { get; set; }
        public int UnidadesAnio { get; set; }
        public double VentaProducto { get; set; }
        public VariableEconomicaDto IncrementoAnual { get; set; }

    }
}
