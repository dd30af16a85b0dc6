/*
 * Per-product cost summary: variable and fixed unit costs, margin, price and total costs, all
 * stored, none computed here.
 */
namespace Cytevia.Dto
{
    public class ResumenCostoDto  {
        public int IdProducto { get; set; }
        public double CostoVariableUnidad { get; set; }
        public double CostoFijoUnidad { get; set; }
        public double MargenUtilidad { get; set; }
        public double Precio { get; set; }
        public double TotalCostos { get; set; }
    }
}
