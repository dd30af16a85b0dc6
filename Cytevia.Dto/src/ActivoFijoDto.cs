/*
 * Carries one fixed asset's id, name, value, depreciation years and annual depreciation amount;
 * nothing is computed here.
 */
namespace Cytevia.Dto
{
    public class ActivoFijoDto  {
        public int Id { get; set; }
        public string Nombre { get; set; }
        public decimal Valor { get; set; }
        public decimal AniosDepreciaciacion { get; set; }
        public decimal ValorAnualDepreciacion { get; set; }

    }
}
